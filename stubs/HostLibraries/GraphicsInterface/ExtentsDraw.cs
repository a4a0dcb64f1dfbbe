// Stand-in for the host graphics system's measuring of what a drawable draws: a world draw whose
// geometry grows a box around every primitive (exact for lines, arcs and ellipses; text by its
// character cell box). Entities use it for their geometric extents.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.GraphicsInterface
{
    /// <summary>
    /// Measures what a drawable draws by growing a world box from every point its primitives
    /// report: ExtentsGeometry maps each point through the model-transform stack (pushes compose
    /// onto the current top; an empty stack is identity) into ExtentsWorldDraw.Add, which skips
    /// points with NaN or infinite X and sets HasExtents on the first accepted point. Circles, arcs
    /// and polyline arc pieces add their transformed ellipse box from Geo.AddArc; text adds its
    /// character-cell corners and is also handed, in world terms, to the OnText hook for
    /// subclasses. Nested drawables draw into the same draw, xlines add nothing, rays only their
    /// first point, and the scale and orientation pushes ignore their arguments.
    /// </summary>
    internal sealed class PlainTraits : DrawableTraits { }

    internal class ExtentsWorldDraw : WorldDraw
    {
        private readonly PlainTraits m_traits = new PlainTraits();
        private readonly ExtentsGeometry m_geometry;
        internal Extents3d Extents;
        internal bool HasExtents;

        internal ExtentsWorldDraw() { m_geometry = new ExtentsGeometry(this); }

        public override WorldGeometry Geometry => m_geometry;
        public override SubEntityTraits SubEntityTraits => m_traits;
        public override RegenType RegenType => RegenType.StandardDisplay;

        internal void Add(Point3d p)
        {
            if (double.IsNaN(p.X) || double.IsInfinity(p.X)) return;
            Extents.AddPoint(p);
            HasExtents = true;
        }

        /// <summary>Called for each text primitive, in world coordinates.</summary>
        internal virtual void OnText(Point3d position, Vector3d normal, Vector3d direction, string message, TextStyle style) { }
    }

    internal sealed class ExtentsGeometry : WorldGeometry
    {
        private readonly ExtentsWorldDraw m_draw;
        private readonly Stack<Matrix3d> m_stack = new Stack<Matrix3d>();

        internal ExtentsGeometry(ExtentsWorldDraw draw) { m_draw = draw; }

        public override Matrix3d ModelToWorldTransform => m_stack.Count > 0 ? m_stack.Peek() : Matrix3d.Identity;
        public override Matrix3d WorldToModelTransform => ModelToWorldTransform.Inverse();

        private void Add(Point3d p) => m_draw.Add(p.TransformBy(ModelToWorldTransform));
        private void AddAll(IEnumerable<Point3d> points) { if (points != null) foreach (Point3d p in points) Add(p); }

        /// <summary>The box of c + cos t·U + sin t·V for t in [a0, a0+sweep], after the model transform.</summary>
        private void AddEllipse(Point3d c, Vector3d u, Vector3d v, double a0, double sweep)
        {
            Matrix3d m = ModelToWorldTransform;
            c = c.TransformBy(m); u = u.TransformBy(m); v = v.TransformBy(m);
            var ext = new Extents3d();
            Geo.AddArc(ref ext, c, u, v, 1, a0, sweep);
            m_draw.Add(ext.MinPoint);
            m_draw.Add(ext.MaxPoint);
        }

        public override bool PushModelTransform(Vector3d normal) => PushModelTransform(Matrix3d.PlaneToWorld(normal));
        public override bool PushModelTransform(Matrix3d matrix) { m_stack.Push(ModelToWorldTransform * matrix); return true; }
        public override bool PopModelTransform() { if (m_stack.Count > 0) m_stack.Pop(); return true; }
        public override Matrix3d PushPositionTransform(PositionBehavior behavior, Point3d offset) { PushModelTransform(Matrix3d.Displacement(offset - Geo.Origin)); return ModelToWorldTransform; }
        public override Matrix3d PushPositionTransform(PositionBehavior behavior, Point2d offset) => PushPositionTransform(behavior, Geo.P3(offset, 0));
        public override Matrix3d PushScaleTransform(ScaleBehavior behavior, Point3d extents) { PushModelTransform(Matrix3d.Identity); return ModelToWorldTransform; }
        public override Matrix3d PushScaleTransform(ScaleBehavior behavior, Point2d extents) { PushModelTransform(Matrix3d.Identity); return ModelToWorldTransform; }
        public override Matrix3d PushOrientationTransform(OrientationBehavior behavior) { PushModelTransform(Matrix3d.Identity); return ModelToWorldTransform; }

        public override bool Circle(Point3d center, double radius, Vector3d normal)
        {
            Vector3d u = Geo.OcsX(normal), v = normal.GetNormal().CrossProduct(u);
            AddEllipse(center, radius * u, radius * v, 0, 2 * Math.PI);
            return false;
        }

        public override bool Circle(Point3d firstPoint, Point3d secondPoint, Point3d thirdPoint)
        {
            var arc = new CircularArc3d(firstPoint, secondPoint, thirdPoint);
            return Circle(arc.Center, arc.Radius, arc.Normal);
        }

        public override bool CircularArc(Point3d start, Point3d point, Point3d endingPoint, ArcType arcType)
        {
            var arc = new CircularArc3d(start, point, endingPoint);
            return CircularArc(arc.Center, arc.Radius, arc.Normal, arc.ReferenceVector, arc.EndAngle - arc.StartAngle, arcType);
        }

        public override bool CircularArc(Point3d center, double radius, Vector3d normal, Vector3d startVector, double sweepAngle, ArcType arcType)
        {
            Vector3d n = normal.GetNormal(), u = (startVector - startVector.DotProduct(n) * n).GetNormal(), v = n.CrossProduct(u);
            AddEllipse(center, radius * u, radius * v, 0, sweepAngle);
            if (arcType == ArcType.ArcSector) Add(center);
            return false;
        }

        public override bool EllipticalArc(Point3d center, Vector3d normal, double majorAxisLength, double minorAxisLength, double startDegreeInRads, double endDegreeInRads, double tiltDegreeInRads, ArcType arcType)
        {
            Matrix3d ocs = Geo.Ocs(normal);
            Vector3d u = new Vector3d(Math.Cos(tiltDegreeInRads), Math.Sin(tiltDegreeInRads), 0).TransformBy(ocs), v = normal.GetNormal().CrossProduct(u);
            AddEllipse(center, majorAxisLength * u, minorAxisLength * v, startDegreeInRads, endDegreeInRads - startDegreeInRads);
            return false;
        }

        public override bool Polyline(Point3dCollection points, Vector3d normal, IntPtr subEntityMarker) { AddAll(points); return false; }
        public override bool Polyline(Polyline polylineObj) { AddAll(polylineObj.Points); return false; }
        public override bool PolyPolyline(PolylineCollection polylineCollection) { foreach (Polyline p in polylineCollection) AddAll(p.Points); return false; }

        public override bool Polyline(DatabaseServices.Polyline value, int fromIndex, int segments)
        {
            foreach (Curve3d piece in value.Pieces(false))
            {
                if (piece is CircularArc3d a)
                {
                    Vector3d v = a.Normal.CrossProduct(a.ReferenceVector);
                    AddEllipse(a.Center, a.Radius * a.ReferenceVector, a.Radius * v, a.StartAngle, a.EndAngle - a.StartAngle);
                }
                else { Add(piece.StartPoint); Add(piece.EndPoint); }
            }
            if (value.NumberOfVertices == 1) Add(value.GetPoint3dAt(0));
            return false;
        }

        public override bool Polypoint(Point3dCollection points, Vector3dCollection normals, IntPtrCollection subentityMarkers) { AddAll(points); return false; }
        public override bool Polygon(Point3dCollection points) { AddAll(points); return false; }

        public override bool PolyPolygon(UInt32Collection numPolygonPositions, Point3dCollection polygonPositions, UInt32Collection numPolygonPoints, Point3dCollection polygonPoints, EntityColorCollection outlineColors, LinetypeCollection outlineTypes, EntityColorCollection fillColors, TransparencyCollection fillOpacities)
        {
            AddAll(polygonPoints);
            return false;
        }

        public override bool Mesh(int rows, int columns, Point3dCollection points, EdgeData edgeData, FaceData faceData, VertexData vertexData, bool bAutoGenerateNormals) { AddAll(points); return false; }
        public override bool Shell(Point3dCollection points, IntegerCollection faces, EdgeData edgeData, FaceData faceData, VertexData vertexData, bool bAutoGenerateNormals) { AddAll(points); return false; }

        public override bool Text(Point3d position, Vector3d normal, Vector3d direction, double height, double width, double oblique, string message)
            => Text(position, normal, direction, message, true, new TextStyle { TextSize = height, XScale = height == 0 ? 1 : width / height, ObliquingAngle = oblique });

        /// <summary>A text's box: one character cell (height × height·width factor) per character.</summary>
        public override bool Text(Point3d position, Vector3d normal, Vector3d direction, string message, bool raw, TextStyle textStyle)
        {
            Vector3d dir = direction.GetNormal(), up = normal.GetNormal().CrossProduct(dir);
            double len = (message ?? "").Length * textStyle.TextSize * textStyle.XScale, h = textStyle.TextSize;
            Add(position); Add(position + len * dir); Add(position + h * up); Add(position + len * dir + h * up);
            Matrix3d m = ModelToWorldTransform;
            m_draw.OnText(position.TransformBy(m), Geo.TransformNormal(normal, m), direction.TransformBy(m), message ?? "",
                new TextStyle { StyleName = textStyle.StyleName, TextSize = h * up.TransformBy(m).Length, XScale = textStyle.XScale, ObliquingAngle = textStyle.ObliquingAngle });
            return false;
        }

        public override bool Xline(Point3d point1, Point3d point2) => false;
        public override bool Ray(Point3d point1, Point3d point2) { Add(point1); return false; }
        public override bool Draw(Drawable value) { value.WorldDraw(m_draw); return false; }
        public override bool Image(ImageBGRA32 imageSource, Point3d position, Vector3d u, Vector3d v) { Add(position); Add(position + u); Add(position + v); Add(position + u + v); return false; }
        public override bool Image(ImageBGRA32 imageSource, Point3d position, Vector3d u, Vector3d v, TransparencyMode transparencyMode) => Image(imageSource, position, u, v);
        public override bool RowOfDots(int count, Point3d start, Vector3d step) { for (int i = 0; i < count; i++) Add(start + i * step); return false; }
        public override bool PushClipBoundary(ClipBoundary boundary) => false;
        public override void PopClipBoundary() { }
        public override bool WorldLine(Point3d startPoint, Point3d endPoint) { m_draw.Add(startPoint); m_draw.Add(endPoint); return false; }
        public override bool OwnerDraw(GdiDrawObject gdiDrawObject, Point3d position, Vector3d u, Vector3d v) => Image(null, position, u, v);
        public override void SetExtents(Extents3d extents) { }
        public override void StartAttributesSegment() { }
    }
}
