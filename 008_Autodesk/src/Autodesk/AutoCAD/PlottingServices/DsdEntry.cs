/*
 * Wraps one native AcPlDSDEntry, exposing its drawing name, layout, title and two Nps strings as
 * properties that read and write straight through to the native object via Interop. Copy
 * duplicates the entry into a new wrapper.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;


namespace Autodesk.AutoCAD.PlottingServices
{
    [Wrapper("AcPlDSDEntry")]
    public sealed partial class DsdEntry : RXObject
    {
        internal unsafe AcPlDSDEntry* GetImpObj()
        {
            IntPtr impObj = this.UnmanagedObject;
            // Casts the stored handle; when the entry comes from DsdEntryCollection's enumerator,
            // this points into that collection's array.
            return (AcPlDSDEntry*)impObj.ToPointer();
        }
        internal DsdEntry(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete)
            : base(unmanagedPointer, autoDelete)
        {
        }
        public unsafe String DwgName
        {
            get
            {
                // Getters copy the native text into new managed strings; setters pass the managed
                // string to the native setter.
                return new String(Interop.AcPlDSDEntry_GetDwgName(GetImpObj()));
            }
            set
            {
                Interop.AcPlDSDEntry_SetDwgName(GetImpObj(), value);
            }
        }
        public unsafe String Layout
        {
            get
            {
                return new String(Interop.AcPlDSDEntry_GetLayout(GetImpObj()));
            }
            set
            {
                Interop.AcPlDSDEntry_SetLayout(GetImpObj(), value);
            }
        }
        public unsafe String Title
        {
            get
            {
                return new String(Interop.AcPlDSDEntry_GetTitle(GetImpObj()));
            }
            set
            {
                Interop.AcPlDSDEntry_SetTitle(GetImpObj(), value);
            }
        }
        public unsafe String Nps
        {
            get
            {
                return new String(Interop.AcPlDSDEntry_GetNps(GetImpObj()));
            }
            set
            {
                Interop.AcPlDSDEntry_SetNps(GetImpObj(), value);
            }
        }
        public unsafe String NpsSourceDwg
        {
            get
            {
                return new String(Interop.AcPlDSDEntry_GetNpsSourceDwg(GetImpObj()));
            }
            set
            {
                Interop.AcPlDSDEntry_SetNpsSourceDwg(GetImpObj(), value);
            }
        }

        public unsafe DsdEntry Copy()
        {
            DsdEntry newEntry = new DsdEntry();
            // Destination first, source second: the new entry is filled from this one and returned
            // as a separate object.
            Interop.AcPlDSDEntry_Copy(newEntry.GetImpObj(), GetImpObj());
            return newEntry;
        }
    }
}
