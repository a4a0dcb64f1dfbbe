using System.Windows.Forms;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>
    /// Provides access to command line user input for AutoCAD commands.
    /// </summary>
    [Wrapper("AcEditor")]
    public class Editor
    {
        /// <summary>
        /// A parameterless public constructor; it wraps no native object here.
        /// </summary>
        public Editor() { }
    }
}
