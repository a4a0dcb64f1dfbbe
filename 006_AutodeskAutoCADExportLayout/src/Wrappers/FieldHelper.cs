/*
 * Declares an empty FieldHelper class in the export wrappers namespace.
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.ExportLayout.Wrappers
{
    public sealed class FieldHelper
    {
    }
}
