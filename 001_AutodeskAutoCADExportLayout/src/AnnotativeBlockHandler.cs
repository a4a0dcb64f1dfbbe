using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ExportLayout.Wrappers;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.ExportLayout
{
    internal sealed class AnnotativeBlockHandler
    {
        private Transaction _dstTrans;

        #region Constructor(s)

        public AnnotativeBlockHandler()
        {
            _dstTrans = null;
        }

        #endregion

        #region Methods Inserting Source DB Block References to the Destination DB

        public void ScaleAnnotativeBlockRefs(Entity clonedEnt, double annoScale)
        {
            // A scale of zero would divide attribute heights by zero, so nothing is scaled.
            if (annoScale == 0.0)
            {
                return;
            }

            BlockReference br = clonedEnt as BlockReference;
            if (br != null)
            {
                ScaleAnnoBlockRef(br, annoScale);

                // The nested walk reads every level through this shared transaction, so the field
                // must be set before the recursion and cleared after, or later calls would see a
                // disposed transaction.
                using (_dstTrans = br.Database.TransactionManager.StartTransaction())
                {
                    ScaleNestedAnnotativeBlockRefs(br, annoScale);
                    _dstTrans.Commit();
                }
                _dstTrans = null;
            }
        }

        #endregion

        #region Coming in from AnnoscaleDBHandler

        public static void MakeAllBlockTableRecordsNonAnnotative(Database dstDb)
        {
            if (dstDb == null)
            {
                return;
            }
            using (Transaction tr = dstDb.TransactionManager.StartTransaction())
            {
                BlockTable bt = tr.GetObject(dstDb.BlockTableId, OpenMode.ForRead, false) as BlockTable;
                foreach (ObjectId id in bt)
                {
                    // Erased records are skipped because their contexts cannot be changed.
                    if (id.IsErased)
                    {
                        //This will not allow me to swap out a context if it's
                        //already erased!
                        continue;
                    }
                    BlockTableRecord btr = tr.GetObject(id, OpenMode.ForRead) as BlockTableRecord;

                    //WORKAROUND:
                    //Cloned entities take on the annotative-ness
                    //as well as the annotation scale of the source entities.

                    //Since the block table record of this database will, by default,
                    //be annotative, we need to chnge it to non-annotative to match the
                    //source database block table record prior to modifying the block refs.
                    if (AnnoObjectHandler.IsObjectAnnotative(btr))
                    {
                        //Need to open for write in order to set the annotative flag.
                        btr.UpgradeOpen();
                        btr.Annotative = AnnotativeStates.False;

                        //Go through all the BRefs and remove all
                        //annotation contexts from them.
                        ObjectIdCollection brIdColl = btr.GetBlockReferenceIds(true, false);
                        foreach (ObjectId brId in brIdColl)
                        {
                            if (brId.IsNull)
                            {
                                continue;
                            }
                            BlockReference br = tr.GetObject(brId, OpenMode.ForWrite,
                                false, true) as BlockReference;
                            if (br == null)
                            {
                                continue;
                            }
                            // The record is no longer annotative, so its references must not keep
                            // annotation contexts either.
                            AnnotationContextHelper.RemoveAllContexts(br);
                        }
                    }
                }
                tr.Commit();
            }
        }

        #endregion

        #region Helper Methods
        private void ScaleAnnoBlockRef(BlockReference blockref, double annoScale)
        {
            bool isAnnotative = AnnoObjectHandler.IsObjectAnnotative(blockref);

            //WORKAROUND:
            //We're sort of forcing an InternalSetScaleFactors(), so that the
            //block transformation matrix will be internally recalculated according
            //to the annotative scale change.
            Scale3d newScale = blockref.ScaleFactors;
            // Writing the same scale factors back makes the block transform be computed again for
            // the changed annotation scale.
            blockref.ScaleFactors = newScale;

            //Iterate through attributes and change text heights accordingly.
            if (blockref.AttributeCollection.Count > 0)
            {
                using (Transaction t = blockref.Database.TransactionManager.StartTransaction())
                {
                    AttributeCollection attCol = blockref.AttributeCollection;
                    foreach (ObjectId id in attCol)
                    {
                        AttributeReference ar = t.GetObject(id, OpenMode.ForWrite, false, true) as
                            AttributeReference;
                        if (ar == null)
                        {
                            continue;
                        }

                        // Attribute text of an annotative reference is rescaled even when the
                        // attribute itself is not annotative; for example a height of 2.5 with a
                        // scale of 0.5 becomes 5.
                        if (isAnnotative || ar.Annotative == AnnotativeStates.True)
                        {
                            ar.Height = ar.Height / annoScale;
                        }
                    }
                    t.Commit();
                }
            }
        }


        private void ScaleNestedAnnotativeBlockRefs(BlockReference ownerBRef, double annoScale)
        {
            if (_dstTrans == null || ownerBRef == null)
            {
                return;
            }

            BlockTableRecord ownerBTR = _dstTrans.GetObject(ownerBRef.BlockTableRecord,
                OpenMode.ForRead) as BlockTableRecord;
            if (ownerBTR == null)
            {
                return;
            }

            foreach (ObjectId objId in ownerBTR)
            {
                // The object is opened read-only first and upgraded only for annotative
                // references, so plain entities are never opened for write.
                Entity ent = _dstTrans.GetObject(objId, OpenMode.ForRead, false, true)
                    as Entity;
                if (ent == null)
                {
                    continue;
                }

                BlockReference br = ent as BlockReference;
                if (br == null)
                {
                    continue;
                }

                if (AnnoObjectHandler.IsObjectAnnotative(br))
                {
                    BlockReference brEx = _dstTrans.GetObject(objId, OpenMode.ForWrite, false,
                        true) as BlockReference;
                    ScaleAnnoBlockRef(brEx, annoScale);
                }
                // The recursion runs on every nested reference, annotative or not, so deeper
                // annotative references are still found; a block that contains itself would
                // recurse without end.
                ScaleNestedAnnotativeBlockRefs(br, annoScale);
            }
        }

        #endregion
    }
}
