// Stand-in for the host database's polylines: the lightweight polyline (2D vertices with bulges and
// widths in its OCS), the 2D and 3D polylines (their vertices kept in the entity) and the polygon
// mesh.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>
    /// Planar polylines are kept as a list of OCS vertices, each with a bulge and two widths,
    /// together with a normal, an elevation, a thickness and a closed flag. The 3D polyline and the
    /// mesh are plain lists of WCS points. Pieces turns each segment into a WCS line, or into a
    /// circular arc when the bulge is nonzero and the two points differ. Length, explode and
    /// drawing all walk those pieces, so a closed polyline adds the segment from its last vertex
    /// back to its first. Area takes the shoelace sum of the vertices and adds each bulge's
    /// circular segment, signed by its sweep. Transforming moves every vertex into the plane of the
    /// transformed normal, negates the bulges under a mirror, and scales widths and thickness by
    /// the length the transform gives the OCS X axis.
    /// </summary>
    public enum SegmentType { Line = 0, Arc = 1, Coincident = 2, Point = 3, Empty = 4 }
    public enum Poly2dType { SimplePoly = 0, FitCurvePoly = 1, QuadSplinePoly = 2, CubicSplinePoly = 3 }
    public enum Poly3dType { SimplePoly = 0, QuadSplinePoly = 1, CubicSplinePoly = 2 }
    public enum PolyMeshType { SimpleMesh = 0, QuadSurfaceMesh = 5, CubicSurfaceMesh = 6, BezierSurfaceMesh = 8 }

    /// <summary>A vertex of a polyline: position (OCS for planar ones), bulge and widths.</summary>
    internal struct PolyVertex
    {
        public Point3d Point;
        public double Bulge, StartWidth, EndWidth;
        public PolyVertex(Point3d p, double bulge, double sw, double ew) { Point = p; Bulge = bulge; StartWidth = sw; EndWidth = ew; }
    }

    /// <summary>Shared geometry of polylines whose vertices lie in an OCS plane with bulged segments.</summary>
    public abstract class PlanarPolyline : Curve
    {
        internal List<PolyVertex> m_vertices = new List<PolyVertex>();
        internal Vector3d m_normal = Vector3d.ZAxis;
        internal double m_elevation, m_thickness;
        internal bool m_closed;

        protected PlanarPolyline() { }
        protected internal PlanarPolyline(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }

        public Vector3d Normal { get => m_normal; set => m_normal = value.GetNormal(); }
        public double Elevation { get => m_elevation; set => m_elevation = value; }
        public double Thickness { get => m_thickness; set => m_thickness = value; }
        public override bool Closed { get => m_closed; set => m_closed = value; }
        public override double StartParam => 0;
        public override double EndParam => m_closed ? m_vertices.Count : Math.Max(0, m_vertices.Count - 1);

        internal Point3d ToWcs(Point2d p) => new Point3d(p.X, p.Y, m_elevation).TransformBy(Geo.Ocs(m_normal));
        internal Point2d Ocs2d(int i) => Geo.P2(m_vertices[i].Point);
        internal int SegmentCount => m_closed ? m_vertices.Count : Math.Max(0, m_vertices.Count - 1);

        public override Point3d StartPoint { get => m_vertices.Count == 0 ? Geo.Origin : ToWcs(Ocs2d(0)); set { } }
        public override Point3d EndPoint { get => m_vertices.Count == 0 ? Geo.Origin : ToWcs(Ocs2d(m_closed ? 0 : m_vertices.Count - 1)); set { } }

        /// <summary>Each segment as a line or arc in WCS.</summary>
        internal override IEnumerable<Curve3d> Pieces(bool extend)
        {
            for (int i = 0; i < SegmentCount; i++)
            {
                Point2d a = Ocs2d(i), b = Ocs2d((i + 1) % m_vertices.Count);
                double bulge = m_vertices[i].Bulge;
                if (Math.Abs(bulge) < 1e-12 || a.IsEqualTo(b, Tolerance.Global)) { yield return new LineSegment3d(ToWcs(a), ToWcs(b)); continue; }
                Geo.BulgeArc(a, b, bulge, out Point2d c, out double r, out _, out double sweep);
                Vector3d n = sweep > 0 ? m_normal : Geo.Neg(m_normal);
                Vector3d refv = (ToWcs(a) - ToWcs(c)).GetNormal();
                yield return new CircularArc3d(ToWcs(c), n, refv, r, 0, Math.Abs(sweep));
            }
        }

        public double Length
        {
            get
            {
                double len = 0;
                foreach (Curve3d piece in Pieces(false))
                    len += piece is CircularArc3d arc ? arc.Radius * (arc.EndAngle - arc.StartAngle) : piece.StartPoint.DistanceTo(piece.EndPoint);
                return len;
            }
        }

        public override double Area
        {
            get
            {   // the shoelace sum of the vertices plus each bulge's circular segment
                double a = 0;
                int n = m_vertices.Count;
                for (int i = 0; i < n; i++)
                {
                    Point2d p = Ocs2d(i), q = Ocs2d((i + 1) % n);
                    a += p.X * q.Y - q.X * p.Y;
                }
                a /= 2;
                for (int i = 0; i < n; i++)
                {
                    double bulge = m_vertices[i].Bulge;
                    if (bulge == 0 || (!m_closed && i == n - 1)) continue;
                    Geo.BulgeArc(Ocs2d(i), Ocs2d((i + 1) % n), bulge, out _, out double r, out _, out double sweep);
                    a += Math.Sign(sweep) * r * r * (Math.Abs(sweep) - Math.Sin(Math.Abs(sweep))) / 2;
                }
                return Math.Abs(a);
            }
        }

        /// <summary>Moves the vertices into the transformed plane; a mirror turns the bulges round.</summary>
        internal void TransformPlanar(Matrix3d transform)
        {
            Vector3d n = Geo.TransformNormal(m_normal, transform);
            Matrix3d toNew = Geo.ToOcs(n), oldOcs = Geo.Ocs(m_normal);
            bool mirror = Geo.Det(transform) < 0;
            double scale = Vector3d.XAxis.TransformBy(oldOcs).TransformBy(transform).Length;
            double elevation = m_elevation;
            for (int i = 0; i < m_vertices.Count; i++)
            {
                PolyVertex v = m_vertices[i];
                Point3d w = new Point3d(v.Point.X, v.Point.Y, m_elevation).TransformBy(oldOcs).TransformBy(transform).TransformBy(toNew);
                elevation = w.Z;
                m_vertices[i] = new PolyVertex(new Point3d(w.X, w.Y, 0), mirror ? -v.Bulge : v.Bulge, v.StartWidth * scale, v.EndWidth * scale);
            }
            if (m_vertices.Count == 0) elevation = new Point3d(0, 0, m_elevation).TransformBy(oldOcs).TransformBy(transform).TransformBy(toNew).Z;
            m_elevation = elevation;
            m_normal = n;
            m_thickness *= scale;
        }

        internal IEnumerable<Entity> ExplodeSegments()
        {
            foreach (Curve3d piece in Pieces(false))
            {
                if (piece is CircularArc3d arc)
                {
                    var e = new Arc(arc.Center, m_normal, arc.Radius, 0, 0);
                    Point3d s = arc.StartPoint, t = arc.EndPoint;
                    if (arc.Normal.DotProduct(m_normal) < 0) { Point3d x = s; s = t; t = x; }
                    e.StartAngle = Geo.AngleInOcs(s - arc.Center, m_normal);
                    e.EndAngle = Geo.AngleInOcs(t - arc.Center, m_normal);
                    e.Thickness = m_thickness;
                    yield return Piece(e);
                }
                else yield return Piece(new Line(piece.StartPoint, piece.EndPoint) { Normal = m_normal, Thickness = m_thickness });
            }
        }

        internal override IEnumerable<Entity> SubExplode() => ExplodeSegments();
        public override void TransformBy(Matrix3d transform) => TransformPlanar(transform);
    }

    [Wrapper("AcDbPolyline"), DxfName("LWPOLYLINE")]
    public class Polyline : PlanarPolyline
    {
        private bool m_plinegen;

        public Polyline() { }
        public Polyline(int vertices) { m_vertices.Capacity = Math.Max(0, vertices); }

        public int NumberOfVertices => m_vertices.Count;
        public bool Plinegen { get => m_plinegen; set => m_plinegen = value; }
        public bool IsOnlyLines { get { foreach (PolyVertex v in m_vertices) if (v.Bulge != 0) return false; return true; } }
        public bool HasWidth { get { foreach (PolyVertex v in m_vertices) if (v.StartWidth != 0 || v.EndWidth != 0) return true; return false; } }

        public double ConstantWidth
        {
            get { double w = m_vertices.Count > 0 ? m_vertices[0].StartWidth : 0; foreach (PolyVertex v in m_vertices) if (v.StartWidth != w || v.EndWidth != w) throw new Runtime.Exception(ErrorStatus.InvalidInput, "Width is not constant"); return w; }
            set { for (int i = 0; i < m_vertices.Count; i++) { PolyVertex v = m_vertices[i]; v.StartWidth = v.EndWidth = value; m_vertices[i] = v; } }
        }

        /// <summary>Adds a vertex before index; a negative width takes the polyline's constant width (else 0).</summary>
        public void AddVertexAt(int index, Point2d pt, double bulge, double startWidth, double endWidth)
        {
            double cw = m_vertices.Count > 0 ? m_vertices[0].StartWidth : 0;
            m_vertices.Insert(Math.Min(index, m_vertices.Count), new PolyVertex(Geo.P3(pt, 0), bulge, startWidth < 0 ? cw : startWidth, endWidth < 0 ? cw : endWidth));
        }

        public void RemoveVertexAt(int index) => m_vertices.RemoveAt(index);
        public Point2d GetPoint2dAt(int index) => Ocs2d(index);
        public Point3d GetPoint3dAt(int index) => ToWcs(Ocs2d(index));
        public void SetPointAt(int index, Point2d pt) { PolyVertex v = m_vertices[index]; v.Point = Geo.P3(pt, 0); m_vertices[index] = v; }
        public double GetBulgeAt(int index) => m_vertices[index].Bulge;
        public void SetBulgeAt(int index, double bulge) { PolyVertex v = m_vertices[index]; v.Bulge = bulge; m_vertices[index] = v; }
        public double GetStartWidthAt(int index) => m_vertices[index].StartWidth;
        public double GetEndWidthAt(int index) => m_vertices[index].EndWidth;
        public void SetStartWidthAt(int index, double width) { PolyVertex v = m_vertices[index]; v.StartWidth = width; m_vertices[index] = v; }
        public void SetEndWidthAt(int index, double width) { PolyVertex v = m_vertices[index]; v.EndWidth = width; m_vertices[index] = v; }

        public SegmentType GetSegmentType(int index)
        {
            if (m_vertices.Count < 2) return m_vertices.Count == 1 ? SegmentType.Point : SegmentType.Empty;
            if (index >= SegmentCount) return SegmentType.Empty;
            if (Ocs2d(index).IsEqualTo(Ocs2d((index + 1) % m_vertices.Count), Tolerance.Global)) return SegmentType.Coincident;
            return m_vertices[index].Bulge == 0 ? SegmentType.Line : SegmentType.Arc;
        }

        public LineSegment3d GetLineSegmentAt(int index) => new LineSegment3d(GetPoint3dAt(index), GetPoint3dAt((index + 1) % m_vertices.Count));

        protected internal override bool SubWorldDraw(WorldDraw wd)
        {
            wd.Geometry.Polyline(this, 0, 0);
            return true;
        }
    }

    /// <summary>A 2D polyline: vertices with bulges and widths in the OCS of Normal.</summary>
    [Wrapper("AcDb2dPolyline"), DxfName("POLYLINE")]
    public class Polyline2d : PlanarPolyline
    {
        public Polyline2d() { }
        public Polyline2d(Poly2dType type, Point3dCollection vertices, double elevation, bool closed, double startWidth, double endWidth, DoubleCollection bulges)
        {
            PolyType = type; m_elevation = elevation; m_closed = closed; DefaultStartWidth = startWidth; DefaultEndWidth = endWidth;
            for (int i = 0; i < vertices.Count; i++)
                m_vertices.Add(new PolyVertex(new Point3d(vertices[i].X, vertices[i].Y, 0), bulges != null && i < bulges.Count ? bulges[i] : 0, startWidth, endWidth));
        }

        public Poly2dType PolyType { get; set; }
        public double DefaultStartWidth { get; set; }
        public double DefaultEndWidth { get; set; }
        public bool LinetypeGenerationOn { get; set; }

        protected internal override bool SubWorldDraw(WorldDraw wd)
        {
            // Only the centre line of each segment is drawn here, so a 2D polyline's widths never
            // show, unlike AutoCAD, which displays them.
            foreach (Curve3d piece in Pieces(false))
            {
                if (piece is CircularArc3d arc) wd.Geometry.CircularArc(arc.Center, arc.Radius, arc.Normal, arc.ReferenceVector, arc.EndAngle - arc.StartAngle, ArcType.ArcSimple);
                else wd.Geometry.Polyline(new Point3dCollection { piece.StartPoint, piece.EndPoint }, m_normal, IntPtr.Zero);
            }
            return true;
        }
    }

    /// <summary>A 3D polyline: straight segments through WCS vertices.</summary>
    [Wrapper("AcDb3dPolyline"), DxfName("POLYLINE3D")]
    public class Polyline3d : Curve
    {
        private List<Point3d> m_points = new List<Point3d>();
        private bool m_closed;

        public Polyline3d() { }
        public Polyline3d(Poly3dType type, Point3dCollection vertices, bool closed) { PolyType = type; m_points.AddRange(vertices); m_closed = closed; }

        public Poly3dType PolyType { get; set; }
        public override bool Closed { get => m_closed; set => m_closed = value; }
        public override Point3d StartPoint { get => m_points.Count > 0 ? m_points[0] : Geo.Origin; set { } }
        public override Point3d EndPoint { get => m_points.Count > 0 ? m_points[m_closed ? 0 : m_points.Count - 1] : Geo.Origin; set { } }
        public override double EndParam => m_closed ? m_points.Count : Math.Max(0, m_points.Count - 1);
        internal IList<Point3d> Vertices => m_points;

        public override void TransformBy(Matrix3d transform) { for (int i = 0; i < m_points.Count; i++) m_points[i] = m_points[i].TransformBy(transform); }

        internal override IEnumerable<Curve3d> Pieces(bool extend)
        {
            int n = m_closed ? m_points.Count : m_points.Count - 1;
            for (int i = 0; i < n; i++) yield return new LineSegment3d(m_points[i], m_points[(i + 1) % m_points.Count]);
        }

        internal override IEnumerable<Entity> SubExplode()
        {
            foreach (Curve3d p in Pieces(false)) yield return Piece(new Line(p.StartPoint, p.EndPoint));
        }

        protected internal override bool SubWorldDraw(WorldDraw wd)
        {
            var pts = new Point3dCollection();
            pts.AddRange(m_points);
            if (m_closed && m_points.Count > 2) pts.Add(m_points[0]);
            wd.Geometry.Polyline(pts, Vector3d.ZAxis, IntPtr.Zero);
            return true;
        }
    }

    /// <summary>A mesh of M × N vertices.</summary>
    [Wrapper("AcDbPolygonMesh"), DxfName("POLYGONMESH")]
    public class PolygonMesh : Entity
    {
        private List<Point3d> m_points = new List<Point3d>();

        public PolygonMesh() { }
        public PolygonMesh(PolyMeshType meshType, int mSize, int nSize, Point3dCollection vertices, bool isMClosed, bool isNClosed)
        { PolyMeshType = meshType; MSize = mSize; NSize = nSize; m_points.AddRange(vertices); IsMClosed = isMClosed; IsNClosed = isNClosed; }

        public PolyMeshType PolyMeshType { get; set; }
        public int MSize { get; private set; }
        public int NSize { get; private set; }
        public bool IsMClosed { get; set; }
        public bool IsNClosed { get; set; }

        public override void TransformBy(Matrix3d transform) { for (int i = 0; i < m_points.Count; i++) m_points[i] = m_points[i].TransformBy(transform); }

        protected internal override bool SubWorldDraw(WorldDraw wd)
        {
            var pts = new Point3dCollection();
            pts.AddRange(m_points);
            wd.Geometry.Mesh(MSize, NSize, pts, null, null, null, false);
            return true;
        }

        internal override IEnumerable<Entity> SubExplode()
        {
            // IsMClosed and IsNClosed are read neither here nor in drawing. A closed mesh
            // therefore gives no faces joining its last row or column to its first, unlike
            // AutoCAD, where closed meshes wrap round.
            for (int i = 0; i + 1 < MSize; i++)
                for (int j = 0; j + 1 < NSize; j++)
                    yield return Piece(new Face(m_points[i * NSize + j], m_points[i * NSize + j + 1], m_points[(i + 1) * NSize + j + 1], m_points[(i + 1) * NSize + j], true, true, true, true));
        }
    }
}
