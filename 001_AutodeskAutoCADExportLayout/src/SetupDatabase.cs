/*
 * Prepares a new target database from a source database and then finishes it. InitialNewDB copies
 * header settings and the linetype, text style, layer and dimension style tables, then sets the
 * current layer, text style and dimension style by name. FinalizeNewDb points the target's current
 * viewport at the view shown by a paper viewport and updates the extents. ResetDimStyleText,
 * UpdateAllDimensions and AdjustDimensionHeight repair dimensions in the target. The class keeps
 * no state. Each method opens and commits its own transaction, except AdjustDimensionHeight, which
 * opens the source dimension through the caller's transaction.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.ExportLayout
{
    /// <summary>
    /// Prepares the new database before the viewports are exported into it, and finishes it
    /// afterwards.
    /// </summary>
    internal sealed class SetupDatabase
    {
        internal SetupDatabase()
        {
        }

        /// <summary>
        /// Takes over the source's units and drawing settings, its layers, linetypes, text and
        /// dimension styles (replacing the defaults of the same name) and the layout's limits.
        /// </summary>
        internal void InitialNewDB(Database sourceDb, ObjectId layoutId, Database targetDb)
        {
            targetDb.Insunits = sourceDb.Insunits;
            targetDb.Lunits = sourceDb.Lunits;
            targetDb.Luprec = sourceDb.Luprec;
            targetDb.Aunits = sourceDb.Aunits;
            targetDb.Auprec = sourceDb.Auprec;
            targetDb.Angbase = sourceDb.Angbase;
            targetDb.Angdir = sourceDb.Angdir;
            targetDb.Measurement = sourceDb.Measurement;
            targetDb.Ltscale = sourceDb.Ltscale;
            targetDb.Celtscale = sourceDb.Celtscale;
            targetDb.Textsize = sourceDb.Textsize;
            targetDb.LineWeightDisplay = sourceDb.LineWeightDisplay;
            targetDb.Pdmode = sourceDb.Pdmode;
            targetDb.Pdsize = sourceDb.Pdsize;

            // This array and the next are parallel: index i pairs a source table with the target
            // table it is cloned into. Their order must therefore match.
            ObjectId[] tableIds = { sourceDb.LinetypeTableId, sourceDb.TextStyleTableId, sourceDb.LayerTableId, sourceDb.DimStyleTableId };
            ObjectId[] targetTableIds = { targetDb.LinetypeTableId, targetDb.TextStyleTableId, targetDb.LayerTableId, targetDb.DimStyleTableId };
            using (Transaction tr = sourceDb.TransactionManager.StartTransaction())
            {
                for (int i = 0; i < tableIds.Length; i++)
                {
                    SymbolTable table = tr.GetObject(tableIds[i], OpenMode.ForRead) as SymbolTable;
                    using (ObjectIdCollection ids = new ObjectIdCollection())
                    {
                        foreach (ObjectId id in table)
                        {
                            ids.Add(id);
                        }
                        // Replace overwrites target records of the same name with the source's
                        // records. The IdMapping is thrown away after each table, which is why the
                        // current records are found again by name below.
                        targetDb.WblockCloneObjects(ids, targetTableIds[i], new IdMapping(), DuplicateRecordCloning.Replace, false);
                    }
                }

                Layout layout = tr.GetObject(layoutId, OpenMode.ForRead) as Layout;
                // Limits are copied only from a paper layout; a model layout leaves the target's
                // own limits.
                if (layout != null && !layout.ModelType)
                {
                    targetDb.Limmin = layout.Limits0;
                    targetDb.Limmax = layout.LimitsMax;
                }
                tr.Commit();
            }

            // These lookups run after the transaction commits, because they read records that were
            // cloned into the target tables.
            SetCurrentByName(sourceDb.Clayer, targetDb.LayerTableId, delegate(ObjectId id) { targetDb.Clayer = id; });
            SetCurrentByName(sourceDb.Textstyle, targetDb.TextStyleTableId, delegate(ObjectId id) { targetDb.Textstyle = id; });
            SetCurrentByName(sourceDb.Dimstyle, targetDb.DimStyleTableId, delegate(ObjectId id) { targetDb.Dimstyle = id; });
        }

        private static void SetCurrentByName(ObjectId sourceRecordId, ObjectId targetTableId, System.Action<ObjectId> set)
        {
            // When the source has no usable current record, the target keeps its own current one.
            if (sourceRecordId.IsNull || !sourceRecordId.IsValid)
            {
                return;
            }
            string name = ((SymbolTableRecord)sourceRecordId.GetObject(OpenMode.ForRead)).Name;
            SymbolTable table = targetTableId.GetObject(OpenMode.ForRead) as SymbolTable;
            // If the cloned table lacks the name, nothing is set and the target's existing current
            // record stays.
            if (table.Has(name))
            {
                set(table[name]);
            }
        }

        /// <summary>
        /// Makes the new drawing's model view show what the sheet's paper viewport showed, and
        /// brings its extents up to date.
        /// </summary>
        internal void FinalizeNewDb(Database sourceDb, Database targetDb, ObjectId paperspaceViewportId)
        {
            using (Transaction tr = targetDb.TransactionManager.StartTransaction())
            {
                ViewportTableRecord active = tr.GetObject(targetDb.CurrentViewportTableRecordId, OpenMode.ForWrite) as ViewportTableRecord;
                if (active != null && !paperspaceViewportId.IsNull)
                {
                    // The paper viewport supplies both the view it showed (centre and height) and
                    // its size on the sheet.
                    ViewportDataCache ps = new ViewportDataCache(paperspaceViewportId);
                    active.CenterPoint = ps.ViewCenter;
                    active.Height = ps.ViewHeight;
                    // This keeps the paper viewport's shape. For a 200 by 100 viewport showing a
                    // view 50 high, the width is 50 × 200 / 100 = 100. A zero height would divide
                    // by zero, so the sheet width is used instead.
                    active.Width = ps.Height == 0.0 ? ps.Width : ps.ViewHeight * ps.Width / ps.Height;
                    // The result is a plain top view with no twist, centred at the view centre
                    // taken from the viewport.
                    active.Target = Point3d.Origin;
                    active.ViewDirection = Vector3d.ZAxis;
                    active.ViewTwist = 0.0;
                }
                tr.Commit();
            }
            // Runs after commit, so the recomputed extents include the committed view and all
            // content.
            targetDb.UpdateExt(true);
        }

        /// <summary>
        /// Points each dimension style whose text style did not come along at the drawing's
        /// current text style.
        /// </summary>
        internal void ResetDimStyleText(Database targetDb)
        {
            using (Transaction tr = targetDb.TransactionManager.StartTransaction())
            {
                DimStyleTable table = tr.GetObject(targetDb.DimStyleTableId, OpenMode.ForRead) as DimStyleTable;
                foreach (ObjectId id in table)
                {
                    DimStyleTableRecord style = tr.GetObject(id, OpenMode.ForRead) as DimStyleTableRecord;
                    ObjectId textStyleId = style.Dimtxsty;
                    // A text style id is replaced when it is null, invalid or erased, or when it
                    // points into another database; cloning can leave such a reference to a source
                    // style.
                    if (textStyleId.IsNull || !textStyleId.IsValid || textStyleId.IsErased || textStyleId.Database != targetDb)
                    {
                        style.UpgradeOpen();
                        // This is the current text style, which InitialNewDB set to the source's
                        // current style when the name was present.
                        style.Dimtxsty = targetDb.Textstyle;
                    }
                }
                tr.Commit();
            }
        }

        /// <summary>Rebuilds the drawn block of every dimension in model space.</summary>
        internal void UpdateAllDimensions(Database targetDb)
        {
            using (Transaction tr = targetDb.TransactionManager.StartTransaction())
            {
                BlockTableRecord ms = tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(targetDb), OpenMode.ForRead) as BlockTableRecord;
                // The ids are copied into a list first, so the loop walks that list rather than
                // the block record while dimensions are opened for write and rebuilt.
                List<ObjectId> ids = new List<ObjectId>(ms);
                foreach (ObjectId id in ids)
                {
                    Dimension dim = tr.GetObject(id, OpenMode.ForRead) as Dimension;
                    if (dim != null)
                    {
                        dim.UpgradeOpen();
                        // Rebuilding picks up style changes, such as the text style reassignments
                        // made by ResetDimStyleText.
                        dim.RecomputeDimensionBlock(true);
                    }
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// The clone was scaled with the viewport, its text and arrows were not: the overall
        /// scale becomes the source's times the viewport's scale, so they look on the new sheet as
        /// they looked through the viewport.
        /// </summary>
        internal static void AdjustDimensionHeight(ObjectId sourceId, Dimension dim, Transaction tr, double customScale)
        {
            // The source is opened even if it is erased. This needs a transaction already open on
            // the source database.
            Dimension source = sourceId.GetObject(OpenMode.ForRead, true) as Dimension;
            if (source == null || customScale <= 0.0)
            {
                return;
            }
            // For example, a source overall scale of 2 and a viewport scale of 0.5 give 1. A
            // non-positive viewport scale returns before this line and leaves the value unchanged.
            dim.Dimscale = source.Dimscale * customScale;
        }
    }
}
