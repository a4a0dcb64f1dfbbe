/*
 * Extension methods that read and write a Window's size and location as System.Drawing values.
 * They convert to and from the window's device-independent System.Windows values through
 * Application's conversion helpers. An internal helper casts the window's UnmanagedWindow handle
 * to CWnd*.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using System.Windows.Interop;
using System.Windows;
using Win32 = Autodesk.AutoCAD.Runtime.Win32;
using Autodesk.AutoCAD.Internal.Windows;

namespace Autodesk.AutoCAD.Windows
{
    public static partial class WindowExtension
    {
        /// <summary>
        /// Casts without any check, so a window whose UnmanagedWindow is zero yields a null CWnd*.
        /// </summary>
        internal static unsafe CWnd* GetWnd(Window window)
        {
            return (CWnd*)window.UnmanagedWindow.ToPointer();
        }
        #region Window extension members

        public static System.Drawing.Size GetSize(this Window window)
        {
            return ApplicationServices.Application.ToSystemDrawingSize(window.DeviceIndependentSize);
        }

        public static void SetSize(this Window window, System.Drawing.Size value)
        {
            System.Windows.Size size = ApplicationServices.Application.ToSystemWindowsSize(value);
            // The value is converted first and then assigned, so the window receives the new size
            // through a single property set.
            window.DeviceIndependentSize = size;
        }

        public static System.Drawing.Point GetLocation(this Window window)
        {
            return ApplicationServices.Application.ToSystemDrawingPoint(window.DeviceIndependentLocation);
        }

        public static void SetLocation(this Window window, System.Drawing.Point value)
        {
            System.Windows.Point location = ApplicationServices.Application.ToSystemWindowsPoint(value);
            // As with SetSize, the conversion happens before the single assignment to
            // DeviceIndependentLocation.
            window.DeviceIndependentLocation = location;
        }

        #endregion
    }
}
