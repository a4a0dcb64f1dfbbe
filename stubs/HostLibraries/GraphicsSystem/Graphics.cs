// Stand-in for the host's graphics system (continued, for part 009's previews and window picks): a
// view's camera (position, target, up vector, field size) and its viewport on a device, the
// world-to-device matrix they make, zooms to extents and to a device window, the drawables a view
// shows; off-screen devices that hold views and give snapshots. The renderer is not rebuilt: a
// snapshot is the device's background colour. StandIn.Viewports gives a view the view of a
// viewport of the working drawing (the current tiled viewport in model space, a viewport entity of
// the current layout by its number in paper space).
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.GraphicsSystem
{
    public enum RendererType { Default = 0 }

    public partial class View
    {
        private Point3d m_position = new Point3d(0, 0, 1), m_target;
        private Vector3d m_upVector = Vector3d.YAxis;
        private double m_fieldWidth = 1, m_fieldHeight = 1;
        private Rectangle m_viewport;
        private readonly List<Drawable> m_drawables = new List<Drawable>();

        internal Device Device { get; set; }

        public Point3d Position => m_position;
        public Point3d Target => m_target;
        public Vector3d UpVector => m_upVector;
        public double FieldWidth => m_fieldWidth;
        public double FieldHeight => m_fieldHeight;
        public ObjectId VisualStyleId { get; set; }

        /// <summary>The view's rectangle on its device (the whole device unless set).</summary>
        public Rectangle Viewport
        {
            get => m_viewport.IsEmpty && Device != null ? new Rectangle(Point.Empty, Device.Size) : m_viewport;
            set => m_viewport = value;
        }

        public void SetView(Point3d position, Point3d target, Vector3d upVector, double fieldWidth, double fieldHeight)
        {
            m_position = position;
            m_target = target;
            m_upVector = upVector;
            m_fieldWidth = fieldWidth;
            m_fieldHeight = fieldHeight;
        }

        // The eye's axes: x to the right, y up, z toward the viewer.
        private void Axes(out Vector3d x, out Vector3d y, out Vector3d z)
        {
            z = (m_position - m_target).GetNormal();
            y = (m_upVector - m_upVector.DotProduct(z) * z).GetNormal();
            x = y.CrossProduct(z);
        }

        /// <summary>World to device pixels: the field fits the viewport about its centre, device y runs down.</summary>
        public Matrix3d WorldToDeviceMatrix
        {
            get
            {
                Axes(out Vector3d x, out Vector3d y, out Vector3d z);
                Rectangle vp = Viewport;
                double s = Math.Min(vp.Width / m_fieldWidth, vp.Height / m_fieldHeight);
                if (double.IsNaN(s) || double.IsInfinity(s) || s <= 0)
                    s = 1;
                Point3d centre = new Point3d(vp.X + vp.Width / 2.0, vp.Y + vp.Height / 2.0, 0);
                return Matrix3d.AlignCoordinateSystem(m_target, x, y, z, centre, s * Vector3d.XAxis, -s * Vector3d.YAxis, s * Vector3d.ZAxis);
            }
        }

        /// <summary>Fits the box to the view, looking the same way.</summary>
        public void ZoomExtents(Point3d minPoint, Point3d maxPoint)
        {
            Axes(out Vector3d x, out Vector3d y, out _);
            double x0 = double.MaxValue, y0 = double.MaxValue, x1 = double.MinValue, y1 = double.MinValue;
            for (int i = 0; i < 8; i++)
            {
                Vector3d c = new Point3d((i & 1) == 0 ? minPoint.X : maxPoint.X, (i & 2) == 0 ? minPoint.Y : maxPoint.Y, (i & 4) == 0 ? minPoint.Z : maxPoint.Z) - m_target;
                x0 = Math.Min(x0, c.DotProduct(x)); x1 = Math.Max(x1, c.DotProduct(x));
                y0 = Math.Min(y0, c.DotProduct(y)); y1 = Math.Max(y1, c.DotProduct(y));
            }
            MoveTo(m_target + (x0 + x1) / 2 * x + (y0 + y1) / 2 * y, x1 - x0, y1 - y0);
        }

        /// <summary>Fits the window given in device pixels to the view.</summary>
        public void ZoomWindow(Point2d lowerLeft, Point2d upperRight)
        {
            Matrix3d deviceToWorld = WorldToDeviceMatrix.Inverse();
            Point3d a = new Point3d(lowerLeft.X, lowerLeft.Y, 0).TransformBy(deviceToWorld);
            Point3d b = new Point3d(upperRight.X, upperRight.Y, 0).TransformBy(deviceToWorld);
            Axes(out Vector3d x, out Vector3d y, out _);
            MoveTo(a + (b - a) / 2, Math.Abs((b - a).DotProduct(x)), Math.Abs((b - a).DotProduct(y)));
        }

        private void MoveTo(Point3d target, double fieldWidth, double fieldHeight)
        {
            m_position = target + (m_position - m_target);
            m_target = target;
            if (fieldWidth > 0 || fieldHeight > 0)
            {
                m_fieldWidth = fieldWidth > 0 ? fieldWidth : fieldHeight;
                m_fieldHeight = fieldHeight > 0 ? fieldHeight : fieldWidth;
            }
        }

        public bool Add(Drawable drawable, Model model)
        {
            if (drawable == null || m_drawables.Contains(drawable))
                return false;
            m_drawables.Add(drawable);
            return true;
        }

        public void EraseAll() => m_drawables.Clear();
    }

    /// <summary>An off-screen device: its size, its views and its background colour.</summary>
    public class Device : DisposableWrapper
    {
        private readonly List<View> m_views = new List<View>();

        protected Device(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }

        public static Device Create(IntPtr unmanagedPointer, bool autoDelete) =>
            StandIn.Native.Get(unmanagedPointer) as Device ?? new Device(unmanagedPointer, autoDelete);

        internal Size Size { get; private set; }
        public Color BackgroundColor { get; set; } = Color.White;
        public RendererType DeviceRenderType { get; set; }

        public void OnSize(Size size) => Size = size;

        public bool Add(View view)
        {
            if (view == null || m_views.Contains(view))
                return false;
            m_views.Add(view);
            view.Device = this;
            return true;
        }

        public bool Erase(View view)
        {
            if (!m_views.Remove(view))
                return false;
            view.Device = null;
            return true;
        }

        public void EraseAll()
        {
            foreach (View view in m_views.ToArray())
                Erase(view);
        }

        public void Update() { }

        /// <summary>The part of the device in the rectangle (its background).</summary>
        public Bitmap GetSnapshot(Rectangle rectangle)
        {
            Bitmap bitmap = new Bitmap(Math.Max(1, rectangle.Width), Math.Max(1, rectangle.Height));
            using (Graphics graphics = Graphics.FromImage(bitmap))
                graphics.Clear(BackgroundColor);
            return bitmap;
        }
    }
}

