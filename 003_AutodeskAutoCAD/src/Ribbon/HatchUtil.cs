/*
 * Resolves layer ids used by the hatch ribbon: the layer of the single selected hatch, and the
 * layer named by the HPLAYER system variable, falling back to the current layer when that name is
 * absent from the layer table. Each database read goes through a short open-close transaction on
 * the working database, and ObjectId.Null is returned when there is no working database or nothing
 * qualifies.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Windows.Data;
using System.Windows.Interop;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Ribbon;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Autodesk.AutoCAD.Ribbon
{
    /// <summary>
    /// Utility class to retrieve current Hatch layer or HP layer
    /// </summary>
    class HatchUtil
    {
        /// <summary>
        /// Returns the id only when the selection holds exactly one object, that object is a hatch,
        /// and its id is valid; every other case gives ObjectId.Null.
        /// </summary>
        public static ObjectId GetCurHatchObject()
        {
            if ((Application.UIBindings.Collections.Selection.ContainsOnly(new string[] { "Hatch" })) && (Application.UIBindings.Collections.Selection.Count == 1))
            {
                if (Application.UIBindings.Collections.Selection[0] is IDataItem item)
                {
                    if (item.ObjectId.IsValid)
                        return item.ObjectId;
                }
            }
            return ObjectId.Null;
        }

        /// <summary>
        /// Reads the layer of the hatch found by GetCurHatchObject, and returns ObjectId.Null when
        /// no single valid hatch is selected.
        /// </summary>
        public static ObjectId GetHatchLayer()
        {
            Database wkDb = HostApplicationServices.WorkingDatabase;
            if (wkDb == null)
            {
                return ObjectId.Null;
            }

            ObjectId layerId = ObjectId.Null;
            ObjectId hatchId = GetCurHatchObject();

            if (hatchId.IsValid)
            {
                // The hatch is opened read-only, and its layer id is copied out before the object
                // is disposed.
                using (Transaction trans = wkDb.TransactionManager.StartOpenCloseTransaction())
                {
                    using (Hatch hatch = (Hatch)trans.GetObject(hatchId, OpenMode.ForRead))
                    {
                        layerId = hatch.LayerId;
                    }
                    trans.Commit();
                }
            }
            return layerId;
        }

        /// <summary>
        /// Never returns Null while a working database exists, because a missing HPLAYER layer
        /// falls back to the current layer.
        /// </summary>
        public static ObjectId GetHPLayer()
        {
            Database wkDb = HostApplicationServices.WorkingDatabase;
            if (wkDb == null)
            {
                return ObjectId.Null;
            }

            ObjectId layerId = ObjectId.Null;
            // The system variable's value is turned into a string and used as a layer-table key.
            var hplayer = Application.GetSystemVariable("HPLAYER").ToString();
            using (Transaction trans = wkDb.TransactionManager.StartOpenCloseTransaction())
            {
                using (LayerTable lt = (LayerTable)trans.GetObject(wkDb.LayerTableId, OpenMode.ForRead))
                {
                    if (lt.Has(hplayer))
                    {
                        layerId = lt[hplayer];
                    }
                    else
                    {
                        // Also used when the variable names a layer that does not exist in the
                        // drawing, so the result is always a real layer.
                        layerId = wkDb.Clayer;
                    }
                }
                trans.Commit();
            }
            return layerId;
        }
    }
}
