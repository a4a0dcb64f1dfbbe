/*
 * Makes a block reference that was copied into another database show its block the way a given
 * viewport in the source database showed it. ApplyLVPToBlockReference scans the referenced block
 * with three helpers: IsFrozen and HasOverrides look layers up by name in the viewport's database,
 * and IsTouched searches nested blocks. When nothing is frozen or overridden, the reference is
 * left as it is. Otherwise the unfrozen entities are deep-cloned into a new anonymous block, and
 * each clone is given the viewport's layer properties. The same process is repeated for each
 * cloned nested reference, and the reference is then repointed at the new block.
 */
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ExportLayout
{
    /// <summary>
    /// Gives an exported block reference's contents the layers of the viewport it was seen
    /// through. The block is shared with the other references, so when any of its entities (at
    /// any depth) is on a layer that the viewport overrides or freezes, the reference gets an
    /// anonymous copy of the block without the frozen entities, whose entities carry the
    /// overrides and whose nested references are treated in turn.
    /// </summary>
    internal sealed class PerLayerVpPropertiesForBlockRef
    {
        /// <summary>
        /// Set only when this instance's own call repointed its reference; nested calls use fresh
        /// instances, so the copies they make do not show here.
        /// </summary>
        private bool _createdAnonymousBlock;

        internal PerLayerVpPropertiesForBlockRef()
        {
            _createdAnonymousBlock = false;
        }

        internal bool CreatedAnonymousBlock
        {
            get { return _createdAnonymousBlock; }
        }

        internal void ApplyLVPToBlockReference(BlockReference blockRef, ObjectId viewportId)
        {
            // Nothing is done for a reference that is not yet in a database, or one still in the
            // viewport's database: the method acts only across databases.
            Database targetDb = blockRef.Database;
            Database sourceDb = viewportId.Database;
            if (targetDb == null || targetDb == sourceDb)
            {
                return;
            }
            using (Transaction tr = targetDb.TransactionManager.StartTransaction())
            {
                BlockTableRecord btr = tr.GetObject(blockRef.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;
                ObjectIdCollection ids = new ObjectIdCollection();
                bool overridden = false;
                // A frozen entity makes a copy necessary but is left out of ids, so the copy never
                // holds it; every other entity is kept, even an untouched one.
                foreach (ObjectId id in btr)
                {
                    Entity ent = tr.GetObject(id, OpenMode.ForRead) as Entity;
                    if (ent == null)
                    {
                        continue;
                    }
                    if (IsFrozen(ent.Layer, viewportId))
                    {
                        overridden = true;
                        continue;
                    }
                    ids.Add(id);
                    overridden |= HasOverrides(ent.Layer, viewportId) || IsTouched(ent, viewportId, tr);
                }
                if (!overridden)
                {
                    // Committed although nothing changed, so the reads end normally and the
                    // reference keeps the shared block.
                    tr.Commit();
                    return;
                }

                BlockTable bt = tr.GetObject(targetDb.BlockTableId, OpenMode.ForWrite) as BlockTable;
                BlockTableRecord copy = new BlockTableRecord();
                // The *U prefix makes the new block anonymous, and the utility picks a name the
                // block table does not hold yet.
                copy.Name = DatabaseUtilities.CreateUniqueNameForSymbolTableRecord("*U", bt);
                copy.Origin = btr.Origin;
                bt.Add(copy);
                tr.AddNewlyCreatedDBObject(copy, true);
                IdMapping idMap = new IdMapping();
                // Clones within the target database into the copy; the shared block and its other
                // references are left unchanged.
                targetDb.DeepCloneObjects(ids, copy.ObjectId, idMap, false);
                foreach (IdPair pair in idMap)
                {
                    // Only the entities named in ids are handled; objects cloned along with them
                    // are skipped.
                    if (!pair.IsPrimary)
                    {
                        continue;
                    }
                    Entity ent = tr.GetObject(pair.Value, OpenMode.ForWrite) as Entity;
                    if (ent != null)
                    {
                        PerVpLayerProps.SimpleEntityPerVpProps(ent, viewportId);
                    }
                    if (DatabaseUtilities.IsTrueBlockReference(ent))
                    {
                        // A cloned nested reference still points at the shared nested block, so it
                        // gets the same treatment and may get an anonymous copy of its own.
                        new PerLayerVpPropertiesForBlockRef().ApplyLVPToBlockReference((BlockReference)ent, viewportId);
                    }
                }
                // Needs blockRef open for write; from here on the reference shows the copy instead
                // of the shared block.
                blockRef.BlockTableRecord = copy.ObjectId;
                _createdAnonymousBlock = true;
                tr.Commit();
            }
        }

        /// <summary>Whether a nested block reference's block holds, at any depth, an entity that the viewport freezes or overrides.</summary>
        private static bool IsTouched(Entity ent, ObjectId viewportId, Transaction tr)
        {
            // Only a true block reference has a block to search; any other entity counts as
            // untouched.
            if (!DatabaseUtilities.IsTrueBlockReference(ent))
            {
                return false;
            }
            BlockTableRecord btr = tr.GetObject(((BlockReference)ent).BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;
            foreach (ObjectId id in btr)
            {
                Entity inner = tr.GetObject(id, OpenMode.ForRead) as Entity;
                if (inner != null && (IsFrozen(inner.Layer, viewportId) || HasOverrides(inner.Layer, viewportId) || IsTouched(inner, viewportId, tr)))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsFrozen(string layerName, ObjectId viewportId)
        {
            // Layers are matched by name, because the entity lives in the target database while
            // the viewport and its layer table live in the source; a name the source lacks is
            // never frozen.
            LayerTable lt = viewportId.Database.LayerTableId.GetObject(OpenMode.ForRead) as LayerTable;
            Viewport viewport = viewportId.GetObject(OpenMode.ForRead) as Viewport;
            return viewport != null && lt.Has(layerName) && viewport.IsLayerFrozenInViewport(lt[layerName]);
        }

        private static bool HasOverrides(string layerName, ObjectId viewportId)
        {
            Database sourceDb = viewportId.Database;
            LayerTable lt = sourceDb.LayerTableId.GetObject(OpenMode.ForRead) as LayerTable;
            if (!lt.Has(layerName))
            {
                return false;
            }
            LayerTableRecord layer = lt[layerName].GetObject(OpenMode.ForRead) as LayerTableRecord;
            // Whether any of this layer's properties is overridden for this viewport.
            return layer != null && layer.HasViewportOverrides(viewportId);
        }
    }
}
