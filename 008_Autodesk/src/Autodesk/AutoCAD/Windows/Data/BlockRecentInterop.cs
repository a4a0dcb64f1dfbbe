using System;
using System.Windows;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Autodesk.AutoCAD.Windows.Data
{
    /// <summary>
    /// Provides interop functionality for block recent data.
    /// </summary>
    public class BlockRecentInterop : IDisposable
    {
        //  Constructors ============================================================  

        /// <summary>
        /// Creates a new instance of a <see cref="BlockRecentInterop"/> object.
        /// </summary>
        public BlockRecentInterop()
        {
            // Each new instance attaches to the host, so every construction needs a matching
            // Dispose to detach again.
            NativeMethods.AttachBlockRecent(NativeMethods.GetBlockRecentHost());
        }

        /// <summary>
        /// Releases the native block recent data.
        /// </summary>
        private void ReleaseNative()
        {
            // The host is looked up again here rather than stored, so detach acts on whatever host
            // is current at release.
            NativeMethods.DetachBlockRecent(NativeMethods.GetBlockRecentHost());
        }

        //  IDisposable =============================================================  

        /// <summary>
        /// Called by IDisposable.Dispose(). Disposes and frees unmanaged objects.
        /// </summary>
        /// <param name="disposing">
        /// A value of true indicates being called from Dispose, a value of
        /// false indicates being called by the garbage collector.
        /// </param>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only the Dispose path detaches the native link. A call with false leaves it
            // attached, so callers must dispose each instance.
            if (disposing)
                ReleaseNative();
        }

        /// <summary>
        /// Disposes and frees unmanaged objects by calling Dispose(true).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    };
} //namespace
