// Stand-in for the host geometry library's extents: axis-aligned boxes that grow to hold points.
// A new box holds nothing; the first point added sets both corners.
using System;

namespace Autodesk.AutoCAD.Geometry
{
    public partial struct Extents3d
    {
        private Point3d min, max;
        private bool set;

        public Extents3d(Point3d min, Point3d max)
        {
            this.min = min;
            this.max = max;
            set = true;
        }

        public Point3d MinPoint => min;
        public Point3d MaxPoint => max;

        public void AddPoint(Point3d p)
        {
            if (!set) { min = max = p; set = true; return; }
            min = new Point3d(Math.Min(min.X, p.X), Math.Min(min.Y, p.Y), Math.Min(min.Z, p.Z));
            max = new Point3d(Math.Max(max.X, p.X), Math.Max(max.Y, p.Y), Math.Max(max.Z, p.Z));
        }

        public void AddExtents(Extents3d src)
        {
            if (!src.set) return;
            AddPoint(src.min);
            AddPoint(src.max);
        }

        /// <summary>Moves the max corner by the positive parts of v and the min corner by its negative parts.</summary>
        public void ExpandBy(Vector3d v)
        {
            if (!set) return;
            min = new Point3d(min.X + Math.Min(v.X, 0), min.Y + Math.Min(v.Y, 0), min.Z + Math.Min(v.Z, 0));
            max = new Point3d(max.X + Math.Max(v.X, 0), max.Y + Math.Max(v.Y, 0), max.Z + Math.Max(v.Z, 0));
        }

        /// <summary>Becomes the box around the eight transformed corners.</summary>
        public void TransformBy(Matrix3d m)
        {
            if (!set) return;
            Point3d a = min, b = max;
            set = false;
            for (int i = 0; i < 8; i++)
                AddPoint(new Point3d((i & 1) == 0 ? a.X : b.X, (i & 2) == 0 ? a.Y : b.Y, (i & 4) == 0 ? a.Z : b.Z).TransformBy(m));
        }

        public override string ToString() => "(" + min + "," + max + ")";
    }

    public partial struct Extents2d
    {
        private Point2d min, max;

        public Extents2d(Point2d min, Point2d max)
        {
            this.min = min;
            this.max = max;
        }

        public Point2d MinPoint => min;
        public Point2d MaxPoint => max;

        public override string ToString() => "(" + min + "," + max + ")";
    }
}
