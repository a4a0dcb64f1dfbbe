// Stand-in for the host database's plot settings, layouts (each with its paper-space block table
// record) and the layout manager of the working database.
using System;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum PlotPaperUnit { Inches = 0, Millimeters = 1, Pixels = 2 }
    public enum PlotRotation { Degrees000 = 0, Degrees090 = 1, Degrees180 = 2, Degrees270 = 3 }
    public enum PlotType { Display = 0, Extents = 1, Limits = 2, View = 3, Window = 4, Layout = 5 }
    /// <summary>
    /// Only two standard scale types are defined in this stub, while AutoCAD's StdScaleType names
    /// many more preset plot scales.
    /// </summary>
    public enum StdScaleType { ScaleToFit = 0, StdScale1To1 = 16 }
    public enum ShadePlotType { AsDisplayed = 0, Wireframe = 1, Hidden = 2, Rendered = 3, VisualStyle = 4, RenderPreset = 5 }
    public enum PlotStyleNameType { PlotStyleNameByLayer = 0, PlotStyleNameByBlock = 1, PlotStyleNameIsDictDefault = 2, PlotStyleNameById = 3 }

    /// <summary>A plot style reference: by layer, by block, the default or a named style.</summary>
    public struct PlotStyleDescriptor
    {
        public PlotStyleDescriptor(ObjectId id, PlotStyleNameType type) { PlotStyleNameId = id; Type = type; }
        public ObjectId PlotStyleNameId { get; }
        public PlotStyleNameType Type { get; }
    }

    [Wrapper("AcDbPlotSettings"), DxfName("PLOTSETTINGS")]
    public class PlotSettings : DBObject
    {
        public PlotSettings() { }
        public PlotSettings(bool modelType) { ModelType = modelType; }

        public string PlotSettingsName { get; set; } = "";
        public bool ModelType { get; internal set; }
        public string PlotConfigurationName { get; internal set; } = "None";
        public string CanonicalMediaName { get; internal set; } = "ISO_A3_(420.00_x_297.00_MM)";
        public string CurrentStyleSheet { get; internal set; } = "";
        public PlotPaperUnit PlotPaperUnits { get; internal set; } = PlotPaperUnit.Millimeters;
        public Point2d PlotPaperSize { get; internal set; } = new Point2d(420, 297);
        public Extents2d PlotPaperMargins { get; internal set; }
        public Point2d PlotOrigin { get; internal set; }
        public PlotRotation PlotRotation { get; internal set; }
        public PlotType PlotType { get; internal set; } = PlotType.Layout;
        public Extents2d PlotWindowArea { get; internal set; }
        public string PlotViewName { get; internal set; } = "";
        public bool PlotCentered { get; internal set; }
        public bool PlotHidden { get; set; }
        public bool PlotPlotStyles { get; set; } = true;
        public bool PlotViewportBorders { get; set; }
        public bool PlotTransparency { get; set; }
        public bool ShowPlotStyles { get; set; }
        public bool PrintLineweights { get; set; } = true;
        public bool ScaleLineweights { get; set; }
        public bool DrawViewportsFirst { get; set; } = true;
        public bool UseStandardScale { get; internal set; } = true;
        public StdScaleType StdScaleType { get; internal set; } = StdScaleType.StdScale1To1;
        /// <summary>
        /// StdScale is fixed at 1 in this stub whatever StdScaleType or UseStandardScale hold,
        /// unlike AutoCAD, where it gives the scale value that the selected standard scale type
        /// stands for.
        /// </summary>
        public double StdScale => 1;
        public CustomScale CustomPrintScale { get; internal set; } = new CustomScale(1, 1);
        public ShadePlotType ShadePlot { get; set; }

        public void CopyFrom(PlotSettings source)
        {
            Touch();
            bool model = ModelType;
            DrawingFiler.CopyFields(source, this, typeof(PlotSettings));
            ModelType = model;
        }
    }

    /// <summary>Changes plot settings (the host checks them against the plot device; the stand-in stores them).</summary>
    [Wrapper("AcDbPlotSettingsValidator")]
    public sealed class PlotSettingsValidator : RXObject
    {
        public static PlotSettingsValidator Current { get; } = new PlotSettingsValidator();
        private PlotSettingsValidator() { }

        private static void Set(PlotSettings ps, Action<PlotSettings> change) { ps.Touch(); change(ps); }
        public void SetPlotConfigurationName(PlotSettings plotSet, string plotDeviceName, string mediaName) => Set(plotSet, p => { p.PlotConfigurationName = plotDeviceName ?? "None"; if (mediaName != null) p.CanonicalMediaName = mediaName; });
        public void SetCanonicalMediaName(PlotSettings plotSet, string mediaName) => Set(plotSet, p => p.CanonicalMediaName = mediaName);
        public void SetCurrentStyleSheet(PlotSettings plotSet, string styleSheetName) => Set(plotSet, p => p.CurrentStyleSheet = styleSheetName ?? "");
        public void SetPlotType(PlotSettings plotSet, PlotType plotType) => Set(plotSet, p => p.PlotType = plotType);
        public void SetPlotWindowArea(PlotSettings plotSet, Extents2d window) => Set(plotSet, p => p.PlotWindowArea = window);
        public void SetPlotViewName(PlotSettings plotSet, string viewName) => Set(plotSet, p => p.PlotViewName = viewName ?? "");
        public void SetPlotRotation(PlotSettings plotSet, PlotRotation rotation) => Set(plotSet, p => p.PlotRotation = rotation);
        public void SetPlotCentered(PlotSettings plotSet, bool isCentered) => Set(plotSet, p => p.PlotCentered = isCentered);
        public void SetPlotOrigin(PlotSettings plotSet, Point2d origin) => Set(plotSet, p => p.PlotOrigin = origin);
        public void SetPlotPaperUnits(PlotSettings plotSet, PlotPaperUnit units) => Set(plotSet, p => p.PlotPaperUnits = units);
        public void SetUseStandardScale(PlotSettings plotSet, bool useStandard) => Set(plotSet, p => p.UseStandardScale = useStandard);
        public void SetStdScaleType(PlotSettings plotSet, StdScaleType scaleType) => Set(plotSet, p => { p.StdScaleType = scaleType; p.UseStandardScale = true; });
        public void SetCustomPrintScale(PlotSettings plotSet, CustomScale scale) => Set(plotSet, p => { p.CustomPrintScale = scale; p.UseStandardScale = false; });
        /// <summary>
        /// The doZoom argument is ignored and nothing is stored in this stub, unlike AutoCAD, where
        /// this sets whether the view zooms to the paper when the plot settings are updated.
        /// </summary>
        public void SetZoomToPaperOnUpdate(PlotSettings plotSet, bool doZoom) { }
        /// <summary>
        /// The body is empty in this stub, unlike AutoCAD, where this call refreshes the plot
        /// device, media and style sheet lists the validator checks settings against.
        /// </summary>
        public void RefreshLists(PlotSettings plotSet) { }
    }

    public struct CustomScale
    {
        public CustomScale(double numerator, double denominator) { Numerator = numerator; Denominator = denominator; }
        public double Numerator { get; }
        public double Denominator { get; }
        public double GetCustomScale() => Denominator == 0 ? 0 : Numerator / Denominator;
    }

    [Wrapper("AcDbLayout"), DxfName("LAYOUT")]
    public class Layout : PlotSettings
    {
        public Layout() { }

        public string LayoutName { get; set; } = "";
        public int TabOrder { get; set; }
        public bool TabSelected { get; set; }
        public ObjectId BlockTableRecordId { get; internal set; }
        public Point2d Limits0 { get; set; }
        public Point2d LimitsMax { get; set; } = new Point2d(420, 297);
        public Extents2d Limits => new Extents2d(Limits0, LimitsMax);
        public Point3d InsertionBase { get; set; }
        public bool Annotative => false;
        [NonSerialized] private System.Drawing.Bitmap m_thumbnail;
        /// <summary>The layout's preview picture, when one has been made (not kept in drawing files).</summary>
        public System.Drawing.Bitmap Thumbnail { get => m_thumbnail; set => m_thumbnail = value; }

        /// <summary>The layout's block table record's extents.</summary>
        public Extents3d Extents
        {
            get
            {
                var ext = new Extents3d();
                bool any = false;
                if (BlockTableRecordId.Target is BlockTableRecord btr)
                    foreach (ObjectId id in btr)
                        if (id.Target is Entity e && e.Bounds is Extents3d b) { if (any) ext.AddExtents(b); else ext = b; any = true; }
                return ext;
            }
        }

        /// <summary>The viewports of a paper-space layout, the overall (paper) viewport first.</summary>
        public ObjectIdCollection GetViewports()
        {
            var ids = new ObjectIdCollection();
            if (!ModelType && BlockTableRecordId.Target is BlockTableRecord btr)
                foreach (ObjectId id in btr)
                    if (id.Target is Viewport) ids.Add(id);
            return ids;
        }

        /// <summary>Gives a new layout its paper-space block and its overall viewport.</summary>
        public void Initialize()
        {
            Database db = Database ?? throw new Runtime.Exception(ErrorStatus.NotInDatabase);
            if (BlockTableRecordId.IsNull) db.NewLayoutBlock(this);
            if (ModelType || GetViewports().Count > 0) return;
            var btr = (BlockTableRecord)BlockTableRecordId.Target;
            var vp = new Viewport { CenterPoint = new Point3d(LimitsMax.X / 2, LimitsMax.Y / 2, 0), Width = LimitsMax.X, Height = LimitsMax.Y, ViewHeight = LimitsMax.Y, ViewCenter = new Point2d(LimitsMax.X / 2, LimitsMax.Y / 2) };
            btr.AppendEntity(vp);
            vp.Number = 1;
            vp.On = true;
        }
    }

    public delegate void LayoutEventHandler(object sender, LayoutEventArgs e);
    public delegate void LayoutCopiedEventHandler(object sender, LayoutCopiedEventArgs e);

    public class LayoutEventArgs : EventArgs
    {
        public LayoutEventArgs(ObjectId id, string name) { Id = id; Name = name; }
        public ObjectId Id { get; }
        public string Name { get; }
    }

    public class LayoutCopiedEventArgs : LayoutEventArgs
    {
        public LayoutCopiedEventArgs(ObjectId id, string name, ObjectId newId, string newName) : base(id, name) { NewLayoutId = newId; NewLayoutName = newName; }
        public ObjectId NewLayoutId { get; }
        public string NewLayoutName { get; }
    }

    /// <summary>Creates, renames, deletes and switches the layouts of the working database.</summary>
    [Wrapper("AcDbLayoutManager")]
    public sealed class LayoutManager : RXObject
    {
        private static LayoutManager s_current;
        private LayoutManager() { }

        public static LayoutManager Current => s_current ?? (s_current = new LayoutManager());

        public event LayoutEventHandler LayoutCreated, LayoutToBeRemoved, LayoutRemoved, LayoutToBeRenamed, LayoutSwitched, LayoutsReordered;
        public event LayoutRenamedEventHandler LayoutRenamed;
        public event LayoutCopiedEventHandler LayoutCopied;
        public event EventHandler RefreshLayoutTabs;

        private static Database Db => HostApplicationServices.WorkingDatabase ?? throw new Runtime.Exception(ErrorStatus.NullPtr);
        private static DBDictionary Layouts => (DBDictionary)Db.LayoutDictionaryId.Target;

        public int LayoutCount => Layouts.Count;

        public string CurrentLayout
        {
            get => ((Layout)GetLayoutId(null).Target).LayoutName;
            set => SetCurrentLayout(value);
        }

        public ObjectId CurrentLayoutId => GetLayoutId(null);

        public bool LayoutExists(string name) => Layouts.Contains(name);

        /// <summary>A layout by name; a null name asks for the current one.</summary>
        public ObjectId GetLayoutId(string name)
        {
            if (name != null) return Layouts.Contains(name) ? Layouts.GetAt(name) : ObjectId.Null;
            Database db = Db;
            foreach (DBDictionaryEntry e in Layouts)
                if (e.Value.Target is Layout l && l.ModelType == db.TileMode && (db.TileMode || l.TabSelected)) return e.Value;
            foreach (DBDictionaryEntry e in Layouts)
                if (e.Value.Target is Layout l && l.ModelType == db.TileMode) return e.Value;
            return ObjectId.Null;
        }

        /// <summary>The viewport a non-rectangular clip boundary belongs to, or Null.</summary>
        public ObjectId GetNonRectangularViewportIdFromClipId(ObjectId clipId)
        {
            if (clipId.Target is Entity e && e.OwnerId.Target is BlockTableRecord btr)
                foreach (ObjectId id in btr)
                    if (id.Target is Viewport vp && vp.NonRectClipEntityId == clipId) return id;
            return ObjectId.Null;
        }

        public void SetCurrentLayout(string name) => SetCurrentLayoutId(GetLayoutId(name));

        public void SetCurrentLayoutId(ObjectId layoutId)
        {
            var target = layoutId.Target as Layout ?? throw new Runtime.Exception(ErrorStatus.NoLayout);
            Database db = Db;
            foreach (DBDictionaryEntry e in Layouts)
                if (e.Value.Target is Layout l && l.TabSelected != (l == target)) { l.Touch(); l.TabSelected = l == target; }
            db.TileMode = target.ModelType;
            StandIn.HostCore.SetVariable("CVPORT", (short)(target.ModelType ? 2 : 1));
            LayoutSwitched?.Invoke(this, new LayoutEventArgs(layoutId, target.LayoutName));
        }

        public ObjectId CreateLayout(string name)
        {
            if (Layouts.Contains(name)) throw new Runtime.Exception(ErrorStatus.DuplicateKey, name);
            var layout = new Layout { LayoutName = name, TabOrder = LayoutCount };
            Layouts.SetAt(name, layout);
            layout.Initialize();
            LayoutCreated?.Invoke(this, new LayoutEventArgs(layout.ObjectId, name));
            return layout.ObjectId;
        }

        public void RenameLayout(string oldName, string newName)
        {
            ObjectId id = GetLayoutId(oldName);
            var layout = id.Target as Layout ?? throw new Runtime.Exception(ErrorStatus.NoLayout);
            LayoutToBeRenamed?.Invoke(this, new LayoutEventArgs(id, oldName));
            Layouts.SetName(oldName, newName);
            layout.Touch();
            layout.LayoutName = newName;
            LayoutRenamed?.Invoke(this, new LayoutRenamedEventArgs(id, oldName, newName));
        }

        public void DeleteLayout(string name)
        {
            ObjectId id = GetLayoutId(name);
            var layout = id.Target as Layout ?? throw new Runtime.Exception(ErrorStatus.NoLayout);
            if (layout.ModelType) throw new Runtime.Exception(ErrorStatus.InvalidInput, "Model cannot be deleted");
            LayoutToBeRemoved?.Invoke(this, new LayoutEventArgs(id, name));
            bool wasCurrent = GetLayoutId(null) == id;
            layout.BlockTableRecordId.Target?.Erase();
            layout.Erase();
            if (wasCurrent)
                foreach (DBDictionaryEntry e in Layouts)
                    if (e.Value.Target is Layout l && !l.ModelType) { SetCurrentLayoutId(e.Value); break; }
            LayoutRemoved?.Invoke(this, new LayoutEventArgs(id, name));
        }

        public void CopyLayout(string copyName, string newName)
        {
            ObjectId srcId = GetLayoutId(copyName);
            var src = srcId.Target as Layout ?? throw new Runtime.Exception(ErrorStatus.NoLayout);
            ObjectId newId = CreateLayout(newName);
            var layout = (Layout)newId.Target;
            layout.CopyFrom(src);
            var ids = new ObjectIdCollection();
            foreach (ObjectId id in (BlockTableRecord)src.BlockTableRecordId.Target) ids.Add(id);
            var target = (BlockTableRecord)layout.BlockTableRecordId.Target;
            foreach (ObjectId id in new System.Collections.Generic.List<ObjectId>(target)) id.Target.Erase();
            Db.DeepCloneObjects(ids, target.ObjectId, new IdMapping(), false);
            LayoutCopied?.Invoke(this, new LayoutCopiedEventArgs(srcId, copyName, newId, newName));
        }
    }
}
