/*
 * Passes property-manager object filter changes to managed subscribers through the single
 * OPMObjectFilterEventManager returned by Instance. OPMObjectFilterEventArgs carries the entity
 * class id and name. Subscribing goes through addHandler and unsubscribing through removeHandler,
 * which unregisters the native reactor when the delegate list empties.
 */
using System;
using Autodesk.AutoCAD.Internal;

namespace Autodesk.AutoCAD.Internal.Reactors
{
	public sealed class OPMObjectFilterEventArgs : EventArgs
	{
		System.Guid m_entityClsid;
		string      m_entityName;
		
		internal OPMObjectFilterEventArgs(System.Guid entityClsid, string entityName)
		{
			m_entityClsid = entityClsid;
			m_entityName = entityName;
		}

		/// <summary>
		/// Leaves EntityCLSID as Guid.Empty and EntityName null.
		/// </summary>
		public OPMObjectFilterEventArgs()
		{
		}

		public System.Guid EntityCLSID 
		{
			get{return m_entityClsid;}
		}
		
		public string EntityName
		{
			get{return m_entityName;}
		}
	}

	/// <summary>
	/// Class OPMObjectFilterEventManager provides the functionality to
	/// handle the .NET events for the Object Properties Manager (OPM). 
	/// These events notify the client whenever the awaited properties on 
	/// the OPM are accessed.
	/// </summary>
	public partial class OPMObjectFilterEventManager 
	{
		// Singleton this
		private static OPMObjectFilterEventManager m_this;
		private unsafe AcEdOPMObjectFilterReactorImpl* m_reactorImpl;

		private OPMObjectFilterEventHandler m_OPMObjectFilterChangedEvent;

		private unsafe OPMObjectFilterEventManager ()
		{
			m_reactorImpl = null;
		}

		internal unsafe OPMObjectFilterEventHandler removeHandler (OPMObjectFilterEventHandler internalhandler, OPMObjectFilterEventHandler handler)
		{
			// Without a reactor pointer, removal does nothing and the list is returned as it was.
			if (m_reactorImpl == null)
				return internalhandler;

			internalhandler -= handler;

			// The list is empty after this removal, so the native object reactor is removed.
			if (internalhandler == null)
			{
				global::Module1.acedRemoveOPMObjectReactorImpl (m_reactorImpl);
			}
			GC.KeepAlive (this);
			return internalhandler;
		}
	
		/// <summary>
		/// Creates the instance on the first call and returns that same object afterwards.
		/// </summary>
		public static OPMObjectFilterEventManager Instance ()
		{
			if (m_this == null)
				m_this = new OPMObjectFilterEventManager ();
			return m_this;
		}

		public event OPMObjectFilterEventHandler OPMObjectFilterChanged
		{
			add
			{
				m_OPMObjectFilterChangedEvent = addHandler (m_OPMObjectFilterChangedEvent, value);
			}
			remove
			{
				m_OPMObjectFilterChangedEvent = removeHandler (m_OPMObjectFilterChangedEvent, value);
			}
		}
	}
}
