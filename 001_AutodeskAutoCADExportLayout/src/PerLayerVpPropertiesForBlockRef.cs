using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ExportLayout
{
    /// <summary>
    /// Gives an exported block reference's contents the layer overrides of the viewport it was
    /// seen through. The block is shared with the other references, so when any of its entities
    /// is on a layer that the viewport overrides, the reference gets an anonymous copy of the
    /// block whose entities carry the overrides.
    /// </summary>
    internal sealed class PerLayerVpPropertiesForBlockRef
    {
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
                foreach (ObjectId id in btr)
                {
                    Entity ent = tr.GetObject(id, OpenMode.ForRead) as Entity;
                    if (ent == null)
                    {
                        continue;
                    }
                    ids.Add(id);
                    overridden |= HasOverrides(ent.Layer, viewportId);
                }
                if (!overridden)
                {
                    tr.Commit();
                    return;
                }

                BlockTable bt = tr.GetObject(targetDb.BlockTableId, OpenMode.ForWrite) as BlockTable;
                BlockTableRecord copy = new BlockTableRecord();
                copy.Name = DatabaseUtilities.CreateUniqueNameForSymbolTableRecord("*U", bt);
                copy.Origin = btr.Origin;
                bt.Add(copy);
                tr.AddNewlyCreatedDBObject(copy, true);
                IdMapping idMap = new IdMapping();
                targetDb.DeepCloneObjects(ids, copy.ObjectId, idMap, false);
                foreach (IdPair pair in idMap)
                {
                    if (!pair.IsPrimary)
                    {
                        continue;
                    }
                    Entity ent = tr.GetObject(pair.Value, OpenMode.ForWrite) as Entity;
                    if (ent != null)
                    {
                        PerVpLayerProps.SimpleEntityPerVpProps(ent, viewportId);
                    }
                }
                blockRef.BlockTableRecord = copy.ObjectId;
                _createdAnonymousBlock = true;
                tr.Commit();
            }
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
            return layer != null && layer.HasViewportOverrides(viewportId);
        }
    }
}
