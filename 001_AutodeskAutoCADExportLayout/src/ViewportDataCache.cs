using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.ExportLayout
{
    /// <summary>
    /// A copy of a viewport's view, taken when the cache is made, so it stays valid while the
    /// viewport itself is changed. The id may name a paper space viewport or a viewport table
    /// record (the tiled model view).
    /// </summary>
    internal sealed class ViewportDataCache
    {
        private ObjectId _viewportId;
        private int _windowNumber;
        private Point3d _centerPoint;
        private double _width;
        private double _height;
        private Point2d _viewCenter;
        private Point3d _viewTarget;
        private Vector3d _viewDirection;
        private double _twistAngle;
        private double _viewHeight;

        internal ViewportDataCache(ObjectId viewportId)
        {
            _viewportId = viewportId;
            _viewDirection = Vector3d.ZAxis;
            _viewHeight = 1.0;
            _height = 1.0;
            using (Transaction tr = viewportId.Database.TransactionManager.StartTransaction())
            {
                DBObject obj = tr.GetObject(viewportId, OpenMode.ForRead, false, true);
                Viewport vp = obj as Viewport;
                ViewportTableRecord vtr = obj as ViewportTableRecord;
                if (vp != null)
                {
                    _windowNumber = vp.Number;
                    _centerPoint = vp.CenterPoint;
                    _width = vp.Width;
                    _height = vp.Height;
                    _viewCenter = vp.ViewCenter;
                    _viewTarget = vp.ViewTarget;
                    _viewDirection = vp.ViewDirection;
                    _twistAngle = vp.TwistAngle;
                    _viewHeight = vp.ViewHeight;
                }
                else if (vtr != null)
                {
                    // A tiled view has no sheet: it shows its view at full size.
                    _windowNumber = 0;
                    _centerPoint = new Point3d(vtr.CenterPoint.X, vtr.CenterPoint.Y, 0.0);
                    _width = vtr.Width;
                    _height = vtr.Height;
                    _viewCenter = vtr.CenterPoint;
                    _viewTarget = vtr.Target;
                    _viewDirection = vtr.ViewDirection;
                    _twistAngle = vtr.ViewTwist;
                    _viewHeight = vtr.Height;
                }
                tr.Commit();
            }
        }

        internal ObjectId SourceDbViewportId { get { return _viewportId; } }
        internal int WindowNumber { get { return _windowNumber; } }
        internal Point3d CenterPoint { get { return _centerPoint; } }
        internal double Width { get { return _width; } }
        internal double Height { get { return _height; } }
        internal Point2d ViewCenter { get { return _viewCenter; } }
        internal Point3d ViewTarget { get { return _viewTarget; } }
        internal Vector3d ViewDirection { get { return _viewDirection; } }
        internal double TwistAngle { get { return _twistAngle; } }
        internal double ViewHeight { get { return _viewHeight; } }

        /// <summary>Paper units per model unit.</summary>
        internal double CustomScale
        {
            get { return _viewHeight == 0.0 ? 1.0 : _height / _viewHeight; }
        }

        /// <summary>
        /// World to the view's eye coordinates: the target at the origin, looking down -Z, with the
        /// twist taken out.
        /// </summary>
        internal Matrix3d WorldToEye
        {
            get
            {
                Matrix3d eyeToWorld =
                    Matrix3d.Rotation(-_twistAngle, _viewDirection, _viewTarget) *
                    Matrix3d.Displacement(_viewTarget - Point3d.Origin) *
                    Matrix3d.PlaneToWorld(_viewDirection);
                return eyeToWorld.Inverse();
            }
        }
    }
}
