// Stand-in for the host database's curves: lines, circles, arcs, ellipses, rays, construction lines
// and the lightweight, 2D and 3D polylines, with their geometry (drawing, transformation,
// explosion, intersection). Planar curves keep their points in their own coordinate system
// (OCS: the plane of Normal, axes by the arbitrary-axis rule), as the host does.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum Intersect { OnBothOperands = 0, ExtendThis = 1, ExtendArgument = 2, ExtendBoth = 3 }

    /// <summary>Small geometric helpers the entities share.</summary>
    internal static class Geo
    {
        internal static readonly Point3d Origin = new Point3d();
        internal const double Big = 1e7;

        internal static Matrix3d Ocs(Vector3d normal) => Matrix3d.PlaneToWorld(normal);
        internal static Matrix3d ToOcs(Vector3d normal) => Matrix3d.PlaneToWorld(normal).Inverse();
        internal static Vector3d OcsX(Vector3d normal) => Vector3d.XAxis.TransformBy(Ocs(normal));

        /// <summary>Negative when the transformation mirrors.</summary>
        internal static double Det(Matrix3d m)
        {
            Vector3d x = Vector3d.XAxis.TransformBy(m), y = Vector3d.YAxis.TransformBy(m), z = Vector3d.ZAxis.TransformBy(m);
            return x.DotProduct(y.CrossProduct(z));
        }

        internal static Vector3d TransformNormal(Vector3d n, Matrix3d m)
        {
            Vector3d u = n.GetPerpendicularVector(), v = n.CrossProduct(u);
            Vector3d r = u.TransformBy(m).CrossProduct(v.TransformBy(m));
            return (Det(m) < 0 ? new Vector3d(-r.X, -r.Y, -r.Z) : r).GetNormal();
        }

        internal static Point3d P3(Point2d p, double z) => new Point3d(p.X, p.Y, z);
        internal static Point2d P2(Point3d p) => new Point2d(p.X, p.Y);
        internal static Extents2d E2(double x0, double y0, double x1, double y1) => new Extents2d(new Point2d(x0, y0), new Point2d(x1, y1));
        internal static double Norm(double a) { a %= 2 * Math.PI; return a < 0 ? a + 2 * Math.PI : a; }
        internal static double AngleInOcs(Vector3d v, Vector3d normal) { Vector3d o = v.TransformBy(ToOcs(normal)); return Norm(Math.Atan2(o.Y, o.X)); }
        internal static Vector3d Neg(Vector3d v) => new Vector3d(-v.X, -v.Y, -v.Z);

        /// <summary>Adds a circular arc's box (exact: ends and the axis extremes inside the sweep).</summary>
        internal static void AddArc(ref Extents3d ext, Point3d c, Vector3d u, Vector3d v, double r, double a0, double sweep)
        {
            ext.AddPoint(c + r * (Math.Cos(a0) * u + Math.Sin(a0) * v));
            ext.AddPoint(c + r * (Math.Cos(a0 + sweep) * u + Math.Sin(a0 + sweep) * v));
            double[] uk = { u.X, u.Y, u.Z }, vk = { v.X, v.Y, v.Z };
            for (int k = 0; k < 3; k++)
            {
                double t = Math.Atan2(vk[k], uk[k]);
                for (int s = 0; s < 2; s++, t += Math.PI)
                    if (Norm(t - a0) <= sweep) ext.AddPoint(c + r * (Math.Cos(t) * u + Math.Sin(t) * v));
            }
        }

        /// <summary>
        /// A piece projected along a plane's normal onto it, with the same parameters (lines, and arcs
        /// parallel to the plane; a tilted arc stays as it is); the piece itself without a plane.
        /// </summary>
        internal static Curve3d Flat(Curve3d c, Plane plane)
        {
            if (plane == null) return c;
            Func<Point3d, Point3d> onto = x => x - (x - plane.PointOnPlane).DotProduct(plane.Normal) * plane.Normal;
            if (c is LineSegment3d) return new LineSegment3d(onto(c.StartPoint), onto(c.EndPoint));
            if (c is CircularArc3d a && a.Normal.IsParallelTo(plane.Normal, Tolerance.Global)) return new CircularArc3d(onto(a.Center), a.Normal, a.ReferenceVector, a.Radius, a.StartAngle, a.EndAngle);
            if (c is EllipticalArc3d e && e.Normal.IsParallelTo(plane.Normal, Tolerance.Global)) return new EllipticalArc3d(onto(e.Center), e.MajorAxis, e.MinorAxis, e.MajorRadius, e.MinorRadius, e.StartAngle, e.EndAngle);
            // Any other piece is returned unprojected, including an arc or ellipse tilted against
            // the plane, so its intersections are found in 3D here; the host projects both curves
            // fully onto the plane.
            return c;
        }

        /// <summary>A bulged segment of a polyline as a drawn piece: its centre, radius, start angle and sweep in OCS.</summary>
        internal static void BulgeArc(Point2d a, Point2d b, double bulge, out Point2d center, out double radius, out double start, out double sweep)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y, chord = Math.Sqrt(dx * dx + dy * dy);
            sweep = 4 * Math.Atan(bulge);
            radius = chord / (2 * Math.Abs(Math.Sin(sweep / 2)));
            double off = chord / (2 * Math.Tan(sweep / 2));   // signed distance of the centre left of a→b
            center = new Point2d((a.X + b.X) / 2 - dy / chord * off, (a.Y + b.Y) / 2 + dx / chord * off);
            start = Math.Atan2(a.Y - center.Y, a.X - center.X);
        }
    }

    [Wrapper("AcDbCurve")]
    public abstract class Curve : Entity
    {
        protected Curve() { }
        protected internal Curve(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }

        public abstract Point3d StartPoint { get; set; }
        public abstract Point3d EndPoint { get; set; }
        public virtual bool Closed { get => StartPoint.IsEqualTo(EndPoint); set { } }
        public virtual double StartParam => 0;
        public virtual double EndParam => 1;
        public virtual double Area => 0;

        /// <summary>The curve as line segments and circular arcs of the geometry library (WCS).</summary>
        internal abstract IEnumerable<Curve3d> Pieces(bool extend);

        /// <summary>
        /// Both graphics-system markers are ignored in this stub, and so is the one in the overload
        /// below; the host uses them to pick the subentities that take part.
        /// </summary>
        public void IntersectWith(Entity entityPointer, Intersect intersectType, Point3dCollection points, IntPtr thisGraphicSystemMarker, IntPtr otherGraphicSystemMarker)
            => IntersectWith(entityPointer, intersectType, null, points, thisGraphicSystemMarker, otherGraphicSystemMarker);

        public void IntersectWith(Entity entityPointer, Intersect intersectType, Plane projectionPlane, Point3dCollection points, IntPtr thisGraphicSystemMarker, IntPtr otherGraphicSystemMarker)
        {
            IEnumerable<Curve3d> others = entityPointer is Curve c ? c.Pieces(intersectType == Intersect.ExtendArgument || intersectType == Intersect.ExtendBoth)
                : entityPointer is IPiecewise pw ? pw.Pieces() : throw new Runtime.Exception(ErrorStatus.NotApplicable);
            // with a plane: where the two meet seen along its normal, taken back onto this curve
            foreach (Curve3d a in Pieces(intersectType == Intersect.ExtendThis || intersectType == Intersect.ExtendBoth))
                foreach (Curve3d b in others)
                {
                    Curve3d fa = Geo.Flat(a, projectionPlane);
                    foreach (Point3d q in fa.IntersectWith(Geo.Flat(b, projectionPlane)))
                    {
                        Point3d p = fa == a ? q : a.EvaluatePoint(fa.GetParameterOf(q));
                        if (!points.Exists(x => x.IsEqualTo(p))) points.Add(p);
                    }
                }
        }

        internal override IEnumerable<Entity> SubExplode() => throw new Runtime.Exception(ErrorStatus.NotApplicable);
    }

    /// <summary>An entity that is not a curve but is bounded by line segments and arcs (for intersection).</summary>
    internal interface IPiecewise { IEnumerable<Curve3d> Pieces(); }

    [Wrapper("AcDbLine"), DxfName("LINE")]
    public class Line : Curve
    {
        private Point3d m_start, m_end;
        private Vector3d m_normal = Vector3d.ZAxis;
        private double m_thickness;

        public Line() { }
        public Line(Point3d pointer1, Point3d pointer2) { m_start = pointer1; m_end = pointer2; }

        public override Point3d StartPoint { get => m_start; set => m_start = value; }
        public override Point3d EndPoint { get => m_end; set => m_end = value; }
        public Vector3d Normal { get => m_normal; set => m_normal = value.GetNormal(); }
        public double Thickness { get => m_thickness; set => m_thickness = value; }
        public Vector3d Delta => m_end - m_start;
        public double Length => Delta.Length;
        public double Angle => Geo.AngleInOcs(Delta, m_normal);
        public override double EndParam => Length;
        public override bool Closed { get => false; set { } }

        public override void TransformBy(Matrix3d transform)
        {
            m_start = m_start.TransformBy(transform);
            m_end = m_end.TransformBy(transform);
            m_normal = Geo.TransformNormal(m_normal, transform);
        }

        internal override IEnumerable<Curve3d> Pieces(bool extend)
        {
            Vector3d d = Delta.GetNormal();
            yield return extend ? new LineSegment3d(m_start - Geo.Big * d, m_end + Geo.Big * d) : new LineSegment3d(m_start, m_end);
        }

        protected internal override bool SubWorldDraw(WorldDraw wd)
        {
            wd.Geometry.Polyline(new Point3dCollection { m_start, m_end }, m_normal, IntPtr.Zero);
            return true;
        }
    }

    [Wrapper("AcDbCircle"), DxfName("CIRCLE")]
    public class Circle : Curve
    {
        private Point3d m_center;
        private Vector3d m_normal = Vector3d.ZAxis;
        private double m_radius, m_thickness;

        public Circle() { }
        public Circle(Point3d center, Vector3d normal, double radius) { m_center = center; m_normal = normal.GetNormal(); m_radius = radius; }

        public Point3d Center { get => m_center; set => m_center = value; }
        public Vector3d Normal { get => m_normal; set => m_normal = value.GetNormal(); }
        public double Radius { get => m_radius; set => m_radius = value; }
        public double Diameter { get => 2 * m_radius; set => m_radius = value / 2; }
        public double Thickness { get => m_thickness; set => m_thickness = value; }
        public double Circumference => 2 * Math.PI * m_radius;
        public override Point3d StartPoint { get => m_center + m_radius * Geo.OcsX(m_normal); set { } }
        public override Point3d EndPoint { get => StartPoint; set { } }
        public override bool Closed { get => true; set { } }
        public override double EndParam => 2 * Math.PI;
        public override double Area => Math.PI * m_radius * m_radius;

        public override void TransformBy(Matrix3d transform)
        {
            Point3d edge = StartPoint.TransformBy(transform);
            m_center = m_center.TransformBy(transform);
            m_normal = Geo.TransformNormal(m_normal, transform);
            m_radius = m_center.DistanceTo(edge);
        }

        internal override IEnumerable<Curve3d> Pieces(bool extend) { yield return new CircularArc3d(m_center, m_normal, Geo.OcsX(m_normal), m_radius, 0, 2 * Math.PI); }

        protected internal override bool SubWorldDraw(WorldDraw wd)
        {
            wd.Geometry.Circle(m_center, m_radius, m_normal);
            return true;
        }
    }

    [Wrapper("AcDbArc"), DxfName("ARC")]
    public class Arc : Curve
    {
        private Point3d m_center;
        private Vector3d m_normal = Vector3d.ZAxis;
        private double m_radius, m_startAngle, m_endAngle, m_thickness;

        public Arc() { }
        public Arc(Point3d center, double radius, double startAngle, double endAngle) : this(center, Vector3d.ZAxis, radius, startAngle, endAngle) { }
        public Arc(Point3d center, Vector3d normal, double radius, double startAngle, double endAngle)
        { m_center = center; m_normal = normal.GetNormal(); m_radius = radius; m_startAngle = Geo.Norm(startAngle); m_endAngle = Geo.Norm(endAngle); }

        public Point3d Center { get => m_center; set => m_center = value; }
        public Vector3d Normal { get => m_normal; set => m_normal = value.GetNormal(); }
        public double Radius { get => m_radius; set => m_radius = value; }
        public double StartAngle { get => m_startAngle; set => m_startAngle = Geo.Norm(value); }
        public double EndAngle { get => m_endAngle; set => m_endAngle = Geo.Norm(value); }
        public double Thickness { get => m_thickness; set => m_thickness = value; }
        public double TotalAngle { get { double s = Geo.Norm(m_endAngle - m_startAngle); return s == 0 ? 2 * Math.PI : s; } }
        public double Length => m_radius * TotalAngle;
        public override double StartParam => m_startAngle;
        public override double EndParam => m_startAngle + TotalAngle;
        public override bool Closed { get => false; set { } }

        private Vector3d U => Geo.OcsX(m_normal);
        private Vector3d V => m_normal.CrossProduct(U);
        private Point3d At(double a) => m_center + m_radius * (Math.Cos(a) * U + Math.Sin(a) * V);
        public override Point3d StartPoint { get => At(m_startAngle); set { } }
        public override Point3d EndPoint { get => At(m_endAngle); set { } }

        public override void TransformBy(Matrix3d transform)
        {
            Point3d s = StartPoint.TransformBy(transform), e = EndPoint.TransformBy(transform);
            bool mirror = Geo.Det(transform) < 0;
            m_center = m_center.TransformBy(transform);
            m_normal = Geo.TransformNormal(m_normal, transform);
            m_radius = m_center.DistanceTo(s);
            if (mirror) { Point3d t = s; s = e; e = t; }
            m_startAngle = Geo.AngleInOcs(s - m_center, m_normal);
            m_endAngle = Geo.AngleInOcs(e - m_center, m_normal);
        }

        internal override IEnumerable<Curve3d> Pieces(bool extend)
        {
            yield return new CircularArc3d(m_center, m_normal, U, m_radius, extend ? 0 : m_startAngle, extend ? 2 * Math.PI : m_startAngle + TotalAngle);
        }

        protected internal override bool SubWorldDraw(WorldDraw wd)
        {
            wd.Geometry.CircularArc(m_center, m_radius, m_normal, StartPoint - m_center, TotalAngle, ArcType.ArcSimple);
            return true;
        }
    }

    [Wrapper("AcDbEllipse"), DxfName("ELLIPSE")]
    public class Ellipse : Curve
    {
        private Point3d m_center;
        private Vector3d m_normal = Vector3d.ZAxis, m_majorAxis = Vector3d.XAxis;
        private double m_ratio = 1, m_startParam, m_endParam = 2 * Math.PI;

        public Ellipse() { }
        public Ellipse(Point3d center, Vector3d unitNormal, Vector3d majorAxis, double radiusRatio, double startAngle, double endAngle)
        {
            m_center = center; m_normal = unitNormal.GetNormal(); m_majorAxis = majorAxis; m_ratio = radiusRatio;
            m_startParam = ParamOf(startAngle); m_endParam = ParamOf(endAngle);
            if (m_endParam <= m_startParam) m_endParam += 2 * Math.PI;
        }

        private double ParamOf(double angle) => Math.Atan2(Math.Sin(angle), m_ratio * Math.Cos(angle));
        public Point3d Center { get => m_center; set => m_center = value; }
        public Vector3d Normal => m_normal;
        public Vector3d MajorAxis => m_majorAxis;
        public Vector3d MinorAxis => m_ratio * m_normal.CrossProduct(m_majorAxis);
        public double MajorRadius => m_majorAxis.Length;
        public double MinorRadius => m_ratio * m_majorAxis.Length;
        /// <summary>
        /// Any ratio is stored here as given, and so is the one passed to the constructor; the host
        /// rejects a ratio outside the range from 0 to 1.
        /// </summary>
        public double RadiusRatio { get => m_ratio; set => m_ratio = value; }
        public double StartAngle => Math.Atan2(m_ratio * Math.Sin(m_startParam), Math.Cos(m_startParam));
        public double EndAngle => Math.Atan2(m_ratio * Math.Sin(m_endParam), Math.Cos(m_endParam));
        public override double StartParam => m_startParam;
        public override double EndParam => m_endParam;
        public bool IsNull => m_majorAxis.IsZeroLength();
        public override bool Closed { get => Math.Abs(m_endParam - m_startParam - 2 * Math.PI) < 1e-12; set { } }
        private Point3d At(double t) => m_center + Math.Cos(t) * m_majorAxis + Math.Sin(t) * MinorAxis;
        public override Point3d StartPoint { get => At(m_startParam); set { } }
        public override Point3d EndPoint { get => At(m_endParam); set { } }
        public override double Area => Math.PI * MajorRadius * MinorRadius * (m_endParam - m_startParam) / (2 * Math.PI);

        public override void TransformBy(Matrix3d transform)
        {
            Vector3d minor = MinorAxis.TransformBy(transform);
            m_center = m_center.TransformBy(transform);
            m_majorAxis = m_majorAxis.TransformBy(transform);
            m_normal = Geo.TransformNormal(m_normal, transform);
            m_ratio = minor.Length / m_majorAxis.Length;
            if (Geo.Det(transform) < 0) { double s = m_startParam; m_startParam = 2 * Math.PI - m_endParam; m_endParam = 2 * Math.PI - s; }
        }

        internal override IEnumerable<Curve3d> Pieces(bool extend)
        {
            yield return new EllipticalArc3d(m_center, m_majorAxis, m_normal.CrossProduct(m_majorAxis), MajorRadius, MinorRadius, extend ? 0 : m_startParam, extend ? 2 * Math.PI : m_endParam);
        }

        protected internal override bool SubWorldDraw(WorldDraw wd)
        {
            double tilt = Geo.AngleInOcs(m_majorAxis, m_normal);
            wd.Geometry.EllipticalArc(m_center, m_normal, MajorRadius, MinorRadius, m_startParam, m_endParam, tilt, ArcType.ArcSimple);
            return true;
        }
    }

    [Wrapper("AcDbRay"), DxfName("RAY")]
    public class Ray : Curve
    {
        private Point3d m_base;
        private Vector3d m_dir = Vector3d.XAxis;

        public Ray() { }
        public Point3d BasePoint { get => m_base; set => m_base = value; }
        public Point3d SecondPoint { get => m_base + m_dir; set => m_dir = (value - m_base).GetNormal(); }
        public Vector3d UnitDir { get => m_dir; set => m_dir = value.GetNormal(); }
        public override Point3d StartPoint { get => m_base; set => m_base = value; }
        public override Point3d EndPoint { get => m_base + Geo.Big * m_dir; set { } }
        public override bool Closed { get => false; set { } }
        public override double EndParam => double.PositiveInfinity;
        public override void TransformBy(Matrix3d transform) { Point3d s = SecondPoint.TransformBy(transform); m_base = m_base.TransformBy(transform); m_dir = (s - m_base).GetNormal(); }
        internal override IEnumerable<Curve3d> Pieces(bool extend) { yield return new LineSegment3d(extend ? m_base - Geo.Big * m_dir : m_base, m_base + Geo.Big * m_dir); }
        protected internal override bool SubWorldDraw(WorldDraw wd) { wd.Geometry.Ray(m_base, SecondPoint); return true; }
        public override Extents3d GeometricExtents => throw new Runtime.Exception(ErrorStatus.InvalidInput, "A ray has no extents");
    }

    [Wrapper("AcDbXline"), DxfName("XLINE")]
    public class Xline : Curve
    {
        private Point3d m_base;
        private Vector3d m_dir = Vector3d.XAxis;

        public Xline() { }
        public Point3d BasePoint { get => m_base; set => m_base = value; }
        public Point3d SecondPoint { get => m_base + m_dir; set => m_dir = (value - m_base).GetNormal(); }
        public Vector3d UnitDir { get => m_dir; set => m_dir = value.GetNormal(); }
        public override Point3d StartPoint { get => m_base - Geo.Big * m_dir; set { } }
        public override Point3d EndPoint { get => m_base + Geo.Big * m_dir; set { } }
        public override bool Closed { get => false; set { } }
        public override void TransformBy(Matrix3d transform) { Point3d s = SecondPoint.TransformBy(transform); m_base = m_base.TransformBy(transform); m_dir = (s - m_base).GetNormal(); }
        internal override IEnumerable<Curve3d> Pieces(bool extend) { yield return new LineSegment3d(StartPoint, EndPoint); }
        protected internal override bool SubWorldDraw(WorldDraw wd) { wd.Geometry.Xline(m_base, SecondPoint); return true; }
        public override Extents3d GeometricExtents => throw new Runtime.Exception(ErrorStatus.InvalidInput, "A construction line has no extents");
    }
}
