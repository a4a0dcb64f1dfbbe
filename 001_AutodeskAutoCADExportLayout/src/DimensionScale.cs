using System.Globalization;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ExportLayout
{
    /// <summary>
    /// Keeps the values that exported dimensions show: their geometry is scaled with the
    /// viewport, so their linear factor is divided by the viewport's scale.
    /// </summary>
    internal sealed class DimensionScale
    {
        internal DimensionScale()
        {
        }

        /// <summary>
        /// Gives each cloned dimension a style whose linear factor undoes the viewport's scale (a
        /// copy of its own style, made once per style and scale).
        /// </summary>
        internal void DimensionScaleObjects(ObjectId viewportId, IdMapping idMap, ObjectIdCollection sourceObjIds)
        {
            double scale;
            using (Transaction tr = viewportId.Database.TransactionManager.StartTransaction())
            {
                Viewport vp = tr.GetObject(viewportId, OpenMode.ForRead, false) as Viewport;
                scale = vp != null ? vp.CustomScale : 1.0;
                tr.Commit();
            }
            if (scale <= 0.0 || System.Math.Abs(scale - 1.0) < 1e-12)
            {
                return;
            }

            foreach (ObjectId id in sourceObjIds)
            {
                if (!idMap.Contains(id))
                {
                    continue;
                }
                ObjectId targetId = idMap[id].Value;
                if (targetId.IsNull || targetId.IsErased)
                {
                    continue;
                }
                using (Transaction tr = targetId.Database.TransactionManager.StartTransaction())
                {
                    Dimension dim = tr.GetObject(targetId, OpenMode.ForRead) as Dimension;
                    DimStyleTableRecord style = dim == null ? null : tr.GetObject(dim.DimensionStyle, OpenMode.ForRead) as DimStyleTableRecord;
                    if (style != null)
                    {
                        DimStyleTable table = tr.GetObject(targetId.Database.DimStyleTableId, OpenMode.ForRead) as DimStyleTable;
                        string name = style.Name + "_" + (1.0 / scale).ToString("0.######", CultureInfo.InvariantCulture);
                        ObjectId scaledId;
                        if (table.Has(name))
                        {
                            scaledId = table[name];
                        }
                        else
                        {
                            DimStyleTableRecord scaled = new DimStyleTableRecord();
                            scaled.CopyFrom(style);
                            scaled.Name = name;
                            scaled.Dimlfac = style.Dimlfac / scale;
                            table.UpgradeOpen();
                            scaledId = table.Add(scaled);
                            tr.AddNewlyCreatedDBObject(scaled, true);
                        }
                        dim.UpgradeOpen();
                        dim.DimensionStyle = scaledId;
                    }
                    tr.Commit();
                }
            }
        }

        /// <summary>
        /// Rebuilds the drawn block of a dimension that is left after trimming, so that its
        /// lines are drawn as they stand now.
        /// </summary>
        internal void UpdateDimBreak(Entity ent)
        {
            Dimension dim = ent as Dimension;
            if (dim != null && !dim.IsErased && dim.Database != null && dim.IsWriteEnabled)
            {
                dim.RecomputeDimensionBlock(true);
            }
        }
    }
}
