using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.ExportLayout
{
    /// <summary>
    /// Keeps the model space objects that a viewport shows at all: those whose extents, taken
    /// onto the sheet by the viewport's transform, meet the viewport's area (its clip
    /// boundary's, when it has one). Rays and construction lines, which have no extents, are
    /// kept for the trimming to cut; other objects without extents show nothing.
    /// </summary>
    internal sealed class VisibilityChecker
    {
        internal static ObjectIdCollection GetVisibleObjects(ObjectIdCollection objectIds, ObjectId viewportId, Matrix3d viewportTransform)
        {
            ObjectIdCollection visible = new ObjectIdCollection();
            using (Transaction tr = viewportId.Database.TransactionManager.StartTransaction())
            {
                Viewport vp = tr.GetObject(viewportId, OpenMode.ForRead) as Viewport;
                if (vp == null)
                {
                    tr.Commit();
                    return visible;
                }
                Extents3d area = new Extents3d(
                    vp.CenterPoint - new Vector3d(vp.Width / 2.0, vp.Height / 2.0, 0.0),
                    vp.CenterPoint + new Vector3d(vp.Width / 2.0, vp.Height / 2.0, 0.0));
                if (vp.NonRectClipOn && vp.NonRectClipEntityId.IsValid && !vp.NonRectClipEntityId.IsErased)
                {
                    Entity clip = tr.GetObject(vp.NonRectClipEntityId, OpenMode.ForRead) as Entity;
                    if (clip != null)
                    {
                        try
                        {
                            area = clip.GeometricExtents;
                        }
                        catch (Runtime.Exception)
                        {
                        }
                    }
                }

                foreach (ObjectId id in objectIds)
                {
                    Entity ent = tr.GetObject(id, OpenMode.ForRead, false, true) as Entity;
                    if (ent == null)
                    {
                        continue;
                    }
                    Extents3d ext;
                    try
                    {
                        ext = GeometricExtentsCalculator.GetGeometricExtents(ent);
                    }
                    catch (Runtime.Exception)
                    {
                        if (ent is Ray || ent is Xline)
                        {
                            visible.Add(id);
                        }
                        continue;
                    }
                    ext.TransformBy(viewportTransform);
                    if (ext.MaxPoint.X >= area.MinPoint.X && ext.MinPoint.X <= area.MaxPoint.X &&
                        ext.MaxPoint.Y >= area.MinPoint.Y && ext.MinPoint.Y <= area.MaxPoint.Y)
                    {
                        visible.Add(id);
                    }
                }
                tr.Commit();
            }
            return visible;
        }
    }
}
