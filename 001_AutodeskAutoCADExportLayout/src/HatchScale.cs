/*
 * Rescales hatches after layout export so their patterns keep their look once geometry is scaled.
 * HatchScaleObjects maps each source id through an IdMapping to its copy and divides the copy's
 * pattern scale or spacing by the viewport's custom scale. UpdateHatchBoundaries takes parallel
 * lists of hatch ids and scales, lets a helper rewrite each boundary, calls a reactor helper on
 * every id, and keeps the work only when some boundary changed.
 */
using System;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

using MyColor = Autodesk.AutoCAD.Colors.Color;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Autodesk.AutoCAD.ExportLayout
{
    sealed class HatchScale
    {
        public HatchScale() {}

        #region Support for Paper Scale and Custom Hatch Scale
        /// <summary>
        /// Called after the export-to-paper file is imported and custom scale
        /// extracted.  Scales hatch definitions assuming the imported file
        /// has a scale factor of unity.
        /// </summary>
        /// <param name="idMap"></param>
        public void HatchScaleObjects(ObjectId viewportId, IdMapping idMap, ObjectIdCollection sourceObjIds)
        {
            foreach (ObjectId id in sourceObjIds)
            {
                // Source ids with no entry in the map are passed over; pair.Value is the copy's
                // id.
                if (idMap.Contains(id))
                {
                    IdPair pair = idMap[id];
                    // The viewport is reopened for each mapped id, and HatchScaleObject nests its
                    // own transaction inside this one.
                    using (Transaction tr = viewportId.Database.TransactionManager.StartTransaction())
                    {
                        Viewport vp = tr.GetObject(viewportId, OpenMode.ForRead, false) as Viewport;
                        HatchScaleObject(pair.Value, vp.CustomScale);
                        tr.Commit();
                    }
                }
            }
        }

        private void HatchScaleObject(ObjectId targetObjId, double customScale)
        {
            // Returning early inside the using block disposes the transaction uncommitted, which
            // rolls it back.
            if (!targetObjId.IsValid || targetObjId.IsErased || targetObjId.IsEffectivelyErased)
                return;
            using (Transaction t = targetObjId.Database.TransactionManager.StartTransaction())
            {
                DBObject obj = t.GetObject(targetObjId, OpenMode.ForRead, false); 
                if (!IsAHatchObject(obj))
                    return;
                Hatch h = obj as Hatch;

                if (h.IsSolidFill)
                    return;
                h.UpgradeOpen();
                // Predefined and custom patterns size by PatternScale, user-defined ones by
                // PatternSpace; a custom scale of 0.5 turns a pattern scale of 2 into 4.
                if (h.PatternType == HatchPatternType.PreDefined || h.PatternType == HatchPatternType.CustomDefined)
                    h.PatternScale /= customScale;
                if (h.PatternType == HatchPatternType.UserDefined)
                    h.PatternSpace /= customScale;
                t.Commit();
            }
        }

        private bool IsAHatchObject(DBObject obj)
        {
            bool rc = false;
            if (obj is Hatch)
                rc = true;
            return rc;
        }
        #endregion

        #region Support for Custom Hatch Scale
        /// <summary>
        /// Called after the custom scale has been applied to lines, etc. Modifies hatch 
        /// boundaries using stored data.
        /// </summary>
        /// <param name="hatchObjIds"></param>
        /// <param name="hatchScales"></param>
        public void UpdateHatchBoundaries(ObjectIdCollection hatchObjIds, DoubleCollection hatchScales)
        {
            int len = hatchObjIds.Count;
            // The scale at index i belongs to the hatch at index i, so lists of different length
            // are rejected.
            if (len == 0 || hatchScales.Count != len) // no hatches
                return;
            bool changed = false;

            using (Transaction tr = hatchObjIds[0].Database.TransactionManager.StartTransaction())
            {
                for (int i = 0; i < len; i++)
                {
                    ObjectId id = hatchObjIds[i];
                    double scale = hatchScales[i];
                    if (id.IsNull || id.IsErased)
                        continue;
                    // Opened for write even on locked layers; ids that are not hatches are
                    // skipped.
                    Hatch h = tr.GetObject(id, OpenMode.ForWrite, false, true) as Hatch;
                    if (h == null)
                        continue;
                    bool rc = Wrappers.HatchHelper.UpdateHatchBoundaries(h, scale);
                    if (rc)
                        changed = true;
                }
                // Covers every non-null, non-erased id, including ones that were not hatches or
                // did not change.
                foreach (ObjectId id in hatchObjIds)
                {
                    if (id.IsNull || id.IsErased)
                        continue;
                    Wrappers.AcInternalSvc.uprootHatchReactor(id);
                }
                // only commit if need to update hatches
                if (changed)
                    tr.Commit();
                else
                    tr.Abort();
            }
        }
        #endregion
    }
}
