/*
 * Wraps a native AcPlDSDData publishing description so managed code can read and set its fields.
 * Each property calls a matching Interop getter or setter on the pointer from GetImpObj, so the
 * wrapper caches nothing and every read reflects the native object's current state. Text comes
 * back as new managed strings, counts and versions are converted between int and UInt32, and the
 * entry list, 3D DWF options and copies are all reached through the same native pointer.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.PlottingServices
{
    [Wrapper("AcPlDSDData")]
    public sealed partial class DsdData : RXObject
    {
        internal unsafe AcPlDSDData* GetImpObj()
        {
            // Reinterprets the wrapper's stored handle as the native type; every member below goes
            // through this.
            IntPtr impObj = this.UnmanagedObject;
            return (AcPlDSDData*)impObj.ToPointer();
        }

        internal DsdData(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete)
            : base(unmanagedPointer, autoDelete)
        {
        }
        public unsafe String ProjectPath
        {
            get
            {
                // The native text is copied into a new managed string, so later changes to the
                // native data do not alter a string already returned.
                return new String(Interop.AcPlDSDData_GetProjectPath(GetImpObj()));
            }
            set
            {
                Interop.AcPlDSDData_SetProjectPath(GetImpObj(), value);
            }
        }
        public unsafe String DestinationName
        {
            get
            {
                return new String(Interop.AcPlDSDData_GetDestinationName(GetImpObj()));
            }
            set
            {
                Interop.AcPlDSDData_SetDestinationName(GetImpObj(), value);
            }
        }
        public unsafe void SetDsdEntryCollection(DsdEntryCollection entries)
        {
            // Only the entries' native pointer is passed; a null argument throws
            // NullReferenceException here when GetImpObj is called on it.
            Interop.AcPlDSDData_SetDsdEntryCollection(GetImpObj(), entries.GetImpObj());
        }
        public unsafe SheetType SheetType
        {
            get
            {
                // Converts between the managed SheetType and the native AcPlDSDEntry.SheetType by
                // plain enum casts, so their numeric values must match.
                return (SheetType)Interop.AcPlDSDData_GetSheetType(GetImpObj());
            }
            set
            {
                Interop.AcPlDSDData_SetSheetType(GetImpObj(), (AcPlDSDEntry.SheetType)value);
            }
        }
        public unsafe String Password
        {
            get
            {
                return new String(Interop.AcPlDSDData_GetPassword(GetImpObj()));
            }
            set
            {
                Interop.AcPlDSDData_SetPassword(GetImpObj(), value);
            }
        }
        public unsafe int MajorVersion
        {
            get
            {
                // The native UInt32 is cast to int; in an unchecked context, values above
                // Int32.MaxValue come back negative, and setting -1 stores 4294967295.
                return (int)Interop.AcPlDSDData_GetMajorVersion(GetImpObj());
            }
            set
            {
                Interop.AcPlDSDData_SetMajorVersion(GetImpObj(), (System.UInt32)value);
            }
        }
        public unsafe int MinorVersion
        {
            get
            {
                return (int)Interop.AcPlDSDData_GetMinorVersion(GetImpObj());
            }
            set
            {
                Interop.AcPlDSDData_SetMinorVersion(GetImpObj(), (System.UInt32)value);
            }
        }
        public unsafe String SheetSetName
        {
            get
            {
                return new String(Interop.AcPlDSDData_GetSheetSetName(GetImpObj()));
            }
            set
            {
                Interop.AcPlDSDData_SetSheetSetName(GetImpObj(), value);
            }
        }
        /// <summary>
        /// The copy count uses the same UInt32 conversion as MajorVersion.
        /// </summary>
        public unsafe int NoOfCopies
        {
            get
            {
                return (int)Interop.AcPlDSDData_GetNoOfCopies(GetImpObj());
            }
            set
            {
                Interop.AcPlDSDData_SetNoOfCopies(GetImpObj(), (System.UInt32)value);
            }
        }
        public unsafe bool IsSheetSet
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // The ternary turns the native result into a plain bool; U1 marshals it as one
                // byte.
                return ((Interop.AcPlDSDData_GetIsSheetSet(GetImpObj())) ? true : false);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.AcPlDSDData_SetIsSheetSet(GetImpObj(), value);
            }
        }
        public unsafe bool IsHomogeneous
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return ((Interop.AcPlDSDData_GetIsHomogeneous(GetImpObj())) ? true : false);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.AcPlDSDData_SetIsHomogeneous(GetImpObj(), value);
            }
        }
        public unsafe bool PlotStampOn
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return ((Interop.AcPlDSDData_GetPlotStampOn(GetImpObj())) ? true : false);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.AcPlDSDData_SetPlotStampOn(GetImpObj(), value);
            }
        }
        public unsafe bool PromptForDwfName
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return ((Interop.AcPlDSDData_GetPromptForDwfName(GetImpObj())) ? true : false);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.AcPlDSDData_SetPromptForDwfName(GetImpObj(), value);
            }
        }
        public unsafe String SelectionSetName
        {
            get
            {
                return new String(Interop.AcPlDSDData_GetSelectionSetName(GetImpObj()));
            }
            set
            {
                Interop.AcPlDSDData_SetSelectionSetName(GetImpObj(), value);
            }
        }
        public unsafe String CategoryName
        {
            get
            {
                return new String(Interop.AcPlDSDData_GetCategoryName(GetImpObj()));
            }
            set
            {
                Interop.AcPlDSDData_SetCategoryName(GetImpObj(), value);
            }
        }
        public unsafe String LogFilePath
        {
            get
            {
                return new String(Interop.AcPlDSDData_GetLogFilePath(GetImpObj()));
            }    
            set
            {
                Interop.AcPlDSDData_SetLogFilePath(GetImpObj(), value);
            }
        }

        /// <summary>
        /// Each read builds a new Dwf3dOptions bound to this object. It holds no option values of
        /// its own, so changes made through any instance land in this native data.
        /// </summary>
        public Dwf3dOptions Dwf3dOptions { get { return new Dwf3dOptions(this); } }

        public unsafe DsdData Copy()
        {
            DsdData newData = new DsdData();
            // The new object's pointer goes first and this one second, so the fresh wrapper is
            // filled from this data; the returned DsdData is a separate object.
            Interop.AcPlDSDData_Copy(newData.GetImpObj(), GetImpObj());
            return newData;
        }
    }
}
