using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Internal
{
    /// <summary>
    /// The show-motion shots of the active drawing: its named views, grouped into sequences by
    /// their category.
    /// </summary>
    public partial class SMManager
    {
        private static Database mCachedDatabase;
        private static ObjectId[] mSequenceIds;

        /// <summary>
        /// One view per category, the first of each in the view table: it stands for its sequence.
        /// </summary>
        public static Array GetSequenceIds()
        {
            Database db = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;
            if (mSequenceIds == null || mCachedDatabase != db)
            {
                mCachedDatabase = db;
                List<ObjectId> ids = new List<ObjectId>();
                HashSet<string> categories = new HashSet<string>();
                foreach (KeyValuePair<ObjectId, string> view in Views(db))
                    if (categories.Add(view.Value))
                        ids.Add(view.Key);
                mSequenceIds = ids.ToArray();
            }
            return mSequenceIds;
        }

        /// <summary>
        /// The views (shots) of one category.
        /// </summary>
        public static Array GetShotIds(string categoryName)
        {
            List<ObjectId> ids = new List<ObjectId>();
            foreach (KeyValuePair<ObjectId, string> view in Views(Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database))
                if (view.Value == (categoryName ?? ""))
                    ids.Add(view.Key);
            return ids.ToArray();
        }

        /// <summary>
        /// Reads the sequences again after views were added, renamed or erased.
        /// </summary>
        public static void UpdateCachedData()
        {
            mSequenceIds = null;
        }

        /// <summary>
        /// What is being played: nothing plays until a shot is started, which the stand-in host
        /// cannot do.
        /// </summary>
        public static void GetPlayStatus(ref string playingSequence, ref string sequence, ref PlayMode playMode, ref PlayAction playAction, ref bool playbackForward)
        {
            playingSequence = "";
            sequence = "";
            playMode = PlayMode.NoPlay;
            playAction = PlayAction.PlayNoAction;
            playbackForward = true;
        }

        private static List<KeyValuePair<ObjectId, string>> Views(Database db)
        {
            List<KeyValuePair<ObjectId, string>> views = new List<KeyValuePair<ObjectId, string>>();
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                ViewTable table = (ViewTable)tr.GetObject(db.ViewTableId, OpenMode.ForRead);
                foreach (ObjectId id in table)
                    views.Add(new KeyValuePair<ObjectId, string>(id, ((ViewTableRecord)tr.GetObject(id, OpenMode.ForRead)).CategoryName ?? ""));
                tr.Commit();
            }
            return views;
        }
    }
}
