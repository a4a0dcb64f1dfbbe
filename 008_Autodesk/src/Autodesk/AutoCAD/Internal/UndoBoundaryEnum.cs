/*
 * Names undo boundary markers as distinct bit values.
 */
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Internal.Windows;
using Autodesk.AutoCAD.Runtime.Cpp;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.Internal
{
    public enum UndoBoundaryEnum
    {
        /// <summary>
        /// Values are not in numeric order (0x0004, 0x0800, 0x0008, 0x0010), but each is a single
        /// bit, so they can be ORed and tested independently.
        /// </summary>
        SubCommandBoundary = 0x0004,
        SubCommandWall = 0x0800,
        CommandBoundaryStart = 0x0008,
        CommandBoundaryEnd = 0x0010
    }
}
