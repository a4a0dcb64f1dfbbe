/*
 * Asks for one clipping option for a single underlay and applies it in a write transaction. For a
 * new boundary it first gathers picked points (two corners expanded to four, or a free polygon)
 * and maps them through the inverse of the underlay's transform into the underlay's own 2D
 * coordinates. It then stores them either as a two-point rectangle or as a polygon. ON, OFF and
 * Delete only change the clip state or the stored boundary of the existing underlay.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Autodesk.AutoCAD.Underlay
{
    /// <summary>
    /// Clips one underlay: ON and OFF show or hide its clip, Delete removes the clip, New boundary
    /// takes a rectangle of two corners or a polygon of three or more points.
    /// </summary>
    public class ClipCmd
    {
        public void Execute(ObjectId underlayId, string displayName)
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            PromptKeywordOptions options = new PromptKeywordOptions("\nEnter " + displayName + " clipping option [ON/OFF/Delete/New boundary]", "ON OFF Delete New");
            // Pressing Enter at this prompt takes New, so the bare command goes straight to
            // defining a boundary.
            options.Keywords.Default = "New";
            PromptResult option = ed.GetKeywords(options);
            // A cancel or any other non-OK answer returns before any transaction is started, so
            // the underlay is untouched.
            if (option.Status != PromptStatus.OK)
                return;

            // boundary stays null for ON, OFF and Delete; it is read only in the default branch
            // below, which only New reaches.
            Point2dCollection boundary = null;
            bool rectangle = true;
            if (option.StringResult == "New")
            {
                PromptKeywordOptions typeOptions = new PromptKeywordOptions("\nEnter clipping type [Polygonal/Rectangular]", "Polygonal Rectangular");
                typeOptions.Keywords.Default = "Rectangular";
                PromptResult type = ed.GetKeywords(typeOptions);
                if (type.Status != PromptStatus.OK)
                    return;
                rectangle = type.StringResult == "Rectangular";
                Point3dCollection points = rectangle ? GetRectangle(ed) : GetPolygon(ed);
                // Null means the picking was cancelled, and the command ends without changing
                // anything.
                if (points == null)
                    return;
                boundary = new Point2dCollection();
                using (Transaction trans = underlayId.Database.TransactionManager.StartTransaction())
                {
                    UnderlayReference underlay = (UnderlayReference)trans.GetObject(underlayId, OpenMode.ForRead);
                    // The inverse transform maps the picked points into the underlay's own frame,
                    // where the clip boundary is kept; the Z of each mapped point is then dropped.
                    Matrix3d toUnderlay = underlay.Transform.Inverse();
                    foreach (Point3d p in points)
                    {
                        Point3d q = p.TransformBy(toUnderlay);
                        boundary.Add(new Point2d(q.X, q.Y));
                    }
                    trans.Commit();
                }
                // Two corners stay a rectangle only when the underlay is not turned.
                if (rectangle && Math.Abs(boundary[0].X - boundary[3].X) < Tolerance.Global.EqualPoint)
                {
                    // Corners 0 and 2 are opposite, so they are normalized to a low and a high
                    // corner: mapped corners (10,20) and (4,5) give (4,5) and (10,20).
                    Point2d low = boundary[0], high = boundary[2];
                    boundary = new Point2dCollection();
                    boundary.Add(new Point2d(Math.Min(low.X, high.X), Math.Min(low.Y, high.Y)));
                    boundary.Add(new Point2d(Math.Max(low.X, high.X), Math.Max(low.Y, high.Y)));
                }
                else
                {
                    // A turned rectangle keeps all four mapped corners and is stored as a polygon;
                    // a picked polygon also passes through here.
                    rectangle = false;
                }
            }

            using (Transaction trans = underlayId.Database.TransactionManager.StartTransaction())
            {
                // This second transaction opens the underlay for write, separately from the
                // read-only one used for mapping the points.
                UnderlayReference underlay = (UnderlayReference)trans.GetObject(underlayId, OpenMode.ForWrite);
                switch (option.StringResult)
                {
                    case "ON":
                        // ON turns clipping on only when the stored boundary has at least three
                        // points; otherwise it prints a message and leaves IsClipped as it was.
                        if (underlay.GetClipBoundary().Count >= 3)
                            underlay.IsClipped = true;
                        else
                            ed.WriteMessage("\nThe " + displayName + " underlay has no clipping boundary.");
                        break;
                    case "OFF":
                        underlay.IsClipped = false;
                        break;
                    case "Delete":
                        underlay.IsClipped = false;
                        // Delete switches clipping off first, then replaces the boundary with an
                        // empty collection.
                        underlay.SetClipBoundary(ClipBoundaryType.Rectangle, new Point2dCollection());
                        break;
                    // Only New reaches this branch, because it is the one keyword left, so
                    // boundary is set here; the boundary is stored before clipping is switched on.
                    default:
                        underlay.SetClipBoundary(rectangle ? ClipBoundaryType.Rectangle : ClipBoundaryType.Poly, boundary);
                        underlay.IsClipped = true;
                        break;
                }
                trans.Commit();
            }
        }

        /// <summary>
        /// The four corners of a rectangle given by two points, in the order of its outline.
        /// </summary>
        private static Point3dCollection GetRectangle(Editor ed)
        {
            PromptPointResult first = ed.GetPoint("\nSpecify first corner point:");
            if (first.Status != PromptStatus.OK)
                return null;
            // GetCorner draws a rubber-band rectangle from the first point while the opposite
            // corner is picked.
            PromptPointResult second = ed.GetCorner("\nSpecify opposite corner point:", first.Value);
            if (second.Status != PromptStatus.OK)
                return null;
            Point3d a = first.Value, b = second.Value;
            Point3dCollection points = new Point3dCollection();
            // For a=(0,0) and b=(5,3) the outline is (0,0),(5,0),(5,3),(0,3); the derived corners
            // take a's Z, and index 3 shares its X with index 0, which Execute tests.
            points.Add(a);
            points.Add(new Point3d(b.X, a.Y, a.Z));
            points.Add(b);
            points.Add(new Point3d(a.X, b.Y, a.Z));
            return points;
        }

        /// <summary>
        /// Points until an empty answer; at least three.
        /// </summary>
        private static Point3dCollection GetPolygon(Editor ed)
        {
            Point3dCollection points = new Point3dCollection();
            for (;;)
            {
                PromptPointOptions options = new PromptPointOptions(points.Count == 0 ? "\nSpecify first point:" : "\nSpecify next point:");
                // Enter is accepted only after three points are in, so a returned polygon always
                // has at least three vertices.
                options.AllowNone = points.Count >= 3;
                if (points.Count > 0)
                {
                    // The last point is the base point, so a rubber band runs from it to the
                    // cursor.
                    options.BasePoint = points[points.Count - 1];
                    options.UseBasePoint = true;
                }
                PromptPointResult result = ed.GetPoint(options);
                // An empty answer (None) ends the polygon with the points gathered so far.
                if (result.Status == PromptStatus.None)
                    return points;
                // A cancel or any other status discards the points and returns null.
                if (result.Status != PromptStatus.OK)
                    return null;
                points.Add(result.Value);
            }
        }
    }
}
