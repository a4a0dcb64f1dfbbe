// Stand-in for the host's drawing database: an in-memory store of objects by handle, its symbol
// tables and dictionaries, its header variables, its transactions, and drawing files in the
// stand-in's own text format (DrawingFiler). Partial: other files add members.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum DwgVersion { Unknown = -1, AC1009 = 16, AC1014 = 23, AC1015 = 25, AC1800 = 27, AC1021 = 29, AC1024 = 31, AC1027 = 33, AC1032 = 36, Current = 36, MC0To0 = 36, Newest = 36 }
    public enum FileOpenMode { OpenForReadAndAllShare = 3, OpenForReadAndReadShare = 1, OpenForReadAndWriteNoShare = 2, OpenTryForReadShare = 4 }
    public enum SecurityParameters { }
    public enum UnitsValue { Undefined = 0, Inches = 1, Feet = 2, Miles = 3, Millimeters = 4, Centimeters = 5, Meters = 6, Kilometers = 7, MicroInches = 8, Mils = 9, Yards = 10, Angstroms = 11, Nanometers = 12, Microns = 13, Decimeters = 14, Dekameters = 15, Hectometers = 16, Gigameters = 17, Astronomical = 18, LightYears = 19, Parsecs = 20, USSurveyFeet = 21 }

    /// <summary>The header variables of a drawing: written and read as one record by DrawingFiler.</summary>
    public sealed partial class DatabaseHeader
    {
        public ObjectId BlockTableId, LayerTableId, LinetypeTableId, TextStyleTableId, DimStyleTableId, ViewTableId, UcsTableId, ViewportTableId, RegAppTableId;
        public ObjectId NamedObjectsDictionaryId, LayoutDictionaryId, MLStyleDictionaryId, GroupDictionaryId, PlotStyleNameDictionaryId, PlotSettingsDictionaryId, ScaleListDictionaryId, MaterialDictionaryId, ColorDictionaryId, VisualStyleDictionaryId;
        public ObjectId Clayer, Textstyle, Celtype, Dimstyle, CmlStyle, Cannoscale, PaperSpaceVportId, CurrentViewportTableRecordId;
        public Colors.Color Cecolor = Colors.Color.FromColorIndex(Colors.ColorMethod.ByLayer, 256);
        public LineWeight Celweight = LineWeight.ByLayer;
        public PlotStyleDescriptor Ceplotstyle;
        public UnitsValue Insunits = UnitsValue.Millimeters;
        public int Lunits = 2, Luprec = 4, Aunits, Auprec, Measurement = 1, Angdir, Pdmode;
        public double Angbase, Ltscale = 1, Celtscale = 1, Textsize = 2.5, Dimscale = 1, Cmlscale = 1, Pdsize, Elevation;
        public bool TileMode = true, PlotStyleMode = true, LineWeightDisplay, Msltscale = true, Psltscale = true, AnnoAllVisible = true, Visretain = true, Pstylemode = true;
        public short Cmljust;
        public Point3d Extmin = new Point3d(1e20, 1e20, 1e20), Extmax = new Point3d(-1e20, -1e20, -1e20), Pextmin = new Point3d(1e20, 1e20, 1e20), Pextmax = new Point3d(-1e20, -1e20, -1e20);
        public Point3d Insbase, Ucsorg;
        public Vector3d Ucsxdir = Vector3d.XAxis, Ucsydir = Vector3d.YAxis;
        public Point2d Limmin, Limmax = new Point2d(420, 297);
        public string OriginalFileName = "";
        public string Acadver = "";
        public DatabaseSummaryInfo SummaryInfo;
        public long HandSeed = 1;
    }

    [Wrapper("AcDbDatabase")]
    public sealed partial class Database : DisposableWrapper
    {
        internal DatabaseHeader Header = new DatabaseHeader();
        private readonly Dictionary<long, IdSlot> m_byHandle = new Dictionary<long, IdSlot>();
        internal readonly List<Transaction> Transactions = new List<Transaction>();
        private TransactionManager m_tm;

        public static event EventHandler DatabaseConstructed;
        public event EventHandler DatabaseToBeDestroyed;
        public event ObjectEventHandler ObjectAppended, ObjectModified, ObjectUnappended, ObjectReappended;
        public event ObjectErasedEventHandler ObjectErased;
        public event IdMappingEventHandler BeginDeepCloneTranslation, BeginDeepClone, DeepCloneEnded, BeginWblockObjects;
        public event EventHandler BeginSave, SaveComplete;

        public Database() : this(true, false) { }

        /// <summary>
        /// In this stub noDocument is ignored; in AutoCAD, passing true keeps the new database from
        /// being tied to the current document.
        /// </summary>
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            if (buildDefaultDrawing) BuildDefaultDrawing();
            DatabaseConstructed?.Invoke(this, EventArgs.Empty);
        }

        public TransactionManager TransactionManager => m_tm ?? (m_tm = new TransactionManager(this));
        public string Filename { get; private set; } = "";
        public string OriginalFileName => Header.OriginalFileName;
        public DatabaseSummaryInfo SummaryInfo { get => Header.SummaryInfo; set => Header.SummaryInfo = value; }
        public ObjectId CurrentViewportTableRecordId => RecordId(ViewportTableId, "*Active");
        public bool IsBeingDestroyed => IsDisposed;
        public long ApproxNumObjects => m_byHandle.Count;

        // --- object store ---------------------------------------------------------------------

        internal ObjectId AddObject(DBObject obj, ObjectId ownerId) => AddObject(obj, ownerId, 0);

        internal ObjectId AddObject(DBObject obj, ObjectId ownerId, long handle)
        {
            if (obj.m_slot != null) throw new Runtime.Exception(ErrorStatus.InvalidInput, "Object is already in a database");
            IdSlot slot = SlotFor(handle != 0 ? handle : Header.HandSeed);
            if (slot.Object != null) throw new Runtime.Exception(ErrorStatus.DuplicateKey);
            slot.Object = obj;
            obj.m_slot = slot;
            obj.OwnerId = ownerId;
            TransactionManager.TopTransaction?.Added(obj);
            ObjectAppended?.Invoke(this, new ObjectEventArgs(obj));
            return ObjectId.Of(slot);
        }

        /// <summary>The slot of a handle, made on first use so that a reference can precede its object.</summary>
        internal IdSlot SlotFor(long handle)
        {
            if (!m_byHandle.TryGetValue(handle, out IdSlot slot))
                m_byHandle[handle] = slot = ObjectId.NewSlot(this, handle);
            if (handle >= Header.HandSeed) Header.HandSeed = handle + 1;
            return slot;
        }

        internal void RemoveObject(DBObject obj)
        {
            IdSlot slot = obj.m_slot;
            if (slot == null || slot.Database != this) return;
            ObjectUnappended?.Invoke(this, new ObjectEventArgs(obj));
            slot.Object = null;
            obj.m_slot = null;
        }

        internal IEnumerable<DBObject> AllObjects()
        {
            foreach (IdSlot s in new List<IdSlot>(m_byHandle.Values)) if (s.Object != null) yield return s.Object;
        }

        internal void Clear()
        {
            foreach (IdSlot s in m_byHandle.Values) { if (s.Object != null) s.Object.m_slot = null; s.Object = null; }
            m_byHandle.Clear();
            Header = new DatabaseHeader();
        }

        internal void OnObjectModified(DBObject obj) => ObjectModified?.Invoke(this, new ObjectEventArgs(obj));
        internal void OnObjectErased(DBObject obj, bool erased) => ObjectErased?.Invoke(this, new ObjectErasedEventArgs(obj, erased));
        internal void OnBeginDeepCloneTranslation(IdMapping map) => BeginDeepCloneTranslation?.Invoke(this, new IdMappingEventArgs(map));
        internal void OnBeginDeepClone(IdMapping map) => BeginDeepClone?.Invoke(this, new IdMappingEventArgs(map));
        internal void OnDeepCloneEnded(IdMapping map) => DeepCloneEnded?.Invoke(this, new IdMappingEventArgs(map));

        public ObjectId GetObjectId(bool createIfNotFound, Handle objHandle, int identifier)
        {
            if (m_byHandle.TryGetValue(objHandle.Value, out IdSlot slot) && slot.Object != null) return ObjectId.Of(slot);
            if (createIfNotFound) return ObjectId.Of(SlotFor(objHandle.Value));
            throw new Runtime.Exception(ErrorStatus.InvalidKey);
        }

        public bool TryGetObjectId(Handle objHandle, out ObjectId id)
        {
            bool found = m_byHandle.TryGetValue(objHandle.Value, out IdSlot slot) && slot.Object != null;
            id = found ? ObjectId.Of(slot) : ObjectId.Null;
            return found;
        }

        public Handle Handseed { get => new Handle(Header.HandSeed); set => Header.HandSeed = Math.Max(Header.HandSeed, value.Value); }

        // --- tables and dictionaries ----------------------------------------------------------

        public ObjectId BlockTableId => Header.BlockTableId;
        public ObjectId LayerTableId => Header.LayerTableId;
        public ObjectId LinetypeTableId => Header.LinetypeTableId;
        public ObjectId TextStyleTableId => Header.TextStyleTableId;
        public ObjectId DimStyleTableId => Header.DimStyleTableId;
        public ObjectId ViewTableId => Header.ViewTableId;
        public ObjectId UcsTableId => Header.UcsTableId;
        public ObjectId ViewportTableId => Header.ViewportTableId;
        public ObjectId RegAppTableId => Header.RegAppTableId;
        public ObjectId NamedObjectsDictionaryId => Header.NamedObjectsDictionaryId;
        public ObjectId LayoutDictionaryId => Header.LayoutDictionaryId;
        public ObjectId MLStyleDictionaryId => Header.MLStyleDictionaryId;
        public ObjectId GroupDictionaryId => Header.GroupDictionaryId;
        public ObjectId PlotStyleNameDictionaryId => Header.PlotStyleNameDictionaryId;
        public ObjectId PlotSettingsDictionaryId => Header.PlotSettingsDictionaryId;
        public ObjectId MaterialDictionaryId => Header.MaterialDictionaryId;
        public ObjectId ColorDictionaryId => Header.ColorDictionaryId;
        public ObjectId VisualStyleDictionaryId => Header.VisualStyleDictionaryId;

        /// <summary>Id of a record of a table by name, or Null.</summary>
        internal ObjectId RecordId(ObjectId tableId, string name) => tableId.Target is SymbolTable t && t.Has(name) ? t[name] : ObjectId.Null;

        public ObjectId ByLayerLinetype => RecordId(LinetypeTableId, "ByLayer");
        public ObjectId ByBlockLinetype => RecordId(LinetypeTableId, "ByBlock");
        public ObjectId ContinuousLinetype => RecordId(LinetypeTableId, "Continuous");
        public ObjectId LayerZero => RecordId(LayerTableId, "0");

        /// <summary>Model space's or paper space's block table record, whichever TILEMODE makes current.</summary>
        public ObjectId CurrentSpaceId
        {
            get
            {
                if (Header.TileMode) return RecordId(BlockTableId, BlockTableRecord.ModelSpace);
                if (LayoutDictionaryId.Target is DBDictionary layouts)
                    foreach (DBDictionaryEntry e in layouts)
                        if (e.Value.Target is Layout l && l.TabSelected && !l.ModelType) return l.BlockTableRecordId;
                return RecordId(BlockTableId, BlockTableRecord.PaperSpace);
            }
        }

        // --- header variables -----------------------------------------------------------------

        public ObjectId Clayer { get => Header.Clayer; set => Header.Clayer = value; }
        public ObjectId Textstyle { get => Header.Textstyle; set => Header.Textstyle = value; }
        public ObjectId Celtype { get => Header.Celtype; set => Header.Celtype = value; }
        public ObjectId Dimstyle { get => Header.Dimstyle; set => Header.Dimstyle = value; }
        public ObjectId CmlStyleID { get => Header.CmlStyle; set => Header.CmlStyle = value; }
        public Colors.Color Cecolor { get => Header.Cecolor; set => Header.Cecolor = value; }
        public LineWeight Celweight { get => Header.Celweight; set => Header.Celweight = value; }
        public PlotStyleDescriptor PlotStyleNameId { get => Header.Ceplotstyle; set => Header.Ceplotstyle = value; }
        public UnitsValue Insunits { get => Header.Insunits; set => Header.Insunits = value; }
        public int Lunits { get => Header.Lunits; set => Header.Lunits = value; }
        public int Luprec { get => Header.Luprec; set => Header.Luprec = value; }
        public int Aunits { get => Header.Aunits; set => Header.Aunits = value; }
        public int Auprec { get => Header.Auprec; set => Header.Auprec = value; }
        public double Angbase { get => Header.Angbase; set => Header.Angbase = value; }
        public bool Angdir { get => Header.Angdir != 0; set => Header.Angdir = value ? 1 : 0; }
        public MeasurementValue Measurement { get => (MeasurementValue)Header.Measurement; set => Header.Measurement = (int)value; }
        public double Ltscale { get => Header.Ltscale; set => Header.Ltscale = value; }
        public double Celtscale { get => Header.Celtscale; set => Header.Celtscale = value; }
        public double Textsize { get => Header.Textsize; set => Header.Textsize = value; }
        public double Dimscale { get => Header.Dimscale; set => Header.Dimscale = value; }
        public double Cmlscale { get => Header.Cmlscale; set => Header.Cmlscale = value; }
        public bool TileMode { get => Header.TileMode; set => Header.TileMode = value; }
        public bool PlotStyleMode => Header.PlotStyleMode;
        public bool LineWeightDisplay { get => Header.LineWeightDisplay; set => Header.LineWeightDisplay = value; }
        public bool Msltscale { get => Header.Msltscale; set => Header.Msltscale = value; }
        public bool Psltscale { get => Header.Psltscale; set => Header.Psltscale = value; }
        public bool AnnoAllVisible { get => Header.AnnoAllVisible; set => Header.AnnoAllVisible = value; }
        public bool Visretain { get => Header.Visretain; set => Header.Visretain = value; }
        public Point3d Extmin { get => Header.Extmin; set => Header.Extmin = value; }
        public Point3d Extmax { get => Header.Extmax; set => Header.Extmax = value; }
        public Point3d Pextmin { get => Header.Pextmin; set => Header.Pextmin = value; }
        public Point3d Pextmax { get => Header.Pextmax; set => Header.Pextmax = value; }
        public Point3d Insbase { get => Header.Insbase; set => Header.Insbase = value; }
        public Point3d Ucsorg => Header.Ucsorg;
        public Vector3d Ucsxdir => Header.Ucsxdir;
        public Vector3d Ucsydir => Header.Ucsydir;
        public Point2d Limmin { get => Header.Limmin; set => Header.Limmin = value; }
        public Point2d Limmax { get => Header.Limmax; set => Header.Limmax = value; }
        public double Elevation { get => Header.Elevation; set => Header.Elevation = value; }
        public int Pdmode { get => Header.Pdmode; set => Header.Pdmode = value; }
        public double Pdsize { get => Header.Pdsize; set => Header.Pdsize = value; }

        // --- files ------------------------------------------------------------------------------

        public void SaveAs(string fileName, DwgVersion version) => SaveAs(fileName, false, version, null);

        /// <summary>
        /// In this stub bBakAndRename and security are ignored, and version only sets the header's
        /// Acadver name, because the file is always written in DrawingFiler's own text format;
        /// AutoCAD writes a DWG file in the requested version.
        /// </summary>
        public void SaveAs(string fileName, bool bBakAndRename, DwgVersion version, object security)
        {
            BeginSave?.Invoke(this, EventArgs.Empty);
            // The header keeps the format the drawing is saved in and who saved it.
            Header.Acadver = Array.Find(Enum.GetNames(typeof(DwgVersion)), n => n.StartsWith("AC") && Enum.Parse(typeof(DwgVersion), n).Equals(version));
            Header.SummaryInfo.LastSavedBy = Environment.UserName;
            DrawingFiler.Save(this, fileName);
            Filename = fileName;
            SaveComplete?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// In this stub mode is ignored and the file is always read with FileShare.Read; AutoCAD
        /// opens the file with the share mode that mode names.
        /// </summary>
        public void ReadDwgFile(string fileName, FileOpenMode mode, bool allowCPConversion, string password) => ReadDwgFile(fileName, System.IO.FileShare.Read, allowCPConversion, password);

        /// <summary>
        /// In this stub fileSharing, allowCPConversion and password are ignored, and the file must
        /// be in DrawingFiler's text format; AutoCAD reads DWG files and uses password to open
        /// encrypted ones.
        /// </summary>
        public void ReadDwgFile(string fileName, System.IO.FileShare fileSharing, bool allowCPConversion, string password)
        {
            if (!System.IO.File.Exists(fileName)) throw new Runtime.Exception(ErrorStatus.FileNotFound);
            DrawingFiler.Load(this, fileName);
            Filename = fileName;
            if (string.IsNullOrEmpty(Header.OriginalFileName)) Header.OriginalFileName = fileName;
        }

        /// <summary>
        /// Empty in this stub, since ReadDwgFile has already loaded every object; AutoCAD's
        /// CloseInput reads in any objects still on disk and, when closeFile is true, closes the
        /// drawing file.
        /// </summary>
        public void CloseInput(bool closeFile) { }

        protected override void Dispose(bool disposing)
        {
            DatabaseToBeDestroyed?.Invoke(this, EventArgs.Empty);
            base.Dispose(disposing);
        }
    }

    public enum MeasurementValue { English = 0, Metric = 1 }

    public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);
    public delegate void ObjectErasedEventHandler(object sender, ObjectErasedEventArgs e);
    public delegate void IdMappingEventHandler(object sender, IdMappingEventArgs e);

    public class ObjectEventArgs : EventArgs
    {
        public ObjectEventArgs(DBObject obj) { DBObject = obj; }
        public DBObject DBObject { get; }
    }

    public class ObjectErasedEventArgs : ObjectEventArgs
    {
        public ObjectErasedEventArgs(DBObject obj, bool erased) : base(obj) { Erased = erased; }
        public bool Erased { get; }
    }

    public class IdMappingEventArgs : EventArgs
    {
        public IdMappingEventArgs(IdMapping map) { IdMapping = map; }
        public IdMapping IdMapping { get; }
    }
}
