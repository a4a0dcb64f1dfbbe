using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ExportLayout
{
    /// <summary>
    /// Makes the annotative objects inside an exported block reference's block (and the blocks
    /// nested in it) ordinary objects, sized as the viewport showed them.
    /// </summary>
    internal sealed class AnnotativeObjectsInBlockRef
    {
        private HashSet<ObjectId> _done = new HashSet<ObjectId>();

        internal AnnotativeObjectsInBlockRef()
        {
        }

        /// <summary>
        /// A block made for this reference alone (createdAnonymousBlock) and a shared one are
        /// changed alike: making contents non-annotative gives the same result for every
        /// reference.
        /// </summary>
        internal void MakeBlockContentsNonAnnotative(BlockReference blockRef, double sourceVpCustomScale, ObjectId viewportId, bool createdAnonymousBlock)
        {
            if (blockRef == null || blockRef.Database == null)
            {
                return;
            }
            using (Transaction tr = blockRef.Database.TransactionManager.StartTransaction())
            {
                MakeNonAnnotative(blockRef.BlockTableRecord, sourceVpCustomScale, tr);
                tr.Commit();
            }
        }

        private void MakeNonAnnotative(ObjectId blockId, double scale, Transaction tr)
        {
            if (!_done.Add(blockId))
            {
                return;
            }
            BlockTableRecord btr = tr.GetObject(blockId, OpenMode.ForRead) as BlockTableRecord;
            if (btr == null)
            {
                return;
            }
            foreach (ObjectId id in btr)
            {
                Entity ent = tr.GetObject(id, OpenMode.ForRead, false, true) as Entity;
                if (ent == null)
                {
                    continue;
                }
                if (AnnoObjectHandler.IsObjectAnnotative(ent))
                {
                    ent.UpgradeOpen();
                    AnnoObjectHandler.ResetAnnoScaleDependentProps(ent);
                    AnnoObjectHandler.MakeNonAnnotative(ent, scale);
                }
                BlockReference nested = ent as BlockReference;
                if (nested != null && DatabaseUtilities.IsTrueBlockReference(nested))
                {
                    MakeNonAnnotative(nested.BlockTableRecord, scale, tr);
                }
            }
        }
    }
}
