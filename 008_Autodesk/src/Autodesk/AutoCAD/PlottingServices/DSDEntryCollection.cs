/*
 * Lets a native list of DSD entries be walked with foreach. The collection wraps a native
 * AcPlDSDEntries pointer, and its enumerator indexes straight into that object's m_DsdEntries
 * array, wrapping each element in a DsdEntry that does not own it.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;


namespace Autodesk.AutoCAD.PlottingServices
{
    internal class DsdEntryCollectionEnumerator : System.Collections.IEnumerator
    {
        private DsdEntryCollection m_col;
        private int m_i;
        protected internal DsdEntryCollectionEnumerator(DsdEntryCollection collection)
        {
            m_col = collection;
            // Starts before the first element, as IEnumerator requires, so MoveNext must be called
            // before Current.
            m_i = -1;
        }

        public virtual unsafe object Current
        {
            get
            {
                // The range is checked against the live Count on every read; with Count 3, indexes
                // 0 to 2 succeed and -1 or 3 throw.
                if (m_i >= 0 && m_i < m_col.Count)
                {
                    AcPlDSDEntry* source = m_col.GetImpObj()->m_DsdEntries;
                    // Pointer arithmetic steps by whole entries; autoDelete false leaves the
                    // memory owned by the native collection.
                    return new DsdEntry((IntPtr)(source + m_i), false);
                }
                else
                    throw new System.InvalidOperationException();
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool MoveNext()
        {
            m_i++;
            // With Count 3, successive calls return true for indexes 0, 1 and 2, then false at 3.
            return m_i < m_col.Count;
        }

        public virtual void Reset()
        {
            m_i = -1;
        }
    }

    [Wrapper("AcPlDSDEntries")]
    public sealed partial class DsdEntryCollection : DisposableWrapper, System.Collections.ICollection
    {
        internal unsafe AcPlDSDEntries* GetImpObj()
        {
            IntPtr impObj = this.UnmanagedObject;
            return (AcPlDSDEntries*)impObj.ToPointer();
        }
        internal DsdEntryCollection(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete)
            : base(unmanagedPointer, autoDelete)
        {
        }

        [SpecialName]
        internal Object get_SyncRoot()
        {
            return null;
        }

        [SpecialName]
        [return: MarshalAs(UnmanagedType.U1)]
        internal bool get_IsSynchronized()
        {
            return false;
        }
        
        public System.Collections.IEnumerator GetEnumerator()
        {
            return new DsdEntryCollectionEnumerator(this);
        }


        public void CopyTo(DsdEntry[] array, int index)
        {
            ((System.Collections.ICollection)this).CopyTo(array, index);
        }
    }
}
