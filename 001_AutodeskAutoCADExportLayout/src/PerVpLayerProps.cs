/*
 * Copies the per-viewport layer overrides of a source viewport onto an entity cloned into a
 * different database. SimpleEntityPerVpProps checks the entity's own layer and screens out layer-0
 * entities inside ordinary blocks. It then passes the layer name to SetLayerPerVpProps. That
 * method finds the layer of the same name in the source database and writes the overridden color,
 * linetype, lineweight and plot style onto the entity. Both methods report their outcome through
 * RetValSt, and the entity must already be open for write.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Runtime;
using System;

namespace Autodesk.AutoCAD.ExportLayout
{
    sealed class PerVpLayerProps
    {
        public static RetValSt SetLayerPerVpProps(Entity clonedEnt, string layerName, ObjectId srcViewportId)
        {
            Database srcDatabase = srcViewportId.Database;

            // 源Database与目标Database要不同 
            if (srcDatabase == clonedEnt.Database)
            {
                return RetValSt.ErrorsOccur;
            }

            using (Transaction tr = srcDatabase.TransactionManager.StartTransaction())
            {
                LayerTable layerTable = tr.GetObject(srcDatabase.LayerTableId, OpenMode.ForRead) as LayerTable;
                // The layer is matched by name, so the clone's layer must have a layer of the same
                // name in the source database.
                if (layerTable == null || layerTable.Has(layerName) == false)
                {
                    return RetValSt.ErrorsOccur;
                }

                ObjectId layerId = layerTable[layerName];
                if (layerId.IsValid == false || layerId.IsErased == true)
                {
                    return RetValSt.ErrorsOccur;
                }

                LayerTableRecord layerRecord = tr.GetObject(layerId, OpenMode.ForRead) as LayerTableRecord;
                if (layerRecord == null)
                {
                    return RetValSt.ErrorsOccur;
                }

                // NoLVPOverridden is a separate result from an error: the layer exists but has no
                // overrides for this viewport, and the entity is left unchanged.
                if (layerRecord.HasViewportOverrides(srcViewportId) == false)
                {
                    return RetValSt.NoLVPOverridden;
                }

                DebugUtil.Assert(clonedEnt.IsWriteEnabled);
                // In builds where the assert is not active, this runtime check still stops any
                // write to an entity that is not open for write.
                if (clonedEnt.IsWriteEnabled == false)
                {
                    return RetValSt.NoWritable;
                }

                // 图层覆盖设置仅支持颜色/线型/线宽/打印样式，
                // 未被定义的属性沿用实体本身所设置的属性值。
                LayerViewportProperties props = layerRecord.GetViewportOverrides(srcViewportId);
                if (props != null)
                {
                    // An override is applied only where the entity defers to its layer. For
                    // example, a ByLayer entity on a layer with a red override in this viewport
                    // becomes red, while an entity explicitly set to blue stays blue.
                    if (clonedEnt.Color.IsByLayer == true && props.IsColorOverridden == true)
                    {
                        clonedEnt.Color = props.Color;
                    }

                    // ByLayer linetype is detected by comparing ids in the clone's own database,
                    // because linetype ids from the two databases cannot be compared.
                    if (clonedEnt.LinetypeId == clonedEnt.Database.ByLayerLinetype
                        && props.IsLinetypeOverridden == true)
                    {
                        ObjectId ltId = props.LinetypeObjectId;
                        // The linetype record is read from the source database only to get its
                        // name. The clone then resolves that name in its own database.
                        SymbolTableRecord ltRecord = tr.GetObject(ltId, OpenMode.ForRead) as SymbolTableRecord;
                        try
                        {
                            if (ltRecord != null)
                            {
                                clonedEnt.Linetype = ltRecord.Name;
                            }
                        }
                        finally
                        {
                            if (ltRecord != null)
                            {
                                ltRecord.Dispose();
                            }
                        }
                    }

                    if (clonedEnt.LineWeight == LineWeight.ByLayer
                        && props.IsLineWeightOverridden == true)
                    {
                        clonedEnt.LineWeight = props.LineWeight;
                    }

                    // Plot style overrides are copied only when the source database's
                    // PlotStyleMode is false. Otherwise this property is skipped.
                    if (srcDatabase.PlotStyleMode == false)
                    {
                        if (clonedEnt.PlotStyleNameId.Type == PlotStyleNameType.PlotStyleNameByLayer
                            && props.IsPlotStyleOverridden == true)
                        {
                            clonedEnt.PlotStyleName = props.PlotStyleName;
                        }
                    }
                }
            }

            return RetValSt.Success;
        }

        // 设置图层每视口属性
        public static RetValSt SimpleEntityPerVpProps(Entity clonedEnt, ObjectId srcViewportId)
        {
            Database cloneDb = clonedEnt.Database;
            Database srcDb = srcViewportId.Database;

            // 不同Database
            if (cloneDb == srcDb)
            {
                return RetValSt.ErrorsOccur;
            }

            // 图层0的实体不用复制，0图层在各布局间是通用的
            // 这样可以减少Block的数量。
            using (Transaction transaction = cloneDb.TransactionManager.StartTransaction())
            {
                // The layer id is checked in the clone's database, before the name is used to look
                // it up in the source.
                ObjectId layerId = clonedEnt.LayerId;
                if (layerId.IsValid == false || layerId.IsErased == true)
                {
                    transaction.Commit();

                    return RetValSt.ErrorsOccur;
                }

                // 0 图层
               if (SymbolUtilityServices.GetLayerZeroId(clonedEnt.Database) == layerId)
                {
                    ObjectId blockId = clonedEnt.OwnerId;
                    // The last argument opens the owner even if it is on a locked layer, so the
                    // block check is not refused for that reason.
                    DBObject obj = transaction.GetObject(blockId, OpenMode.ForRead, false, true);
                    if (obj == null)
                    {
                        return RetValSt.ErrorsOccur;
                    }

                    BlockTableRecord blockRecord = obj as BlockTableRecord;
                    if (blockRecord != null && blockRecord.IsLayout == false)
                    {
                        return RetValSt.LayerZero;
                    }
                }

                transaction.Commit();
            }
            string layerName = clonedEnt.Layer;

            // The name is read after the clone-side transaction has ended, and SetLayerPerVpProps
            // opens its own transaction on the source database.
            return SetLayerPerVpProps(clonedEnt, layerName, srcViewportId);
        }
    }
}
