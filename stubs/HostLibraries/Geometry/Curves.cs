// Stand-in for the host geometry library's 3D curves (line segments and circular arcs) with
// their evaluation, closest points, on-curve tests and intersections.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Geometry
{
    public abstract partial class Entity3d : DisposableWrapper
    {
    }

    /// <summary>A point on a curve with its parameter there.</summary>
    public partial class PointOnCurve3d
    {
        public PointOnCurve3d(Point3d point, double parameter) { Point = point; Parameter = parameter; }
        public Point3d Point { get; }
        public double Parameter { get; }
    }

    public abstract partial class Curve3d : Entity3d
    {
        public abstract Point3d StartPoint { get; }
        public abstract Point3d EndPoint { get; }
        public abstract Point3d EvaluatePoint(double parameter);
        public abstract PointOnCurve3d GetClosestPointTo(Point3d point);

        public double GetParameterOf(Point3d point) => GetClosestPointTo(point).Parameter;
        public double GetDistanceTo(Point3d point) => GetClosestPointTo(point).Point.DistanceTo(point);
        public bool IsOn(Point3d point) => IsOn(point, Tolerance.Global);
        private bool IsOn(Point3d point, Tolerance tol) => GetDistanceTo(point) <= tol.EqualPoint;

        /// <summary>The points where the two curves meet (an empty array when they don't; overlaps give their end points).</summary>
        public Point3d[] IntersectWith(Curve3d other) => IntersectWith(other, Tolerance.Global);
        private Point3d[] IntersectWith(Curve3d other, Tolerance tol)
        {
            var found = new List<Point3d>();
            foreach (Point3d p in Candidates(this, other, tol))
                if (IsOn(p, tol) && other.IsOn(p, tol) && !found.Exists(q => q.IsEqualTo(p, tol)))
                    found.Add(p);
            return found.ToArray();
        }

        // Points where the unbounded supports (line / full circle) meet, or end points of an overlap.
        private static IEnumerable<Point3d> Candidates(Curve3d a, Curve3d b, Tolerance tol)
        {
            if (a is LineSegment3d la && b is LineSegment3d lb) return LineLine(la, lb, tol);
            if (a is LineSegment3d l1 && b is CircularArc3d c1) return LineCircle(l1.StartPoint, l1.EndPoint - l1.StartPoint, c1, tol);
            if (a is CircularArc3d c2 && b is LineSegment3d l2) return LineCircle(l2.StartPoint, l2.EndPoint - l2.StartPoint, c2, tol);
            return CircleCircle((CircularArc3d)a, (CircularArc3d)b, tol);
        }

        private static IEnumerable<Point3d> LineLine(LineSegment3d a, LineSegment3d b, Tolerance tol)
        {
            Vector3d u = a.EndPoint - a.StartPoint, v = b.EndPoint - b.StartPoint, w = a.StartPoint - b.StartPoint;
            if (u.IsParallelTo(v, tol))   // overlapping (or disjoint) parallels: the ends that lie on the other
                return new[] { a.StartPoint, a.EndPoint, b.StartPoint, b.EndPoint };
            double uu = u.DotProduct(u), uv = u.DotProduct(v), vv = v.DotProduct(v), uw = u.DotProduct(w), vw = v.DotProduct(w);
            double d = uu * vv - uv * uv;
            return new[] { a.StartPoint + ((uv * vw - vv * uw) / d) * u };
        }

        private static IEnumerable<Point3d> LineCircle(Point3d p, Vector3d dir, CircularArc3d c, Tolerance tol)
        {
            Vector3d n = c.Normal;
            double dn = dir.DotProduct(n), h = (p - c.Center).DotProduct(n);
            if (Math.Abs(dn) > tol.EqualVector * dir.Length)    // crosses the arc's plane once
                return new[] { p - (h / dn) * dir };
            Point3d q = p - h * n;                               // the line projected into the plane
            double t0 = (c.Center - q).DotProduct(dir) / dir.DotProduct(dir), dmin = (q + t0 * dir).DistanceTo(c.Center);
            if (dmin > c.Radius + tol.EqualPoint) return new Point3d[0];
            double half = Math.Sqrt(Math.Max(0, c.Radius * c.Radius - dmin * dmin)) / dir.Length;
            return new[] { p + (t0 - half) * dir, p + (t0 + half) * dir };
        }

        private static IEnumerable<Point3d> CircleCircle(CircularArc3d a, CircularArc3d b, Tolerance tol)
        {
            if (!a.Normal.IsParallelTo(b.Normal, tol))
            {   // the line where the two planes meet, cut by the first circle
                Vector3d dir = a.Normal.CrossProduct(b.Normal);
                double d1 = a.Normal.DotProduct(a.Center.GetAsVector()), d2 = b.Normal.DotProduct(b.Center.GetAsVector());
                Vector3d pv = (d1 * b.Normal.CrossProduct(dir) + d2 * dir.CrossProduct(a.Normal)) / dir.DotProduct(dir);
                return LineCircle(new Point3d() + pv, dir, a, tol);
            }
            if (Math.Abs((b.Center - a.Center).DotProduct(a.Normal)) > tol.EqualPoint) return new Point3d[0];
            Vector3d cc = b.Center - a.Center;
            double dist = cc.Length;
            if (dist <= tol.EqualPoint)   // same circle: the arcs' ends that lie on the other
                return Math.Abs(a.Radius - b.Radius) <= tol.EqualPoint ? new[] { a.StartPoint, a.EndPoint, b.StartPoint, b.EndPoint } : new Point3d[0];
            double x = (dist * dist + a.Radius * a.Radius - b.Radius * b.Radius) / (2 * dist);
            double y2 = a.Radius * a.Radius - x * x;
            if (y2 < -2 * a.Radius * tol.EqualPoint) return new Point3d[0];
            Vector3d ex = cc / dist, ey = a.Normal.CrossProduct(ex);
            double y = Math.Sqrt(Math.Max(0, y2));
            return new[] { a.Center + x * ex + y * ey, a.Center + x * ex - y * ey };
        }
    }

    /// <summary>A bounded line from StartPoint (parameter 0) to EndPoint (parameter 1).</summary>
    public partial class LineSegment3d : Curve3d
    {
        private readonly Point3d start, end;

        public LineSegment3d(Point3d startPoint, Point3d endPoint) { start = startPoint; end = endPoint; }

        public override Point3d StartPoint => start;
        public override Point3d EndPoint => end;

        public override Point3d EvaluatePoint(double parameter) => start + parameter * (end - start);

        public override PointOnCurve3d GetClosestPointTo(Point3d point)
        {
            Vector3d d = end - start;
            double len2 = d.DotProduct(d);
            double t = len2 == 0 ? 0 : Math.Max(0, Math.Min(1, (point - start).DotProduct(d) / len2));
            return new PointOnCurve3d(EvaluatePoint(t), t);
        }
    }

    /// <summary>
    /// An arc (or full circle) about Center in the plane of Normal, running counter-clockwise about
    /// Normal from StartAngle to EndAngle; angles (the parameters) are measured from ReferenceVector.
    /// </summary>
    public partial class CircularArc3d : Curve3d
    {
        public CircularArc3d(Point3d center, Vector3d normal, Vector3d referenceVector, double radius, double startAngle, double endAngle)
        {
            Center = center;
            Normal = normal.GetNormal();
            Vector3d r = referenceVector - referenceVector.DotProduct(Normal) * Normal;
            ReferenceVector = r.IsZeroLength() ? Normal.GetPerpendicularVector() : r.GetNormal();
            Radius = radius;
            StartAngle = startAngle;
            EndAngle = endAngle;
        }

        /// <summary>The arc through three points: it starts at the first, passes the second and ends at the third.</summary>
        public CircularArc3d(Point3d firstPoint, Point3d secondPoint, Point3d endPoint)
        {
            Vector3d a = firstPoint - endPoint, b = secondPoint - endPoint, n = a.CrossProduct(b);   // first→second→end turns counter-clockwise about n
            if (n.IsZeroLength())
                throw new Runtime.Exception(ErrorStatus.InvalidInput, "The three points are collinear.");
            double n2 = n.DotProduct(n);
            Center = endPoint + (a.DotProduct(a) * b - b.DotProduct(b) * a).CrossProduct(n) / (2 * n2);
            Normal = n.GetNormal();
            ReferenceVector = (firstPoint - Center).GetNormal();
            Radius = firstPoint.DistanceTo(Center);
            StartAngle = 0;
            EndAngle = ReferenceVector.GetAngleTo(endPoint - Center, Normal);
        }

        public Point3d Center { get; }
        public Vector3d Normal { get; }
        public Vector3d ReferenceVector { get; }
        public double Radius { get; }
        public double StartAngle { get; }
        public double EndAngle { get; }

        public override Point3d StartPoint => EvaluatePoint(StartAngle);
        public override Point3d EndPoint => EvaluatePoint(EndAngle);

        public override Point3d EvaluatePoint(double parameter) =>
            Center + Radius * (Math.Cos(parameter) * ReferenceVector + Math.Sin(parameter) * Normal.CrossProduct(ReferenceVector));

        public override PointOnCurve3d GetClosestPointTo(Point3d point)
        {
            Vector3d v = point - Center;
            v -= v.DotProduct(Normal) * Normal;
            double ang = v.IsZeroLength() ? StartAngle : ReferenceVector.GetAngleTo(v, Normal);   // in [0, 2π)
            double t = StartAngle + Norm(ang - StartAngle);
            if (t > EndAngle)   // off the arc: the nearer end
                t = EvaluatePoint(StartAngle).DistanceTo(point) <= EvaluatePoint(EndAngle).DistanceTo(point) ? StartAngle : EndAngle;
            return new PointOnCurve3d(EvaluatePoint(t), t);
        }

        private static double Norm(double a) { a %= 2 * Math.PI; return a < 0 ? a + 2 * Math.PI : a; }
    }
}
