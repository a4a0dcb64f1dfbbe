/*
 * Partial wrapper for a native AcApDocWindow. Its properties and the Close and Activate methods
 * each pass the pointer from GetImpObj to a Module1 function. Create builds a wrapper and
 * registers it in the application's DocumentWindowCollection. The internal On methods raise the
 * two events whose handlers live in the delegate fields. Document is resolved through the virtual
 * GetDocumentInternal, so subclasses can return a different object.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using System.Windows;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Windows
{
    [Wrapper("AcApDocWindow")]
    public partial class DocumentWindow : Window
    {
        private DocumentWindowLoadedEventHandler m_documentWindowLoadedEvent;
        private DocumentWindowUpdatedEventHandler m_documentWindowUpdatedEvent;
        private unsafe DocWindowReactor* m_pDocWindowReactor;

        public unsafe bool CanClose
        {
            get { bool ret = Module1.acedDocWindowCanClose(GetImpObj()); GC.KeepAlive(this); return ret; }
        }

        public unsafe string Title
        {
            get { string ret = new string((Module1.may(GetImpObj()))); GC.KeepAlive(this); return ret; }
        }

        /// <summary>
        /// Typed as object because the value comes from the virtual GetDocumentInternal.
        /// DrawingDocumentWindow hides it with a Document-typed version, and WPFDocumentWindow
        /// returns whatever SetDocument stored.
        /// </summary>
        public object Document
        {
            get { return GetDocumentInternal(); }
        }

        public unsafe bool CanUpdate
        {
            get { bool ret = Module1.mba(GetImpObj()); GC.KeepAlive(this); return ret; }
        }

        public unsafe bool IsFloating
        {
            get { bool ret = Module1.maz(GetImpObj()); GC.KeepAlive(this); return ret; }
        }

        public unsafe void Close()
        {
            Module1.mav(GetImpObj());
            GC.KeepAlive(this);
        }

        public unsafe void Activate()
        {
            Module1.mau(GetImpObj());
            GC.KeepAlive(this);
        }

        public event DocumentWindowLoadedEventHandler DocumentWindowLoaded
        {
            add
            {
                // Handlers are combined into the single field that OnDocumentWindowLoaded invokes.
                m_documentWindowLoadedEvent = (DocumentWindowLoadedEventHandler)Delegate.Combine(m_documentWindowLoadedEvent, value);
                GC.KeepAlive(this);
            }
            remove
            {
                m_documentWindowLoadedEvent = (DocumentWindowLoadedEventHandler)Delegate.Remove(m_documentWindowLoadedEvent, value);
                GC.KeepAlive(this);
            }
        }

        public event DocumentWindowUpdatedEventHandler DocumentWindowUpdated
        {
            add
            {
                m_documentWindowUpdatedEvent = (DocumentWindowUpdatedEventHandler)Delegate.Combine(m_documentWindowUpdatedEvent, value);
                GC.KeepAlive(this);
            }
            remove
            {
                m_documentWindowUpdatedEvent = (DocumentWindowUpdatedEventHandler)Delegate.Remove(m_documentWindowUpdatedEvent, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Returns null when the pointer is null or the application has no
        /// DocumentWindowCollection. Otherwise a new wrapper is built on every call and registered
        /// in the collection under its native pointer before it is returned.
        /// </summary>
        internal static unsafe DocumentWindow Create(AcApDocWindow* docWindow)
        {
            if (docWindow == null)
                return null;

            var collection = Autodesk.AutoCAD.ApplicationServices.Application.DocumentWindowCollection;
            if (collection == null)
                return null;

            var result = new DocumentWindow(docWindow);
            collection.AddDocumentWindow(docWindow, result);
            return result;
        }

        internal static unsafe DocumentWindow Create(IntPtr unmanagedPointer)
        {
            return Create((AcApDocWindow*)unmanagedPointer.ToPointer());
        }

        internal void OnDocumentWindowLoaded()
        {
            // Handlers run synchronously on the calling thread with an empty EventArgs; with no
            // handlers attached, only KeepAlive runs.
            if (m_documentWindowLoadedEvent != null)
            {
                m_documentWindowLoadedEvent(this, new EventArgs());
            }
            else
                GC.KeepAlive(this);
        }

        internal void OnDocumentWindowUpdated()
        {
            if (m_documentWindowUpdatedEvent != null)
            {
                m_documentWindowUpdatedEvent(this, new EventArgs());
            }
            else
                GC.KeepAlive(this);
        }

        internal unsafe AcApDocWindow* GetImpObj()
        {
            IntPtr p = UnmanagedObject;
            AcApDocWindow* ptr = (AcApDocWindow*)p.ToPointer();
            GC.KeepAlive(this);
            return ptr;
        }

        /// <summary>
        /// Empty override, so disposing the wrapper does not free the native window through this
        /// method.
        /// </summary>
        protected override void DeleteUnmanagedObject() { }

        private protected virtual unsafe object GetDocumentInternal()
        {
            // The returned object is wrapped by RXObject.Create with autoDelete set to false.
            AcRxObject* dbPtr = Module1.maw(GetImpObj());
            IntPtr dbPtrAsPtr = new IntPtr(dbPtr);

            var o = Autodesk.AutoCAD.Runtime.RXObject.Create(dbPtrAsPtr, false);
            GC.KeepAlive(this);
            return o;
        }

        /// <summary>
        /// On explicit disposal pcf runs first, and the finally block still disposes the base if
        /// pcf throws. From a finalizer pcf is skipped and only the base runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    pcf();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    } // DocumentWindow...
} // namespace Autodesk.AutoCAD.Windows
