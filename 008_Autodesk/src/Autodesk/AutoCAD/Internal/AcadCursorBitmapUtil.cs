/*
 * Keeps a stack of native pointers for each document and releases them through cleanup helpers:
 * one document's entries just before that document is destroyed, and the entries of every open
 * document on dispose. The constructor subscribes to the document manager's DocumentToBeDestroyed
 * event, so an instance needs Application.DocumentManager to be available when it is created.
 * Cursor offsets pass straight through to a native export of acad.exe.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Internal;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.ApplicationServices.Core;

namespace Autodesk.AutoCAD.Internal
{
    public partial class AcadCursorBitmapUtil : IDisposable
    {
        /// <summary>
        /// The Cdecl calling convention must match the native export, and the wrapper discards the
        /// int result.
        /// </summary>
        [DllImport("acad.exe", EntryPoint = "acedSetSupplementalCursorOffset", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = false)]
        private static extern int acedSetSupplementalCursorOffset(int x, int y);
        /// <summary>
        /// Each stack holds IntPtr handles that belong to its key document.
        /// </summary>
        private readonly Dictionary<Autodesk.AutoCAD.ApplicationServices.Document, Stack<IntPtr>> m_docCursorInfoDict;

        private bool disposed = false;

        private void DocumentToBeDestroyed(object sender, Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventArgs e)
        {
            Document document = e.Document;
            // Clears only the document that is about to close; other documents keep their stacks.
            CleanupCursorForDoc(document);
        }

        public AcadCursorBitmapUtil()
        {
            m_docCursorInfoDict = new Dictionary<Document, Stack<IntPtr>>();
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentToBeDestroyed += new Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventHandler(DocumentToBeDestroyed);
        }

        #region IDisposable Members

        private void DestroyCursors()
        {
            CleanupCursorOfAllOpenDocs();
            disposed = true;
        }

        public void SetSupplementalCursorOffset(int x, int y)
        {
            acedSetSupplementalCursorOffset(x, y);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool param)
        {
            if (param)
            {
                CleanupCursorOfAllOpenDocs();
                disposed = true;
            }
            else
            {
                CleanupCursorOfAllOpenDocs();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime that no finalizer call is needed once cleanup has run.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
