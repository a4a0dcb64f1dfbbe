/*
 * Gathers named tab extensions from event handlers into a hashtable that internal code can read
 * back through TabList.
 */
using System;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public sealed class TabbedDialogEventArgs : System.EventArgs
    {
        private System.Collections.Hashtable m_tabs;
        public void AddTab(String name, TabbedDialogExtension extension)
        {
            // Names must be unique: a repeated name throws ArgumentException and keeps the first
            // extension, and a null name makes the Hashtable itself throw.
            if (m_tabs.ContainsKey(name))
            {
                throw new ArgumentException();
            }
            else
            {
                m_tabs.Add(name, extension);
                // KeepAlive holds this instance reachable until the add has finished.
                System.GC.KeepAlive(this);
            }
        }

        internal TabbedDialogEventArgs()
        {
            m_tabs = new System.Collections.Hashtable();
        }

        internal System.Collections.Hashtable TabList
        {
            get
            {
                return m_tabs;
            }
        }
    }
}
