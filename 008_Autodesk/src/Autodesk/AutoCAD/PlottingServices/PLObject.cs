/*
 * Gives internal code typed access to the native plot object behind this managed RXObject by
 * reinterpreting its wrapped pointer.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.GraphicsSystem;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.PlottingServices
{
    [Wrapper("AcEditor")]
    public class PLObject : RXObject
    {
        /// <summary>
        /// The cast is unchecked, so the result is only meaningful while UnmanagedObject points at
        /// a live AcPlObject.
        /// </summary>
        internal unsafe AcPlObject* GetImpObj()
        {
            return (AcPlObject*)UnmanagedObject.ToPointer();
        }
    }

}
