// Stand-in for the host geometry library's tolerance: the two limits within which points
// (EqualPoint) and vectors (EqualVector) count as equal.
namespace Autodesk.AutoCAD.Geometry
{
    public partial struct Tolerance
    {
        public Tolerance(double equalVector, double equalPoint)
        {
            EqualVector = equalVector;
            EqualPoint = equalPoint;
        }

        public double EqualVector { get; }
        public double EqualPoint { get; }

        public static Tolerance Global { get; } = new Tolerance(1e-12, 1e-10);
    }
}
