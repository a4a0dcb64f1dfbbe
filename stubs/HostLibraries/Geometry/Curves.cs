// Stand-in for the host geometry library's 3D curves (line segments, circular and elliptical arcs)
// with their evaluation, closest points, on-curve tests and intersections.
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
            if (a is EllipticalArc3d || b is EllipticalArc3d) return EllipseCurve(a as EllipticalArc3d ?? (EllipticalArc3d)b, a is EllipticalArc3d ? b : a, tol);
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

        // An ellipse against another curve: along the ellipse, where it crosses the other's outline
        // (both in one plane); else along the other, where it crosses the ellipse's plane.
        private static IEnumerable<Point3d> EllipseCurve(EllipticalArc3d e, Curve3d other, Tolerance tol)
        {
            Vector3d n = e.Normal;
            Func<Point3d, double> plane = p => (p - e.Center).DotProduct(n);
            bool inPlane = other is LineSegment3d ? Math.Abs(plane(other.StartPoint)) <= tol.EqualPoint && Math.Abs(plane(other.EndPoint)) <= tol.EqualPoint
                : Normal(other).IsParallelTo(n, tol) && Math.Abs(plane(other is CircularArc3d c ? c.Center : ((EllipticalArc3d)other).Center)) <= tol.EqualPoint;
            if (!inPlane) return Roots(other, plane);
            Func<Point3d, double> outline;
            if (other is LineSegment3d l)
            {
                Vector3d side = n.CrossProduct(l.EndPoint - l.StartPoint).GetNormal();
                outline = p => (p - l.StartPoint).DotProduct(side);
            }
            else if (other is CircularArc3d arc) outline = p => p.DistanceTo(arc.Center) - arc.Radius;
            else
            {
                var f = (EllipticalArc3d)other;
                outline = p => { double x = (p - f.Center).DotProduct(f.MajorAxis) / f.MajorRadius, y = (p - f.Center).DotProduct(f.MinorAxis) / f.MinorRadius; return Math.Sqrt(x * x + y * y) - 1; };
            }
            return Roots(e, outline);
        }

        private static Vector3d Normal(Curve3d c) => c is CircularArc3d a ? a.Normal : ((EllipticalArc3d)c).Normal;

        private static void Range(Curve3d c, out double t0, out double t1)
        {
            if (c is CircularArc3d a) { t0 = a.StartAngle; t1 = a.EndAngle; }
            else if (c is EllipticalArc3d e) { t0 = e.StartAngle; t1 = e.EndAngle; }
            else { t0 = 0; t1 = 1; }
        }

        // The points of a curve where f changes sign: f sampled along it, each change narrowed down by halving.
        private static IEnumerable<Point3d> Roots(Curve3d c, Func<Point3d, double> f)
        {
            Range(c, out double t0, out double t1);
            int n = c is LineSegment3d ? 1 : Math.Max(16, (int)Math.Ceiling((t1 - t0) / (2 * Math.PI) * 256));
            var found = new List<Point3d>();
            double a = t0, fa = f(c.EvaluatePoint(t0));
            for (int i = 1; i <= n; i++)
            {
                double b = t0 + (t1 - t0) * i / n, fb = f(c.EvaluatePoint(b));
                if (fa == 0) found.Add(c.EvaluatePoint(a));
                else if (fa * fb < 0)
                {
                    double lo = a, hi = b, flo = fa;
                    for (int k = 0; k < 200 && hi - lo > 1e-16 * Math.Max(1, Math.Abs(lo)); k++)
                    {
                        double m = (lo + hi) / 2, fm = f(c.EvaluatePoint(m));
                        if (fm * flo <= 0) hi = m; else { lo = m; flo = fm; }
                    }
                    found.Add(c.EvaluatePoint((lo + hi) / 2));
                }
                a = b; fa = fb;
            }
            if (fa == 0) found.Add(c.EvaluatePoint(t1));
            return found;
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

    /// <summary>
    /// An elliptical arc (or whole ellipse) about Center: Center + cos t · MajorRadius · MajorAxis +
    /// sin t · MinorRadius · MinorAxis, the parameter t running from StartAngle to EndAngle.
    /// </summary>
    public partial class EllipticalArc3d : Curve3d
    {
        public EllipticalArc3d(Point3d center, Vector3d majorAxis, Vector3d minorAxis, double majorRadius, double minorRadius, double startAngle, double endAngle)
        {
            Center = center;
            MajorAxis = majorAxis.GetNormal();
            MinorAxis = minorAxis.GetNormal();
            MajorRadius = majorRadius;
            MinorRadius = minorRadius;
            StartAngle = startAngle;
            EndAngle = endAngle;
        }

        public Point3d Center { get; }
        public Vector3d MajorAxis { get; }
        public Vector3d MinorAxis { get; }
        public double MajorRadius { get; }
        public double MinorRadius { get; }
        public double StartAngle { get; }
        public double EndAngle { get; }
        public Vector3d Normal => MajorAxis.CrossProduct(MinorAxis).GetNormal();

        public override Point3d StartPoint => EvaluatePoint(StartAngle);
        public override Point3d EndPoint => EvaluatePoint(EndAngle);

        public override Point3d EvaluatePoint(double parameter) =>
            Center + (MajorRadius * Math.Cos(parameter)) * MajorAxis + (MinorRadius * Math.Sin(parameter)) * MinorAxis;

        /// <summary>The nearest of many points along the arc, then narrowed down between its neighbours (across the start of a whole ellipse).</summary>
        public override PointOnCurve3d GetClosestPointTo(Point3d point)
        {
            const int n = 256;
            bool whole = EndAngle - StartAngle >= 2 * Math.PI - 1e-12;
            Func<double, double> at = t => whole ? t : Math.Max(StartAngle, Math.Min(EndAngle, t));
            double h = (EndAngle - StartAngle) / n, best = StartAngle;
            for (int i = 1; i <= n; i++)
                if (EvaluatePoint(StartAngle + i * h).DistanceTo(point) < EvaluatePoint(best).DistanceTo(point)) best = StartAngle + i * h;
            double lo = best - h, hi = best + h;
            for (int k = 0; k < 100; k++)
            {
                double m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
                if (EvaluatePoint(at(m1)).DistanceTo(point) < EvaluatePoint(at(m2)).DistanceTo(point)) hi = m2; else lo = m1;
            }
            double t = at((lo + hi) / 2);
            if (whole) t = StartAngle + ((t - StartAngle) % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI);
            return new PointOnCurve3d(EvaluatePoint(t), t);
        }
    }
}
