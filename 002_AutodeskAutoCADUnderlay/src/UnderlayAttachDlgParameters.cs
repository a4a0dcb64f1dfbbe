using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.Underlay
{
    /// <summary>
    /// One sheet chosen in the attach dialog: the key of its definition in the definitions
    /// dictionary, its page number, units and extents. The placement (insertion point, scale,
    /// rotation in radians, and which of them are asked for on screen) is the dialog's, shared by
    /// all the sheets of one attach.
    /// </summary>
    public sealed class UnderlayAttachDlgParameters
    {
        public UnderlayAttachDlgParameters(string key, int pageNumber, UnitsValue sheetUnits, Extents2d sheetExtents)
        {
            Key = key;
            PageNumber = pageNumber;
            SheetUnits = sheetUnits;
            SheetExtents = sheetExtents;
        }

        public string Key { get; private set; }

        public int PageNumber { get; private set; }

        public UnitsValue SheetUnits { get; private set; }

        public Extents2d SheetExtents { get; private set; }

        public static Point3d InsertionPoint { get; set; }

        public static Scale3d ScaleFactor { get; set; } = new Scale3d(1.0);

        public static double RotationFactor { get; set; }

        public static bool PromptInsertion { get; set; } = true;

        public static bool PromptScale { get; set; }

        public static bool PromptRotation { get; set; }
    }
}
