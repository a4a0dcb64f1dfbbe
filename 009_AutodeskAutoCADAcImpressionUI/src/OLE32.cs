using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    /// <summary>
    /// The system's COM functions that finding the tool needs, answered by the host's system
    /// (StandIn.Com). CoCreateInstance gives null when the object can't be made.
    /// </summary>
    internal static class OLE32
    {
        public static int GetRunningObjectTable(int reserved, out IRunningObjectTable runningObjectTable)
        {
            return StandIn.Com.GetRunningObjectTable(reserved, out runningObjectTable);
        }

        public static int CreateBindCtx(int reserved, out IBindCtx bindCtx)
        {
            return StandIn.Com.CreateBindCtx(reserved, out bindCtx);
        }

        public static object CoCreateInstance(Guid classID, object outer, CLSCTX context, Guid interfaceID)
        {
            object instance;
            int hr = StandIn.Com.CoCreateInstance(classID, outer, (int)context, interfaceID, out instance);
            return hr < 0 ? null : instance;
        }

        public static int CoGetTreatAsClass(ref Guid oldClassID, out Guid newClassID)
        {
            return StandIn.Com.CoGetTreatAsClass(ref oldClassID, out newClassID);
        }

        public static int ProgIDFromCLSID(ref Guid classID, out string progID)
        {
            return StandIn.Com.ProgIDFromCLSID(ref classID, out progID);
        }
    }

    /// <summary>
    /// Where a created object may run.
    /// </summary>
    [Flags]
    internal enum CLSCTX
    {
        CLSCTX_INPROC_SERVER = 0x1,
        CLSCTX_INPROC_HANDLER = 0x2,
        CLSCTX_LOCAL_SERVER = 0x4,
        CLSCTX_REMOTE_SERVER = 0x10,
        CLSCTX_ALL = CLSCTX_INPROC_SERVER | CLSCTX_INPROC_HANDLER | CLSCTX_LOCAL_SERVER | CLSCTX_REMOTE_SERVER
    }

    /// <summary>
    /// The component categories manager's lookups; the first two entries keep the interface's order.
    /// </summary>
    [ComImport, Guid("0002E013-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ICatInformation
    {
        void EnumCategories(int lcid, out IntPtr enumCategoryInfo);

        void GetCategoryDesc(ref Guid categoryID, int lcid, [MarshalAs(UnmanagedType.LPWStr)] out string description);

        /// <summary>
        /// The classes that implement the given categories; -1 required categories asks for none.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IEnumGUID RemoteEnumClassesOfCategories(int implementedCount, [MarshalAs(UnmanagedType.LPArray)] Guid[] implemented,
                                                int requiredCount, [MarshalAs(UnmanagedType.LPArray)] Guid[] required);
    }

    [ComImport, Guid("0002E000-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEnumGUID
    {
        /// <summary>
        /// S_OK (0) when all count ids were fetched, S_FALSE (1) when fewer were.
        /// </summary>
        [PreserveSig]
        int Next(int count, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] Guid[] ids, IntPtr fetched = default(IntPtr));
    }
}
