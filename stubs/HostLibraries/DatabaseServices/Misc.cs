// Stand-in for smaller parts of the host database: draw order tables, spatial (xclip) filters,
// fields, sub-entity paths, custom object snap modes, a drawing's summary information and
// external-reference attachment and reloading.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>The order a block's entities are drawn in (kept in the block's extension dictionary as ACAD_SORTENTS).</summary>
    [Wrapper("AcDbSortentsTable"), DxfName("SORTENTSTABLE")]
    public class DrawOrderTable : DBObject
    {
        private List<ObjectId> m_order = new List<ObjectId>();

        public DrawOrderTable() { }

        public ObjectId BlockId => OwnerId.Target is DBDictionary d ? d.OwnerId : ObjectId.Null;

        /// <summary>The block's entities in drawing order: those the table orders, in its order, the rest as appended.</summary>
        public ObjectIdCollection GetFullDrawOrder(byte honorSortentsMask)
        {
            var result = new ObjectIdCollection();
            if (!(BlockId.Target is BlockTableRecord btr)) return result;
            var inBlock = new List<ObjectId>(btr);
            var ordered = new List<ObjectId>(m_order.FindAll(inBlock.Contains));
            int next = 0;
            foreach (ObjectId id in inBlock)
                result.Add(ordered.Contains(id) ? ordered[next++] : id);
            return result;
        }

        private void Store(ObjectIdCollection full) { Touch(); m_order = new List<ObjectId>(full); }

        /// <summary>Puts the listed entities in the order given, in the places they hold between them.</summary>
        public void SetRelativeDrawOrder(ObjectIdCollection value)
        {
            ObjectIdCollection full = GetFullDrawOrder(0);
            var places = new List<int>();
            foreach (ObjectId id in value) { int i = full.IndexOf(id); if (i >= 0) places.Add(i); }
            places.Sort();
            int k = 0;
            foreach (ObjectId id in value) if (full.Contains(id)) full[places[k++]] = id;
            Store(full);
        }

        public void MoveToTop(ObjectIdCollection entityIds) { ObjectIdCollection f = GetFullDrawOrder(0); foreach (ObjectId id in entityIds) { f.Remove(id); f.Add(id); } Store(f); }
        public void MoveToBottom(ObjectIdCollection entityIds) { ObjectIdCollection f = GetFullDrawOrder(0); for (int i = entityIds.Count - 1; i >= 0; i--) { f.Remove(entityIds[i]); f.Insert(0, entityIds[i]); } Store(f); }
    }

    public sealed partial class Database
    {
        /// <summary>Makes a block that refers to another drawing by its path, holding what the drawing's model space holds.</summary>
        public ObjectId AttachXref(string fileName, string blockName)
        {
            var bt = (BlockTable)BlockTableId.Target;
            ObjectId id = bt.Add(new BlockTableRecord { Name = blockName, PathName = fileName });
            try { ReloadXrefs(new ObjectIdCollection(new[] { id })); }
            catch (Runtime.Exception) { }
            return id;
        }

        /// <summary>Reads each external reference's drawing again: its block then holds what the drawing's model space holds now.</summary>
        public void ReloadXrefs(ObjectIdCollection xrefIds)
        {
            foreach (ObjectId id in xrefIds)
            {
                var btr = (BlockTableRecord)id.Target;
                var xdb = new Database(false, true);
                xdb.ReadDwgFile(HostApplicationServices.Current.FindFile(btr.PathName, this, FindFileHint.XRefDrawing), FileOpenMode.OpenForReadAndAllShare, false, null);
                foreach (ObjectId old in btr) old.Target.Erase();
                btr.Origin = xdb.Insbase;
                btr.IsUnloaded = false;
                var model = (BlockTableRecord)SymbolUtilityServices.GetBlockModelSpaceId(xdb).Target;
                WblockCloneObjects(new ObjectIdCollection(model), id, new IdMapping(), DuplicateRecordCloning.Ignore, false);
            }
        }

        public ObjectId OverlayXref(string fileName, string blockName)
        {
            ObjectId id = AttachXref(fileName, blockName);
            ((BlockTableRecord)id.Target).IsFromOverlayReference = true;
            return id;
        }
    }

    /// <summary>A drawing's properties: title, subject, author …</summary>
    public struct DatabaseSummaryInfo
    {
        public string Title { get; set; }
        public string Subject { get; set; }
        public string Author { get; set; }
        public string Keywords { get; set; }
        public string Comments { get; set; }
        public string LastSavedBy { get; set; }
        public string RevisionNumber { get; set; }
        public string HyperlinkBase { get; set; }
    }

    public enum SubentityType { Null = 0, Face = 1, Edge = 2, Vertex = 3, Mline = 4, Class = 5, Axis = 6 }

    public struct SubentityId
    {
        public SubentityId(SubentityType type, IntPtr index) { Type = type; IndexPtr = index; }
        public SubentityType Type { get; }
        public IntPtr IndexPtr { get; }
        public long Index => IndexPtr.ToInt64();
        public static SubentityId Null => new SubentityId(SubentityType.Null, IntPtr.Zero);
    }

    /// <summary>The path of nested ids (outermost first) down to an entity, and a part of it.</summary>
    public struct FullSubentityPath
    {
        private readonly ObjectId[] m_ids;
        public FullSubentityPath(ObjectId[] objectIds, SubentityId subentityId) { m_ids = objectIds ?? new ObjectId[0]; SubentId = subentityId; }
        public ObjectId[] GetObjectIds() => m_ids == null ? new ObjectId[0] : (ObjectId[])m_ids.Clone();
        public SubentityId SubentId { get; }
        public static FullSubentityPath Null => new FullSubentityPath(new ObjectId[0], SubentityId.Null);
        public bool IsNull => m_ids == null || m_ids.Length == 0;
    }

    /// <summary>An object snap mode an application adds: its keyword and the tooltip it shows.</summary>
    public class CustomObjectSnapMode
    {
        public CustomObjectSnapMode(string globalModeString, string localModeString, string toolTipString) { GlobalModeString = globalModeString; LocalModeString = localModeString; ToolTipString = toolTipString; }
        public string GlobalModeString { get; }
        public string LocalModeString { get; }
        public string ToolTipString { get; }
        public bool Enabled { get; set; } = true;
    }

    /// <summary>A dimension a jig shows while dragging, and whether the user may type its value.</summary>
    public class DynamicDimensionData
    {
        public DynamicDimensionData(Dimension dimension, bool editable, bool focal) { Dimension = dimension; Editable = editable; Focal = focal; }
        public Dimension Dimension { get; }
        public bool Editable { get; set; }
        public bool Focal { get; set; }
        public bool Display { get; set; } = true;
        public object AppData { get; set; }
    }

    public class DynamicDimensionDataCollection : System.Collections.ObjectModel.Collection<DynamicDimensionData> { }

    /// <summary>A value typed into a jig's dynamic dimension.</summary>
    public class DynamicDimensionChangedEventArgs : EventArgs
    {
        public DynamicDimensionChangedEventArgs(DynamicDimensionData data, double value) { DimensionData = data; Value = value; }
        public DynamicDimensionData DimensionData { get; }
        public double Value { get; }
        public ErrorStatus Status { get; set; } = ErrorStatus.OK;
    }

    public enum FieldEvaluationStatus { Success = 1, NotYetEvaluated = 2, OtherError = 4 }

    /// <summary>A field: text whose value is evaluated from its code (here: literal code text, and
    /// %&lt;\AcVar name&gt;% from the drawing's header variables).</summary>
    [Wrapper("AcDbField"), DxfName("FIELD")]
    public class Field : DBObject
    {
        private string m_code = "";
        private string m_value = "";

        public Field() { }
        public Field(string fieldCode) { m_code = fieldCode ?? ""; }

        public string GetFieldCode() => m_code;
        public void SetFieldCode(string fieldCode) { m_code = fieldCode ?? ""; m_value = ""; }
        public string Value => m_value;
        public FieldEvaluationStatus EvaluationStatus => m_value.Length > 0 || m_code.Length == 0 ? FieldEvaluationStatus.Success : FieldEvaluationStatus.NotYetEvaluated;

        public void Evaluate()
        {
            var m = System.Text.RegularExpressions.Regex.Match(m_code, @"%<\\AcVar\s+(\w+)[^>]*>%");
            if (!m.Success) { m_value = m_code; return; }
            Database db = Database ?? HostApplicationServices.WorkingDatabase;
            var p = db?.GetType().GetProperty(m.Groups[1].Value, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
            m_value = p != null ? Convert.ToString(p.GetValue(db), System.Globalization.CultureInfo.InvariantCulture) : "####";
        }

        public override string ToString() => m_value;
    }
}

