/*
 * Wraps a native AcPlPlotProgress through DisposableWrapper, with GetImpObj recasting the stored
 * pointer.
 */
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.PlottingServices
{
    [Autodesk.AutoCAD.Runtime.WrapperAttribute("AcPlPlotProgress")]
    public partial class PlotProgress : DisposableWrapper
    {
        internal unsafe AcPlPlotProgress* GetImpObj()
        {
            return (AcPlPlotProgress*)UnmanagedObject.ToPointer();
        }

        internal PlotProgress(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }

        /// <summary>
        /// The empty body makes the base class's deletion step do nothing for this type and for
        /// subclasses that do not override it again.
        /// </summary>
        protected override void DeleteUnmanagedObject()
        {
        }
    }
}
