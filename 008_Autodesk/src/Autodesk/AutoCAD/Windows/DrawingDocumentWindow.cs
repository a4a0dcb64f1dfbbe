/*
 * DocumentWindow subclass for native AcApDwgDocWindow objects that exposes Document as an
 * ApplicationServices.Document. Its Create follows the base factory: a null pointer or a missing
 * collection gives null, and otherwise the new wrapper is registered under the pointer cast to
 * AcApDocWindow*.
 */
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Windows
{
    [Wrapper("AcApDwgDocWindow")]
    public class DrawingDocumentWindow : DocumentWindow
    {
        public new Autodesk.AutoCAD.ApplicationServices.Document Document
        {
            // The as cast gives null instead of throwing when the returned object is not a
            // Document.
            get { return GetDocumentInternal() as Autodesk.AutoCAD.ApplicationServices.Document; }
        }

        internal static unsafe DrawingDocumentWindow Create(AcApDwgDocWindow* docWindow)
        {
            if (docWindow == null)
                return null;

            var collection = Autodesk.AutoCAD.ApplicationServices.Application.DocumentWindowCollection;
            if (collection == null)
                return null;

            var result = new DrawingDocumentWindow(docWindow);
            collection.AddDocumentWindow((AcApDocWindow*)docWindow, result);
            return result;
        }

        internal static unsafe DrawingDocumentWindow Create(IntPtr unmanagedPointer)
        {
            return Create((AcApDwgDocWindow*)unmanagedPointer.ToPointer());
        }

        /// <summary>
        /// Private protected, so only subclasses in this assembly can call it directly; other code
        /// goes through Create.
        /// </summary>
        private protected unsafe DrawingDocumentWindow(AcApDwgDocWindow* docWindow)
            : base((AcApDocWindow*)docWindow)
        {
        }
    }
}
