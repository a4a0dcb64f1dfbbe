/*
 * Supplies the viewport half of a draw for an entity that asks for viewport-dependent graphics
 * while a collecting world draw runs. GiViewportDraw wraps a GiWorldDraw. Its geometry is a
 * GiViewportGeometry that forwards every primitive and transform call to the world draw's
 * geometry. Its traits and context are the world draw's own, so what the entity draws here lands
 * in the same place as its world graphics. The viewport it reports is a GiViewport that answers
 * view questions from the world draw's ViewportCache. With no cache, the viewport falls back to a
 * plan view at the origin and the viewport id is null.
 */
using System;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;

using GiViewportBase = Autodesk.AutoCAD.GraphicsInterface.Viewport;
using GiPolyline = Autodesk.AutoCAD.GraphicsInterface.Polyline;

namespace Autodesk.AutoCAD.ExportLayout
{
    /// <summary>
    /// The viewport draw for an entity whose world draw asked for viewport-dependent graphics.
    /// It draws into the same world draw, so its geometry and traits end up in the same
    /// ingredients; the viewport it reports is the cached source viewport.
    /// </summary>
    internal sealed class GiViewportDraw : ViewportDraw
    {
        /// <summary>
        /// The world draw this viewport draw belongs to; traits and context are read from it on
        /// every access rather than copied.
        /// </summary>
        private GiWorldDraw _worldDraw;
        private GiViewportGeometry _geometry;
        private GiViewport _viewport;

        internal GiViewportDraw(GiWorldDraw worldDraw)
        {
            _worldDraw = worldDraw;
            // Wraps the world draw's geometry as it stands at construction, so primitives drawn
            // through this viewport draw go wherever the world draw's own primitives go.
            _geometry = new GiViewportGeometry(worldDraw.Geometry);
            // The cache is read once here and may be null, which both GiViewport and
            // ViewportObjectId allow for.
            _viewport = new GiViewport(worldDraw.ViewportCache);
        }

        public override ViewportGeometry Geometry { get { return _geometry; } }
        /// <summary>
        /// The same traits object as the world draw's, so a colour or layer set while drawing
        /// viewport graphics stays in force for world graphics drawn afterwards.
        /// </summary>
        public override SubEntityTraits SubEntityTraits { get { return _worldDraw.SubEntityTraits; } }
        public override Context Context { get { return _worldDraw.Context; } }
        public override GiViewportBase Viewport { get { return _viewport; } }

        public override ObjectId ViewportObjectId
        {
            // The id of the viewport the cache was taken from, or ObjectId.Null when the world
            // draw has no cache, so a caller must check for null before opening it.
            get { return _worldDraw.ViewportCache != null ? _worldDraw.ViewportCache.SourceDbViewportId : ObjectId.Null; }
        }
    }

    /// <summary>The cached viewport's view, as the graphics interface describes a viewport.</summary>
    internal sealed class GiViewport : GiViewportBase
    {
        /// <summary>
        /// May be null; every getter then falls back to a plan view: identity transform, view along
        /// +Z and target at the origin.
        /// </summary>
        private ViewportDataCache _cache;

        internal GiViewport(ViewportDataCache cache)
        {
            _cache = cache;
        }

