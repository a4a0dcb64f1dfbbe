/*
 * Wraps a native AcPlPlotConfig as an RXObject; GetImpObj recasts the stored unmanaged pointer to
 * that native type for internal calls.
 */
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.PlottingServices
{
    [Autodesk.AutoCAD.Runtime.WrapperAttribute("AcPlPlotConfig")]
    public sealed partial class PlotConfig : RXObject
    {
        internal unsafe AcPlPlotConfig* GetImpObj()
        {
            return (AcPlPlotConfig*)UnmanagedObject.ToPointer();
        }

        internal PlotConfig(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }
    }
}
