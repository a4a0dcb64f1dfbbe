using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.ExportLayout
{
    internal sealed class CreatePlineFromVp
    {
        /// <summary>
        /// A closed polyline along the viewport's edge on the sheet; it is in no database yet.
        /// </summary>
        internal static Polyline CreatePolylineFromViewport(Viewport vp)
        {
            double w = vp.Width / 2.0;
            double h = vp.Height / 2.0;
            Point3d c = vp.CenterPoint;
            Polyline pline = new Polyline(4);
            pline.AddVertexAt(0, new Point2d(c.X - w, c.Y - h), 0.0, 0.0, 0.0);
            pline.AddVertexAt(1, new Point2d(c.X + w, c.Y - h), 0.0, 0.0, 0.0);
            pline.AddVertexAt(2, new Point2d(c.X + w, c.Y + h), 0.0, 0.0, 0.0);
            pline.AddVertexAt(3, new Point2d(c.X - w, c.Y + h), 0.0, 0.0, 0.0);
            pline.Closed = true;
            pline.Elevation = c.Z;
            return pline;
        }

        /// <summary>
        /// Gives the boundary (already in the target database) the viewport's layer, colour,
        /// lineweight, linetype scale and visibility; the viewport's layer is copied into the
        /// target database when it is not there yet.
        /// </summary>
        internal static void SetPolylineProps(Polyline pline, Viewport vp)
        {
            if (pline == null || vp == null || pline.Database == null)
            {
                return;
            }
            Database targetDb = pline.Database;
            using (IdMapping idMap = new IdMapping())
            {
                using (ObjectIdCollection ids = new ObjectIdCollection())
                {
                    ids.Add(vp.LayerId);
                    targetDb.WblockCloneObjects(ids, targetDb.LayerTableId, idMap, DuplicateRecordCloning.Ignore, false);
                }
                if (idMap.Contains(vp.LayerId))
                {
                    pline.LayerId = idMap[vp.LayerId].Value;
                }
            }
            pline.Color = vp.Color;
            pline.LineWeight = vp.LineWeight;
            pline.LinetypeScale = vp.LinetypeScale;
            pline.Visible = vp.Visible;
        }
    }
}
