// Stand-in for the host geometry library's 3D point (continued): comparing two points exactly.
namespace Autodesk.AutoCAD.Geometry
{
    public partial struct Point3d
    {
        public static bool operator ==(Point3d a, Point3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Point3d a, Point3d b) => !(a == b);
    }
}
