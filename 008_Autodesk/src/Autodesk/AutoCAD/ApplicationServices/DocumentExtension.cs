/*
 * Extension methods on Document. The two close helpers only pick the discard flag and the optional
 * file name passed to CloseInternal. The preview capture hands the native document pointer to
 * Module1.captureActiveLayout and turns the returned buffer into a Bitmap.
 */
using System;
using System.Drawing;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static partial class DocumentExtension
    {
        public static void CloseAndSave(this Document doc, string fileName)
        {
            CloseInternal(doc, false, fileName);
        }

        public static void CloseAndDiscard(this Document doc)
        {
            CloseInternal(doc, true, null);
        }

        public static unsafe Bitmap CapturePreviewImage(this Document doc, uint width, uint height)
        {
            if (doc == null)
                throw new ArgumentNullException();

            IntPtr documentObject = doc.UnmanagedObject;
            AcApDocument* docPtr = (AcApDocument*)documentObject.ToPointer();
            void* ptr = Module1.captureActiveLayout(docPtr, width, height);
            IntPtr ptrAsIntPtr = new IntPtr(ptr);
            Bitmap result = Marshaler.BitmapInfoToBitmap(ptrAsIntPtr);
            // The native buffer is freed only after BitmapInfoToBitmap has built the Bitmap from
            // it.
            Module1.delete(ptr, 44u);
            return result;
        }

        public static DocumentWindow GetDocumentWindow(this Document document)
        {
            Window windowWrapper = document?.Window;
            // Returns null for a null document or one with no Window; otherwise the result is
            // whatever window the collection finds for that handle.
            return windowWrapper != null ? Application.DocumentWindowCollection.FindDocumentWindowByHandle(windowWrapper.Handle) : null;
        }
    }
}
