/*
 * Exports one paper space layout into a new standalone database whose model space holds what each
 * viewport showed, moved into paper units, untwisted, scaled and clipped. ExportLayout converts
 * the caller's database into a working copy, gathers the layout's viewports and entities, caches
 * each viewport's transform and scales, and builds one clip boundary per model space viewport in
 * the target. Each viewport's visible objects are then filtered, wblock-cloned into target model
 * space, transformed, adjusted for annotation, dimension, hatch and linetype scaling, and trimmed
 * to that boundary; paper space objects are handled last. The singleton keeps per-run state in
 * fields that Initialize sets and Reset clears, so that state is only meaningful between those two
 * calls. The ExportLayoutEnded event fires when a run completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;

using ADB = Autodesk.AutoCAD.DatabaseServices;
using ADI = Autodesk.AutoCAD.Internal;
using ADR = Autodesk.AutoCAD.Runtime;
using ADG = Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.ExportLayout
{
    /// <summary>
    /// Singleton obtained through Instance(); the private constructor leaves every per-run field
    /// empty, and ExportLayout fills them through Initialize at the start of each run.
    /// </summary>
    public sealed class Engine
    {
        private Engine()
        {
            _viewportDataDictionary = null;

            _sourceDb = null;
            _targetDb = null;

            _layoutId = ObjectId.Null;
            _paperspaceViewportId = ObjectId.Null;

            _progressBarDesc = null;

            _engineStatus = ErrorStatus.Succeeded;

            _hatchObjIds = null;
            _hatchScales = null;
        }

        /// <summary>
        /// Creates the engine on first call and returns the same instance afterwards, so
        /// ProgressBarDescription and EngineStatus set on it persist until a run changes them.
        /// </summary>
        public static Engine Instance()
        {
            if (_engine == null)
            {
                _engine = new Engine();
            }

            return _engine;
        }

        // these are sparse public members
        // 
        public string ProgressBarDescription { set { _progressBarDesc = value; } }
        /// <summary>
        /// Initialize sets this to Succeeded at the start of a run; ExportLayout overwrites it with
        /// the converter's status when conversion yields no database, which is one of the cases
        /// where it returns null. Reset does not touch it, so it still holds the last run's status
        /// afterwards.
        /// </summary>
        public ErrorStatus EngineStatus { get { return _engineStatus; } set { _engineStatus = value; } }

        /// <summary>
        /// Starts a run: the source is the database owning layoutId (the converted copy when called
        /// from ExportLayout), the target is a fresh database built with default contents and no
        /// document, and both hatch lists start empty. The viewport dictionary stays null until
        /// CacheAllViewportData fills it.
        /// </summary>
        private void Initialize(ObjectId layoutId)
        {
            _engineStatus = ErrorStatus.Succeeded;

            _layoutId = layoutId;

            _sourceDb = layoutId.Database;
            _targetDb = new Database(true, true);

            _paperspaceViewportId = ObjectId.Null;

            _viewportDataDictionary = null;

            _hatchObjIds = new ObjectIdCollection();
            _hatchScales = new ADG.DoubleCollection();
        }

        // for cleaning up between runs
        // 
        private void Reset()
        {
            // Called from ExportLayout's finally after the target has already been copied into
            // newDB, so nulling _targetDb here does not lose the result. The progress description
            // is cleared too, so a caller must set it again before every run that should show a
            // meter.
            _progressBarDesc = null;

            _layoutId = ObjectId.Null;
            _sourceDb = null;
            _targetDb = null;
            _paperspaceViewportId = ObjectId.Null;

            if (_viewportDataDictionary != null)
            {
                foreach (KeyValuePair<ObjectId, ExportedViewportData> kvp in _viewportDataDictionary)
                {
                    // Each cached viewport entry is disposed before the dictionary is dropped.
                    kvp.Value.Dispose();
                }
                _viewportDataDictionary.Clear();
                _viewportDataDictionary = null;
            }

            if (_hatchObjIds != null)
            {
                _hatchObjIds.Clear();
                _hatchObjIds = null;
            }

            if (_hatchScales != null)
            {
                _hatchScales.Clear();
                _hatchScales = null;
            }
        }

        #region Export
        //------------------------------------------
        //
        //  Export
        //
        //------------------------------------------
        public Database ExportLayout(ObjectId srcLayoutId)
        {
            Database newDB; // return value: the database of the layout you exported

            bool             progressBar;   // do we have a progress bar
            ProgressMeter    yaProg = null; // and this is it

            // A progress meter is shown only when ProgressBarDescription was set before this call.
            progressBar = (null != _progressBarDesc);
            if (progressBar)
            {
                yaProg = new ProgressMeter();
                yaProg.SetLimit(5); // just a start; far short of enough
                yaProg.Start(_progressBarDesc);
            }

            // The export works on a converted copy of the caller's database, which this using
            // block disposes when the method returns; the target database is separate and
            // survives.
            CustomObjectConverter converter = new CustomObjectConverter();
            using (Database origDb = converter.Convert(srcLayoutId.Database))
            {
                // A null copy ends the run before any state is initialized, leaving the
                // converter's status in EngineStatus for the caller.
                if (null == origDb)
                {
                    _engineStatus = converter.ConverterErrorStatus;
                    if (progressBar) { yaProg.Stop(); }
                    return null;
                }

                LayoutManager mgr = LayoutManager.Current;
                // The layout exported is found by the name of the current layout, looked up after
                // the working database has been switched to the converted copy; srcLayoutId
                // contributes only its database, which is made the working database again in the
                // outer finally.
                string curLayoutName = mgr.CurrentLayout;
                HostApplicationServices.WorkingDatabase = origDb;   // the DatabaseIOExtension::wblockClone code depends upon HostApplicationServices::WorkingDatabase to reset wdTilemode
                ObjectId origLayoutId = mgr.GetLayoutId(curLayoutName);

                try
                {
                    Initialize(origLayoutId);

                    // Dimensional constraints are deleted from the converted copy before the outer
                    // source transaction starts, so aborting that transaction later does not bring
                    // them back.
                    ADI.Utils.DeleteDimConstraints(_sourceDb, true);

                    // Every later source-side transaction in this class nests under this one. It
                    // is aborted in the finally, so changes that nested transactions committed to
                    // the converted copy are discarded together with it.
                    using (Transaction tr = _sourceDb.TransactionManager.StartTransaction())
                    {
                        try
                        {
                            if (!PreProcessDatabase())
                            {
                                return null;
                            }

                            // new database preparation
                            //
                            SetupDatabase newDbSetup = new SetupDatabase();
                            // Prepares the target from the source layout before any geometry is
                            // copied; FinalizeNewDb later completes it using the paper space
                            // viewport id recorded while caching.
                            newDbSetup.InitialNewDB(_sourceDb, _layoutId, _targetDb);

                            // Copy annobjectcontext from source to target database
                            AnnoObjectHandler.AddCustomScales(_sourceDb, _targetDb);

                            // The three id collections are disposed in nested finally blocks so
                            // each is released even when gathering or exporting throws;
                            // origViewports is disposed last because EraseViewportExtentPolyline
                            // still reads it after the other two are gone.
                            ObjectIdCollection origViewports = new ObjectIdCollection();
                            try
                            {
                                ObjectIdCollection paperspaceObjects = new ObjectIdCollection();
                                try
                                {
                                    ObjectIdCollection modelSpaceObjects = new ObjectIdCollection();
                                    try
                                    {
                                        // Fills the three collections from source model space and
                                        // the layout block; viewports arrive in layout block order
                                        // and the first one is treated as the paper space viewport
                                        // from here on.
                                        GatherObjectsForExport(origViewports, paperspaceObjects, modelSpaceObjects);

                                        // One tick after the boundaries plus one per viewport uses
                                        // count + 1 of the count + 2 steps.
                                        if (progressBar) { yaProg.SetLimit(origViewports.Count + 2); }

                                        // Must run before CreateViewportBoundaries and before any
                                        // ExportOneViewport call, because both read the dictionary
                                        // it builds.
                                        CacheAllViewportData(origViewports);

                                        CreateViewportBoundaries(origViewports); // process paperspace viewport ids

                                        if (progressBar) { yaProg.MeterProgress(); }
                                        // negotiate each model space viewport
                                        //
                                        int vpCount = origViewports.Count;
                                        // Grows across viewports: after each export the target's
                                        // current draw order is appended without duplicates, so
                                        // entities from earlier viewports keep their earlier
                                        // positions, and SetDrawOrder writes the combined sequence
                                        // once after the loop.
                                        ObjectIdCollection originalDrawOrder = new ObjectIdCollection();
                                        for (int vpTicker = 1; vpTicker <= vpCount; vpTicker++)
                                        {
                                            // vpTicker % vpCount visits indices 1 to count-1 first
                                            // and wraps to 0 on the last pass, so the paper space
                                            // viewport is exported after every model space
                                            // viewport; with 3 viewports the order is 1, 2, 0.
                                            ObjectId vpId = origViewports[vpTicker % vpCount];

                                            // Model space viewports get the model space objects
                                            // with trimming on; the final pass sends the paper
                                            // space objects for viewport 0 with doTrimming false.
                                            if (vpTicker < vpCount)
                                            {
                                                ExportOneViewport(vpId, modelSpaceObjects, true);
                                            }
                                            else
                                            {   // trim paperspace objects to paperspace vps because they won't be typically bound by a model space viewport
                                                ExportOneViewport(vpId, paperspaceObjects, false);
                                            }

                                            // the hatch reactors are removed and reappended at the end of
                                            // CloneAndTrim(), which has to happen before CollectDrawOrder().

                                            CollectDrawOrder(originalDrawOrder);

                                            if (progressBar) { yaProg.MeterProgress(); }
                                        }

                                        // Writes the order accumulated over all passes in a single
                                        // transaction.
                                        SetDrawOrder(originalDrawOrder);
                                    }
                                    finally
                                    {
                                        if (modelSpaceObjects != null)
                                        {
                                            modelSpaceObjects.Dispose();
                                            modelSpaceObjects = null;
                                        }
                                    }
                                }
                                finally
                                {
                                    if (paperspaceObjects != null)
                                    {
                                        paperspaceObjects.Dispose();
                                        paperspaceObjects = null;
                                    }
                                }
                                
                                // Runs only after every viewport has been exported, because the
                                // temporary and invisible boundaries are still needed as trim
                                // shapes until then.
                                EraseViewportExtentPolyline(origViewports);
                            }
                            finally
                            {
                                if (origViewports != null)
                                {
                                    origViewports.Dispose();
                                    origViewports = null;
                                }
                            }

                            // Completes the target using the source and the paper space viewport
                            // id from CacheAllViewportData.
                            newDbSetup.FinalizeNewDb(_sourceDb, _targetDb, _paperspaceViewportId);

                            // Dimension text styles are reset before all dimensions are updated,
                            // so the update works with the reset styles.
                            newDbSetup.ResetDimStyleText(_targetDb);
                            newDbSetup.UpdateAllDimensions(_targetDb);

                            // Annotation scale settings in the target are reset and every block
                            // definition is made non-annotative, after the per-entity steps have
                            // already converted clones at their viewport's scale.
                            AnnoObjectHandler.ResetAnnoDB(_targetDb);

                            AnnotativeBlockHandler.MakeAllBlockTableRecordsNonAnnotative(_targetDb);

                            // hatch process
                            //
                            HatchScale hatchScaler = new HatchScale();
                            // Uses the two parallel lists filled in CloneAndTrim: the hatch at
                            // position i is paired with the annotation scale at position i, taken
                            // from the viewport that hatch came from.
                            hatchScaler.UpdateHatchBoundaries(_hatchObjIds, _hatchScales);

                            // The target opens on the model tab, where all exported geometry is
                            // placed.
                            _targetDb.TileMode = true;

                            // we're done, so notify the listeners
                            FireExportLayoutEnded(_sourceDb, _targetDb);
                        }
                        catch (ADR.Exception ex)
                        {
                            // Only AutoCAD runtime exceptions are handled here: the partly built
                            // target is disposed and nulled so no half-finished database is handed
                            // out, and the exception is rethrown once the finally has run.
                            string msg = 
                                "ExportLayout.Engine caught unhandled exception " + ex.Message;
                            ADI.DebugUtil.Assert(ex.ErrorStatus == ADR.ErrorStatus.OK, msg);

                            _targetDb.Dispose();
                            _targetDb = null;
                            throw ex;
                        }
                        finally
                        {
                            // finish off the progress bar and worker database
                            if (progressBar) { yaProg.Stop(); }
                            // Abort rather than Commit: the source is a working copy, so anything
                            // written to it during the export is rolled back.
                            tr.Abort(); // finalize source db cleanup
                            // Captured before Reset clears _targetDb; on the exception path it is
                            // null, and the rethrow means it is not returned anyway.
                            newDB = _targetDb;
                            Reset();
                        }
                    } // end using Transaction
                }
                finally
                {
                    // Restores the caller's database as working database on every path, including
                    // early returns and exceptions.
                    HostApplicationServices.WorkingDatabase = srcLayoutId.Database;
                }

                return newDB;
            }
        }
        #endregion Export

        #region ExportHelpers
        //------------------------------------------
        //
        //  ExportHelpers
        //
        //------------------------------------------
        private Dictionary<ObjectId, ExportedViewportData> ViewportData  
        {   // just a convenience property
            // Same dictionary as _viewportDataDictionary; null before CacheAllViewportData runs
            // and after Reset.
            get { return _viewportDataDictionary; } 
        }


        /// <summary>
        /// Returns true unconditionally, so the early return after it in ExportLayout is not taken.
        /// </summary>
        private bool PreProcessDatabase()
        {   // no preprocessing: cleaning up the database would delete
            // symbol table entries (eg: vports) the code uses
            return true;
        }

        /// <summary>
        /// Builds one entry per viewport; the entry at index 0 is flagged as paper space and its id
        /// is stored as _paperspaceViewportId, which boundary creation, FinalizeNewDb and the
        /// per-viewport layer step all use.
        /// </summary>
        private void CacheAllViewportData(ObjectIdCollection viewports)
        {
            _viewportDataDictionary = 
                new Dictionary<ObjectId, ExportedViewportData>(viewports.Count);

            for (int i = 0; i < viewports.Count; i++)
            {
                ObjectId vpId = viewports[i];

                if (0 == i)
                {
                    _paperspaceViewportId = vpId;
                }

                ViewportData[vpId] = new ExportedViewportData(0 == i);
                // Fills the transform and scales that the filtering and cloning steps later apply
                // to this viewport's objects.
                CacheViewportViewProperties(vpId);
            }
        }

        // create a new viewport boundary in the target database for each
        // viewport but the paperspace viewport, either by cloning its
        // non rectangular clip entity or by creating a polyline from the
        // viewport itself.
        //
        private void CreateViewportBoundaries(ObjectIdCollection viewports)
        {
            // With fewer than two viewports there is only the paper space viewport or none at all,
            // so no model space boundary is needed.
            if (viewports.Count < 2) { return; }

            // The target transaction is outer and is committed only after every boundary is built;
            // the source transaction is only read through and is disposed without a commit.
            using (Transaction targetTrans = _targetDb.TransactionManager.StartTransaction())
            {
                using (Transaction originalTrans = _sourceDb.TransactionManager.StartTransaction())
                {
                    ObjectId originalMSId;
                    // Target model space: cloned clip entities and new boundary polylines are
                    // appended here.
                    originalMSId = SymbolUtilityServices.GetBlockModelSpaceId(_targetDb);

                    BlockTableRecord targetModelSpace =
                        targetTrans.GetObject(originalMSId, OpenMode.ForRead, false) as BlockTableRecord;
                    // Stops building boundaries when the target model space cannot be opened.
                    if (false == ADI.DebugUtil.Verify(null != targetModelSpace)) { return; }

                    // get original pspace (assert it is viewports[0])
                    Viewport originalVp0 =
                        originalTrans.GetObject(viewports[0], OpenMode.ForRead, false, true) as Viewport;
                    // Viewport 0 is the paper space viewport whose layer state decides below
                    // whether each boundary is visible.
                    if (null == originalVp0) { return; }
                    // Starts at 1 because the paper space viewport gets no boundary.
                    for (int i = 1; i < viewports.Count; i++)
                    {
                        ObjectId vpId = viewports[i];

                        if (false == ADI.DebugUtil.Verify(ViewportData.ContainsKey(vpId)))
                        {
                            continue;
                        }

                        Entity targetMsViewport = null;

                        // get original msviewport
                        Viewport originalVp =
                            originalTrans.GetObject(vpId, OpenMode.ForRead) as Viewport;

                        if (true == originalVp.NonRectClipOn)
                        {   // handle viewports with non rect clips

                            // the viewport clip could be pointing to either entity erased originally or have become erased, so:
                            ObjectId nonRectClipEntityId = originalVp.NonRectClipEntityId;
                            if (true == nonRectClipEntityId.IsValid && false == nonRectClipEntityId.IsErased)  // fast and simple test
                            {
                                // clone the non rect clip entity to the target space
                                using (IdMapping idMap = new IdMapping())
                                {
                                    using (ObjectIdCollection idsToClone = new ObjectIdCollection())
                                    {
                                        idsToClone.Add(nonRectClipEntityId);
                                        // DuplicateRecordCloning.Ignore keeps symbol table records
                                        // that already exist in the target instead of replacing
                                        // them.
                                        _targetDb.WblockCloneObjects(
                                            idsToClone,
                                            originalMSId,
                                            idMap,
                                            DuplicateRecordCloning.Ignore,
                                            false);
                                    }

                                    // the viewport clip could be pointing to either entity erased or have become erased, so:
                                    if (false == idMap.Contains(nonRectClipEntityId)) { continue; }
                                    IdPair pair= idMap[nonRectClipEntityId];
                                    ObjectId targetKeeperId = pair.Value;
                                    // A clone that comes back null or erased makes continue skip
                                    // the rest of this iteration, including the polyline fallback
                                    // and the boundary id assignment below.
                                    if (true == targetKeeperId.IsNull || true == targetKeeperId.IsErased)
                                    {
                                        continue;
                                    }

                                    targetMsViewport = 
                                        targetTrans.GetObject(pair.Value, OpenMode.ForRead, false, true) as Entity;

                                    // remember the cloned clip entity on the target side
                                    ViewportData[vpId].ClonedVpNonRectClipObjId = pair.Value;
                                }
                            }
                        }

                        // Falls back to a rectangle polyline when no clip was cloned or when the
                        // clone is not a planar curve and so cannot act as a trim boundary.
                        if (null == targetMsViewport || 
                            true == targetMsViewport.ObjectId.IsNull || 
                            false == targetMsViewport is Curve || 
                            false == targetMsViewport.IsPlanar)
                        {   // handle viewports with rectangular clips.
                            targetMsViewport = CreatePlineFromVp.CreatePolylineFromViewport(originalVp);
                            ADI.DebugUtil.Assert(null != targetMsViewport);
                            // True only when the viewport had a non rectangular clip but ended up
                            // with this polyline, so EraseViewportExtentPolyline removes it after
                            // trimming; a plain rectangular boundary is kept unless it is
                            // invisible.
                            ViewportData[vpId].TargetVpBoundaryIsTemporary = originalVp.NonRectClipOn;

                            // Model space was opened for read; it is upgraded just for the append
                            // and downgraded again so the next iteration starts in the same state.
                            targetModelSpace.UpgradeOpen();
                            targetModelSpace.AppendEntity(targetMsViewport);
                            targetTrans.AddNewlyCreatedDBObject(targetMsViewport, true);
                            targetModelSpace.DowngradeOpen();

                            // the viewport's properties control the properties of the
                            // rectangular boundary polyline created
                            //
                            CreatePlineFromVp.SetPolylineProps(targetMsViewport as Polyline, originalVp);
                        }

                        // IsBoundaryInvisible is expected to be true in two cases
                        // 1) the VP's clip boundary is on a non-visible layer
                        // 2) the VP's Visible property is false
                        // In these two cases the boundary will be temporary; we'll create it, and
                        // then remove it once we're done clipping.

                        if (false == originalVp.NonRectClipOn)
                        {
                            // A rectangular viewport's boundary counts as invisible when the
                            // viewport itself is on a layer hidden in viewport 0 or is not
                            // visible; for a non rectangular clip only the clip entity's layer is
                            // checked.
                            if (false == LayerVisible.IsEntityOnVisibleLayer(originalVp, originalVp0))
                            {
                                ViewportData[vpId].IsBoundaryInvisible = true;
                            }
                            else if (false == originalVp.Visible)
                            {
                                ViewportData[vpId].IsBoundaryInvisible = true;
                            }
                        }
                        else // NonRectClip
                        {
                            // The clip is reopened from the source here, even when cloning it
                            // failed, only to test its layer; if it does not open as an entity the
                            // flag stays false.
                            Entity originalNRC =
                                originalTrans.GetObject(originalVp.NonRectClipEntityId, 
                                                        OpenMode.ForRead, false, true) as Entity;
                            if (null != originalNRC && false == LayerVisible.IsEntityOnVisibleLayer(originalNRC, originalVp0))
                            {
                                ViewportData[vpId].IsBoundaryInvisible = true;
                            }
                        }

                        // set the boundary id
                        ViewportData[vpId].TargetVpBoundaryId = targetMsViewport.ObjectId;

                        // apply the same per vp visibility changes to the new viewport boundary
                        PerVpLayerProps.SimpleEntityPerVpProps(targetMsViewport, _paperspaceViewportId);

                        // use the continuous linetype for the rectangular viewport boundaries
                        if (false == originalVp.NonRectClipOn)
                        {
                            // Only rectangular boundaries are forced to the continuous linetype;
                            // cloned clip entities keep their own linetype.
                            targetMsViewport.LinetypeId = _targetDb.ContinuousLinetype;
                        }
                    }// for all the msviewports but the paper viewport
                } // originalTrans disposed

                // All boundaries are committed together, so an exception before this point leaves
                // none of them in the target.
                targetTrans.Commit();
            } // targetTrans disposed
        }

        // removes the temporary viewport boundary entities we created
        // in CreateViewportBoundaries.  A boundary is erased if we converted
        // a non rectangular clip to a polyline (TargetVpBoundaryIsTemporary)
        // or the boundary is not visible (IsBoundaryInvisible).
        //
        private void EraseViewportExtentPolyline(ObjectIdCollection viewports)
        {
            // Index 0 is skipped as in CreateViewportBoundaries; each erasure runs in its own
            // committed target transaction.
            for (int i = 1; i < viewports.Count; i++)
            {
                bool eraseBoundary = false;

                ObjectId vpId = viewports[i];
                if (ViewportData[vpId].TargetVpBoundaryIsTemporary)
                {
                    eraseBoundary = true;
                }
                else if (ViewportData[vpId].IsBoundaryInvisible)
                {
                    eraseBoundary = true;
                }

                if (eraseBoundary)
                {
                    using (Transaction tr = _targetDb.TransactionManager.StartTransaction())
                    {
                        DBObject targetBoundary =
                            tr.GetObject(ViewportData[vpId].TargetVpBoundaryId, OpenMode.ForWrite, false, true);
                        if (null != targetBoundary)
                        {
                            targetBoundary.Erase();
                        }

                        // The cloned clip entity is erased only for invisible boundaries, so a
                        // visible viewport whose clip was replaced by a temporary polyline keeps
                        // its cloned clip.
                        if (true == ViewportData[vpId].IsBoundaryInvisible)
                        {
                            if (true == ViewportData[vpId].ClonedVpNonRectClipObjId.IsValid)
                            {
                                DBObject nonRectClipEntity =
                                    tr.GetObject(ViewportData[vpId].ClonedVpNonRectClipObjId,
                                                 OpenMode.ForWrite, false, true);
                                if (null != nonRectClipEntity)
                                {
                                    nonRectClipEntity.Erase();
                                }

                            }
                        }

                        tr.Commit();
                    }
                }
            }
        }

        //----

        private void ExportOneViewport(ObjectId viewportId, ObjectIdCollection candidateObjects, Boolean doTrimming)
        {

            // Viewports missing from the cache, ones that do not open as viewports and ones that
            // are turned off all export nothing and leave the target untouched.
            ADI.DebugUtil.Assert(ViewportData.ContainsKey(viewportId));
            if (false == ViewportData.ContainsKey(viewportId))
            {
                return;
            }

            // Short source transaction, nested in ExportLayout's, used only to check that the
            // viewport is on.
            using (Transaction tr = _sourceDb.TransactionManager.StartTransaction())
            {
                Viewport targetVp =
                        tr.GetObject(viewportId, OpenMode.ForRead, false, true) as Viewport;
                if (null == targetVp)
                {
                    return;
                }

                if (false == targetVp.On)
                {
                    return;
                }
            }

            // set the viewport's current annotation scale
            //
            using (new AnnotativeScaleSetter(viewportId))
            {
                //  check visibility of obj in viewportId

                if (false == FilterObjectSet(viewportId, candidateObjects))
                {
                    // Nothing visible survived filtering for this viewport, so no clone list was
                    // stored for it and cloning is skipped.
                    return;
                }

                // Sets the target's current annotation scale from this viewport before any clone
                // is created, inside the scale setter's using block so both are in effect for
                // cloning and trimming.
                AnnoObjectHandler.SetCurrentAnnotationScale(viewportId, _targetDb, true);

                // Cloning and trimming run before ExplodeAndTrim, both under the annotation scale
                // set above.
                CloneAndTrim(viewportId, doTrimming);

                ExplodeAndTrim(viewportId, doTrimming);
            }
        }

        // routine to copy source drawings with boundaries TransformBys into the
        // target database and trim them to the boundaries TransformBy'ed.
        //
        private void CloneAndTrim(ObjectId viewportId, Boolean doTrimming)
        {
            // The IdMapping produced by the wblock clone pairs each source id with its target
            // clone and is reused by every later step in this method, including the hatch reactor
            // pass at the end.
            using (IdMapping idMap = new IdMapping())
            {
                using (Transaction tr = _targetDb.TransactionManager.StartTransaction())
                {
                    // Clones the filtered source objects into target model space in a committed
                    // transaction of its own, so the per-entity pass below opens them as existing
                    // objects.
                    _targetDb.WblockCloneObjects(
                        ViewportData[viewportId].SourceObjectIdsForClone,
                        SymbolUtilityServices.GetBlockModelSpaceId(_targetDb),
                        idMap,
                        DuplicateRecordCloning.Ignore,
                        false);
                    tr.Commit();
                }

                #region Clone clone units
                // PER VIEWPORT PROPERTIES.
                //
                {

                    DimensionScale dimScale = new DimensionScale();
                    // Dimension, hatch and field adjustments run on the fresh clones before the
                    // viewport transform is applied in the loop below.
                    dimScale.DimensionScaleObjects(viewportId, idMap, ViewportData[viewportId].SourceObjectIdsForClone);

                    HatchScale hatchScale = new HatchScale();
                    hatchScale.HatchScaleObjects(viewportId, idMap, ViewportData[viewportId].SourceObjectIdsForClone);

                    FieldAjustment.AdjustFieldText(_sourceDb, _targetDb, idMap, ViewportData[viewportId].SourceObjectIdsForClone);

                    // You're going to need to cache away the viewport parameters because
                    // you're about to change what the viewport does.
                    //
                    ViewportDataCache msViewportDataCache = new ViewportDataCache(viewportId);

                    // The target's current viewport table record provides the view data handed to
                    // the trimmer.
                    ObjectId psViewportId = _targetDb.CurrentViewportTableRecordId;

                    ViewportDataCache psViewportDataCache = new ViewportDataCache(psViewportId);

                    // keep track of blockreferences we update to use updateBlock later
                    ObjectIdCollection twistedBlockRefs = new ObjectIdCollection();


                    //
                    using (Transaction tr = _targetDb.TransactionManager.StartTransaction())
                    {

                        ObjectId msSpaceId;
                        msSpaceId = SymbolUtilityServices.GetBlockModelSpaceId(_targetDb);

                        BlockTableRecord targetModelSpace =
                            tr.GetObject(msSpaceId, OpenMode.ForRead, false) as BlockTableRecord;
                        ADI.DebugUtil.Assert(null != targetModelSpace);
                        if (null == targetModelSpace) { return; }

                        Entity targetBoundary = null;
                        // With doTrimming false (the paper space pass) targetBoundary stays null
                        // and the trim step in the loop is skipped.
                        if (doTrimming)
                        {
                            ObjectId tId = ViewportData[viewportId].TargetVpBoundaryId;
                            if (false == tId.IsNull)
                            {
                                targetBoundary =
                                    tr.GetObject(ViewportData[viewportId].TargetVpBoundaryId,
                                        OpenMode.ForRead, false, true) as Entity;
                            }
                        }

                        // Reorders the clone list so leaders are processed after all other
                        // entities in the loop below.
                        PreTrimProcessForLeader(tr, idMap, ViewportData[viewportId]);

                        foreach (ObjectId cloneId in ViewportData[viewportId].SourceObjectIdsForClone)
                        {
                            // Source ids with no clone, or whose clone is null or already erased,
                            // are skipped.
                            if (false == idMap.Contains(cloneId))
                            {
                                continue;
                            }

                            IdPair pair = idMap[cloneId];
                            if (pair.Value.IsNull)
                            {
                                continue;
                            }
                            if (pair.Value.IsErased)
                            {
                                continue;
                            }

                            Entity cloneEntity =
                                tr.GetObject(pair.Value, OpenMode.ForWrite, false, true) as Entity;
                            ADI.DebugUtil.Assert(null != cloneEntity &&
                                null != cloneEntity.Database && cloneEntity.Database == _targetDb);
                            // Only clones that belong to the target database are processed.
                            if (null == cloneEntity || null == cloneEntity.Database || cloneEntity.Database != _targetDb)
                            {
                                continue;
                            }

                            try
                            {
                                // PER VIEWPORT PROPERTIES.
                                // applying per viewport annotation scale

                                AnnoObjectHandler.ResetAnnoScaleDependentProps(cloneEntity);
                                // Annotative clones are turned into plain entities at this
                                // viewport's custom scale, matching the geometry scaling applied
                                // next.
                                AnnoObjectHandler.MakeNonAnnotative(cloneEntity, ViewportData[viewportId].SourceViewportCustomScale);

                                // Paper space objects are already in paper units and keep their
                                // place; only model space clones receive the viewport transform.
                                if (false == ViewportData[viewportId].IsPaperspace)
                                {

                                    BlockReference blkRef = null;
                                    if (true == DatabaseUtilities.IsTrueBlockReference(cloneEntity))
                                    {
                                        blkRef = cloneEntity as BlockReference;
                                    }
                                    // Records whether the block transform was uniformly scaled and
                                    // orthogonal before the viewport transform; if the transform
                                    // breaks that, the scale factors are reset to a uniform value
                                    // taken from Z.
                                    bool isBlkRef =
                                        (null != blkRef) ? (blkRef.BlockTransform.IsUniscaledOrtho()) : false;

                                    cloneEntity.TransformBy(ViewportData[viewportId].ViewportTransform);

                                    if (true == isBlkRef)
                                    {
                                        if (!blkRef.BlockTransform.IsUniscaledOrtho())
                                        {
                                            blkRef.ScaleFactors = new ADG.Scale3d(blkRef.ScaleFactors.Z);
                                        }
                                    }
                                }

                                if (cloneEntity is Hatch)
                                {
                                    // The hatch id and its source annotation scale are added at
                                    // the same index, keeping both lists in step for
                                    // UpdateHatchBoundaries.
                                    _hatchObjIds.Add(cloneEntity.ObjectId);
                                    _hatchScales.Add(ViewportData[viewportId].SourceViewportAnnotationScale);
                                }

                                if (cloneEntity is MText)
                                {
                                    // The transform's rotation parts have unit scale, so its scale
                                    // equals the custom scale; with custom scale 0.25 the MText is
                                    // adjusted by 0.25.
                                    double scale = ViewportData[viewportId].ViewportTransform.GetScale();
                                    SmartExploder.TransformMTextEnt(cloneEntity as MText, scale);
                                }

                                if (cloneEntity is Dimension)
                                {
                                    // recalculate dimension height

                                    Dimension dim = cloneEntity as Dimension;
                                    // Height is recomputed from the source dimension (cloneId) and
                                    // the custom scale, then the dimension block is rebuilt so its
                                    // graphics follow the new values.
                                    SetupDatabase.AdjustDimensionHeight(cloneId, dim, tr, ViewportData[viewportId].SourceViewportCustomScale);

                                    dim.RecomputeDimensionBlock(true);
                                }

                                if (cloneEntity is Leader)
                                {
                                    Leader leader = cloneEntity as Leader;
                                    try
                                    {
                                        // Evaluation failures with NotApplicable or InvalidInput
                                        // are ignored and the leader is kept; any other error
                                        // propagates.
                                        leader.EvaluateLeader();
                                    }
                                    catch (ADR.Exception rxEx)
                                    {
                                        if ((ADR.ErrorStatus.NotApplicable != rxEx.ErrorStatus) &&
                                            (ADR.ErrorStatus.InvalidInput != rxEx.ErrorStatus))
                                        {
                                            throw rxEx;
                                        }
                                    }
                                }

                                if (cloneEntity is Table)
                                {
                                    Table table = cloneEntity as Table;
                                    // The table's block is rebuilt after the transform has changed
                                    // its geometry.
                                    table.RecomputeTableBlock(false);
                                }

                                // Applies the source viewport's per viewport layer overrides to
                                // the clone.
                                PerVpLayerProps.SimpleEntityPerVpProps(cloneEntity, viewportId);

                                // apply the per viewport layer properties to the block reference
                                // and make its contents non annotative

                                if (DatabaseUtilities.IsTrueBlockReference(cloneEntity))
                                {
                                    BlockReference btr = cloneEntity as BlockReference;

                                    PerLayerVpPropertiesForBlockRef lvpForBlk =
                                        new PerLayerVpPropertiesForBlockRef();
                                    // Whether applying the overrides created an anonymous block is
                                    // passed on to the step that makes the block contents
                                    // non-annotative.
                                    lvpForBlk.ApplyLVPToBlockReference(btr, viewportId);

                                    bool createdAnonymousBlock = lvpForBlk.CreatedAnonymousBlock;

                                    AnnotativeObjectsInBlockRef annoObjInBlk = 
                                        new AnnotativeObjectsInBlockRef();
                                    annoObjInBlk.MakeBlockContentsNonAnnotative(
                                        btr,
                                        ViewportData[viewportId].SourceViewportCustomScale, 
                                        viewportId,
                                        createdAnonymousBlock);
                                }

                                // must come after size variable changes, etc.
                                if (false == ViewportData[viewportId].IsPaperspace && false == _sourceDb.Psltscale)
                                {
                                    cloneEntity.LinetypeScale *= ViewportData[viewportId].SourceViewportCustomScale;
                                }
                            }
                            catch (ADR.Exception eX)
                            {
                                // Only NotApplicable errors from the steps above are tolerated;
                                // the entity then still goes on to trimming.
                                if (ADR.ErrorStatus.NotApplicable != eX.ErrorStatus)
                                {
                                    throw eX;
                                }
                                ADI.DebugUtil.Assert(false, eX.Message);
                            }

                            // trim entity with boundaries in targetDb
                            if (true == doTrimming && null != targetBoundary)
                            {
                                // Trimming may erase the clone, so it is rechecked below before
                                // being queued.
                                GeometryTrimmer geomTrim = new GeometryTrimmer();
                                geomTrim.RecursiveTrim(
                                    cloneEntity, // input entity, return value or null
                                    targetBoundary, // one or two boundaries
                                    psViewportDataCache, 
                                    tr, // transaction space is passed for safety during adding
                                    targetModelSpace, 
                                    ViewportData[viewportId].SourceViewportCustomScale, 
                                    true); // ok to kill off a list
                            }

                            // Dimension breaks are updated for every clone, trimmed or not.
                            dimScale.UpdateDimBreak(cloneEntity);

                            if (false == cloneEntity.IsErased)
                            {
                                if (DatabaseUtilities.IsTrueBlockReference(cloneEntity))
                                {   // to update all the old and broken annotative objects inside the block references later.
                                    twistedBlockRefs.Add(cloneEntity.Id);
                                }
                            }

                        }  // foreach loop
                        // Commits the transformed and trimmed clones before the block pass reads
                        // their sizes.
                        tr.Commit();
                    } // using a transaction

                    // update the cloned block references to fix the annotative
                    // objects inside the block references.
                    //
                    // Note: this is a 2 pass solution so that the update is called
                    // after all the info is gathered
                    //
                    using (Transaction tr = _targetDb.TransactionManager.StartTransaction())
                    {
                        // the annotative block code has to run in it's own transaction
                        // because it alters the size of the blockreference we're
                        // processing, and we need those size to process the block
                        foreach (ObjectId blkRefId in twistedBlockRefs)
                        {
                            Entity blkRef =
                                tr.GetObject(blkRefId, OpenMode.ForWrite, false, true) as Entity;

                            ADI.DebugUtil.Assert(null != blkRef &&
                                null != blkRef.Database && blkRef.Database == _targetDb);
                            if (null == blkRef || null == blkRef.Database || blkRef.Database != _targetDb)
                            {
                                continue;
                            }

                            // Each queued block reference has its annotative contents scaled by
                            // the source viewport's annotation scale.
                            AnnotativeBlockHandler philBlock = 
                                new AnnotativeBlockHandler();

                            // overriding the inner block size changes by the containing block size
                            philBlock.ScaleAnnotativeBlockRefs(
                                blkRef, 
                                ViewportData[viewportId].SourceViewportAnnotationScale);
                        }
                        tr.Commit();

                        twistedBlockRefs.Dispose();
                    }
                    // remove unknown aci reactors from hatch

                    using (Transaction tr = _targetDb.TransactionManager.StartTransaction())
                    {
                        // The sort entities dictionary is rebound against source paper space for
                        // the paper space viewport and source model space otherwise, matched
                        // through idMap.
                        ObjectId blockSpaceId = SymbolUtilityServices.GetBlockModelSpaceId(_targetDb);

                        BlockTableRecord bltSpace =
                            tr.GetObject(blockSpaceId, OpenMode.ForWrite, false) as BlockTableRecord;

                        if (ADI.DebugUtil.Verify(null != bltSpace))
                        {
                            if (true == ViewportData[viewportId].IsPaperspace)
                            {
                                blockSpaceId = SymbolUtilityServices.GetBlockPaperSpaceId(_sourceDb);
                            }
                            else
                            {
                                blockSpaceId = SymbolUtilityServices.GetBlockModelSpaceId(_sourceDb);
                            }

                            // to remove and reappend hatch reactors in post cloned drawing
                            Wrappers.AcInternalSvc.bindSortEntsDict(bltSpace, blockSpaceId, idMap);
                        }

                        // Hatch reactors are uprooted on both the source hatch and its clone;
                        // pairs whose clone is null or erased are skipped.
                        RXClass hatchClass = RXObject.GetClass(typeof(Hatch));
                        foreach (IdPair pair in idMap)
                        {
                            if (true == pair.Value.IsNull) { continue; }
                            if (true == pair.Value.IsErased) { continue; }

                            // something could have been erased.  observe the above tests

                            if (true == pair.Value.ObjectClass.IsDerivedFrom(hatchClass))
                            {
                                Wrappers.AcInternalSvc.uprootHatchReactor(pair.Key);
                                Wrappers.AcInternalSvc.uprootHatchReactor(pair.Value);
                            }
                        }

                        tr.Commit();
                    }
                }
                #endregion Clone clone units
            }
        }

        private void ExplodeAndTrim(ObjectId viewportId, Boolean doTrimming)
        {
        }

        // Collect all the viewport and paperspace object ids from the
        // layout we export, and the model space object ids.  We use the
        // ids to clone into the target db
        
        private void GatherObjectsForExport(
            ObjectIdCollection viewports,
            ObjectIdCollection paperspaceObjects,
            ObjectIdCollection modelSpaceObjects)
        {

            // Read-only source transaction nested in ExportLayout's.
            using (Transaction tr = _sourceDb.TransactionManager.StartTransaction())
            {
                // add the model space entities to the ModelSpace collection
                //
                BlockTableRecord ms =
                    tr.GetObject(
                     SymbolUtilityServices.GetBlockModelSpaceId(_sourceDb),
                     OpenMode.ForRead, false) as BlockTableRecord;

                foreach (ObjectId id in ms)
                {
                    // Erased and effectively erased ids are skipped in both spaces.
                    if (id.IsErased) { continue; }
                    if (id.IsEffectivelyErased) { continue; }
                    modelSpaceObjects.Add(id);
                }

                // add the paperspace entities to the PaperSpace collection
                //
                Layout ly =
                    tr.GetObject(_layoutId, OpenMode.ForRead, false) as Layout;

                BlockTableRecord lb =
                    tr.GetObject(ly.BlockTableRecordId, OpenMode.ForRead) as BlockTableRecord;

                RXClass viewportClass = RXObject.GetClass(typeof(Viewport));
                foreach (ObjectId id in lb)
                {
                    if (id.IsErased) { continue; }
                    if (id.IsEffectivelyErased) { continue; }

                    // Viewports are separated from all other paper space objects by runtime class,
                    // which also matches derived classes.
                    if (id.ObjectClass.IsDerivedFrom(viewportClass))
                    {
                        viewports.Add(id);
                        continue;
                    }

                    paperspaceObjects.Add(id);
                }

                tr.Commit();
            }
        }

        // filter out set of objects by various criterion
        //
        private bool FilterObjectSet(ObjectId viewportId, ObjectIdCollection candidateObjects)
        { // returns true if there are elements in resultant sets
            // objectSet starts as the caller's collection itself, so removals in step 1a change
            // candidateObjects; later steps replace it with the filters' results.
            ObjectIdCollection objectSet = null;

            ADI.DebugUtil.Assert(ViewportData.ContainsKey(viewportId));
            if (false == ViewportData.ContainsKey(viewportId))
            {
                return false;
            }

            try
            {
                // 1. reset the set of object to all possible objects
                objectSet = candidateObjects;

                // 1a. remove viewport clips from paperspace
                if (true == ViewportData[viewportId].IsPaperspace)
                {
                    // Removes every viewport's non rectangular clip entity from the paper space
                    // set, so clip shapes are not exported as ordinary geometry.
                    foreach (KeyValuePair<ObjectId, ExportedViewportData> kvp in _viewportDataDictionary)
                    {
                        ExportedViewportData vpData = kvp.Value;
                        if (null != vpData)
                        {
                            if (false == vpData.SourceVpClipObjectId.IsNull &&
                                true == objectSet.Contains(vpData.SourceVpClipObjectId))
                            {
                                objectSet.Remove(vpData.SourceVpClipObjectId);
                            }
                        }
                    }
                }

                //
                // 2. filter out set of objects in model space not visible in the viewport
                //    objects in paperspace are not to be considered.
                if (false == ViewportData[viewportId].IsPaperspace)
                {
                    // Model space visibility is tested with the cached transform that maps this
                    // viewport's model space into paper space.
                    objectSet = VisibilityChecker.GetVisibleObjects(objectSet, viewportId, ViewportData[viewportId].ViewportTransform);
                }

                // 3. filter out entities on a invisible layer
                objectSet = LayerVisible.EntitiesOnVisibleLayer(objectSet, viewportId);

                
                // 4. Removing annotative objects that are not visible
                // 
                objectSet = AnnotativeObjectVisibility.FilterOutAnnoObjectsNotVisible(objectSet, viewportId);

                // An empty set after filtering means there is nothing to export for this viewport.
                if (objectSet.Count == 0)
                {
                    return false;
                }

                // 5. classify entities in set
                CloneClassifier classifier = new CloneClassifier();
                classifier.Classify(objectSet);

                // Returns true if any of the three classifier groups is non-empty; only the
                // clonable and drawable groups are stored on the viewport entry.
                if (classifier.ClonableObjects.Count == 0 &&
                    classifier.DrawableObjects.Count == 0 &&
                    classifier.ExlodableObjects.Count == 0)
                {
                    return false;
                }

                ViewportData[viewportId].SourceObjectIdsForClone = classifier.ClonableObjects;
                ViewportData[viewportId].SourceObjectIdsForDraw = classifier.DrawableObjects;

                ViewportData[viewportId].SourceViewportId = viewportId;
            }
            finally
            {
                if (null != objectSet)
                {
                    objectSet.Dispose();
                }
                
            }
            return true;
        }

        // get the full draw order of the target database model space and
        // append the ids not yet collected to the collection passed in

        private void CollectDrawOrder(ObjectIdCollection objects)
        {
            
            // Read-only transaction on the target, disposed without a commit.
            using (Transaction tr = _targetDb.TransactionManager.StartTransaction())
            {
                ObjectId ms;
                ms = SymbolUtilityServices.GetBlockModelSpaceId(_targetDb);

                BlockTableRecord msBlkTblRec =
                    tr.GetObject(ms, OpenMode.ForRead, false) as BlockTableRecord;
                if (null == msBlkTblRec) { return; }

                DrawOrderTable drawOrderTable =
                    tr.GetObject(msBlkTblRec.DrawOrderTableId, OpenMode.ForRead) as DrawOrderTable;
                if (null == drawOrderTable) { return; }


                // Appends ids not yet listed in their draw order position; if objects holds A, B
                // and the full order is C, A, D, B, objects becomes A, B, C, D.
                ObjectIdCollection allDrawOrder = drawOrderTable.GetFullDrawOrder(0);
                foreach (ObjectId drawId in allDrawOrder)
                {
                    if (objects.Contains(drawId) == false)
                    {
                        objects.Add(drawId);
                    }
                }
            }
        }

        private void SetDrawOrder(ObjectIdCollection objects)
        {
            using (Transaction tr = _targetDb.TransactionManager.StartTransaction())
            {
                ObjectId ms;
                ms = SymbolUtilityServices.GetBlockModelSpaceId(_targetDb);

                BlockTableRecord msBlkTblRec =
                    tr.GetObject(ms, OpenMode.ForRead, false) as BlockTableRecord;
                if (null == msBlkTblRec) { return; }

                DrawOrderTable drawOrderTable =
                    tr.GetObject(msBlkTblRec.DrawOrderTableId, OpenMode.ForWrite) as DrawOrderTable;
                if (null == drawOrderTable) { return; }

                // Orders the listed ids relative to each other in collection order, so A, B, C, D
                // end up drawn in that sequence.
                drawOrderTable.SetRelativeDrawOrder(objects);

                tr.Commit();
            }
        }

        // cache the things needed to describe aa viewport for later use
        //
        private void CacheViewportViewProperties(ObjectId viewportId)
        {
            // Opens the viewport through its own database, which in ExportLayout is the converted
            // source.
            using (Transaction tr = viewportId.Database.TransactionManager.StartTransaction())
            {
                Viewport viewport = tr.GetObject(viewportId, OpenMode.ForRead) as Viewport;
                ADI.DebugUtil.Assert(null != viewport, "Expected a viewport");

                //  WC2DtoWC3D
                ADG.Matrix3d undoTwistMatrix =
                    ADG.Matrix3d.WorldToPlane(
                        new ADG.Plane(
                            viewport.ViewTarget,
                            viewport.ViewDirection));

                // Undo vp twist angle
                undoTwistMatrix =
                    ADG.Matrix3d.Rotation(
                        viewport.TwistAngle,
                        new ADG.Vector3d(0.0f, 0.0f, 1.0f), // zAxis
                        new ADG.Point3d(0.0f, 0.0f, 0.0f)
                        ) * undoTwistMatrix
                    ;

                // Scale by this vp's custom scale
                ADG.Point3d viewCenter3d = new ADG.Point3d(
                    viewport.ViewCenter.X,
                    viewport.ViewCenter.Y,
                    0.0f);
                // Scaling about the view center keeps that point fixed: with custom scale 0.5 and
                // view center (100,100), the point (110,100) becomes (105,100).
                undoTwistMatrix =
                    ADG.Matrix3d.Scaling(
                        viewport.CustomScale,
                        viewCenter3d) * undoTwistMatrix;

                // Shift so that viewCenter == centerPoint
                {
                    // Moves the view center onto the viewport's paper center: with view center
                    // (100,100) and center point (5,4), the shift is (-95,-96), so (105,100) lands
                    // at (10,4).
                    ADG.Point3d centerPoint = viewport.CenterPoint;
                    ADG.Vector3d displacement = new ADG.Vector3d(centerPoint.X - viewport.ViewCenter.X,
                                                             centerPoint.Y - viewport.ViewCenter.Y,
                                                             0.0f);
                    undoTwistMatrix =
                        ADG.Matrix3d.Displacement(displacement) * undoTwistMatrix;
                }

                // Matrix products apply the right operand first, so the stored transform projects
                // onto the view plane, undoes the twist, scales about the view center and shifts
                // to the paper center, in that order.
                ViewportData[viewportId].ViewportTransform = undoTwistMatrix;
                ViewportData[viewportId].SourceViewportCustomScale = viewport.CustomScale;
                // Annotation scale is used later for hatches and annotative block contents; the
                // custom scale drives geometry, dimensions and linetypes.
                ViewportData[viewportId].SourceViewportAnnotationScale = viewport.AnnotationScale.Scale;
                ViewportData[viewportId].SourceViewDirection = viewport.ViewDirection;
                ViewportData[viewportId].SourceViewTwistAngle = viewport.TwistAngle;

                // save nonrect clip
                if (viewport.NonRectClipOn)
                {
                    // Kept so FilterObjectSet can remove clip entities from the paper space set.
                    ViewportData[viewportId].SourceVpClipObjectId = viewport.NonRectClipEntityId;
                }
                else
                {
                    ViewportData[viewportId].SourceVpClipObjectId = ObjectId.Null;
                }
            }
        }

        //----

        private void PreTrimProcessForLeader(Transaction targetTrans, IdMapping idMap, ExportedViewportData exportedViewportData)
        {
            // move the leaders to the end of the objects to clone, so that they
            // are processed after the other entities.

            ObjectIdCollection versusObjIds = new ObjectIdCollection();

            // Collects source ids whose clone is a leader, skipping ids with a missing, null or
            // erased clone.
            RXClass leaderClass = RXObject.GetClass(typeof(Leader));

            foreach (ObjectId id in exportedViewportData.SourceObjectIdsForClone)
            {
                if (false == idMap.Contains(id)) { continue; }
                IdPair pair = idMap[id];
                ObjectId targetKeeperId = pair.Value;
                if (true == targetKeeperId.IsNull || true == targetKeeperId.IsErased) { continue; }

                if (true == pair.Value.ObjectClass.IsDerivedFrom(leaderClass))
                {
                    versusObjIds.Add(id);
                }
            }

            // Removing and then re-adding moves the leaders to the end while keeping their
            // relative order: A, L1, B, L2 becomes A, B, L1, L2.
            foreach (ObjectId id in versusObjIds)
            {
                exportedViewportData.SourceObjectIdsForClone.Remove(id);
            }

            foreach (ObjectId id in versusObjIds)
            {
                exportedViewportData.SourceObjectIdsForClone.Add(id);
            }
        }

        #endregion ExportHelpers

        #region Fields & Constructors

        /// <summary>
        /// Keyed by source viewport id; filled by CacheAllViewportData and disposed by Reset.
        /// </summary>
        private Dictionary<ObjectId, ExportedViewportData> _viewportDataDictionary;

        // this is where we're exporting from and to. 
        private Database _sourceDb;
        private Database _targetDb;

        // and this is the layout we're extracting from.
        private ObjectId _layoutId;

        // there's only one of these;
        private ObjectId _paperspaceViewportId;

        /// <summary>
        /// Null means no progress meter; Reset clears it after every run.
        /// </summary>
        private string _progressBarDesc;   

        /// <summary>
        /// The single instance handed out by Instance().
        /// </summary>
        private static Engine _engine;

        private ErrorStatus _engineStatus;
    #endregion Fields & Constructors

        #region HatchScale
        /// <summary>
        /// Parallel lists: the hatch at each index goes with the annotation scale at the same
        /// index.
        /// </summary>
        private ObjectIdCollection  _hatchObjIds;
        private ADG.DoubleCollection  _hatchScales;
        #endregion HatchScale


        /// <summary>
        /// Raised once per completed run, before the source transaction is aborted, with the
        /// converted source and the finished target.
        /// </summary>
        public event ExportLayoutEventHandler ExportLayoutEnded;
        private void FireExportLayoutEnded(Database sourceDb, Database targetDb)
        {
            // Listeners are called only if any are attached.
            if (ExportLayoutEnded != null)
            {
                ExportLayoutEnded(this, new ExportLayoutEventArgs(sourceDb, targetDb));
            }
        }
    }
}
