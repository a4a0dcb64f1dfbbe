// Stand-in for the host database's hatches and regions: boundary loops (polylines with bulges in
// the entity's OCS), pattern or solid or gradient fill, and the geometry drawn from them.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum HatchPatternType { UserDefined = 0, PreDefined = 1, CustomDefined = 2 }
    public enum HatchStyle { Normal = 0, Outer = 1, Ignore = 2 }
    public enum HatchObjectType { HatchObject = 0, GradientObject = 1 }
    public enum GradientPatternType { PreDefinedGradient = 0, UserDefinedGradient = 1 }
    [Flags] public enum HatchLoopTypes { Default = 0, External = 1, Polyline = 2, Derived = 4, Textbox = 8, Outermost = 16, NotClosed = 32, SelfIntersecting = 64, TextIsland = 128, Duplicate = 256 }

    public struct GradientColor
    {
        public GradientColor(Color color, float value) { Color = color; Value = value; }
        public Color Color { get; }
        public float Value { get; }
    }

    /// <summary>A boundary loop: vertices with bulges in the owner's OCS.</summary>
    public sealed class HatchLoop
    {
        internal List<Point2d> Points = new List<Point2d>();
        internal List<double> Bulges = new List<double>();
        private HatchLoop() { }
        public HatchLoop(HatchLoopTypes loopType) { LoopType = loopType; }
        public HatchLoopTypes LoopType { get; set; }
        /// <summary>
        /// Every loop claims to be a polyline here, so a loop is only vertices and bulges; in
        /// AutoCAD a loop built from lines, arcs, ellipses or splines can be an edge loop, and then
        /// IsPolyline is false.
        /// </summary>
        public bool IsPolyline => true;
        public BulgeVertexCollection Polyline
        {
            get { var c = new BulgeVertexCollection(); for (int i = 0; i < Points.Count; i++) c.Add(new BulgeVertex(Points[i], Bulges[i])); return c; }
        }
    }

    public struct BulgeVertex
    {
        public BulgeVertex(Point2d vertex, double bulge) { Vertex = vertex; Bulge = bulge; }
        public Point2d Vertex { get; set; }
        public double Bulge { get; set; }
    }

    public class BulgeVertexCollection : List<BulgeVertex> { }

    /// <summary>Shared by hatches and regions: loops in an OCS plane and their outlines.</summary>
    public abstract class LoopEntity : Entity, IPiecewise
    {
        internal List<HatchLoop> m_loops = new List<HatchLoop>();
        internal Vector3d m_normal = Vector3d.ZAxis;
        internal double m_elevation;

        protected LoopEntity() { }

        /// <summary>A loop's outline as a temporary lightweight polyline in this entity's plane.</summary>
        internal Polyline LoopPolyline(HatchLoop loop)
        {
            var pl = new Polyline { Normal = m_normal, Elevation = m_elevation, Closed = true };
            for (int i = 0; i < loop.Points.Count; i++) pl.AddVertexAt(i, loop.Points[i], loop.Bulges[i], 0, 0);
            return pl;
        }

        /// <summary>Takes a closed curve's outline (in this plane) as a loop.</summary>
        internal HatchLoop LoopFrom(Curve c, HatchLoopTypes type)
        {
            var loop = new HatchLoop(type);
            Matrix3d toOcs = Geo.ToOcs(m_normal);
            if (c is Polyline pl)
                for (int i = 0; i < pl.NumberOfVertices; i++) { loop.Points.Add(Geo.P2(pl.GetPoint3dAt(i).TransformBy(toOcs))); loop.Bulges.Add(pl.GetBulgeAt(i) * Math.Sign(pl.Normal.DotProduct(m_normal))); }
            else if (c is Circle ci)
            {
                Point3d a = (ci.Center - ci.Radius * Geo.OcsX(m_normal)).TransformBy(toOcs), b = (ci.Center + ci.Radius * Geo.OcsX(m_normal)).TransformBy(toOcs);
                loop.Points.Add(Geo.P2(a)); loop.Bulges.Add(1); loop.Points.Add(Geo.P2(b)); loop.Bulges.Add(1);
            }
            else
                foreach (Curve3d piece in c.Pieces(false))
                {
                    if (piece is EllipticalArc3d e)   // an ellipse's outline: points along it
                    {
                        // Elliptical pieces become 64 straight segments here, where AutoCAD keeps
                        // them as elliptical edges of the loop.
                        for (int k = 0; k < 64; k++) { loop.Points.Add(Geo.P2(e.EvaluatePoint(e.StartAngle + (e.EndAngle - e.StartAngle) * k / 64).TransformBy(toOcs))); loop.Bulges.Add(0); }
                        continue;
                    }
                    loop.Points.Add(Geo.P2(piece.StartPoint.TransformBy(toOcs)));
                    double bulge = 0;
                    if (piece is CircularArc3d arc) bulge = Math.Tan((arc.EndAngle - arc.StartAngle) / 4) * Math.Sign(arc.Normal.DotProduct(m_normal));
                    loop.Bulges.Add(bulge);
                }
            m_elevation = c.StartPoint.TransformBy(toOcs).Z;
            return loop;
        }

        IEnumerable<Curve3d> IPiecewise.Pieces()
        {
            foreach (HatchLoop l in m_loops) foreach (Curve3d p in LoopPolyline(l).Pieces(false)) yield return p;
        }

        public override void TransformBy(Matrix3d transform)
        {
            var loops = new List<HatchLoop>();
            Vector3d n = m_normal;
            double elev = m_elevation;
            foreach (HatchLoop l in m_loops)
            {
                Polyline pl = LoopPolyline(l);
                pl.TransformBy(transform);
                var t = new HatchLoop(l.LoopType);
                for (int i = 0; i < pl.NumberOfVertices; i++) { t.Points.Add(pl.GetPoint2dAt(i)); t.Bulges.Add(pl.GetBulgeAt(i)); }
                loops.Add(t);
                n = pl.Normal; elev = pl.Elevation;
            }
            if (m_loops.Count == 0) n = Geo.TransformNormal(m_normal, transform);
            m_loops = loops; m_normal = n; m_elevation = elev;
        }

        public double Area
        {
            get { double a = 0; foreach (HatchLoop l in m_loops) a += ((l.LoopType & HatchLoopTypes.External) != 0 || m_loops.Count == 1 ? 1 : -1) * LoopPolyline(l).Area; return Math.Abs(a); }
        }

        internal void DrawOutlines(WorldDraw wd)
        {
            foreach (HatchLoop l in m_loops) wd.Geometry.Polyline(LoopPolyline(l), 0, 0);
        }
    }

    [Wrapper("AcDbHatch"), DxfName("HATCH")]
    public class Hatch : LoopEntity
    {
        private string m_patternName = "SOLID";
        private HatchPatternType m_patternType = HatchPatternType.PreDefined;
        private List<GradientColor> m_gradient = new List<GradientColor>();

        public Hatch() { }

        public Vector3d Normal { get => m_normal; set => m_normal = value.GetNormal(); }
        public double Elevation { get => m_elevation; set => m_elevation = value; }
        public bool Associative { get; set; }
        public HatchStyle HatchStyle { get; set; }
        public HatchObjectType HatchObjectType { get; set; }
        public string PatternName => m_patternName;
        public HatchPatternType PatternType => m_patternType;
        public double PatternScale { get; set; } = 1;
        public double PatternSpace { get; set; } = 1;
        public double PatternAngle { get; set; }
        public bool PatternDouble { get; set; }
        public bool IsSolidFill => m_patternName.Equals("SOLID", StringComparison.OrdinalIgnoreCase) && HatchObjectType == HatchObjectType.HatchObject;
        public bool IsGradient => HatchObjectType == HatchObjectType.GradientObject;
        public Color BackgroundColor { get; set; } = Color.FromColorIndex(ColorMethod.None, 257);
        public string GradientName { get; private set; } = "";
        public GradientPatternType GradientType { get; private set; }
        public double GradientAngle { get; set; }
        public float GradientShift { get; set; }
        public float ShadeTintValue { get; set; }
        public bool GradientOneColorMode { get; set; }
        public int NumberOfLoops => m_loops.Count;
        public Point2d Origin { get; set; }

        public void SetHatchPattern(HatchPatternType patType, string patName) { m_patternType = patType; m_patternName = patName ?? ""; }
        public void SetGradient(GradientPatternType gradType, string gradName) { GradientType = gradType; GradientName = gradName ?? ""; HatchObjectType = HatchObjectType.GradientObject; }
        public GradientColor[] GetGradientColors() => m_gradient.ToArray();
        public void SetGradientColors(GradientColor[] value) => m_gradient = new List<GradientColor>(value);
        public HatchLoop GetLoopAt(int loopIndex) => m_loops[loopIndex];
        public void RemoveLoopAt(int loopIndex) => m_loops.RemoveAt(loopIndex);
        public HatchLoopTypes LoopTypeAt(int loopIndex) => m_loops[loopIndex].LoopType;
        /// <summary>
        /// EvaluateHatch does nothing here, while AutoCAD computes the hatch's pattern lines or
        /// fill from its loops.
        /// </summary>
        public void EvaluateHatch(bool underEstimateNumLines) { }

        /// <summary>Adds a loop made of the closed curves with these ids.</summary>
        public void AppendLoop(HatchLoopTypes loopType, ObjectIdCollection dbObjIds)
        {
            foreach (ObjectId id in dbObjIds)
            {
                var c = id.Target as Curve ?? throw new Runtime.Exception(ErrorStatus.InvalidInput, "Loop objects must be curves");
                if (m_loops.Count == 0) m_normal = c is PlanarPolyline p ? p.Normal : c is Circle ci ? ci.Normal : c is Arc a ? a.Normal : m_normal;
                m_loops.Add(LoopFrom(c, loopType | HatchLoopTypes.Polyline));
            }
        }

        public void AppendLoop(HatchLoop loop) => m_loops.Add(loop);

        public void AppendLoop(HatchLoopTypes loopType, Point2dCollection vertices, DoubleCollection bulges)
        {
            var loop = new HatchLoop(loopType | HatchLoopTypes.Polyline);
            for (int i = 0; i < vertices.Count; i++) { loop.Points.Add(vertices[i]); loop.Bulges.Add(bulges != null && i < bulges.Count ? bulges[i] : 0); }
            if (loop.Points.Count > 1 && loop.Points[0].IsEqualTo(loop.Points[loop.Points.Count - 1], Tolerance.Global)) { loop.Points.RemoveAt(loop.Points.Count - 1); loop.Bulges.RemoveAt(loop.Bulges.Count - 1); }
            m_loops.Add(loop);
        }

        /// <summary>Solid and gradient fills as filled polygons of the loops; patterns by their boundaries.</summary>
        protected internal override bool SubWorldDraw(WorldDraw wd)
        {
            // Each loop is filled on its own from its vertices, so bulged segments are filled as
            // straight chords and inner loops are filled over instead of being left as holes,
            // unlike AutoCAD, which follows the hatch style; gradients are drawn as plain solid
            // fill.
            if (IsSolidFill || IsGradient)
            {
                FillType old = wd.SubEntityTraits.FillType;
                wd.SubEntityTraits.FillType = FillType.FillAlways;
                foreach (HatchLoop l in m_loops)
                {
                    var pts = new Point3dCollection();
                    foreach (Curve3d piece in LoopPolyline(l).Pieces(false)) pts.Add(piece.StartPoint);
                    if (pts.Count >= 3) wd.Geometry.Polygon(pts);
                }
                wd.SubEntityTraits.FillType = old;
                return true;
            }
            // Patterned hatches draw only their boundaries in this stub, not the pattern lines
            // that AutoCAD draws.
            DrawOutlines(wd);
            return true;
        }
    }

    [Wrapper("AcDbRegion"), DxfName("REGION")]
    public class Region : LoopEntity
    {
        public Region() { }
        public Vector3d Normal => m_normal;
        public double Perimeter { get { double p = 0; foreach (HatchLoop l in m_loops) p += LoopPolyline(l).Length; return p; } }

        /// <summary>One region per closed curve of the set.</summary>
        public static DBObjectCollection CreateFromCurves(DBObjectCollection curveSegments)
        {
            var regions = new DBObjectCollection();
            foreach (DBObject o in curveSegments)
            {
                // Open curves are skipped, so curves that form a loop only by meeting end to end
                // give no region here, whereas AutoCAD joins such curves into one region.
                if (!(o is Curve c) || !c.Closed) continue;
                var r = new Region();
                if (c is PlanarPolyline p) r.m_normal = p.Normal; else if (c is Circle ci) r.m_normal = ci.Normal;
                r.m_loops.Add(r.LoopFrom(c, HatchLoopTypes.External));
                regions.Add(r);
            }
            if (regions.Count == 0) throw new Runtime.Exception(ErrorStatus.InvalidInput, "No closed curves");
            return regions;
        }

        protected internal override bool SubWorldDraw(WorldDraw wd) { DrawOutlines(wd); return true; }
        /// <summary>
        /// Exploding gives one polyline per loop here; AutoCAD breaks a planar region into lines,
        /// arcs and other curves.
        /// </summary>
        internal override IEnumerable<Entity> SubExplode() { foreach (HatchLoop l in m_loops) yield return Piece(LoopPolyline(l)); }
    }
}
