/*
 * Enterprise, Main and Partial take implicit values 0, 1 and 2, so reordering the members changes
 * their numbers.
 */
using Autodesk.AutoCAD.Runtime.Cpp;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.Internal.Windows
{
    public enum MenuGroupTypeEnum
    {
        Enterprise,

        Main,

        Partial
    }
}