        /// <summary>
        /// Comes straight from the cache's WorldToEye, which builds its matrix and inverts it again
        /// on each access.
        /// </summary>
        public override Matrix3d WorldToEyeTransform { get { return _cache != null ? _cache.WorldToEye : Matrix3d.Identity; } }
        /// <summary>
        /// Inverts the world-to-eye matrix on every call; with no cache this is the identity again.
        /// </summary>
        public override Matrix3d EyeToWorldTransform { get { return WorldToEyeTransform.Inverse(); } }
        /// <summary>
        /// Model and world are treated as one here, so the model transforms equal the world ones
        /// and any model transform pushed on the geometry is not folded in.
        /// </summary>
        public override Matrix3d ModelToEyeTransform { get { return WorldToEyeTransform; } }
        public override Matrix3d EyeToModelTransform { get { return EyeToWorldTransform; } }
        public override Vector3d ViewDirection { get { return _cache != null ? _cache.ViewDirection : Vector3d.ZAxis; } }
        public override Point3d CameraTarget { get { return _cache != null ? _cache.ViewTarget : Point3d.Origin; } }
        /// <summary>
        /// The camera sits at the target plus the view direction, so its distance from the target
        /// is that vector's length; for example, target (0,0,0) and direction (0,0,1) give (0,0,1).
        /// </summary>
        public override Point3d CameraLocation { get { return CameraTarget + ViewDirection; } }
        /// <summary>
        /// The eye's +Y axis in world terms; a vector ignores the matrix's translation, so only the
        /// rotation and twist count, and with no cache the identity leaves it at (0,1,0).
        /// </summary>
        public override Vector3d CameraUpVector { get { return Vector3d.YAxis.TransformBy(EyeToWorldTransform); } }
    }

    /// <summary>Viewport geometry that hands every primitive to the world geometry.</summary>
    internal sealed class GiViewportGeometry : ViewportGeometry
    {
        /// <summary>
        /// The world geometry that every member below forwards to, with its arguments unchanged and
        /// its return value passed back.
        /// </summary>
        private WorldGeometry _g;

        internal GiViewportGeometry(WorldGeometry worldGeometry)
        {
            _g = worldGeometry;
        }

