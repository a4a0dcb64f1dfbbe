/*
 * Adds Editor overloads that accept System.Drawing points and Windows Forms controls. Each one
 * converts its point with Application's conversion helpers, or takes the control's window handle,
 * and forwards to the Editor method that accepts a System.Windows point or an IntPtr.
 */
using System;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.EditorInput;
using System.Drawing;

namespace Autodesk.AutoCAD.EditorInput
{
    public static class EditorExtension
    {
        public static Int32 GetViewportNumber(this Editor editor, System.Drawing.Point point)
        {
            System.Windows.Point swPoint = Application.ToSystemWindowsPoint(point);
            return editor.GetViewportNumber(swPoint);
        }

        public static System.Drawing.Point PointToScreen(this Editor editor, Point3d pt, Int32 viewportNumber)
        {
            return Application.ToSystemDrawingPoint(editor.PointToScreen(pt, viewportNumber));
        }

        public static Point3d PointToWorld(this Editor editor, System.Drawing.Point pt, Int32 viewportNumber)
        {
            System.Windows.Point point = Application.ToSystemWindowsPoint(pt);
            return editor.PointToWorld(point, viewportNumber);
        }

        public static Point3d PointToWorld(this Editor editor, System.Drawing.Point pt)
        {
            System.Windows.Point point = Application.ToSystemWindowsPoint(pt);
            return editor.PointToWorld(point);
        }

        public static EditorUserInteraction StartUserInteraction(this Editor editor, System.Windows.Forms.Control modalForm)
        {
            // Reading Control.Handle creates the window handle if the control does not have one
            // yet, so a form that has not been shown still yields a handle.
            IntPtr ptr = modalForm.Handle;
            return editor.StartUserInteraction(ptr);
        }
    }
}
