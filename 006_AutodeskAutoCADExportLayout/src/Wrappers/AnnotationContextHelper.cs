using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ExportLayout.Wrappers
{
    /// <summary>
    /// Has no members yet.
    /// </summary>
    public sealed class AnnotationContextHelper
    {
    }
}
