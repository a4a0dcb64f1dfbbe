// Stand-in for the host's UI framework helper that watches a drawing's layouts for the layout quick
// view (namespace Autodesk.AutoCAD.UIFramework).
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.UIFramework
{
    /// <summary>What changed in the watched drawing's layouts since the state was reset.</summary>
    public enum QuickViewLayoutUpdateState { eLayoutNoChange, eLayoutModified, eLayoutDictionaryModified }

    /// <summary>
    /// Watches a drawing: a changed layout sets eLayoutModified; a layout added or erased, or a
    /// change of the layout dictionary, sets eLayoutDictionaryModified (which a later layout change
    /// does not lower).
    /// </summary>
    public class QuickViewLayoutEventsListener
    {
        private readonly Database m_database;

        public QuickViewLayoutEventsListener(Database database)
        {
            m_database = database;
            database.ObjectModified += OnObjectModified;
            database.ObjectAppended += OnObjectAddedOrErased;
            database.ObjectErased += OnObjectErased;
        }

        public QuickViewLayoutUpdateState State { get; private set; }

        public void ResetState() => State = QuickViewLayoutUpdateState.eLayoutNoChange;

        public void UnsubscribeLayoutEvents()
        {
            m_database.ObjectModified -= OnObjectModified;
            m_database.ObjectAppended -= OnObjectAddedOrErased;
            m_database.ObjectErased -= OnObjectErased;
        }

        private void OnObjectModified(object sender, ObjectEventArgs e)
        {
            if (e.DBObject.ObjectId == m_database.LayoutDictionaryId)
                State = QuickViewLayoutUpdateState.eLayoutDictionaryModified;
            else if (e.DBObject is Layout && State != QuickViewLayoutUpdateState.eLayoutDictionaryModified)
                State = QuickViewLayoutUpdateState.eLayoutModified;
        }

        private void OnObjectAddedOrErased(object sender, ObjectEventArgs e)
        {
            if (e.DBObject is Layout)
                State = QuickViewLayoutUpdateState.eLayoutDictionaryModified;
        }

        private void OnObjectErased(object sender, ObjectErasedEventArgs e)
        {
            if (e.DBObject is Layout)
                State = QuickViewLayoutUpdateState.eLayoutDictionaryModified;
        }
    }
}
