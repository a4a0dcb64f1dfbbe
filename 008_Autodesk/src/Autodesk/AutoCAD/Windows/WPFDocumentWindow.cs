/*
 * DocumentWindow subclass whose Document is a managed object stored through SetDocument, not one
 * read from native code. Derived classes may override its four empty lifecycle hooks.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Interop;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;

namespace Autodesk.AutoCAD.Windows
{
    public class WPFDocumentWindow : DocumentWindow
    {
        protected internal virtual void OnCreate() { }
        protected internal virtual void OnLoad() { }
        protected internal virtual void OnActivate() { }
        protected internal virtual void OnDestroy() { }

        protected void SetDocument(object document)
        {
            m_document = document;
        }

        /// <summary>
        /// Returns null until SetDocument has been called.
        /// </summary>
        private protected override object GetDocumentInternal()
        {
            return m_document;
        }

        private Visual m_wpfVisual;
        private object m_document;
    } // WPFDocumentWindow...
} // namespace Autodesk.AutoCAD.Windows
