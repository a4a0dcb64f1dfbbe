/*
 * Narrows PlotProgress to a native AcPlPlotProgressDialog: GetImpObj hides the base method and
 * casts the pointer the base returns to the dialog type.
 */
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.PlottingServices
{
    [Autodesk.AutoCAD.Runtime.WrapperAttribute("AcPlPlotProgressDialog")]
    public sealed partial class PlotProgressDialog : PlotProgress
    {
        internal new unsafe AcPlPlotProgressDialog* GetImpObj()
        {
            return (AcPlPlotProgressDialog*)base.GetImpObj();
        }

        internal PlotProgressDialog(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }

        /// <summary>
        /// Runs the inherited dispose path, whose native-deletion step PlotProgress leaves empty,
        /// since this class does not override it.
        /// </summary>
        public void Destroy()
        {
            Dispose();
        }
    }
}
