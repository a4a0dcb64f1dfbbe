using System;
using System.Collections;

namespace Autodesk.AutoCAD.PlottingServices
{
    /// <summary>
    /// A sheet list with its publish options. ReadDsd and WriteDsd load and save it as a DSD file: a
    /// plain text file of [sections] and key=value lines, one section for the job and one per sheet.
    /// </summary>
    public sealed partial class DsdData
    {
        public unsafe DsdData() : this((IntPtr)Interop.AcPlDSDData_Create(), true)
        {
        }

        /// <summary>A copy of the sheets; change it and give it back through SetDsdEntryCollection.</summary>
        public unsafe DsdEntryCollection GetDsdEntryCollection()
        {
            return new DsdEntryCollection((IntPtr)Interop.AcPlDSDData_GetDsdEntryCollection(GetImpObj()), true);
        }

        public unsafe void ReadDsd(string dsdFilePath)
        {
            Interop.AcPlDSDData_ReadDsd(GetImpObj(), dsdFilePath);
        }

        public unsafe void WriteDsd(string dsdFilePath)
        {
            Interop.AcPlDSDData_WriteDsd(GetImpObj(), dsdFilePath);
        }
    }

    public sealed partial class DsdEntry
    {
        public unsafe DsdEntry() : this((IntPtr)Interop.AcPlDSDEntry_Create(), true)
        {
        }
    }

    public sealed partial class DsdEntryCollection
    {
        public unsafe DsdEntryCollection() : this((IntPtr)Interop.AcPlDSDEntries_Create(), true)
        {
        }

        public unsafe int Count
        {
            get { return GetImpObj()->m_count; }
        }

        /// <summary>Adds a copy of the entry and returns its index.</summary>
        public unsafe int Add(DsdEntry entry)
        {
            return Interop.AcPlDSDEntries_Add(GetImpObj(), entry.GetImpObj());
        }

        object ICollection.SyncRoot
        {
            get { return get_SyncRoot(); }
        }

        bool ICollection.IsSynchronized
        {
            get { return get_IsSynchronized(); }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            foreach (object entry in this)
                array.SetValue(entry, index++);
        }
    }
}
