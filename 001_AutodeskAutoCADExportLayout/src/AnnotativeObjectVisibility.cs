using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ExportLayout
{
    internal sealed class AnnotativeObjectVisibility
    {
        /// <summary>
        /// Drops the annotative objects that the viewport doesn't show: those without its
        /// annotation scale, unless the drawing shows annotative objects at every scale.
        /// </summary>
        internal static ObjectIdCollection FilterOutAnnoObjectsNotVisible(ObjectIdCollection objectIds, ObjectId viewportId)
        {
            ObjectIdCollection visible = new ObjectIdCollection();
            Database db = viewportId.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Viewport vp = tr.GetObject(viewportId, OpenMode.ForRead) as Viewport;
                AnnotationScale scale = vp != null ? vp.AnnotationScale : null;
                foreach (ObjectId id in objectIds)
                {
                    DBObject obj = tr.GetObject(id, OpenMode.ForRead, false, true);
                    if (db.AnnoAllVisible || scale == null || !AnnoObjectHandler.IsObjectAnnotative(obj) || obj.HasContext(scale))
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
