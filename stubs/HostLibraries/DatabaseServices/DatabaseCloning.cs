// Stand-in for the host database's copying of objects: deep clone within a database, wblock clone
// into another database (the records, dictionary entries and blocks the copies refer to come along,
// merged by name), Wblock of a whole drawing; and the default contents of a new drawing.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public sealed partial class Database
    {
        /// <summary>
        /// deferXlation is ignored: the ids in the copies are always translated, and the clone
        /// ended, before this call returns. In AutoCAD, true leaves translation to a later call on
        /// the same mapping.
        /// </summary>
        public void DeepCloneObjects(ObjectIdCollection identifiers, ObjectId id, IdMapping mapping, bool deferXlation)
        {
            mapping.OriginalDatabase = this;
            mapping.DestinationDatabase = this;
            mapping.DeepCloneContext = DeepCloneType.Copy;
            OnBeginDeepClone(mapping);
            var cloned = new List<DBObject>();
            foreach (ObjectId src in identifiers)
                if (src.Target != null && !src.IsErased && !mapping.Contains(src))
                    CloneTree(src.Target, id, this, mapping, true, cloned);
            Translate(mapping, cloned, null);
            OnDeepCloneEnded(mapping);
        }

        /// <summary>
        /// deferTranslation is ignored: the ids in the copies are always translated, and the clone
        /// ended, before this call returns. In AutoCAD, true leaves translation to a later call on
        /// the same mapping.
        /// </summary>
        public void WblockCloneObjects(ObjectIdCollection identifiers, ObjectId id, IdMapping mapping, DuplicateRecordCloning cloning, bool deferTranslation)
        {
            Database dest = id.Database ?? throw new Runtime.Exception(ErrorStatus.NullObjectId);
            Database src = null;
            foreach (ObjectId s in identifiers) { src = s.Database; break; }
            mapping.OriginalDatabase = src ?? this;
            mapping.DestinationDatabase = dest;
            mapping.DeepCloneContext = DeepCloneType.WblockObjects;
            mapping.DuplicateRecordCloning = cloning;
            dest.OnBeginDeepClone(mapping);
            var cloned = new List<DBObject>();
            foreach (ObjectId s in identifiers)
            {
                if (s.Target == null || s.IsErased || mapping.Contains(s)) continue;
                if (s.Target is SymbolTableRecord || id.Target is DBDictionary) MergeInto(s.Target, dest, mapping, cloned, id);
                else CloneTree(s.Target, id, dest, mapping, true, cloned);
            }
            Translate(mapping, cloned, dest);
            dest.OnDeepCloneEnded(mapping);
        }

        /// <summary>A new database holding a copy of every object of this one, under the same handles.</summary>
        public Database Wblock()
        {
            var dest = new Database(false, true);
            var mapping = new IdMapping { OriginalDatabase = this, DestinationDatabase = dest, DeepCloneContext = DeepCloneType.Wblock };
            DrawingFiler.CopyDatabase(this, dest);
            foreach (DBObject o in AllObjects())
                if (!o.IsErased && dest.TryGetObjectId(o.Handle, out ObjectId copyId))
                    mapping.Add(new IdPair(o.ObjectId, copyId, true, o.OwnerId.Target is BlockTableRecord, true));
            dest.OnBeginDeepCloneTranslation(mapping);
            dest.OnDeepCloneEnded(mapping);
            return dest;
        }

        public Database Wblock(ObjectIdCollection outObjIds, Point3d basePoint)
        {
            var dest = new Database(true, true);
            dest.Insbase = basePoint;
            WblockCloneObjects(outObjIds, SymbolUtilityServices.GetBlockModelSpaceId(dest), new IdMapping(), DuplicateRecordCloning.Ignore, false);
            return dest;
        }

        /// <summary>Copies an object and everything it owns; the copy of the top object goes to the given owner.</summary>
        private static DBObject CloneTree(DBObject src, ObjectId ownerId, Database dest, IdMapping mapping, bool primary, List<DBObject> cloned)
        {
            DBObject copy = DrawingFiler.CopyOf(src);
            dest.AddObject(copy, primary ? ownerId : src.OwnerId);
            mapping.Add(new IdPair(src.ObjectId, copy.ObjectId, true, primary, !primary));
            cloned.Add(copy);
            if (primary)
            {
                if (ownerId.Target is BlockTableRecord btr && copy is Entity) btr.InsertEntity(btr.EntityIds.Count, copy.ObjectId);
                else if (ownerId.Target is DBDictionary d && src.OwnerId.Target is DBDictionary sd) d.SetAt(UniqueKey(d, sd.NameAt(src.ObjectId)), copy);
            }
            foreach (ObjectId child in src.OwnedIds())
                if (!child.IsErased && !mapping.Contains(child)) CloneTree(child.Target, ObjectId.Null, dest, mapping, false, cloned);
            return copy;
        }

        private static string UniqueKey(DBDictionary d, string key)
        {
            if (!d.Contains(key)) return key;
            for (int i = 1; ; i++) if (!d.Contains(key + "(" + i + ")")) return key + "(" + i + ")";
        }

        /// <summary>Rewrites the ids in the copies: cloned ones to their clones; in a clone to another
        /// database, referenced records and dictionary entries are merged in by name first.</summary>
        private void Translate(IdMapping mapping, List<DBObject> cloned, Database dest)
        {
            (dest ?? this).OnBeginDeepCloneTranslation(mapping);
            for (int i = 0; i < cloned.Count; i++)
            {
                DBObject copy = cloned[i];
                DrawingFiler.MapIds(copy, id =>
                {
                    if (id.IsNull) return id;
                    if (mapping.TryLookup(id, out ObjectId to)) return to;
                    if (dest == null || id.Database == dest || id.Target == null) return id;
                    DBObject target = MergeInto(id.Target, dest, mapping, cloned, ObjectId.Null);
                    return target?.ObjectId ?? ObjectId.Null;
                });
            }
        }

        /// <summary>The destination's counterpart of a record or dictionary entry of another database:
        /// the one of the same name (replaced or kept as the cloning rule says), else a copy.</summary>
        private static DBObject MergeInto(DBObject src, Database dest, IdMapping mapping, List<DBObject> cloned, ObjectId ownerId)
        {
            if (src.IsErased) return null;
            DBObject owner = src.OwnerId.Target;
            DBObject destOwner = ownerId.Target;
            string key = null;
            if (src is SymbolTableRecord rec && owner is SymbolTable)
            {
                destOwner = destOwner ?? dest.TableLike(owner);
                key = rec.Name;
            }
            else if (owner is DBDictionary dict)
            {
                destOwner = destOwner ?? dest.DictionaryLike(dict, src.Database);
                key = dict.NameAt(src.ObjectId);
            }
            if (destOwner == null || key == null) return null;
            ObjectId existing = destOwner is SymbolTable t ? (t.Has(key) ? t[key] : ObjectId.Null)
                : ((DBDictionary)destOwner).Contains(key) ? ((DBDictionary)destOwner).GetAt(key) : ObjectId.Null;
            if (!existing.IsNull && mapping.DuplicateRecordCloning != DuplicateRecordCloning.Replace || (!existing.IsNull && src is BlockTableRecord b && b.IsLayout))
            {
                mapping.Add(new IdPair(src.ObjectId, existing, false, false, true));
                return existing.Target;
            }
            if (!existing.IsNull)
            {
                DBObject target = existing.Target;
                target.Touch();
                DrawingFiler.CopyFields(src, target, null);
                target.OwnerId = destOwner.ObjectId;
                mapping.Add(new IdPair(src.ObjectId, existing, true, false, true));
                cloned.Add(target);
                return target;
            }
            DBObject copy = DrawingFiler.CopyOf(src);
            if (destOwner is SymbolTable table) table.Add((SymbolTableRecord)copy);
            else ((DBDictionary)destOwner).SetAt(key, copy);
            mapping.Add(new IdPair(src.ObjectId, copy.ObjectId, true, false, true));
            cloned.Add(copy);
            foreach (ObjectId child in src.OwnedIds())
                if (!child.IsErased && !mapping.Contains(child)) CloneTree(child.Target, ObjectId.Null, dest, mapping, false, cloned);
            return copy;
        }

        /// <summary>This database's table of the same kind as another database's table.</summary>
        private SymbolTable TableLike(DBObject table)
        {
            foreach (ObjectId id in new[] { BlockTableId, LayerTableId, LinetypeTableId, TextStyleTableId, DimStyleTableId, ViewTableId, UcsTableId, ViewportTableId, RegAppTableId })
                if (id.Target != null && id.Target.GetType() == table.GetType()) return (SymbolTable)id.Target;
            return null;
        }

        /// <summary>This database's dictionary at the same path from the named objects dictionary, made if missing.</summary>
        private DBDictionary DictionaryLike(DBDictionary dict, Database srcDb)
        {
            if (dict.ObjectId == srcDb.NamedObjectsDictionaryId) return NamedObjectsDictionaryId.Target as DBDictionary;
            if (!(dict.OwnerId.Target is DBDictionary parent)) return null;
            DBDictionary destParent = DictionaryLike(parent, srcDb);
            if (destParent == null) return null;
            string key = parent.NameAt(dict.ObjectId);
            if (destParent.Contains(key)) return destParent.GetAt(key).Target as DBDictionary;
            var made = new DBDictionary();
            destParent.SetAt(key, made);
            return made;
        }

        /// <summary>Recomputes EXTMIN/EXTMAX from model space and PEXTMIN/PEXTMAX from the current paper space.</summary>
        public void UpdateExt(bool doBestFit)
        {
            bool Box(ObjectId btrId, out Extents3d ext)
            {
                ext = new Extents3d();
                bool any = false;
                if (btrId.Target is BlockTableRecord btr)
                    foreach (ObjectId id in btr)
                        if (id.Target is Entity e && e.Visible && !(e is Viewport) && e.Bounds is Extents3d b) { ext.AddExtents(b); any = true; }
                return any;
            }
            // doBestFit is ignored here, so the extents always come from each entity's Bounds box.
            // In AutoCAD, true asks for a best-fit computation of the extents.
            if (Box(SymbolUtilityServices.GetBlockModelSpaceId(this), out Extents3d ms)) { Header.Extmin = ms.MinPoint; Header.Extmax = ms.MaxPoint; }
            else { Header.Extmin = new Point3d(1e20, 1e20, 1e20); Header.Extmax = new Point3d(-1e20, -1e20, -1e20); }
            ObjectId ps = Header.TileMode ? SymbolUtilityServices.GetBlockPaperSpaceId(this) : CurrentSpaceId;
            if (Box(ps, out Extents3d pe)) { Header.Pextmin = pe.MinPoint; Header.Pextmax = pe.MaxPoint; }
            else { Header.Pextmin = new Point3d(1e20, 1e20, 1e20); Header.Pextmax = new Point3d(-1e20, -1e20, -1e20); }
        }

        // --- a new drawing --------------------------------------------------------------------

        private T NewTable<T>() where T : SymbolTable, new() { var t = new T(); AddObject(t, ObjectId.Null); return t; }

        private DBDictionary NewDictionary(DBDictionary parent, string key)
        {
            var d = new DBDictionary();
            if (parent == null) AddObject(d, ObjectId.Null); else parent.SetAt(key, d);
            return d;
        }

        /// <summary>The tables, dictionaries, layouts and standard records of an empty drawing.</summary>
        private void BuildDefaultDrawing()
        {
            Header.BlockTableId = NewTable<BlockTable>().ObjectId;
            Header.LayerTableId = NewTable<LayerTable>().ObjectId;
            Header.TextStyleTableId = NewTable<TextStyleTable>().ObjectId;
            Header.LinetypeTableId = NewTable<LinetypeTable>().ObjectId;
            Header.ViewTableId = NewTable<ViewTable>().ObjectId;
            Header.UcsTableId = NewTable<UcsTable>().ObjectId;
            Header.ViewportTableId = NewTable<ViewportTable>().ObjectId;
            Header.RegAppTableId = NewTable<RegAppTable>().ObjectId;
            Header.DimStyleTableId = NewTable<DimStyleTable>().ObjectId;
            DBDictionary nod = NewDictionary(null, null);
            Header.NamedObjectsDictionaryId = nod.ObjectId;
            Header.GroupDictionaryId = NewDictionary(nod, "ACAD_GROUP").ObjectId;
            Header.LayoutDictionaryId = NewDictionary(nod, "ACAD_LAYOUT").ObjectId;
            Header.MaterialDictionaryId = NewDictionary(nod, "ACAD_MATERIAL").ObjectId;
            DBDictionary mlStyles = NewDictionary(nod, "ACAD_MLINESTYLE");
            Header.MLStyleDictionaryId = mlStyles.ObjectId;
            Header.PlotSettingsDictionaryId = NewDictionary(nod, "ACAD_PLOTSETTINGS").ObjectId;
            DBDictionary plotStyles = NewDictionary(nod, "ACAD_PLOTSTYLENAME");
            Header.PlotStyleNameDictionaryId = plotStyles.ObjectId;
            plotStyles.SetAt("Normal", new PlaceHolder());
            DBDictionary scales = NewDictionary(nod, "ACAD_SCALELIST");
            Header.ScaleListDictionaryId = scales.ObjectId;
            Header.VisualStyleDictionaryId = NewDictionary(nod, "ACAD_VISUALSTYLE").ObjectId;
            Header.ColorDictionaryId = NewDictionary(nod, "ACAD_COLOR").ObjectId;

            ((RegAppTable)RegAppTableId.Target).Add(new RegAppTableRecord { Name = "ACAD" });
            var ltt = (LinetypeTable)LinetypeTableId.Target;
            ltt.Add(new LinetypeTableRecord { Name = "ByBlock" });
            ltt.Add(new LinetypeTableRecord { Name = "ByLayer" });
            ObjectId continuous = ltt.Add(new LinetypeTableRecord { Name = "Continuous", AsciiDescription = "Solid line" });
            Header.Clayer = ((LayerTable)LayerTableId.Target).Add(new LayerTableRecord { Name = "0", LinetypeObjectId = continuous, PlotStyleNameId = plotStyles.GetAt("Normal") });
            Header.Textstyle = ((TextStyleTable)TextStyleTableId.Target).Add(new TextStyleTableRecord { Name = "Standard", FileName = "txt" });
            Header.Dimstyle = ((DimStyleTable)DimStyleTableId.Target).Add(new DimStyleTableRecord { Name = "Standard", Dimtxsty = Header.Textstyle });
            Header.Celtype = ltt["ByLayer"];
            ((ViewportTable)ViewportTableId.Target).Add(new ViewportTableRecord { Name = "*Active", CenterPoint = new Point2d(210, 148.5) });
            var standardStyle = new MlineStyle { Name = "Standard" };
            standardStyle.Elements.Add(new MlineStyleElement(0.5, Colors.Color.FromColorIndex(Colors.ColorMethod.ByLayer, 256), Header.Celtype), true);
            standardStyle.Elements.Add(new MlineStyleElement(-0.5, Colors.Color.FromColorIndex(Colors.ColorMethod.ByLayer, 256), Header.Celtype), false);
            Header.CmlStyle = mlStyles.SetAt("Standard", standardStyle);
            foreach (var s in new[] { ("1:1", 1.0, 1.0), ("1:2", 1.0, 2.0), ("1:5", 1.0, 5.0), ("1:10", 1.0, 10.0), ("1:20", 1.0, 20.0), ("1:50", 1.0, 50.0), ("1:100", 1.0, 100.0), ("2:1", 2.0, 1.0), ("5:1", 5.0, 1.0), ("10:1", 10.0, 1.0) })
                scales.SetAt("A" + scales.Count, new ScaleRecord { Name = s.Item1, PaperUnits = s.Item2, DrawingUnits = s.Item3 });
            Header.Cannoscale = scales.GetAt("A0");

            var layouts = (DBDictionary)LayoutDictionaryId.Target;
            var model = new Layout { LayoutName = "Model", TabOrder = 0 };
            model.ModelType = true;
            layouts.SetAt("Model", model);
            model.Initialize();
            var layout1 = new Layout { LayoutName = "Layout1", TabOrder = 1, TabSelected = true };
            layouts.SetAt("Layout1", layout1);
            layout1.Initialize();
        }

        /// <summary>Makes a layout's block table record: model space, the first paper space, or a numbered one.</summary>
        internal void NewLayoutBlock(Layout layout)
        {
            var bt = (BlockTable)BlockTableId.Target;
            string name = layout.ModelType ? BlockTableRecord.ModelSpace : BlockTableRecord.PaperSpace;
            for (int i = 0; bt.Has(name); i++) name = BlockTableRecord.PaperSpace + i;
            var btr = new BlockTableRecord { Name = name, LayoutId = layout.ObjectId };
            ObjectId id = bt.Add(btr);
            layout.Touch();
            layout.BlockTableRecordId = id;
        }
    }

    /// <summary>A dictionary entry that only holds a name (plot style names).</summary>
    [Wrapper("AcDbPlaceHolder"), DxfName("ACDBPLACEHOLDER")]
    public sealed class PlaceHolder : DBObject
    {
        public PlaceHolder() { }
    }
}
