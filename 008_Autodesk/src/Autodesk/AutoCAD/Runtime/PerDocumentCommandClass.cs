/*
 * Gives each open document its own instance of a command's declaring class. `Invoke` looks up, or
 * lazily creates, the instance for the active document and runs the method on it. A
 * `DocumentToBeDestroyed` handler, subscribed in the constructor, disposes that document's
 * instance and drops it from the map. `Dispose` unsubscribes the handler before the base class
 * cleans up.
 */
using Autodesk.AutoCAD.ApplicationServices;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// PerDocumentCommandClass
    /// </summary>
    internal class PerDocumentCommandClass : CommandClass
    {
        /// <summary>
        /// Holds at most one instance per document, because entries are added only when a lookup
        /// fails. Each entry is removed when its document is about to be destroyed.
        /// </summary>
        private Dictionary<Document, object> m_map;

        public PerDocumentCommandClass()
        {
            this.m_map = new Dictionary<Document, object>();
            
            bool sub_dispose = false;
            // If subscribing throws, `sub_dispose` stays false, so the finally block releases the
            // base class before the exception leaves the constructor.
            try
            {
                Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.DocumentToBeDestroyed += new DocumentCollectionEventHandler(this.OnDocumentToBeDestroyed);
                sub_dispose = true;
            }
            finally
            {
                if (!sub_dispose)
                {
                    base.Dispose(true);
                }
            }
        }

        private void DetachDocumentEvents()
        {
            // A new delegate over the same target and method compares equal to the one added, so
            // this removes the original subscription.
            Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.DocumentToBeDestroyed -= new DocumentCollectionEventHandler(this.OnDocumentToBeDestroyed);
        }

        /// <summary>
        /// Invoke
        /// </summary>
        public override void Invoke(MethodInfo mi, [MarshalAs(UnmanagedType.U1)] bool bLispFunction)
        {
            object obj = null;
            Document mdiActiveDocument = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            // Keyed on the active document at call time; the first command in a document creates
            // an instance of `mi.ReflectedType`, and later commands in that document reuse it.
            if (!this.m_map.TryGetValue(mdiActiveDocument, out obj))
            {
                obj = Factory.Create(mi.ReflectedType);
                this.m_map.Add(mdiActiveDocument, obj);
            }

            // Runs the method against the per-document instance instead of the null target used by
            // the base class.
            base.InvokeWorkerWithExceptionFilter(mi, obj, bLispFunction);
        }

        /// <summary>
        /// OnDocumentToBeDestroyed
        /// </summary>
        public virtual void OnDocumentToBeDestroyed(object sender, DocumentCollectionEventArgs e)
        {
            IDisposable disposable;
            object obj;
            // Documents that never ran a command have no entry and are ignored.
            if (this.m_map.TryGetValue(e.Document, out obj))
            {
                disposable = obj as IDisposable;

                #region DISPOSE
                // Instances that do not implement `IDisposable` are simply dropped from the map.
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                #endregion

                this.m_map.Remove(e.Document);
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="a">true when called from Dispose().</param>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool a)
        {
            if (a)
            {
                // The finally block ensures the base cleanup still runs if unsubscribing throws.
                try
                {
                    this.DetachDocumentEvents();
                }
                finally
                {
                    // base class dispose
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
