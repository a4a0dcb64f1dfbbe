using System;

namespace Autodesk.AutoCAD.Windows
{
    public partial class DocumentWindow
    {
        /// <summary>
        /// For windows whose content is made by a subclass (WPFDocumentWindow).
        /// </summary>
        protected DocumentWindow()
        {
        }

        /// <summary>
        /// The application owns the native window, so the wrapper never deletes it.
        /// </summary>
        private protected unsafe DocumentWindow(AcApDocWindow* docWindow)
            : base((CWnd*)docWindow, false)
        {
        }

        /// <summary>
        /// Lets go of the native reactor, if one was attached.
        /// </summary>
        private unsafe void pcf()
        {
            m_pDocWindowReactor = null;
        }
    }
}
