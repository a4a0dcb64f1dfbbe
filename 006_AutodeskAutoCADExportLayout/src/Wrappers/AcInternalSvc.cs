using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.ExportLayout.Wrappers
{
    public sealed class AcInternalSvc
    {
        /// <summary>
        /// vpNumber is the viewport number passed straight to the host, not an index into a
        /// collection.
        /// </summary>
        public static void SetCurrentViewport(int vpNumber)
        {
            Module1.acedSetCurrentVPort(vpNumber);
        }

    }
}
