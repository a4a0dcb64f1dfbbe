using System;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.ExportLayout
{
    public sealed partial class Trimmer
    {
        /// <summary>
        /// Places the entity's box against a closed planar boundary (in the boundary's XY plane):
        /// outside when the boxes don't meet, or when the boundary neither crosses the box nor
        /// lies in it and the box is out of it; inside when the boundary doesn't cross the box and
        /// the box is in it; on the boundary otherwise (also for an entity without extents or an
        /// open boundary).
        /// </summary>
        private Containment CheckBoundingBoxContainment(Entity ent, Entity boundary)
        {
            Extents3d box;
            Extents3d clipBox;
            try
            {
                box = GeometricExtentsCalculator.GetGeometricExtents(ent);
                clipBox = boundary.GeometricExtents;
            }
            catch (Autodesk.AutoCAD.Runtime.Exception)
            {
                return Containment.OnBoundary;
            }
            Point3d min = box.MinPoint, max = box.MaxPoint;
            if (max.X < clipBox.MinPoint.X || min.X > clipBox.MaxPoint.X ||
                max.Y < clipBox.MinPoint.Y || min.Y > clipBox.MaxPoint.Y)
            {
                return Containment.OutsideBoundary;
            }
            Curve clip = boundary as Curve;
            if (clip == null || !clip.Closed)
            {
                return Containment.OnBoundary;
            }

            using (Polyline outline = new Polyline(4))
            {
                double z = clipBox.MinPoint.Z;
                outline.AddVertexAt(0, new Point2d(min.X, min.Y), 0.0, 0.0, 0.0);
                outline.AddVertexAt(1, new Point2d(max.X, min.Y), 0.0, 0.0, 0.0);
                outline.AddVertexAt(2, new Point2d(max.X, max.Y), 0.0, 0.0, 0.0);
                outline.AddVertexAt(3, new Point2d(min.X, max.Y), 0.0, 0.0, 0.0);
                outline.Closed = true;
                outline.Elevation = z;
                Point3dCollection crossings = new Point3dCollection();
                outline.IntersectWith(clip, Intersect.OnBothOperands, crossings, IntPtr.Zero, IntPtr.Zero);
                if (crossings.Count > 0)
                {
                    return Containment.OnBoundary;
                }
                if (IsPointInside(clip, new Point3d(min.X, min.Y, z)))
                {
                    return Containment.InsideBoundary;
                }
            }
            // The box is out of the boundary unless the whole boundary lies within the box.
            if (clipBox.MinPoint.X >= min.X && clipBox.MaxPoint.X <= max.X &&
                clipBox.MinPoint.Y >= min.Y && clipBox.MaxPoint.Y <= max.Y)
            {
                return Containment.OnBoundary;
            }
            return Containment.OutsideBoundary;
        }

        /// <summary>
        /// Whether a point lies within a closed planar curve, seen in its XY plane: a ray from the
        /// point crosses the curve an odd number of times.
        /// </summary>
        internal static bool IsPointInside(Curve boundary, Point3d point)
        {
            Point3d start = new Point3d(point.X, point.Y, boundary.StartPoint.Z);
            Point3dCollection crossings = new Point3dCollection();
            using (Ray ray = new Ray())
            {
                ray.BasePoint = start;
                // An odd direction, so the ray is unlikely to pass a vertex or run along an edge.
                ray.SecondPoint = start + new Vector3d(0.8134, 0.5817, 0.0);
                ray.IntersectWith(boundary, Intersect.OnBothOperands, crossings, IntPtr.Zero, IntPtr.Zero);
            }
            int count = 0;
            foreach (Point3d p in crossings)
            {
                if (!p.IsEqualTo(start))
                {
                    count++;
                }
            }
            return (count % 2) == 1;
        }
    }
}
