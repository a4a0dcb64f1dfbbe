/*
 * Hands event handlers the document window that was activated; the window is fixed by the internal
 * constructor and can only be read afterwards.
 */
using System;
using Autodesk.AutoCAD.Windows;
namespace Autodesk.AutoCAD.ApplicationServices
{
    public class DocumentWindowActivatedEventArgs : EventArgs
    {
        private DocumentWindow m_docWindow;
        internal DocumentWindowActivatedEventArgs(DocumentWindow docWindow)
        {
            this.m_docWindow = docWindow;
        }
        public DocumentWindow DocumentWindow
        {
            get
            {
                return m_docWindow;
            }
        }
    }
}
