// Stand-in for the host graphics interface's drawing contexts: the world and viewport draws that a
// drawable draws into, their geometry (the primitives: polylines, circles, arcs, text, shells …),
// the traits of what is drawn, and the small types these name. Implementations (a collector of
// drawn geometry, a jig's preview) derive from WorldDraw/WorldGeometry and override the primitives.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.GraphicsInterface
{
    public enum ArcType { ArcSimple = 0, ArcSector = 1, ArcChord = 2 }
    public enum FillType { FillAlways = 1, FillNever = 2 }
    public enum RegenType { UnknownRegenType = 0, StandardDisplay = 2, HideOrShadeCommand = 3, RenderCommand = 4, ForExplode = 5, SaveWorldDrawForProxy = 6 }
    public enum PositionBehavior { Default = 0, Screen = 1, Relative = 2 }
    public enum ScaleBehavior { Default = 0, NoZoom = 1, NoZoomPlusMinus = 2 }
    public enum OrientationBehavior { Default = 0, Screen = 1, FixedToScreen = 2 }
    public enum TransparencyMode { TransparencyOff = 0, Transparency1Bit = 1, Transparency8Bit = 2 }
    public enum TransientDrawingMode { DirectShortTerm = 0, Highlight = 1, DirectTopmost = 2, Main = 3, Contrast = 4, Sprite = 5 }

    /// <summary>What is drawn next is drawn with these properties.</summary>
    public abstract class SubEntityTraits : RXObject
    {
        protected SubEntityTraits() { }
        protected internal SubEntityTraits(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }
        public virtual short Color { get; set; } = 256;
        public virtual EntityColor TrueColor { get; set; } = new EntityColor(ColorMethod.ByLayer, 256);
        public virtual ObjectId Layer { get; set; }
        public virtual ObjectId LineType { get; set; }
        public virtual IntPtr SelectionMarker { get; set; }
        public virtual FillType FillType { get; set; } = FillType.FillNever;
        public virtual LineWeight LineWeight { get; set; } = LineWeight.ByLayer;
        public virtual double LineTypeScale { get; set; } = 1;
        public virtual double Thickness { get; set; }
        public virtual PlotStyleDescriptor PlotStyleDescriptor { get; set; }
        public virtual ObjectId Material { get; set; }
        public virtual Transparency Transparency { get; set; }
        public virtual int DrawFlags { get; set; }
    }

    public abstract class DrawableTraits : SubEntityTraits
    {
        protected DrawableTraits() { }
        protected internal DrawableTraits(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }
        public virtual ObjectId PlotStyleNameId { get => PlotStyleDescriptor.PlotStyleNameId; set => PlotStyleDescriptor = new PlotStyleDescriptor(value, value.IsNull ? PlotStyleNameType.PlotStyleNameByLayer : PlotStyleNameType.PlotStyleNameById); }
    }

    /// <summary>The regeneration in progress.</summary>
    public abstract class Context : RXObject
    {
        protected Context() { }
        protected internal Context(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }
        /// <summary>
        /// The host gives the database being regenerated. This stub always returns the working
        /// database, which can be a different one.
        /// </summary>
        public virtual Database Database => HostApplicationServices.WorkingDatabase;
        /// <summary>
        /// These three are always false in this stub. The host reports whether the regeneration is
        /// for plotting, boundary clipping or PostScript output.
        /// </summary>
        public virtual bool IsPlotGeneration => false;
        public virtual bool IsBoundaryClipping => false;
        public virtual bool IsPostScriptOut => false;
    }

    /// <summary>The text style a Text primitive is drawn with.</summary>
    public class TextStyle : RXObject
    {
        public TextStyle() { }
        public string StyleName { get; set; } = "";
        public string FileName { get; set; } = "";
        public string BigFontFileName { get; set; } = "";
        public double TextSize { get; set; } = 1;
        public double XScale { get; set; } = 1;
        public double ObliquingAngle { get; set; }
        public double TrackingPercent { get; set; } = 1;
        public bool IsVertical { get; set; }
        public bool IsUnderlined { get; set; }
        public bool IsOverlined { get; set; }
        public bool IsBackward { get; set; }
        public bool IsUpsideDown { get; set; }
        public bool IsShapeFile { get; set; }
        public FontDescriptor Font { get; set; }
        /// <summary>
        /// This stub loads nothing and always gives 0. The host loads the style's fonts when this
        /// is read.
        /// </summary>
        public int LoadStyleRec => 0;
    }

    public struct FontDescriptor
    {
        public FontDescriptor(string typeFace, bool bold, bool italic, int characterSet, int pitchAndFamily)
        { TypeFace = typeFace; Bold = bold; Italic = italic; CharacterSet = characterSet; PitchAndFamily = pitchAndFamily; }
        public string TypeFace { get; }
        public bool Bold { get; }
        public bool Italic { get; }
        public int CharacterSet { get; }
        public int PitchAndFamily { get; }
    }

    public class EdgeData
    {
        private byte[] m_visibility;
        public void SetVisibility(byte[] visibility) => m_visibility = visibility;
        public byte[] GetVisibility() => m_visibility;
    }

    public class FaceData
    {
        private byte[] m_visibility;
        public void SetVisibility(byte[] visibility) => m_visibility = visibility;
        public byte[] GetVisibility() => m_visibility;
    }

    public class VertexData
    {
        public Vector3d[] Normals { get; set; }
    }

    public class ClipBoundary
    {
        public Point2dCollection ClipBoundaryPoints { get; set; } = new Point2dCollection();
        public Vector3d NormalVector { get; set; } = Vector3d.ZAxis;
        public Point3d Point { get; set; }
        public bool DrawBoundary { get; set; }
    }

    public class ImageBGRA32
    {
        public ImageBGRA32(uint width, uint height, IntPtr imageData) { Width = width; Height = height; ImageData = imageData; }
        public uint Width { get; }
        public uint Height { get; }
        public IntPtr ImageData { get; }
    }

    public abstract class GdiDrawObject : RXObject { }

    /// <summary>A polyline primitive given as points.</summary>
    public class Polyline
    {
        public Polyline(Point3dCollection points, Vector3d normal, IntPtr subEntityMarker) { Points = points; Normal = normal; SubEntityMarker = subEntityMarker; }
        public Point3dCollection Points { get; }
        public Vector3d Normal { get; }
        public IntPtr SubEntityMarker { get; }
    }

    public class PolylineCollection : List<Polyline> { }
    public class LinetypeCollection : List<ObjectId> { }

    /// <summary>The primitives a drawable draws with, in model coordinates.</summary>
    public abstract class Geometry : RXObject
    {
        protected Geometry() { }
        protected internal Geometry(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }

        public abstract Matrix3d ModelToWorldTransform { get; }
        public abstract Matrix3d WorldToModelTransform { get; }
        public abstract bool PushModelTransform(Vector3d normal);
        public abstract bool PushModelTransform(Matrix3d matrix);
        public abstract bool PopModelTransform();
        public abstract Matrix3d PushPositionTransform(PositionBehavior behavior, Point3d offset);
        public abstract Matrix3d PushPositionTransform(PositionBehavior behavior, Point2d offset);
        public abstract Matrix3d PushScaleTransform(ScaleBehavior behavior, Point3d extents);
        public abstract Matrix3d PushScaleTransform(ScaleBehavior behavior, Point2d extents);
        public abstract Matrix3d PushOrientationTransform(OrientationBehavior behavior);
        public abstract bool Circle(Point3d center, double radius, Vector3d normal);
        public abstract bool Circle(Point3d firstPoint, Point3d secondPoint, Point3d thirdPoint);
        public abstract bool CircularArc(Point3d start, Point3d point, Point3d endingPoint, ArcType arcType);
        public abstract bool CircularArc(Point3d center, double radius, Vector3d normal, Vector3d startVector, double sweepAngle, ArcType arcType);
        public abstract bool Polyline(Point3dCollection points, Vector3d normal, IntPtr subEntityMarker);
        public abstract bool Polyline(DatabaseServices.Polyline value, int fromIndex, int segments);
        public abstract bool Polyline(Polyline polylineObj);
        public abstract bool PolyPolyline(PolylineCollection polylineCollection);
        public abstract bool Polypoint(Point3dCollection points, Vector3dCollection normals, IntPtrCollection subentityMarkers);
        public abstract bool Polygon(Point3dCollection points);
        public abstract bool PolyPolygon(UInt32Collection numPolygonPositions, Point3dCollection polygonPositions, UInt32Collection numPolygonPoints, Point3dCollection polygonPoints, EntityColorCollection outlineColors, LinetypeCollection outlineTypes, EntityColorCollection fillColors, TransparencyCollection fillOpacities);
        public abstract bool Mesh(int rows, int columns, Point3dCollection points, EdgeData edgeData, FaceData faceData, VertexData vertexData, bool bAutoGenerateNormals);
        public abstract bool Shell(Point3dCollection points, IntegerCollection faces, EdgeData edgeData, FaceData faceData, VertexData vertexData, bool bAutoGenerateNormals);
        public abstract bool Text(Point3d position, Vector3d normal, Vector3d direction, double height, double width, double oblique, string message);
        public abstract bool Text(Point3d position, Vector3d normal, Vector3d direction, string message, bool raw, TextStyle textStyle);
        public abstract bool Xline(Point3d point1, Point3d point2);
        public abstract bool Ray(Point3d point1, Point3d point2);
        public abstract bool Draw(Drawable value);
        public abstract bool Image(ImageBGRA32 imageSource, Point3d position, Vector3d u, Vector3d v);
        public abstract bool Image(ImageBGRA32 imageSource, Point3d position, Vector3d u, Vector3d v, TransparencyMode transparencyMode);
        public abstract bool RowOfDots(int count, Point3d start, Vector3d step);
        public abstract bool EllipticalArc(Point3d center, Vector3d normal, double majorAxisLength, double minorAxisLength, double startDegreeInRads, double endDegreeInRads, double tiltDegreeInRads, ArcType arcType);
        public abstract bool PushClipBoundary(ClipBoundary boundary);
        public abstract void PopClipBoundary();
        public abstract bool WorldLine(Point3d startPoint, Point3d endPoint);
        public abstract bool OwnerDraw(GdiDrawObject gdiDrawObject, Point3d position, Vector3d u, Vector3d v);
    }

    public abstract class WorldGeometry : Geometry
    {
        protected WorldGeometry() { }
        protected internal WorldGeometry(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }
        public abstract void SetExtents(Extents3d extents);
        public abstract void StartAttributesSegment();
    }

    public abstract class ViewportGeometry : Geometry
    {
        protected ViewportGeometry() { }
        protected internal ViewportGeometry(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }
        /// <summary>
        /// These four draw nothing and give false in this stub. The host draws the points in eye or
        /// display coordinates.
        /// </summary>
        public virtual bool PolylineEye(Point3dCollection points) => false;
        public virtual bool PolygonEye(Point3dCollection points) => false;
        public virtual bool PolylineDc(Point3dCollection points) => false;
        public virtual bool PolygonDc(Point3dCollection points) => false;
    }

    /// <summary>What a drawable draws into: geometry, traits and the context of the regeneration.</summary>
    public abstract class CommonDraw : RXObject
    {
        protected CommonDraw() { }
        protected internal CommonDraw(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }
        public abstract Geometry RawGeometry { get; }
        public abstract SubEntityTraits SubEntityTraits { get; }
        /// <summary>
        /// This is null in this stub. The host hands the drawable the context of the regeneration
        /// in progress.
        /// </summary>
        public virtual Context Context => null;
        /// <summary>
        /// These are fixed in this stub. In the host they follow the regeneration: the regen type
        /// varies, RegenAbort turns true when the user cancels, and IsDragging is true while the
        /// drawable is being dragged.
        /// </summary>
        public virtual RegenType RegenType => RegenType.StandardDisplay;
        public virtual bool RegenAbort => false;
        public virtual bool IsDragging => false;
        /// <summary>
        /// This is always 4 in this stub. The host answers with the drawing's isolines setting.
        /// </summary>
        public virtual int NumberOfIsolines => 4;
        /// <summary>
        /// This is always 0 in this stub. The host gives the allowed deviation from the view
        /// resolution and facet settings.
        /// </summary>
        public virtual double Deviation(DeviationType deviationType, Point3d pointOnCurve) => 0;
    }

    public enum DeviationType { MaxDevForCircle = 0, MaxDevForCurve = 1, MaxDevForBoundary = 2, MaxDevForIsoline = 3, MaxDevForFacet = 4 }

    public abstract class WorldDraw : CommonDraw
    {
        protected WorldDraw() { }
        protected internal WorldDraw(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }
        public abstract WorldGeometry Geometry { get; }
        public override Geometry RawGeometry => Geometry;
    }

    /// <summary>The viewport a viewport draw draws for.</summary>
    public abstract class Viewport : RXObject
    {
        protected Viewport() { }
        /// <summary>
        /// The transforms are identity and the camera is fixed in this stub, whatever the view. The
        /// host's viewport reports its actual view, projection and linetype scaling.
        /// </summary>
        public virtual Matrix3d ModelToEyeTransform => Matrix3d.Identity;
        public virtual Matrix3d EyeToModelTransform => Matrix3d.Identity;
        public virtual Matrix3d WorldToEyeTransform => Matrix3d.Identity;
        public virtual Matrix3d EyeToWorldTransform => Matrix3d.Identity;
        public virtual Point3d CameraLocation => new Point3d(0, 0, 1);
        public virtual Point3d CameraTarget => Point3d.Origin;
        public virtual Vector3d CameraUpVector => Vector3d.YAxis;
        public virtual Vector3d ViewDirection => Vector3d.ZAxis;
        public virtual bool IsPerspective => false;
        public virtual double LinetypeScaleMultiplier => 1;
    }

    public abstract class ViewportDraw : CommonDraw
    {
        protected ViewportDraw() { }
        protected internal ViewportDraw(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }
        public abstract ViewportGeometry Geometry { get; }
        public override Geometry RawGeometry => Geometry;
        public abstract Viewport Viewport { get; }
        /// <summary>
        /// These are fixed in this stub. The host gives the viewport's own sequence number and
        /// object id.
        /// </summary>
        public virtual int SequenceNumber => 0;
        public virtual ObjectId ViewportObjectId => ObjectId.Null;
        /// <summary>
        /// This always accepts the id in this stub. The host checks it.
        /// </summary>
        public virtual bool IsValidId(IntPtr objectId) => true;
    }
}
