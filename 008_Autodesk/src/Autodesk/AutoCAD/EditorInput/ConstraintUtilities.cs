/*
 * Declares ConstraintUtilities as a public class whose only member is an empty parameterless
 * constructor, so its instances hold no state.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.GraphicsSystem;

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// Utilities for manipulating constraints
    /// </summary>
    public class ConstraintUtilities
    {
        public ConstraintUtilities()
        {
        }
    }
}
