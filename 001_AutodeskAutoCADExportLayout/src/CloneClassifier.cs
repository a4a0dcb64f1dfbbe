/*
 * Sorts object ids from one database into clonable, drawable, explodable and skippable buckets so
 * later export steps can handle each group differently. Classify opens every id in one read
 * transaction and applies the static tests in a fixed order: skip, explode, clone, draw, with
 * leftovers skipped. IsClonable recurses into block definitions through BlockRefContentsCloneable,
 * sharing the caller's transaction. Callers read the results through the three collection
 * properties after Classify returns.
 */
using System;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;

using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using Drawable = Autodesk.AutoCAD.GraphicsInterface.Drawable;

namespace Autodesk.AutoCAD.ExportLayout
{
    sealed class CloneClassifier
    {
        /// <summary>
        /// Each classified id goes into exactly one of these four collections; the skip bucket has
        /// no accessor.
        /// </summary>
        private ObjectIdCollection _clonable;
        private ObjectIdCollection _drawable;
        private ObjectIdCollection _explodable;
        private ObjectIdCollection _skipable;

        internal CloneClassifier()
        {
            _clonable = new ObjectIdCollection();
            _drawable = new ObjectIdCollection();
            _explodable = new ObjectIdCollection();
            _skipable = new ObjectIdCollection();
        }

        #region Public Methods
        /// <summary>
        /// The database of the first id supplies the transaction for all ids, so every id is
        /// assumed to come from it; empty input returns at once.
        /// </summary>
        internal void Classify(ObjectIdCollection fullset)
        {
            if (fullset.Count <= 0)
                return;
            using (Transaction trans = fullset[0].Database.TransactionManager.StartTransaction())
            {
                foreach (ObjectId objId in fullset)
                {
                    // Null or erased ids, and ids that open as null, land in no bucket.
                    if (objId.IsNull || objId.IsErased)
                        continue;
                    // Erased objects are not opened, but objects on locked layers are, so locked
                    // geometry is still classified.
                    DBObject obj = trans.GetObject(objId, OpenMode.ForRead, false, true);
                    if (obj == null)
                        continue;
                    Entity ent = obj as Entity;
                    if (ent == null)
                    {
                        _skipable.Add(objId);
                        continue;
                    }
                    // Order matters: an invisible entity is skipped even if it could be cloned,
                    // and an entity that is both clonable and drawable lands only in the clonable
                    // bucket.
                    if (IsSkipable(ent))
                    {
                        _skipable.Add(objId);
                    }
                    else
                    {
                        if (IsExplodable(ent))
                        {
                            _explodable.Add(objId);
                            continue;
                        }
                        if (IsClonable(ent, trans))
                        {
                            _clonable.Add(objId);
                            continue;
                        }
                        if (IsDrawable(ent))
                        {
                            _drawable.Add(objId);
                            continue;
                        }
                        _skipable.Add(objId);
                    }

                }
                trans.Commit();
            }
            {
                // Each input id should have landed in exactly one bucket.
                int sum_of_parts = (_clonable.Count + _drawable.Count + _explodable.Count + _skipable.Count);
                Internal.DebugUtil.Assert(fullset.Count == sum_of_parts, "Classify missed or duplicated an object");
            }
        }

        internal ObjectIdCollection ClonableObjects
        {
            get { return _clonable; }
        }

        internal ObjectIdCollection DrawableObjects
        {
            get { return _drawable; }
        }

        internal ObjectIdCollection ExlodableObjects
        {
            get { return _explodable; }
        }

        #endregion

        #region Check Selection Set Cloning / Render Status
        /// <summary>
        /// Proxies are never clonable, and entities not reported as custom by
        /// DBObject.IsCustomObject always are. A true block reference passes only if its whole
        /// definition does. Custom entities pass only as one of the listed types or RX class names.
        /// </summary>
        internal static bool IsClonable(Entity ent, Transaction trans)
        {
            if (ent.IsAProxy)
                return false;
            if (DatabaseUtilities.IsTrueBlockReference(ent))
            {
                BlockReference blockRef = ent as BlockReference;
                if (ent == null)
                    return false;
                return BlockRefContentsCloneable(blockRef, trans);
            }
            if (!DBObject.IsCustomObject(ent.Id))
            {
                return true;
            }
            if (ent is Table || ent is MLeader)
                return true;
            if (ent is Surface || ent is RasterImage ||
                ent is DwfReference || ent is DgnReference ||
                ent is PdfReference || ent is Dimension || ent is Helix)
                return true;
            Autodesk.AutoCAD.Runtime.RXClass c = ent.GetRXClass();
            if (c.Name == "RText" || c.Name == "AcDbArcAlignedText")
                return true;
            if (c.Name == "AcDbMPolygon")
                return true;
            return false;
        }

        /// <summary>
        /// Non-proxy entities always count as drawable; a proxy counts only when it carries a
        /// graphics metafile.
        /// </summary>
        internal static bool IsDrawable(Entity ent)
        {
            if (ent.IsAProxy)
            {
                ProxyEntity pent = ent as ProxyEntity;
                if (pent != null && pent.GraphicsMetafileType != GraphicsMetafileType.None)
                    return true;
                return false;
            }
            return true;
        }

        internal static bool IsExplodable(Entity ent)
        {
            return false;
        }

        internal static bool IsSkipable(Entity ent)
        {
            if (!ent.Visible)
                return true;
            if (ent is Light || ent is Ole2Frame)
                return true;
            if (ent.IsAProxy)
            {
                ProxyEntity pent = ent as ProxyEntity;
                if (pent == null || pent.GraphicsMetafileType == GraphicsMetafileType.None)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Fails on the first definition entity that IsClonable rejects, so nested block references
        /// recurse back through it. Ids that don't open as entities are ignored, and an empty
        /// definition counts as clonable.
        /// </summary>
        static bool BlockRefContentsCloneable(BlockReference blockRef, Transaction trans)
        {
            BlockTableRecord blockDef = trans.GetObject(blockRef.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;
            if (blockDef == null)
                return false;
            foreach (ObjectId id in blockDef)
            {
                Entity ent = trans.GetObject(id, OpenMode.ForRead, false, true) as Entity;
                if (ent == null)
                    continue;
                if (!IsClonable(ent, trans))
                    return false;
            }
            return true;
        }
        #endregion
    }
}
