// Stand-in for the host's UI framework library's DPI scaling helpers (namespaces
// Autodesk.Windows.Interop and Autodesk.Windows.Forms): the system DPI, scale factors, and the
// scale factor of the screen a WinForms control is shown on.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Windows.Interop
{
    public enum ScaleFactorRounding { Nearest, Down, Up }

    /// <summary>A scale factor (1 at 96 DPI); multiplying a pixel count by it gives scaled pixels.</summary>
    public struct ScaleFactor
    {
        private readonly double m_value;

        public ScaleFactor(double value) { m_value = value; }

        public int ToInt32(ScaleFactorRounding rounding) =>
            (int)(rounding == ScaleFactorRounding.Down ? Math.Floor(m_value) : rounding == ScaleFactorRounding.Up ? Math.Ceiling(m_value) : Math.Round(m_value, MidpointRounding.AwayFromZero));

        public static implicit operator double(ScaleFactor factor) => factor.m_value;
        public static int operator *(int pixels, ScaleFactor factor) => (int)Math.Round(pixels * factor.m_value, MidpointRounding.AwayFromZero);
        public static float operator *(float value, ScaleFactor factor) => (float)(value * factor.m_value);
    }

    /// <summary>Horizontal and vertical scale factors.</summary>
    public struct ScaleFactor2D
    {
        public ScaleFactor2D(ScaleFactor x, ScaleFactor y) { X = x; Y = y; }

        public ScaleFactor X { get; }
        public ScaleFactor Y { get; }
    }

    /// <summary>A DPI value; System is the DPI of the primary screen.</summary>
    public struct DpiValue
    {
        private readonly double m_value;

        public DpiValue(double value) { m_value = value; }

        public static DpiValue System
        {
            get
            {
                using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                    return new DpiValue(graphics.DpiX);
            }
        }

        public static explicit operator double(DpiValue dpi) => dpi.m_value;
    }
}

namespace Autodesk.Windows.Forms
{
    using Autodesk.Windows.Interop;

    public static class ControlExtensions
    {
        /// <summary>The scale factor of the screen the control is shown on, from the DPI of its window.</summary>
        public static ScaleFactor2D FindContainerAbsoluteScaleFactor(Control control) =>
            FindContainerAbsoluteScaleFactor(control, null) ?? Scale((double)DpiValue.System, (double)DpiValue.System);

        /// <summary>The same, or the given fallback while the control has no window yet.</summary>
        public static ScaleFactor2D? FindContainerAbsoluteScaleFactor(Control control, ScaleFactor2D? fallback)
        {
            if (control == null || !control.IsHandleCreated)
                return fallback;
            using (Graphics graphics = control.CreateGraphics())
                return Scale(graphics.DpiX, graphics.DpiY);
        }

        private static ScaleFactor2D Scale(double dpiX, double dpiY) => new ScaleFactor2D(new ScaleFactor(dpiX / 96), new ScaleFactor(dpiY / 96));
    }
}
