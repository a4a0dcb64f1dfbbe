/*
 * Wraps a native AcPlPlotLogger through DisposableWrapper; GetImpObj recasts the stored pointer,
 * and the constructor's autoDelete flag goes straight to the base.
 */
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.PlottingServices
{
    [Autodesk.AutoCAD.Runtime.WrapperAttribute("AcPlPlotLogger")]
    public sealed partial class PlotLogger : DisposableWrapper
    {
        internal unsafe AcPlPlotLogger* GetImpObj()
        {
            return (AcPlPlotLogger*)UnmanagedObject.ToPointer();
        }

        internal PlotLogger(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }
    }
}
