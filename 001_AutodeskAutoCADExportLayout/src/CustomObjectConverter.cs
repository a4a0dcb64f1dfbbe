/*
 * Builds a copy of the current layout's drawing in which entities that are not plain native
 * objects are replaced by native geometry drawn for each viewport, and returns that copy as a
 * separate database. Convert classifies the entities of each block table record into
 * BlockTableRecordData lists, draws the custom ones into new blocks placed on a new layer per
 * viewport, and freezes each such layer in the other viewports. It then binds xrefs while a
 * deep-clone handler translates xref ids to host ids, erases the originals (falling back to an
 * overrule when erasing fails), and writes the result out with Wblock. A second handler records
 * custom objects that still reached the new database so they can be erased there. All of this runs
 * in one host transaction that is aborted at the end, and the private collections are filled
 * during the call and are not reset at its start.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using ErrorStatus = Autodesk.AutoCAD.Runtime.ErrorStatus;

namespace Autodesk.AutoCAD.ExportLayout
{
    /// <summary>
    /// A tool class for converting custom objects into native autocad objects.
    /// </summary>
    public sealed class CustomObjectConverter
    {
        /// <summary>
        /// Converts the custom objects of the current layout into native objects.
        /// </summary>
        /// <param name="database">The source database which contains custom objects</param>
        /// <returns>The intermediate database, or null if the xrefs could not be bound.</returns>
        public Database Convert(Database database)
        {
            // The outer try/finally makes RemoveOverrule run whether Convert returns the new
            // database, returns null after a failed bind, or throws, so overrules added during
            // erasure do not outlast the call.
            try
            {
                // Stored before the null check because most helpers below read _sourceDb instead
                // of taking the database as a parameter.
                _sourceDb = database;

                if (!Internal.DebugUtil.Verify(database != null))
                    throw new Runtime.Exception(Runtime.ErrorStatus.InvalidArg);

                Internal.DebugUtil.Assert(database == HostApplicationServices.WorkingDatabase);
                // The layout comes from LayoutManager.Current, which follows the working database,
                // which is why the passed database is asserted to be the working one.
                var lm = LayoutManager.Current;
                var currentLayout = lm.CurrentLayout;
                // This id picks the paper space record to process, and the intermediate database's
                // deep-clone handler later looks it up to find the matching layout in the copy.
                _sourceLayoutId = lm.GetLayoutId(currentLayout);
                Internal.DebugUtil.Assert(!_sourceLayoutId.IsNull);

                // Every change made through this transaction and the nested transactions the
                // helpers commit into it is rolled back by the final Abort; Wblock runs before
                // that rollback, so the copy keeps the edited state while the host drawing does
                // not.
                using (Transaction trans = _sourceDb.TransactionManager.StartTransaction())
                {
                    var layout = trans.GetObject(_sourceLayoutId, OpenMode.ForRead) as Layout;
                    if (!Internal.DebugUtil.Verify(layout != null))
                        throw new Runtime.Exception(Runtime.ErrorStatus.NoLayout);

                    // A model layout is converted through the editor's active viewport only; a
                    // paper layout also converts through each floating viewport.
                    if (layout.ModelType)
                        ConvertCustomObjectsFromModelspace(trans);
                    else
                        ConvertCustomObjectsFromPaperspace(trans);

                    try
                    {
                        // Subscribed only around the bind, because the handler has to read the id
                        // mapping while xref objects are being cloned into the host.
                        _sourceDb.BeginDeepCloneTranslation += _sourceDb_BeginDeepCloneTranslation;

                        // Outcomes other than the two checked below fall through and processing
                        // continues.
                        BindXrefStatus bindStatus = DatabaseUtilities.BindXrefs(_sourceDb);
                        if (bindStatus == BindXrefStatus.BindNotAllowed)
                        {
                            _errorStatus = ErrorStatus.FailedCantBindXrefs;
                            // Aborting discards the geometry already drawn; the caller gets null
                            // and can read ConverterErrorStatus for the reason.
                            trans.Abort();
                            return null;
                        }
                        if (bindStatus == BindXrefStatus.BindVetoed)
                        {
                            _errorStatus = ErrorStatus.FailedXrefBindVetoed;
                            trans.Abort();
                            return null;
                        }
                    }
                    finally
                    {
                        _sourceDb.BeginDeepCloneTranslation -= _sourceDb_BeginDeepCloneTranslation;
                    }

                    // Depends on the id maps filled by the bind handler, so it must follow the
                    // bind.
                    PostBindXrefs(); // Post process after bind XRef;

                    // Erasure comes after the bind so that ids translated from xref databases into
                    // host ids are part of the removal list.
                    RemoveCustomObjectsAndDanglingBlockReferences(trans);

                    try
                    {
                        PreWblockProcess(_sourceDb);
                        // Subscribed just before Wblock so the database that Wblock constructs
                        // gets its deep-clone handler attached before any ids are mapped into it.
                        Database.DatabaseConstructed += Database_DatabaseConstructed;
                        Internal.Utils.DeleteDimConstraints(_sourceDb, true);
                        _intermediateDb = _sourceDb.Wblock();
                        Internal.DebugUtil.Assert(_intermediateDb != null);
                        // Copies summary information and erases custom objects that still reached
                        // the new database.
                        PostWblockProcess(_sourceDb, _intermediateDb);
                    }
                    finally
                    {
                        // Both handlers are detached here; the one on the new database only exists
                        // if Wblock produced one.
                        Database.DatabaseConstructed -= Database_DatabaseConstructed;
                        if (_intermediateDb != null)
                            _intermediateDb.BeginDeepCloneTranslation -= intermediateDb_BeginDeepCloneTranslation;
                    }

                    // Rolls back every edit to the host drawing; the returned database keeps the
                    // converted content.
                    trans.Abort();
                }
            }
            finally
            {
                RemoveOverrule();
            }

            return _intermediateDb;
        }

        /// <summary>
        /// Restores the global Overruling flag only when it was captured, which happens only if the
        /// overrule fallback in the erase step ran, then detaches the shared overrule from each
        /// class it was added to.
        /// </summary>
        private void RemoveOverrule()
        {
            if (_originalOverruleState.HasValue)
                Runtime.Overrule.Overruling = _originalOverruleState.Value;

            foreach (Runtime.RXClass cls in _rxClassCollection)
            {
                Runtime.Overrule.RemoveOverrule(cls, _overrule);
            }

            if (_rxClassCollection.Count > 0)
                _rxClassCollection.Clear();
        }

        /// <summary>
        /// Collects model space, and only if its top-level record holds custom objects or
        /// references to blocks containing them, draws them once for the editor's active viewport
        /// and queues the originals for removal.
        /// </summary>
        private void ConvertCustomObjectsFromModelspace(Transaction trans)
        {
            CollectCustomObjectsInModelSpace(_sourceDb, _msBtrDataDictionary);

            BlockTableRecordData msBtrData = GetTopBlockTableRecordDataInModelSpace();
            if (msBtrData.CustomObjects.Count > 0 || msBtrData.BlockReferencesWithCustomObject.Count > 0)
            {
                Document doc = Application.DocumentManager.MdiActiveDocument;
                Editor ed = doc.Editor;
                ConvertObjectsInOneViewport(ed.ActiveViewportId, _msBtrDataDictionary, true);
                CollectCustomObjectsToBeRemovedInModelSpace(_msBtrDataDictionary);
            }
        }

        /// <summary>
        /// Handles a paper layout: collects model space and the layout's paper space, draws custom
        /// content once per floating viewport, queues originals for removal, and freezes each
        /// viewport's layer in all other viewports.
        /// </summary>
        private void ConvertCustomObjectsFromPaperspace(Transaction trans)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            // If we are in floating viewport, we need to switch to mspace before translation.
            // Because if any objects on other layers which frozen in VP, switch from vp may
            // change visiblity of these layers. Those layers will remain after exported layout.
            try
            {
                ed.SwitchToModelSpace();
            }
            catch (Runtime.Exception ex)
            {
                // Only this status is ignored; any other failure to switch is rethrown and ends
                // the conversion.
                if (ex.ErrorStatus != Runtime.ErrorStatus.NoSwitchToPSpace) throw ex;
            }
            CollectCustomObjectsInModelSpace(_sourceDb, _msBtrDataDictionary);

            // The collection is disposed when this block ends, after the freezing loop below has
            // used it.
            using (ObjectIdCollection vpIds = CollectViewports(_sourceLayoutId))
            {
                CollectCustomObjectsInPaperSpace(_sourceLayoutId, _psBtrDataDictionary);

                BlockTableRecordData msBtrData = GetTopBlockTableRecordDataInModelSpace();
                BlockTableRecordData psBtrData = GetTopBlockTableRecordDataInPaperSpace(_sourceLayoutId, _psBtrDataDictionary);
                if (msBtrData.CustomObjects.Count > 0 || msBtrData.BlockReferencesWithCustomObject.Count > 0
                    || psBtrData.CustomObjects.Count > 0 || psBtrData.BlockReferencesWithCustomObject.Count > 0)
                {
                    // Index i % Count visits entries 1 through Count-1 and then entry 0, so the
                    // first collected viewport is converted last and is the only one drawn from
                    // paper space data; with three viewports, entries 1 and 2 get model space
                    // content and entry 0 gets paper space content.
                    for (int i = 1; i <= vpIds.Count; i++)
                    {
                        ObjectId vpId = vpIds[i % vpIds.Count];
                        if (i == vpIds.Count)
                            ConvertObjectsInOneViewport(vpId, _psBtrDataDictionary, false);
                        else
                            ConvertObjectsInOneViewport(vpId, _msBtrDataDictionary, true);
                    }
                }

                // Paper space ids all go to the host list; model space ids are split between the
                // host and xref lists by database.
                CollectCustomObjectsToBeRemovedInPaperSpace(_psBtrDataDictionary);
                CollectCustomObjectsToBeRemovedInModelSpace(_msBtrDataDictionary);

                // Each viewport freezes the layers created for every other viewport, so each shows
                // only the copy drawn for its own view; with viewports A, B and C having layers
                // LA, LB and LC, A freezes LB and LC. Viewports that drew nothing have no layer
                // entry and add nothing.
                for (int i = 0; i < vpIds.Count; i++)
                {
                    ObjectId vpId = vpIds[i];
                    // Opened for write even on a locked layer, since freezing layers changes the
                    // viewport.
                    Viewport vp = trans.GetObject(vpId, OpenMode.ForWrite, false, true) as Autodesk.AutoCAD.DatabaseServices.Viewport;
                    ObjectIdCollection lyerIdForPolysToFreez = new ObjectIdCollection();
                    for (int j = 0; j < vpIds.Count; j++)
                    {
                        if (j != i)
                        {
                            if (_layerInViewportDictionary.ContainsKey(vpIds[j]))
                                lyerIdForPolysToFreez.Add(_layerInViewportDictionary[vpIds[j]]);
                        }
                    }
                    if (lyerIdForPolysToFreez.Count > 0)
                        vp.FreezeLayersInViewport(lyerIdForPolysToFreez.GetEnumerator());
                    lyerIdForPolysToFreez.Clear();
                }
            }
        }

        /// <summary>
        /// Returns the non-erased entities of the layout's block table record whose class derives
        /// from Viewport, in the record's iteration order; the caller owns the returned collection.
        /// </summary>
        private ObjectIdCollection CollectViewports(ObjectId layoutId)
        {
            ObjectIdCollection vpIds = new ObjectIdCollection();
            using (Transaction trans = layoutId.Database.TransactionManager.StartTransaction())
            {
                Layout layout = trans.GetObject(layoutId, OpenMode.ForRead, false) as Autodesk.AutoCAD.DatabaseServices.Layout;
                BlockTableRecord ps = trans.GetObject(layout.BlockTableRecordId, OpenMode.ForRead) as Autodesk.AutoCAD.DatabaseServices.BlockTableRecord;
                Runtime.RXClass rxViewportClass = Runtime.RXObject.GetClass(typeof(Autodesk.AutoCAD.DatabaseServices.Viewport));

                // Only the id's class is checked, so no viewport object is opened here.
                foreach (ObjectId id in ps)
                {
                    if (id.IsErased || id.IsEffectivelyErased)
                        continue;

                    Runtime.RXClass objClass = id.ObjectClass;
                    if (objClass.IsDerivedFrom(rxViewportClass))
                        vpIds.Add(id);
                }

                trans.Commit();
            }

            return vpIds;
        }

        /// <summary>
        /// Fills the dictionary with the classification of model space and of every block
        /// definition reached through true block references from it.
        /// </summary>
        private void CollectCustomObjectsInModelSpace(Database database, Dictionary<ObjectId, BlockTableRecordData> btrDataDictionary)
        {
            using (Transaction trans = database.TransactionManager.StartTransaction())
            {
                Autodesk.AutoCAD.DatabaseServices.BlockTableRecord ms = trans.GetObject(Autodesk.AutoCAD.DatabaseServices.SymbolUtilityServices.GetBlockModelSpaceId(database), OpenMode.ForRead, false) as Autodesk.AutoCAD.DatabaseServices.BlockTableRecord;
                CollectCustomObjectsInBlockTableRecord(ms, btrDataDictionary);
                trans.Commit();
            }
        }

        /// <summary>
        /// Same as the model space collector, starting from the block table record that the layout
        /// owns.
        /// </summary>
        private void CollectCustomObjectsInPaperSpace(ObjectId layoutId, Dictionary<ObjectId, BlockTableRecordData> btrDataDictionary)
        {
            using (Transaction trans = layoutId.Database.TransactionManager.StartTransaction())
            {
                Layout layout = trans.GetObject(layoutId, OpenMode.ForRead, false) as Layout;
                BlockTableRecord ps = trans.GetObject(layout.BlockTableRecordId, OpenMode.ForRead) as BlockTableRecord;
                CollectCustomObjectsInBlockTableRecord(ps, btrDataDictionary);
                trans.Commit();
            }
        }

        /// <summary>
        /// Wraps the recursive walk in its own transaction on the source database so the nested
        /// definitions are opened through one transaction.
        /// </summary>
        private void CollectCustomObjectsInBlockTableRecord(BlockTableRecord btr, Dictionary<ObjectId, BlockTableRecordData> btrDataDictionary)
        {
            using (Transaction trans = _sourceDb.TransactionManager.StartTransaction())
            {
                CollectCustomObjectsInBlockTableRecord(btr, btrDataDictionary, trans);
                trans.Commit();
            }
        }

        /// <summary>
        /// Classifies each live entity of btr: skipped, explodable and non-entity ids are ignored;
        /// tables count as native; true block references recurse into their definition and are
        /// filed by whether that definition has custom objects; other block-reference types count
        /// as custom; remaining entities are native when clonable, custom when only drawable, and
        /// otherwise left out of every list.
        /// </summary>
        private void CollectCustomObjectsInBlockTableRecord(BlockTableRecord btr, Dictionary<ObjectId, BlockTableRecordData> btrDataDictionary, Transaction trans)
        {
            // The entry is added before the contents are walked, so the key doubles as a visited
            // mark and a definition reached again, including through itself, is not walked twice.
            if (!btrDataDictionary.ContainsKey(btr.Id))
                btrDataDictionary.Add(btr.Id, new BlockTableRecordData(btr.Id));

            foreach (ObjectId id in btr)
            {
                if (id.IsErased || id.IsEffectivelyErased)
                    continue;

                Entity ent = trans.GetObject(id, OpenMode.ForRead) as Entity;
                if (ent == null || CloneClassifier.IsSkipable(ent) || CloneClassifier.IsExplodable(ent))
                    continue;

                if (ent is BlockReference)
                {
                    BlockReference br = ent as BlockReference;

                    // Table derives from BlockReference, so it is tested first to keep tables as
                    // native objects rather than treating them as block references.
                    if (ent is Table)
                    {
                        btrDataDictionary[btr.Id].NativeObjects.Add(ent.Id);
                        continue;
                    }

                    if (DatabaseUtilities.IsTrueBlockReference(ent))
                    {
                        BlockTableRecord subBtr = trans.GetObject(br.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;
                        if (!btrDataDictionary.ContainsKey(subBtr.Id))
                        {
                            // Recursion happens only for definitions not yet in the dictionary; a
                            // definition already seen reuses its existing entry.
                            CollectCustomObjectsInBlockTableRecord(subBtr, btrDataDictionary, trans);
                        }
                        // A reference is queued for redrawing only when its definition's data
                        // reports custom objects; otherwise it is kept as a native object.
                        if (btrDataDictionary[subBtr.Id].HasCustomObjects)
                            btrDataDictionary[btr.Id].BlockReferencesWithCustomObject.Add(ent.Id);
                        else
                            btrDataDictionary[btr.Id].NativeObjects.Add(ent.Id);
                    }
                    else
                    {
                        btrDataDictionary[btr.Id].CustomObjects.Add(ent.Id);
                    }
                }
                else if (CloneClassifier.IsClonable(ent, trans))
                {
                    btrDataDictionary[btr.Id].NativeObjects.Add(ent.Id);
                }
                else if (CloneClassifier.IsDrawable(ent))
                {
                    btrDataDictionary[btr.Id].CustomObjects.Add(ent.Id);
                }
            }
        }

        /// <summary>
        /// The id is either a paper space Viewport entity or, for a model layout, the active
        /// ViewportTableRecord; any other object type draws nothing but the transaction still
        /// commits.
        /// </summary>
        private void ConvertObjectsInOneViewport(ObjectId viewportId, Dictionary<ObjectId, BlockTableRecordData> btrDataDictionary, bool isModelspace)
        {
            using (Transaction trans = _sourceDb.TransactionManager.StartTransaction())
            {
                DBObject vpObj = trans.GetObject(viewportId, OpenMode.ForRead, false, true);
                // The cache supplies the window number used in generated names and the viewport id
                // used as the layer lookup key.
                ViewportDataCache sourceVpCache = new ViewportDataCache(vpObj.Id);
                if (vpObj is Autodesk.AutoCAD.DatabaseServices.Viewport)
                {
                    Autodesk.AutoCAD.DatabaseServices.Viewport vp = vpObj as Autodesk.AutoCAD.DatabaseServices.Viewport;
                    // Viewports that are switched off are skipped, so they get no layer and
                    // nothing is frozen for them.
                    if (vp.On)
                    {
                        // Makes this viewport current by its number before drawing, so the drawn
                        // geometry reflects this viewport's view.
                        Wrappers.AcInternalSvc.SetCurrentViewport(vp.Number);
                        DrawCustomObjectsInOneViewport(sourceVpCache, btrDataDictionary, isModelspace, trans);
                    }
                }
                else if (vpObj is ViewportTableRecord)
                {
                    DrawCustomObjectsInOneViewport(sourceVpCache, btrDataDictionary, isModelspace, trans);
                }
                trans.Commit();
            }
        }

        /// <summary>
        /// Works only from the top-level record (model space, or this layout's paper space) and
        /// returns before creating anything when it has no custom objects and no references to
        /// blocks containing them.
        /// </summary>
        private void DrawCustomObjectsInOneViewport(ViewportDataCache sourceVpCache, Dictionary<ObjectId, BlockTableRecordData> btrDataDictionary, bool isModelspace, Transaction trans)
        {
            BlockTableRecordData cObjBtrData = null;
            if (isModelspace)
                cObjBtrData = GetTopBlockTableRecordDataInModelSpace();
            else
                cObjBtrData = GetTopBlockTableRecordDataInPaperSpace(_sourceLayoutId, btrDataDictionary);
            if (cObjBtrData.CustomObjects.Count == 0 && cObjBtrData.BlockReferencesWithCustomObject.Count == 0)
                return;
            LayerTable lt = trans.GetObject(_sourceDb.LayerTableId, OpenMode.ForWrite) as LayerTable;
            LayerTableRecord newLtr = new LayerTableRecord();
            // For window number 2 the name starts with Viewport2ForCustomObjects_ and the helper
            // makes it unique within the layer table.
            newLtr.Name = DatabaseUtilities.CreateUniqueNameForSymbolTableRecord("Viewport" + sourceVpCache.WindowNumber.ToString() + "ForCustomObjects_", lt);
            newLtr.IsFrozen = false;
            newLtr.IsOff = false;
            ObjectId newLtrId = lt.Add(newLtr);
            trans.AddNewlyCreatedDBObject(newLtr, true);
            // Dictionary.Add throws if the same viewport were drawn twice; this entry drives the
            // freezing loop and the layer of every new reference created for this viewport.
            _layerInViewportDictionary.Add(sourceVpCache.SourceDbViewportId, newLtrId);
            BlockTableRecord cObjBtr = trans.GetObject(cObjBtrData.BlockTableRecordId, OpenMode.ForWrite, false) as BlockTableRecord;

            // Custom objects placed directly in the top-level record are drawn into one new block;
            // each reference to a block containing custom objects is then handled by recursion.
            DrawAndBlockCustomObjects(cObjBtrData.CustomObjects, cObjBtr, null, sourceVpCache, trans);
            foreach (ObjectId brId in cObjBtrData.BlockReferencesWithCustomObject)
            {
                DrawAndBlockCustomObjectsWithinBlockTableRecord(brId, btrDataDictionary, sourceVpCache);
            }
        }

        /// <summary>
        /// For a reference whose definition contains custom objects, builds a new definition
        /// holding the drawn custom geometry plus a reference to the original definition, and
        /// inserts a reference to it in the owner of the original reference.
        /// </summary>
        private void DrawAndBlockCustomObjectsWithinBlockTableRecord(ObjectId brId, Dictionary<ObjectId, BlockTableRecordData> btrDataDictionary, ViewportDataCache sourceVpCache)
        {
            try
            {
                // The pushed id stays on the stack for the whole call, including nested calls, and
                // the finally block pops it even when an early return is taken.
                Wrappers.RegenBlockRefIdStack.Push(brId.ConvertToRedirectedId());
                using (Transaction trans = _sourceDb.TransactionManager.StartTransaction())
                {
                    // Opened for write even on a locked layer, because its definition and owner
                    // are edited below.
                    BlockReference br = trans.GetObject(brId, OpenMode.ForWrite, false, true) as BlockReference;
                    if (!Internal.DebugUtil.Verify(br != null))
                        return;
                    BlockTableRecord btr = trans.GetObject(br.BlockTableRecord, OpenMode.ForWrite) as BlockTableRecord;
                    Internal.DebugUtil.Assert(btr != null);

                    // Relies on the collection step having recorded this definition; the model or
                    // paper space dictionary passed in must be the one that walked it.
                    BlockTableRecordData cObjBtrData = btrDataDictionary[btr.Id];
                    if (!Internal.DebugUtil.Verify(cObjBtrData != null))
                        return;
                    BlockTable bt = trans.GetObject(_sourceDb.BlockTableId, OpenMode.ForWrite) as BlockTable;
                    BlockTableRecord newBtr = new BlockTableRecord();
                    // Anonymous definitions use A as the base; a definition named DOOR drawn for
                    // window 3 gets a unique name starting DOOR_InVP3_.
                    newBtr.Name = DatabaseUtilities.CreateUniqueNameForSymbolTableRecord((btr.IsAnonymous ? "A" : btr.Name) + "_InVP" + sourceVpCache.WindowNumber + "_", bt);
                    bt.Add(newBtr);
                    trans.AddNewlyCreatedDBObject(newBtr, true);

                    // The original reference is passed as owner, so the drawn block's reference
                    // takes that reference's properties, transform and clip.
                    DrawAndBlockCustomObjects(cObjBtrData.CustomObjects, newBtr, br, sourceVpCache, trans);

                    if (cObjBtrData.BlockReferencesWithCustomObject.Count > 0)
                    {
                        foreach (ObjectId subBrId in cObjBtrData.BlockReferencesWithCustomObject)
                        { // Recursion;
                            // Nested references are owned by the definition btr, so their new
                            // references are added inside btr rather than beside this reference.
                            DrawAndBlockCustomObjectsWithinBlockTableRecord(subBrId, btrDataDictionary, sourceVpCache);
                        }
                    }

                    // The new block is inserted at the origin in the same owner as the original
                    // reference, on the viewport's layer, so only this viewport shows this copy.
                    // The original stays in place until the removal step.
                    BlockReference newBr = new BlockReference(new Geometry.Point3d(), newBtr.Id);
                    BlockTableRecord ownerBtr = trans.GetObject(br.BlockId, OpenMode.ForWrite) as BlockTableRecord;
                    ownerBtr.AppendEntity(newBr);
                    trans.AddNewlyCreatedDBObject(newBr, true);
                    if (_layerInViewportDictionary.ContainsKey(sourceVpCache.SourceDbViewportId))
                        newBr.LayerId = _layerInViewportDictionary[sourceVpCache.SourceDbViewportId];

                    // The copy inside the new block reproduces the original reference, including
                    // its transform and clip, so the native content of the definition still
                    // appears with the drawn geometry.
                    BlockReference newblockRefInBlockTableRecord = new BlockReference(new Geometry.Point3d(), btr.Id);
                    newBtr.AppendEntity(newblockRefInBlockTableRecord);
                    MatchBlockReferenceProperties(newblockRefInBlockTableRecord, br);
                    trans.AddNewlyCreatedDBObject(newblockRefInBlockTableRecord, true);
                    // A dependent definition lives in an xref, so this reference is recorded and
                    // later repointed to the definition the bind creates in the host.
                    if (btr.IsDependent)
                        _brToBtrIds.Add(new BlockReferenceToBlockTableRecordMap(newblockRefInBlockTableRecord.Id, btr.Id));

                    trans.Commit();
                }
            }
            finally
            {
                Wrappers.RegenBlockRefIdStack.Pop();
            }
        }

        /// <summary>
        /// Does nothing for an empty list; otherwise draws all listed objects into one new block
        /// and inserts a reference to it at the origin of ownerBtr.
        /// </summary>
        private void DrawAndBlockCustomObjects(
            ObjectIdCollection customObjects,
            BlockTableRecord ownerBtr,
            BlockReference ownerBr,
            ViewportDataCache sourceVpCache,
            Transaction trans)
        {
            if (customObjects.Count == 0)
                return;

            BlockTable bt = trans.GetObject(_sourceDb.BlockTableId, OpenMode.ForWrite) as BlockTable;
            BlockTableRecord newBtr = new BlockTableRecord();
            // For window number 1 the name starts with CustomObjectsInViewport1_ and is made
            // unique within the block table.
            newBtr.Name = DatabaseUtilities.CreateUniqueNameForSymbolTableRecord("CustomObjectsInViewport" + sourceVpCache.WindowNumber + "_", bt);
            bt.Add(newBtr);
            trans.AddNewlyCreatedDBObject(newBtr, true);

            DrawCustomObjects(customObjects, sourceVpCache, newBtr, trans);

            BlockReference newBr = new BlockReference(new Geometry.Point3d(), newBtr.Id);
            ownerBtr.AppendEntity(newBr);
            trans.AddNewlyCreatedDBObject(newBr, true);
            // Only nested calls pass an owner reference; at the top level the new reference keeps
            // the identity placement at the origin.
            if (ownerBr != null)
                MatchBlockReferenceProperties(newBr, ownerBr);
            // Set after property matching so the viewport's layer replaces any layer copied from
            // the owner reference.
            if (_layerInViewportDictionary.ContainsKey(sourceVpCache.SourceDbViewportId))
                newBr.LayerId = _layerInViewportDictionary[sourceVpCache.SourceDbViewportId];
        }

        /// <summary>
        /// Runs one collector per entity, each writing into owner; the shared linetype map passed
        /// in is the one ResetLineTypeId reads later, and no other code in this class adds to it.
        /// </summary>
        private void DrawCustomObjects(ObjectIdCollection ids, ViewportDataCache sourceVpCache, BlockTableRecord owner, Transaction trans)
        {
            foreach (ObjectId id in ids)
            {
                Entity ent = trans.GetObject(id, OpenMode.ForRead) as Entity;
                DrawnGeometryCollector proxyGeoCap = new DrawnGeometryCollector(ent, sourceVpCache, _sourceDb, owner, _entIdToLinetypeIdMap);
                proxyGeoCap.GenerateAndAppend();
            }
        }

        /// <summary>
        /// The transform-related properties are copied explicitly after the general match, with
        /// BlockTransform assigned last so the source's full transform is what remains.
        /// </summary>
        private void MatchBlockReferenceProperties(BlockReference destBr, BlockReference srcBr)
        {
            MatchProperties.Match(destBr, srcBr);
            destBr.ScaleFactors = srcBr.ScaleFactors;
            destBr.Normal = srcBr.Normal;
            destBr.BlockTransform = srcBr.BlockTransform;
            destBr.BlockUnit = srcBr.BlockUnit;
            TryMatchXClipDataForBlockReference(destBr, srcBr);
        }

        /// <summary>
        /// Follows the extension dictionary, its ACAD_FILTER entry and that entry's SPATIAL spatial
        /// filter; if any link is missing it returns without changes, and references in different
        /// databases are not matched.
        /// </summary>
        private void TryMatchXClipDataForBlockReference(BlockReference targetEnt, BlockReference origEnt)
        {
            ObjectId clipId = origEnt.ExtensionDictionary;
            if (clipId.IsNull)
                return;

            if (!Internal.DebugUtil.Verify(origEnt.Database == targetEnt.Database))
                return;

            using (Transaction trans = origEnt.Database.TransactionManager.StartTransaction())
            {
                DBDictionary origExtDict = trans.GetObject(origEnt.ExtensionDictionary, OpenMode.ForRead) as DBDictionary;
                if (origExtDict == null)
                    return;

                if (!origExtDict.Contains("ACAD_FILTER"))
                    return;

                DBDictionary origFilterDict = trans.GetObject(origExtDict.GetAt("ACAD_FILTER"), OpenMode.ForRead) as DBDictionary;
                if (origFilterDict == null || !origFilterDict.Contains("SPATIAL"))
                    return;

                DatabaseServices.Filters.SpatialFilter origXclipFilter = trans.GetObject(origFilterDict.GetAt("SPATIAL"), OpenMode.ForRead) as DatabaseServices.Filters.SpatialFilter;
                if (origXclipFilter == null)
                    return;

                DatabaseServices.Filters.SpatialFilter targetXclipFilter = new DatabaseServices.Filters.SpatialFilter();
                // A new filter object receives a copy of the original's data so the target owns
                // its own clip rather than sharing the source object.
                targetXclipFilter.CopyFrom(origXclipFilter);

                if (targetEnt.ExtensionDictionary.IsNull)
                    targetEnt.CreateExtensionDictionary();

                DBDictionary targetExtDict = trans.GetObject(targetEnt.ExtensionDictionary, OpenMode.ForWrite) as DBDictionary;
                if (targetExtDict == null)
                    return;

                // An existing ACAD_FILTER dictionary on the target is reused; a new one is created
                // only when it is absent or not a dictionary.
                bool needAddNewFilterDict = true;
                DBDictionary targetFilterDict = null;
                if (targetExtDict.Contains("ACAD_FILTER"))
                {
                    targetFilterDict = trans.GetObject(targetExtDict.GetAt("ACAD_FILTER"), OpenMode.ForWrite) as DBDictionary;
                    if (targetFilterDict != null)
                        needAddNewFilterDict = false;
                }
                if (needAddNewFilterDict)
                {
                    targetFilterDict = new DBDictionary();
                    targetExtDict.SetAt("ACAD_FILTER", targetFilterDict);
                    trans.AddNewlyCreatedDBObject(targetFilterDict, true);
                }

                // SetAt replaces any SPATIAL entry the target already had.
                targetFilterDict.SetAt("SPATIAL", targetXclipFilter);
                trans.AddNewlyCreatedDBObject(targetXclipFilter, true);
                trans.Commit();
            }
        }

        /// <summary>
        /// Returns null when model space has not been collected.
        /// </summary>
        private BlockTableRecordData GetTopBlockTableRecordDataInModelSpace()
        {
            ObjectId msId = SymbolUtilityServices.GetBlockModelSpaceId(_sourceDb);
            if (!_msBtrDataDictionary.ContainsKey(msId))
                return null;
            return _msBtrDataDictionary[msId];
        }

        /// <summary>
        /// Returns null when the layout's paper space record has not been collected into the given
        /// dictionary.
        /// </summary>
        private BlockTableRecordData GetTopBlockTableRecordDataInPaperSpace(ObjectId layoutId, Dictionary<ObjectId, BlockTableRecordData> btrDataDictionary)
        {
            BlockTableRecordData psBtrData = null;
            using (Transaction trans = layoutId.Database.TransactionManager.StartTransaction())
            {
                Layout layout = trans.GetObject(layoutId, OpenMode.ForRead, false) as Layout;
                if (btrDataDictionary.ContainsKey(layout.BlockTableRecordId))
                    psBtrData = btrDataDictionary[layout.BlockTableRecordId];
                trans.Commit();
            }
            return psBtrData;
        }

        /// <summary>
        /// Erases every queued host id; ids that throw on the first attempt have their classes
        /// registered with the shared overrule, global overruling is turned on, and they are erased
        /// again. The second pass has no catch, so a second failure leaves Convert, after which
        /// RemoveOverrule still runs.
        /// </summary>
        private void RemoveCustomObjectsAndDanglingBlockReferences(Transaction trans)
        {
            if (_toBeRemovedIdsInHost.Count == 0)
                return;

            ObjectIdCollection couldNotEraseEnt = new ObjectIdCollection();
            foreach (ObjectId id in _toBeRemovedIdsInHost)
            {
                try
                {
                    // Opened even on a locked layer; ids that are not entities are passed over.
                    Entity ent = trans.GetObject(id, OpenMode.ForWrite, false, true) as Entity;
                    if (ent != null)
                        ent.Erase();
                }
                catch (Runtime.Exception)
                {
                    couldNotEraseEnt.Add(id);
                }
            }
            if (couldNotEraseEnt.Count > 0)
            {
                foreach (ObjectId id in couldNotEraseEnt)
                {
                    Runtime.RXClass cls = id.ObjectClass;
                    if (cls != null && !_rxClassCollection.Contains(cls))
                        _rxClassCollection.Add(cls);
                }

                foreach (Runtime.RXClass cls in _rxClassCollection)
                {
                    Runtime.Overrule.AddOverrule(cls, _overrule, false);
                }
                // Captured before overruling is forced on so RemoveOverrule can restore the
                // earlier value.
                _originalOverruleState = Runtime.Overrule.Overruling;
                if (!Runtime.Overrule.Overruling)
                    Runtime.Overrule.Overruling = true;

                foreach (ObjectId id in couldNotEraseEnt)
                {
                    Entity ent = trans.GetObject(id, OpenMode.ForWrite, false, true) as Entity;
                    if (ent != null)
                        ent.Erase();
                }
            }
        }

        /// <summary>
        /// Queues every custom object and every reference to a block containing custom objects from
        /// all collected paper space records for erasure in the host.
        /// </summary>
        private void CollectCustomObjectsToBeRemovedInPaperSpace(Dictionary<ObjectId, BlockTableRecordData> psBtrDataDictionary)
        {
            foreach (BlockTableRecordData btrData in psBtrDataDictionary.Values)
            {
                foreach (ObjectId id in btrData.CustomObjects)
                {
                    _toBeRemovedIdsInHost.Add(id);
                }
            }
            foreach (BlockTableRecordData btrData in psBtrDataDictionary.Values)
            {
                foreach (ObjectId id in btrData.BlockReferencesWithCustomObject)
                {
                    _toBeRemovedIdsInHost.Add(id);
                }
            }
        }

        /// <summary>
        /// Splits queued model space ids by database: ids from the host are erased directly, while
        /// ids from xref databases only get host ids when the bind clones them, which the source
        /// deep-clone handler records.
        /// </summary>
        private void CollectCustomObjectsToBeRemovedInModelSpace(Dictionary<ObjectId, BlockTableRecordData> msBtrDataDictionary)
        {
            foreach (BlockTableRecordData btrData in msBtrDataDictionary.Values)
            {
                foreach (ObjectId id in btrData.CustomObjects)
                {
                    if (id.Database == _sourceDb)
                        _toBeRemovedIdsInHost.Add(id);
                    else
                        _toBeRemovedIdsInXref.Add(id);
                }
            }

            foreach (BlockTableRecordData btrData in msBtrDataDictionary.Values)
            {
                foreach (ObjectId id in btrData.BlockReferencesWithCustomObject)
                {
                    if (id.Database == _sourceDb)
                        _toBeRemovedIdsInHost.Add(id);
                    else
                        _toBeRemovedIdsInXref.Add(id);
                }
            }
        }

        private void PreWblockProcess(Database sourceDb)
        {
            // WCS may get changed after mspace may switch to dcs which create a new UCS from dcs;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            if (ed.CurrentUserCoordinateSystem != Geometry.Matrix3d.Identity)
                ed.CurrentUserCoordinateSystem = Geometry.Matrix3d.Identity;
        }

        /// <summary>
        /// An InvalidLocaleId failure while copying summary information is ignored; any other
        /// failure is rethrown before purging.
        /// </summary>
        private void PostWblockProcess(Database sourceDb, Database destDb)
        {
            try
            {
                destDb.SummaryInfo = sourceDb.SummaryInfo;
            }
            catch (Runtime.Exception ex)
            {
                if (ex.ErrorStatus != Runtime.ErrorStatus.InvalidLocaleId)
                    throw ex;
            }

            PurgeDb(destDb);
        }

        /// <summary>
        /// Both steps use maps filled during the bind, so they can only run after it.
        /// </summary>
        private void PostBindXrefs()
        {
            ResetBtrIdForBlockReference();
            ResetLineTypeId();
        }

        /// <summary>
        /// Points each recorded reference inside a new block at the host definition that its xref
        /// definition was bound to.
        /// </summary>
        private void ResetBtrIdForBlockReference()
        {
            using (Transaction trans = _sourceDb.TransactionManager.StartTransaction())
            {
                foreach (BlockReferenceToBlockTableRecordMap map in _brToBtrIds)
                {
                    BlockReference br = trans.GetObject(map.BlockReferenceId, OpenMode.ForWrite, false, true) as BlockReference;
                    br.BlockTableRecord = map.NewBlockTableRecordId;
                }
                trans.Commit();
            }
        }

        /// <summary>
        /// Gives each entity recorded by the collectors the host linetype that its original
        /// linetype was cloned to during the bind.
        /// </summary>
        private void ResetLineTypeId()
        {
            using (Transaction trans = _sourceDb.TransactionManager.StartTransaction())
            {
                foreach (ObjectId entId in _entIdToLinetypeIdMap.Keys)
                {
                    Entity ent = trans.GetObject(entId, OpenMode.ForWrite, false, true) as Entity;
                    ObjectId origLinetypeId = _entIdToLinetypeIdMap[entId];
                    ent.LinetypeId = _linetypeIdMap[origLinetypeId];
                }
                trans.Commit();
            }
        }

        /// <summary>
        /// Erases the custom objects that the Wblock handler recorded in the new database; a
        /// failure on one id is reported through the assertion and skipped so the rest are still
        /// erased.
        /// </summary>
        private void PurgeDb(Database database)
        {
            using (Transaction trans = database.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in _customObjectsLeftInIntermediateDb)
                {
                    try
                    {
                        if (id.IsErased || id.IsEffectivelyErased)
                            continue;
                        DBObject dbObj = trans.GetObject(id, OpenMode.ForWrite, false, true);
                        dbObj.Erase();
                    }
                    catch (Exception ex)
                    {
                        Internal.DebugUtil.Assert(false, ex.Message);
                    }
                }

                Wrappers.DatabaseHelper.ClearCustomObjectsDbInstanceCount(database);
                trans.Commit();
            }
        }

        /// <summary>
        /// Runs during the bind's clone and translates three kinds of ids: queued xref removals
        /// into host ids appended to the host list, distinct source linetypes into their host
        /// copies, and each recorded xref definition into its bound host definition.
        /// </summary>
        private void _sourceDb_BeginDeepCloneTranslation(object sender, IdMappingEventArgs e)
        {
            IdMapping idMap = e.IdMapping;
            Internal.DebugUtil.Assert(idMap != null);
            foreach (ObjectId id in _toBeRemovedIdsInXref)
            {
                // Ids the clone did not map are skipped and stay out of the host removal list.
                if (idMap.Contains(id))
                {
                    IdPair idPair = idMap.Lookup(id);
                    _toBeRemovedIdsInHost.Add(idPair.Value);
                }
            }

            {
                // Duplicates are removed first because many entities can share one linetype and
                // Dictionary.Add would throw on a repeated key.
                ObjectIdCollection sourceLinetypeIds = new ObjectIdCollection();
                foreach (ObjectId id in _entIdToLinetypeIdMap.Values)
                {
                    if (!sourceLinetypeIds.Contains(id))
                        sourceLinetypeIds.Add(id);
                }

                foreach (ObjectId sourceOneLinetypeId in sourceLinetypeIds)
                {
                    if (idMap.Contains(sourceOneLinetypeId))
                    {
                        IdPair idPair = idMap.Lookup(sourceOneLinetypeId);
                        _linetypeIdMap.Add(sourceOneLinetypeId, idPair.Value);
                    }
                }
            }

            foreach (BlockReferenceToBlockTableRecordMap map in _brToBtrIds)
            {
                // Uses Lookup without a Contains check, so each recorded definition is expected to
                // appear in this mapping.
                IdPair idPair = idMap.Lookup(map.OldBlockTableRecordId);
                map.NewBlockTableRecordId = idPair.Value;
            }
        }

        /// <summary>
        /// Attaches the clone handler to each database constructed while subscribed, which during
        /// Convert is the database that Wblock creates.
        /// </summary>
        private void Database_DatabaseConstructed(object sender, EventArgs e)
        {
            Database newDb = sender as Database;
            Internal.DebugUtil.Assert(newDb != null && newDb != _sourceDb);
            newDb.BeginDeepCloneTranslation += intermediateDb_BeginDeepCloneTranslation;
        }

        /// <summary>
        /// Records the new-database ids of source objects that are custom and not erased, so
        /// PurgeDb can erase them, and records the copied layout's id for IntermediateLayoutId.
        /// </summary>
        private void intermediateDb_BeginDeepCloneTranslation(object sender, IdMappingEventArgs e)
        {
            Internal.DebugUtil.Assert(e.IdMapping != null);
            foreach (IdPair idPair in e.IdMapping)
            {
                ObjectId id = idPair.Key;
                if (Wrappers.DatabaseHelper.IsCustomObject(id)
                    && !id.IsErased && !id.IsEffectivelyErased)
                {
                    _customObjectsLeftInIntermediateDb.Add(idPair.Value);
                }
            }

            try
            {
                IdPair idPair = e.IdMapping.Lookup(_sourceLayoutId);
                _intermediateLayoutId = idPair.Value;
            }
            catch (Exception ex)
            {
                Internal.DebugUtil.Assert(false, ex.Message);
            }
        }

        /// <summary>
        /// Set only when the xref bind is refused or vetoed; otherwise it keeps its default value.
        /// </summary>
        public ErrorStatus ConverterErrorStatus { get { return _errorStatus; } }
        internal ObjectId IntermediateLayoutId { get { return _intermediateLayoutId; } }

        #region Private Member Vaiables
        /// <summary>
        /// Static, so one overrule instance is shared by every converter; it is attached per class
        /// in the erase step and detached in RemoveOverrule.
        /// </summary>
        private static ExportLayoutOverrule _overrule = new ExportLayoutOverrule();
        private Database _sourceDb = null, _intermediateDb = null;
        private ObjectId _sourceLayoutId = ObjectId.Null, _intermediateLayoutId = ObjectId.Null;
        /// <summary>
        /// Keyed by block table record id; it can also hold definitions from xref databases reached
        /// through nested references.
        /// </summary>
        private Dictionary<ObjectId, BlockTableRecordData> _msBtrDataDictionary = new Dictionary<ObjectId, BlockTableRecordData>();
        private Dictionary<ObjectId, BlockTableRecordData> _psBtrDataDictionary = new Dictionary<ObjectId, BlockTableRecordData>();
        private ErrorStatus _errorStatus;
        /// <summary>
        /// Maps each drawn viewport's id to the layer created for it; viewports that drew nothing
        /// have no entry.
        /// </summary>
        private Dictionary<ObjectId, ObjectId> _layerInViewportDictionary = new Dictionary<ObjectId, ObjectId>();
        /// <summary>
        /// Host ids to erase before Wblock, including ids translated from xrefs during the bind.
        /// </summary>
        private ObjectIdCollection _toBeRemovedIdsInHost = new ObjectIdCollection();
        /// <summary>
        /// Xref ids that only become erasable after the bind maps them to host ids.
        /// </summary>
        private ObjectIdCollection _toBeRemovedIdsInXref = new ObjectIdCollection();
        /// <summary>
        /// Maps a drawn entity to the source linetype it must use; handed to each collector.
        /// </summary>
        private Dictionary<ObjectId, ObjectId> _entIdToLinetypeIdMap = new Dictionary<ObjectId, ObjectId>();
        /// <summary>
        /// Maps a source linetype to its host copy, filled during the bind.
        /// </summary>
        private Dictionary<ObjectId, ObjectId> _linetypeIdMap = new Dictionary<ObjectId, ObjectId>();
        /// <summary>
        /// Ids in the new database, filled by its clone handler and erased by PurgeDb.
        /// </summary>
        private ObjectIdCollection _customObjectsLeftInIntermediateDb = new ObjectIdCollection();
        /// <summary>
        /// References to dependent definitions, each later given the bound definition's id.
        /// </summary>
        private List<BlockReferenceToBlockTableRecordMap> _brToBtrIds = new List<BlockReferenceToBlockTableRecordMap>();
        /// <summary>
        /// Null means overruling was never changed and RemoveOverrule leaves the flag alone.
        /// </summary>
        private bool? _originalOverruleState = null;
        /// <summary>
        /// Classes the shared overrule was attached to, so RemoveOverrule detaches exactly those.
        /// </summary>
        private System.Collections.ObjectModel.Collection<Autodesk.AutoCAD.Runtime.RXClass> _rxClassCollection = new System.Collections.ObjectModel.Collection<Autodesk.AutoCAD.Runtime.RXClass>();
        #endregion
    }
}
