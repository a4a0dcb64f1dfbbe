/*
 * Decides whether an entity is visible through a paper-space viewport by checking the state of its
 * layer. IsEntityOnVisibleLayer tests a single entity, and EntitiesOnVisibleLayer opens the
 * viewport and runs that test on each entity id. The result is the subset of ids that pass, in
 * their input order.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ExportLayout
{
    sealed class LayerVisible
    {
        public  static bool IsEntityOnVisibleLayer(Entity entity, Viewport viewport)
        {
            if (entity == null || viewport == null)
            {
                return false;
            }

            // 先判断实体图层是否可见
            ObjectId layerId = entity.LayerId;
            // A layer id that is invalid, erased or not loaded cannot be opened, so the entity
            // counts as not visible before any transaction is started.
            if (layerId.IsValid == false || layerId.IsErased == true || layerId.IsResident == false)
            {
                return false;
            }

            // This transaction is nested inside the caller's when EntitiesOnVisibleLayer calls in,
            // and it opens the layer record read-only.
            using (Transaction transaction = entity.Database.TransactionManager.StartTransaction())
            {
                LayerTableRecord layerRecord = transaction.GetObject(layerId, OpenMode.ForRead) as LayerTableRecord;
                if (layerRecord == null)
                {
                    transaction.Commit();
                    return false;
                }

                // 是否依赖性图层
                if (layerRecord.IsDependent == true)
                {
                    return false;
                }

                // 是否关闭或冰冻
                if (layerRecord.IsOff == true || layerRecord.IsFrozen == true)
                {
                    return false;
                }
            }

            // 检查该实体所在的图层，是否在视口中被冻结
            if (viewport.IsLayerFrozenInViewport(layerId) == true)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns an empty collection if the id is not a Viewport. Ids that do not open as an
        /// Entity are dropped silently rather than causing an error.
        /// </summary>
        public static ObjectIdCollection EntitiesOnVisibleLayer(ObjectIdCollection entIdCollection, ObjectId viewportId)
        {
            ObjectIdCollection visibleEntIdCollection = new ObjectIdCollection();

            using (Transaction transaction = viewportId.Database.TransactionManager.StartTransaction())
            {
                Viewport viewport = transaction.GetObject(viewportId, OpenMode.ForRead) as Viewport;
                if (viewport == null)
                {
                    transaction.Commit();
                    return visibleEntIdCollection;
                }

                // 检查哪些实体的图层是非冻结的
                Entity ent = null;
                foreach (ObjectId entId in entIdCollection)
                {
                    ent = transaction.GetObject(entId, OpenMode.ForRead) as Entity;
                    if (ent == null)
                    {
                        continue;
                    }

                    // The viewport object from this outer transaction is passed on, so each entity
                    // check reads the same open viewport.
                    if(IsEntityOnVisibleLayer(ent, viewport) == true)
                    {
                        visibleEntIdCollection.Add(entId);
                    }
                 }

                transaction.Commit();
            }
            return visibleEntIdCollection;
        }
    }
}