namespace StandIn
{
    using Autodesk.AutoCAD.GraphicsSystem;

    public static class Viewports
    {
        /// <summary>
        /// Gives the view the view of a viewport of the working drawing: in model space the current
        /// tiled viewport (*Active, the one the stand-in keeps, whatever the number); in paper space the
        /// viewport entity of the current layout with that number (1 is the sheet's own). False when
        /// there is none.
        /// </summary>
        public static bool GetViewParameters(int number, View view)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            if (view == null || db == null)
                return false;
            if (db.TileMode)
            {
                if (!(db.CurrentViewportTableRecordId.Target is ViewportTableRecord r))
                    return false;
                SetView(view, r.Target, r.ViewDirection, r.ViewTwist, r.CenterPoint, r.Width, r.Height);
                return true;
            }
            if (LayoutManager.Current.CurrentLayoutId.Target is Layout layout && layout.BlockTableRecordId.Target is BlockTableRecord btr)
                foreach (ObjectId id in btr)
                    if (id.Target is Autodesk.AutoCAD.DatabaseServices.Viewport vp && vp.Number == number)
                    {
                        SetView(view, vp.ViewTarget, vp.ViewDirection, vp.TwistAngle, vp.ViewCenter, vp.ViewHeight * vp.Width / vp.Height, vp.ViewHeight);
                        return true;
                    }
            return false;
        }

        // centre is in display coordinates (about the target, on the plane across the direction, twisted).
        private static void SetView(View view, Point3d target, Vector3d direction, double twist, Point2d centre, double width, double height)
        {
            Matrix3d dcsToWcs = Matrix3d.Rotation(-twist, direction, target) * Matrix3d.Displacement(target - Point3d.Origin) * Matrix3d.PlaneToWorld(direction);
            Point3d eye = new Point3d(centre.X, centre.Y, 0).TransformBy(dcsToWcs);
            view.SetView(eye + direction.GetNormal(), eye, Vector3d.YAxis.TransformBy(dcsToWcs), width, height);
        }
    }
}