        public override Matrix3d ModelToWorldTransform { get { return _g.ModelToWorldTransform; } }
        public override Matrix3d WorldToModelTransform { get { return _g.WorldToModelTransform; } }
        /// <summary>
        /// Transform pushes and pops act on the world geometry itself, so a transform pushed here
        /// stays in force for world primitives until it is popped through either object.
        /// </summary>
        public override bool PushModelTransform(Vector3d normal) { return _g.PushModelTransform(normal); }
        public override bool PushModelTransform(Matrix3d matrix) { return _g.PushModelTransform(matrix); }
        public override bool PopModelTransform() { return _g.PopModelTransform(); }
        public override Matrix3d PushPositionTransform(PositionBehavior behavior, Point3d offset) { return _g.PushPositionTransform(behavior, offset); }
        public override Matrix3d PushPositionTransform(PositionBehavior behavior, Point2d offset) { return _g.PushPositionTransform(behavior, offset); }
        public override Matrix3d PushScaleTransform(ScaleBehavior behavior, Point3d extents) { return _g.PushScaleTransform(behavior, extents); }
        public override Matrix3d PushScaleTransform(ScaleBehavior behavior, Point2d extents) { return _g.PushScaleTransform(behavior, extents); }
        public override Matrix3d PushOrientationTransform(OrientationBehavior behavior) { return _g.PushOrientationTransform(behavior); }
        /// <summary>
        /// Primitives are neither filtered nor altered for the viewport; each call returns whatever
        /// the world geometry returns, whether true or false.
        /// </summary>
        public override bool Circle(Point3d center, double radius, Vector3d normal) { return _g.Circle(center, radius, normal); }
        public override bool Circle(Point3d firstPoint, Point3d secondPoint, Point3d thirdPoint) { return _g.Circle(firstPoint, secondPoint, thirdPoint); }
        public override bool CircularArc(Point3d start, Point3d point, Point3d endingPoint, ArcType arcType) { return _g.CircularArc(start, point, endingPoint, arcType); }
        public override bool CircularArc(Point3d center, double radius, Vector3d normal, Vector3d startVector, double sweepAngle, ArcType arcType) { return _g.CircularArc(center, radius, normal, startVector, sweepAngle, arcType); }
        public override bool Polyline(Point3dCollection points, Vector3d normal, IntPtr subEntityMarker) { return _g.Polyline(points, normal, subEntityMarker); }
        public override bool Polyline(DatabaseServices.Polyline value, int fromIndex, int segments) { return _g.Polyline(value, fromIndex, segments); }
        public override bool Polyline(GiPolyline polylineObj) { return _g.Polyline(polylineObj); }
        public override bool PolyPolyline(PolylineCollection polylineCollection) { return _g.PolyPolyline(polylineCollection); }
        public override bool Polypoint(Point3dCollection points, Vector3dCollection normals, IntPtrCollection subentityMarkers) { return _g.Polypoint(points, normals, subentityMarkers); }
        public override bool Polygon(Point3dCollection points) { return _g.Polygon(points); }
        public override bool PolyPolygon(UInt32Collection numPolygonPositions, Point3dCollection polygonPositions, UInt32Collection numPolygonPoints, Point3dCollection polygonPoints, EntityColorCollection outlineColors, LinetypeCollection outlineTypes, EntityColorCollection fillColors, TransparencyCollection fillOpacities) { return _g.PolyPolygon(numPolygonPositions, polygonPositions, numPolygonPoints, polygonPoints, outlineColors, outlineTypes, fillColors, fillOpacities); }
        public override bool Mesh(int rows, int columns, Point3dCollection points, EdgeData edgeData, FaceData faceData, VertexData vertexData, bool bAutoGenerateNormals) { return _g.Mesh(rows, columns, points, edgeData, faceData, vertexData, bAutoGenerateNormals); }
        public override bool Shell(Point3dCollection points, IntegerCollection faces, EdgeData edgeData, FaceData faceData, VertexData vertexData, bool bAutoGenerateNormals) { return _g.Shell(points, faces, edgeData, faceData, vertexData, bAutoGenerateNormals); }
        public override bool Text(Point3d position, Vector3d normal, Vector3d direction, double height, double width, double oblique, string message) { return _g.Text(position, normal, direction, height, width, oblique, message); }
        public override bool Text(Point3d position, Vector3d normal, Vector3d direction, string message, bool raw, TextStyle textStyle) { return _g.Text(position, normal, direction, message, raw, textStyle); }
        public override bool Xline(Point3d point1, Point3d point2) { return _g.Xline(point1, point2); }
        public override bool Ray(Point3d point1, Point3d point2) { return _g.Ray(point1, point2); }
        public override bool Draw(Drawable value) { return _g.Draw(value); }
        public override bool Image(ImageBGRA32 imageSource, Point3d position, Vector3d u, Vector3d v) { return _g.Image(imageSource, position, u, v); }
        public override bool Image(ImageBGRA32 imageSource, Point3d position, Vector3d u, Vector3d v, TransparencyMode transparencyMode) { return _g.Image(imageSource, position, u, v, transparencyMode); }
        public override bool RowOfDots(int count, Point3d start, Vector3d step) { return _g.RowOfDots(count, start, step); }
        public override bool EllipticalArc(Point3d center, Vector3d normal, double majorAxisLength, double minorAxisLength, double startDegreeInRads, double endDegreeInRads, double tiltDegreeInRads, ArcType arcType) { return _g.EllipticalArc(center, normal, majorAxisLength, minorAxisLength, startDegreeInRads, endDegreeInRads, tiltDegreeInRads, arcType); }
        /// <summary>
        /// Clip boundaries also go onto the world geometry; PopClipBoundary has no result to pass
        /// back.
        /// </summary>
        public override bool PushClipBoundary(ClipBoundary boundary) { return _g.PushClipBoundary(boundary); }
        public override void PopClipBoundary() { _g.PopClipBoundary(); }
        public override bool WorldLine(Point3d startPoint, Point3d endPoint) { return _g.WorldLine(startPoint, endPoint); }
        public override bool OwnerDraw(GdiDrawObject gdiDrawObject, Point3d position, Vector3d u, Vector3d v) { return _g.OwnerDraw(gdiDrawObject, position, u, v); }
    }
}
