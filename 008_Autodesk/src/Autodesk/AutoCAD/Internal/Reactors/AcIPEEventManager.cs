/*
 * Passes in-place text editing start and end notifications to managed subscribers through the
 * single IPEEventManager returned by Instance. The internal Fire methods build IPEEventArgs with
 * an exit status and the affected entity, then invoke the stored delegates. Subscribing goes
 * through addHandler and unsubscribing through removeHandler. removeHandler drops the native
 * reactor once an event's delegate list becomes empty.
 */
using System;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Internal.Reactors
{
	public sealed class IPEEventArgs : EventArgs
	{
		public enum IPEExitStatus
		{
			Quit = 0,
			MTextCreated = 1,
			TextCreated = 2,
			TableCell = 3,
			TextStringCreated = 4,
			MTextEdited = 5,
			ExtraTextCreated = 6
		}

		private IPEExitStatus m_exitStatus;
		private Entity m_entity;

		internal IPEEventArgs (IPEExitStatus exitStatus, Entity ent)
		{
			m_exitStatus = exitStatus;
			m_entity = ent;
		}

		/// <summary>
		/// Leaves ExitStatus at Quit (0) and Entity null.
		/// </summary>
		public IPEEventArgs ()
		{
		}

		public IPEExitStatus ExitStatus
		{
			get
			{
				return m_exitStatus;
			}
		}

		public Entity Entity
		{
			get
			{
				return m_entity;
			}
		}
	}

	public partial class IPEEventManager
	{
		// Singleton this
		private static IPEEventManager m_this;
		private unsafe AcEdIPEReactorImpl* m_reactorImpl;

		private IPEEventHandler m_IPEWillStartEvent;
		private IPEEventHandler m_IPEEndedEvent;

		private unsafe IPEEventManager ()
		{
			m_reactorImpl = null;
		}

		internal void FireIPEWillStart ()
		{
			// Always carries Quit and a null entity, so handlers cannot read an editing result
			// from it.
			IPEEventArgs args = new IPEEventArgs (IPEEventArgs.IPEExitStatus.Quit, null);
			// Does nothing if no handler has been added.
			if (m_IPEWillStartEvent != null)
				m_IPEWillStartEvent (this, args);
		}

		internal void FireIPEEnded (IPEEventArgs.IPEExitStatus exitStatus, Entity ent)
		{
			IPEEventArgs args = new IPEEventArgs (exitStatus, ent);
			if (m_IPEEndedEvent != null)
				m_IPEEndedEvent (this, args);
		}	

		// This function stops the handler from being called...
		// If the rest of the handlers are blank, the events will 
		// automatically be removed.
		internal unsafe IPEEventHandler removeHandler (IPEEventHandler internalhandler, IPEEventHandler handler)
		{
			// While no reactor pointer is held, the handler is not removed, and the list is
			// returned unchanged.
			if (m_reactorImpl == null)
				return internalhandler;

			internalhandler -= handler;

			// A null result means the last delegate for this event was removed, so the native
			// reactor is unregistered.
			if (internalhandler == null)
			{
				global::Module1.acedRemoveIPEReactorImpl (m_reactorImpl);
			}
			GC.KeepAlive (this);
			return internalhandler;
		}
	
		/// <summary>
		/// Creates the instance on the first call; later calls return the same object.
		/// </summary>
		public static IPEEventManager Instance ()
		{
			if (m_this == null)
				m_this = new IPEEventManager ();
			return m_this;
		}

		public event IPEEventHandler IPEWillStart
		{
			add
			{
				m_IPEWillStartEvent = addHandler (m_IPEWillStartEvent, value);
			}
			remove
			{
				m_IPEWillStartEvent = removeHandler (m_IPEWillStartEvent, value);
			}
		}

		public event IPEEventHandler IPEEnded
		{
			add
			{
				m_IPEEndedEvent = addHandler (m_IPEEndedEvent, value);
			}
			remove
			{
				m_IPEEndedEvent = removeHandler (m_IPEEndedEvent, value);
			}
		}

		/// <summary>
		/// Forwards iMode to the native macro-mode setter unchanged, with no range check.
		/// </summary>
		public void invokeSetIPEMacroMode (int iMode)
		{
			global::Module1.acedSetIPEMacroMode (iMode);
			GC.KeepAlive (this);
		}

	}
}
