// Stand-in for the host database's paper-space viewport: its place and size on the sheet, the
// model view it shows (centre, target, direction, twist, scale), frozen layers, clipping entity,
// annotation scale and its on/off state.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum StandardScaleType { ScaleToFit = 0, CustomScale = 1, Scale1To1 = 2 }

    [Wrapper("AcDbViewport"), DxfName("VIEWPORT")]
    public class Viewport : Entity
    {
        private List<ObjectId> m_frozenLayers = new List<ObjectId>();

        public Viewport() { }

        public Point3d CenterPoint { get; set; }
        public double Width { get; set; } = 100;
        public double Height { get; set; } = 100;
        public Point2d ViewCenter { get; set; }
        public Point3d ViewTarget { get; set; }
        public Vector3d ViewDirection { get; set; } = Vector3d.ZAxis;
        public double TwistAngle { get; set; }
        public double ViewHeight { get; set; } = 100;
        public double LensLength { get; set; } = 50;
        public bool PerspectiveOn { get; set; }
        public double FrontClipDistance { get; set; }
        public double BackClipDistance { get; set; }
        public bool FrontClipOn { get; set; }
        public bool BackClipOn { get; set; }
        public bool Locked { get; set; }
        public bool On { get; set; } = true;
        public int Number { get; set; } = -1;
        public bool NonRectClipOn { get; set; }
        public ObjectId NonRectClipEntityId { get; set; }
        public ObjectId VisualStyleId { get; set; }
        public bool HiddenLinesRemoved { get; set; }
        public bool UcsFollowModeOn { get; set; }
        public bool GridOn { get; set; }
        public StandardScaleType StandardScale { get; set; } = StandardScaleType.CustomScale;
        public ObjectId AnnotationScaleId { get; set; }
        public double Elevation { get; set; }

        /// <summary>Paper units per model unit: the viewport's height over the model height it shows.</summary>
        public double CustomScale
        {
            get => ViewHeight == 0 ? 1 : Height / ViewHeight;
            set { if (value > 0) ViewHeight = Height / value; }
        }

        public AnnotationScale AnnotationScale
        {
            get => AnnotationScaleId.Target is ScaleRecord ? new AnnotationScale(AnnotationScaleId) : (Database ?? NameDatabase)?.Cannoscale;
            set => AnnotationScaleId = value?.RecordId ?? ObjectId.Null;
        }

        public void FreezeLayersInViewport(IEnumerator layerIds)
        {
            while (layerIds.MoveNext())
                if (layerIds.Current is ObjectId id && !m_frozenLayers.Contains(id)) m_frozenLayers.Add(id);
        }

        public void ThawLayersInViewport(IEnumerator layerIds)
        {
            while (layerIds.MoveNext())
                if (layerIds.Current is ObjectId id) m_frozenLayers.Remove(id);
        }

        public void ThawAllLayersInViewport() => m_frozenLayers.Clear();
        public bool IsLayerFrozenInViewport(ObjectId layerId) => m_frozenLayers.Contains(layerId);
        public ObjectIdCollection GetFrozenLayers() => new ObjectIdCollection(m_frozenLayers);

        /// <summary>Display (the view's plane: target at the origin, looking along -direction, twisted) to world.</summary>
        public Matrix3d Dcs2Wcs =>
            Matrix3d.Rotation(-TwistAngle, ViewDirection, ViewTarget) * Matrix3d.Displacement(ViewTarget - Geo.Origin) * Matrix3d.PlaneToWorld(ViewDirection);

        /// <summary>Model (world) to the sheet: into display coordinates, about the view centre, scaled, to the viewport's centre.</summary>
        public Matrix3d Ms2Ps =>
            Matrix3d.Displacement(CenterPoint - Geo.Origin) * Matrix3d.Scaling(CustomScale, Geo.Origin) * Matrix3d.Displacement(Geo.Origin - Geo.P3(ViewCenter, 0)) * Dcs2Wcs.Inverse();

        public override void TransformBy(Matrix3d transform)
        {
            Point3d corner = (CenterPoint + new Vector3d(Width / 2, Height / 2, 0)).TransformBy(transform);
            CenterPoint = CenterPoint.TransformBy(transform);
            double scale = (corner - CenterPoint).Length / new Vector3d(Width / 2, Height / 2, 0).Length;
            Width *= scale;
            Height *= scale;
        }

        /// <summary>Its border on the sheet (or its clipping entity's outline).</summary>
        protected internal override bool SubWorldDraw(WorldDraw wd)
        {
            if (NonRectClipOn && NonRectClipEntityId.Target is Entity clip) return wd.Geometry.Draw(clip) || true;
            double w = Width / 2, h = Height / 2;
            Point3d c = CenterPoint;
            wd.Geometry.Polyline(new Point3dCollection { c + new Vector3d(-w, -h, 0), c + new Vector3d(w, -h, 0), c + new Vector3d(w, h, 0), c + new Vector3d(-w, h, 0), c + new Vector3d(-w, -h, 0) }, Vector3d.ZAxis, IntPtr.Zero);
            return true;
        }

        /// <summary>
        /// UpdateDisplay has an empty body in this stub; in AutoCAD it redraws the viewport to show
        /// its changed view.
        /// </summary>
        public void UpdateDisplay() { }
    }
}
