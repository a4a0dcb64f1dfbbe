/*
 * Temporarily makes a viewport's annotation scale current in that viewport's database, and Dispose
 * puts back the scale that was current before, so it suits a using block around work that needs
 * the viewport's scale.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ExportLayout
{
    internal sealed class AnnotativeScaleSetter : IDisposable
    {
        private string _originalAnnoScale;
        private Database _database;

        public AnnotativeScaleSetter(ObjectId viewportId)
        {
            // Both fields stay null if any lookup below fails, which makes Dispose do nothing.
            _originalAnnoScale = null;
            _database = null;
            using (Transaction t = viewportId.Database.TransactionManager.StartTransaction())
            {
                Viewport vp = t.GetObject(viewportId, OpenMode.ForRead, false) as Viewport;
                if (vp == null)
                {
                    return;
                }

                ObjectContextCollection annoScaleColl = AnnoObjectHandler.GetAnnoScaleCollection(viewportId.Database);
                if (annoScaleColl == null)
                {
                    return;
                }
                ObjectContext context = annoScaleColl.CurrentContext;
                AnnotationScale annoScale = context as AnnotationScale;
                if (annoScale == null)
                {
                    return;
                }

                _originalAnnoScale = annoScale.Name;
                _database = viewportId.Database;
                // Passing false changes only the collection's current context and leaves the
                // database's Cannoscale as it was.
                AnnoObjectHandler.SetCurrentAnnotationScale(vp.AnnotationScale.Name, _database, false);

                t.Commit();
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            // The scale is restored by name; if that name no longer resolves,
            // SetCurrentAnnotationScale returns without change, unless the name is '1:1', which it
            // creates.
            if (_originalAnnoScale != null && _database != null)
            {
                AnnoObjectHandler.SetCurrentAnnotationScale(_originalAnnoScale, _database, false);
            }
        }

        #endregion
    }
}