namespace Autodesk.AutoCAD.DatabaseServices.Filters
{
    /// <summary>A filter kept in an object's extension dictionary (ACAD_FILTER).</summary>
    [Wrapper("AcDbFilter")]
    public abstract class Filter : DBObject { protected Filter() { } }

    /// <summary>What a spatial filter clips to: a boundary in its plane, elevation and clip depths.</summary>
    public struct SpatialFilterDefinition
    {
        private readonly Point2d[] m_points;
        public SpatialFilterDefinition(Point2dCollection points, Vector3d normal, double elevation, double frontClip, double backClip, bool enabled)
        { m_points = points.ToArray(); Normal = normal; Elevation = elevation; FrontClip = frontClip; BackClip = backClip; Enabled = enabled; }
        public Point2dCollection GetPoints() { var c = new Point2dCollection(); if (m_points != null) c.AddRange(m_points); return c; }
        public Vector3d Normal { get; }
        public double Elevation { get; }
        public double FrontClip { get; }
        public double BackClip { get; }
        public bool Enabled { get; }
    }

    /// <summary>The clip of a block reference (XCLIP).</summary>
    [Wrapper("AcDbSpatialFilter"), DxfName("SPATIAL_FILTER")]
    public class SpatialFilter : Filter
    {
        public SpatialFilter() { }
        public SpatialFilterDefinition Definition { get; set; }
        public bool Inverted { get; set; }
        public Matrix3d OriginalInverseBlockTransform { get; set; } = Matrix3d.Identity;
        public Matrix3d ClipSpaceToWorldCoordinateSystemTransform { get; set; } = Matrix3d.Identity;
    }
}
