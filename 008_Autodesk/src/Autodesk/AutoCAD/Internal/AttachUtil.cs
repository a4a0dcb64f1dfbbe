/*
 * Exposes the xclip and viewport-clip commands as static methods that forward directly to native
 * Module1 routines. Instances only follow the IDisposable pattern, and the Dispose(bool) body is
 * empty.
 */
using System;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Internal
{
    public sealed partial class AttachUtil : IDisposable
    {
        static bool bISMUIDbxLoaded = false;

        static bool bIsPointCloudCrxLoaded = false;
        static bool bIsPointCloudArxLoaded = false;

        static bool bIsBIMUnderlayCrxLoaded = false;
        static bool bIsBIMUnderlayArxLoaded = false;

        public AttachUtil()
        {
        }

        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool isDisposing)
        {
        }

        public static void XClip()
        {
            Module1.xClip();
        }

        public static void VPClip()
        {
            Module1.vpclip();
        }

        public void Dispose()
        {
            Dispose(true);

            // After an explicit Dispose, no finalizer runs for this instance.
            GC.SuppressFinalize(this);
        }        
    }
}
