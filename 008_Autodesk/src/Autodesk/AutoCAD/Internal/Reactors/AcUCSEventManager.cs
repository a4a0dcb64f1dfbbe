/*
 * Passes UCS change notifications to managed subscribers through the single UcsEventManager
 * returned by instance. Three events, will-change, changed and dynamic-origin update, each keep
 * their own delegate list, maintained through addHandler and removeHandler. The internal trigger
 * methods invoke the changed and dynamic-origin lists with fresh UcsEventArgs.
 */
using System;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Internal.Reactors
{
	public sealed class UcsEventArgs : EventArgs
	{
		private Matrix3d m_value;
		
		internal UcsEventArgs(Matrix3d value)
		{
			m_value = value;
		}

		/// <summary>
		/// Leaves the matrix at its default value rather than any real UCS.
		/// </summary>
		public UcsEventArgs()
		{
		}
		public Matrix3d Matrix3dValue 
		{
			get{return m_value;}
		}
	}
	
	public partial class UcsEventManager 
	{
		private static UcsEventManager m_sInstance;
		private unsafe AcEdUcsReactorImpl* m_pReactorImpl;

		private UcsEventHandler m_ucsWillChangeEvent;
		private UcsEventHandler m_ucsChangedEvent;
        private UcsEventHandler m_ucsDynamicOriginEvent;

		/// <summary>
		/// Creates the manager on the first call; every later call returns that same instance.
		/// </summary>
		public static UcsEventManager instance()
		{
			if(null == m_sInstance)
			{
				m_sInstance = new UcsEventManager();
			}
			return m_sInstance;
		}

		public event UcsEventHandler UcsWillChange
		{
			add
			{
				m_ucsWillChangeEvent = addHandler(m_ucsWillChangeEvent, value);
			}
			remove
			{
				m_ucsWillChangeEvent = removeHandler(m_ucsWillChangeEvent, value);
			}
		}

		public event UcsEventHandler UcsChanged
		{
			add
			{
				m_ucsChangedEvent = addHandler(m_ucsChangedEvent, value);
			}
			remove
			{
				m_ucsChangedEvent = removeHandler(m_ucsChangedEvent, value);
			}
		}

        public event UcsEventHandler DynamicOriginUpdate
        {
            add
            {
                m_ucsDynamicOriginEvent = addHandler(m_ucsDynamicOriginEvent, value);
            }
            remove
            {
                m_ucsDynamicOriginEvent = removeHandler(m_ucsDynamicOriginEvent, value);
            }
        }
        /// <summary>
        /// Raising the event with no subscribers does nothing.
        /// </summary>
        internal void triggerUcsChanged()
        {
            // Built with the parameterless constructor, so Matrix3dValue carries no UCS data for
            // these handlers.
            UcsEventArgs args = new UcsEventArgs();
            if (m_ucsChangedEvent != null)
                m_ucsChangedEvent(this, args);
        }

        /// <summary>
        /// Like triggerUcsChanged, this passes args without a matrix and does nothing when the list
        /// is empty.
        /// </summary>
        internal void triggerUcsChangeWasDynamicOriginUpdate()
        {
            UcsEventArgs args = new UcsEventArgs();
            if (m_ucsDynamicOriginEvent != null)
                m_ucsDynamicOriginEvent(this, args);
        }
		/// <summary>
		/// A private constructor, so instance is the only way to obtain a manager. It starts
		/// without a native reactor.
		/// </summary>
		private unsafe UcsEventManager ()
		{
			m_pReactorImpl = null;
		}
	}
}
