/*
 * Adapts a native document-window iterator to IEnumerator and wraps each item it yields as a
 * DocumentWindow through DocumentWindowCollection. Current throws before the first MoveNext and
 * whenever Module1.mbn returns true for the native iterator; MoveNext returns the negation of that
 * same test. Reset always throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.ApplicationServices
{
    [Wrapper("AcApDocWindowIterator")]
    internal partial class DocumentWindowIterator : DisposableWrapper, IEnumerator
    {
        /// <summary>
        /// True until the first MoveNext, which only clears it and does not advance, so the first
        /// item read is the native iterator's starting position.
        /// </summary>
        internal bool m_bBeforeFirst;

        public virtual unsafe object Current
        {
            get { if (m_bBeforeFirst || Module1.mbn(GetImpObj())) { throw new System.InvalidOperationException(); } DocumentWindow ret = DocumentWindowCollection.CreateDocumentWindow(Module1.mbm(GetImpObj())); GC.KeepAlive(this); return ret; }
        }

        public virtual unsafe bool MoveNext()
        {
            if (m_bBeforeFirst)
                m_bBeforeFirst = false;
            else
                Module1.mbl(GetImpObj());

            bool ret = !Module1.mbn(GetImpObj());
            GC.KeepAlive(this);
            return ret;
        }

        public virtual void Reset()
        {
            throw new NotSupportedException();
        }

        protected override unsafe void DeleteUnmanagedObject()
        {
            AcApDocWindowIterator* ptr = GetImpObj();

            if (ptr != (void*)0)
            {
                // Module1.mbj runs on the native iterator before its memory is freed; a null
                // pointer skips both calls.
                Module1.mbj(ptr);
                Module1.delete(ptr, 8uL);
            }

            GC.KeepAlive(this);
        }

        internal unsafe AcApDocWindowIterator* GetImpObj()
        {
            IntPtr p = UnmanagedObject;
            AcApDocWindowIterator* ptr = (AcApDocWindowIterator*)p.ToPointer();
            GC.KeepAlive(this);
            return ptr;
        }
    }
}
