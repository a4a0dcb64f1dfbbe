/*
 * Wraps a native preview-end-plot record and exposes only its status. The wrapper reads the first
 * integer of the record as the status and deletes the record itself when the unmanaged object is
 * released.
 */
using Autodesk.AutoCAD.PlottingServices;
using System;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.PlottingServices
{
    /// <summary>
    /// PreviewEndPlotInfo
    /// </summary>
    [Autodesk.AutoCAD.Runtime.Wrapper("ACPL_PREVIEWENDPLOT")]
    public sealed partial class PreviewEndPlotInfo : Autodesk.AutoCAD.Runtime.DisposableWrapper
    {

        #region Methods
            unsafe internal ACPL_PREVIEWENDPLOT* GetImpObj()
            {
                return (ACPL_PREVIEWENDPLOT *) (this.UnmanagedObject.ToPointer());
            }

            internal PreviewEndPlotInfo(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete) : base(unmanagedPointer, autoDelete)
            {
            }
        #endregion
        #region Properties
        unsafe public PreviewEndPlotStatus Status
        {
            get
            {
                // Reads the first four bytes of the native record as an integer and casts that
                // integer to the status enum.
                return (PreviewEndPlotStatus) (*((int*) GetImpObj()));
            }
        }
        #endregion
        #region Hidden Methods
        protected sealed override unsafe void DeleteUnmanagedObject()
        {
            // Deletes the native record through its typed pointer whenever the base class asks for
            // the unmanaged object to be freed.
            delete(GetImpObj());
        }
        #endregion
    }
}
