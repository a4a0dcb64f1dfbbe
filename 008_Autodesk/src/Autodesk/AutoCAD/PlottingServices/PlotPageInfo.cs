/*
 * Exposes per-page plot statistics from a native page-info object. Every property asks the native
 * object again on each read, so values are never cached on the managed side.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.PlottingServices
{
    /// <summary>
    /// PlotPageInfo
    /// </summary>
    [Autodesk.AutoCAD.Runtime.Wrapper("AcPlPlotPageInfo")]
    public sealed partial class PlotPageInfo : Autodesk.AutoCAD.Runtime.RXObject
    {
        #region Methods
        /// <summary>
        /// Reinterprets the wrapped pointer as the native page-info object that each getter
        /// queries.
        /// </summary>
        internal unsafe AcPlPlotPageInfo* GetImpObj()
        {
            return (AcPlPlotPageInfo*)(this.UnmanagedObject.ToPointer());
        }

        /// <summary>
        /// Wraps an existing native pointer; ownership follows the `autoDelete` flag passed to the
        /// base class.
        /// </summary>
        internal PlotPageInfo(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
        }
        #endregion
        #region Properties
        unsafe public int EntityCount
        {
            get
            {
                // Returns the native count unchanged; no range check is done here.
                return acplPlotPageInfoGetEntityCount(GetImpObj());
            }
        }

        unsafe public int RasterCount
        {
            get
            {
                return acplPlotPageInfoGetRasterCount(GetImpObj());
            }
        }

        unsafe public int OleObjectCount
        {
            get
            {
                return acplPlotPageInfoGetOleObjectCount(GetImpObj());
            }
        }

        unsafe public int GradientCount
        {
            get
            {
                return acplPlotPageInfoGetGradientCount(GetImpObj());
            }
        }

        unsafe public int ShadedViewportType
        {
            get
            {
                // Returned as a plain integer rather than an enum; the value is passed through
                // from the native call as is.
                return acplPlotPageInfoGetShadedViewportType(GetImpObj());
            }
        }
        #endregion
    }
}
