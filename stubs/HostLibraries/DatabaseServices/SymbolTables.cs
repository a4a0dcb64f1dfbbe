// Stand-in for the host database's symbol tables (blocks, layers, linetypes, text styles, dimension
// styles, views, UCSs, viewports, registered applications) and their records.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>An owner of named records, kept in the order they were added.</summary>
    [Wrapper("AcDbSymbolTable")]
    public abstract class SymbolTable : DBObject, IEnumerable<ObjectId>, IEnumerable
    {
        private List<ObjectId> m_records = new List<ObjectId>();
        [NonSerialized] private bool m_includingErased;

        protected SymbolTable() { }
        protected internal SymbolTable(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }

        internal IEnumerable<SymbolTableRecord> Records(bool withErased)
        {
            foreach (ObjectId id in m_records.ToArray())
                if (id.Target is SymbolTableRecord r && (withErased || !r.IsErased)) yield return r;
        }

        private SymbolTableRecord Find(string name)
        {
            foreach (SymbolTableRecord r in Records(false))
                if (string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase)) return r;
            return null;
        }

        public bool Has(string key) => Find(key) != null;
        public bool Has(ObjectId id) => m_records.Contains(id) && !id.IsErased;

        public ObjectId this[string key] => Find(key)?.ObjectId ?? throw new Runtime.Exception(ErrorStatus.KeyNotFound, key);

        public SymbolTable IncludingErased
        {
            get { var view = (SymbolTable)MemberwiseClone(); view.m_includingErased = true; return view; }
        }

        public ObjectId Add(SymbolTableRecord value)
        {
            if (value == null) throw new Runtime.Exception(ErrorStatus.NullPtr);
            if (!IsValidRecordType(value)) throw new Runtime.Exception(ErrorStatus.WrongObjectType);
            if (string.IsNullOrEmpty(value.Name) || Has(value.Name)) throw new Runtime.Exception(ErrorStatus.DuplicateKey, value.Name);
            Database db = Database ?? throw new Runtime.Exception(ErrorStatus.NotInDatabase);
            Touch();
            ObjectId id = db.AddObject(value, ObjectId);
            m_records.Add(id);
            return id;
        }

        internal abstract bool IsValidRecordType(SymbolTableRecord record);

        public IEnumerator<ObjectId> GetEnumerator()
        {
            foreach (SymbolTableRecord r in Records(m_includingErased)) yield return r.ObjectId;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    [Wrapper("AcDbSymbolTableRecord")]
    public abstract class SymbolTableRecord : DBObject
    {
        private string m_name = "";

        protected SymbolTableRecord() { }
        protected internal SymbolTableRecord(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }

        public string Name
        {
            get => m_name;
            set
            {
                if (value == m_name) return;
                if (OwnerId.Target is SymbolTable t && t.Has(value) && !string.Equals(value, m_name, StringComparison.OrdinalIgnoreCase))
                    throw new Runtime.Exception(ErrorStatus.DuplicateKey, value);
                m_name = value ?? "";
            }
        }

        /// <summary>Named as an external reference's record is (xref|name).</summary>
        public bool IsDependent => m_name.IndexOf('|') > 0;
        /// <summary>
        /// IsResolved is fixed at true in this stub; in AutoCAD a record from an external reference
        /// that failed to resolve reports false.
        /// </summary>
        public bool IsResolved => true;
    }

    [Wrapper("AcDbLayerTable"), DxfName("LAYER_TABLE")]
    public sealed class LayerTable : SymbolTable
    {
        public LayerTable() { }
        internal override bool IsValidRecordType(SymbolTableRecord r) => r is LayerTableRecord;
        /// <summary>
        /// GenerateUsageData has an empty body here; in AutoCAD it works out which layers are in
        /// use, so that each layer record's IsUsed reflects that.
        /// </summary>
        public void GenerateUsageData() { }
    }

    [Wrapper("AcDbLinetypeTable"), DxfName("LTYPE_TABLE")]
    public sealed class LinetypeTable : SymbolTable
    {
        public LinetypeTable() { }
        internal override bool IsValidRecordType(SymbolTableRecord r) => r is LinetypeTableRecord;
    }

    [Wrapper("AcDbTextStyleTable"), DxfName("STYLE_TABLE")]
    public sealed class TextStyleTable : SymbolTable
    {
        public TextStyleTable() { }
        internal override bool IsValidRecordType(SymbolTableRecord r) => r is TextStyleTableRecord;
    }

    [Wrapper("AcDbDimStyleTable"), DxfName("DIMSTYLE_TABLE")]
    public sealed class DimStyleTable : SymbolTable
    {
        public DimStyleTable() { }
        internal override bool IsValidRecordType(SymbolTableRecord r) => r is DimStyleTableRecord;
    }

    [Wrapper("AcDbRegAppTable"), DxfName("APPID_TABLE")]
    public sealed class RegAppTable : SymbolTable
    {
        public RegAppTable() { }
        internal override bool IsValidRecordType(SymbolTableRecord r) => r is RegAppTableRecord;
    }

    [Wrapper("AcDbUCSTable"), DxfName("UCS_TABLE")]
    public sealed class UcsTable : SymbolTable
    {
        public UcsTable() { }
        internal override bool IsValidRecordType(SymbolTableRecord r) => r is UcsTableRecord;
    }

    [Wrapper("AcDbAbstractViewTable")]
    public abstract class AbstractViewTable : SymbolTable
    {
        protected AbstractViewTable() { }
    }

    [Wrapper("AcDbViewTable"), DxfName("VIEW_TABLE")]
    public sealed class ViewTable : AbstractViewTable
    {
        public ViewTable() { }
        internal override bool IsValidRecordType(SymbolTableRecord r) => r is ViewTableRecord;
    }

    [Wrapper("AcDbViewportTable"), DxfName("VPORT_TABLE")]
    public sealed class ViewportTable : AbstractViewTable
    {
        public ViewportTable() { }
        internal override bool IsValidRecordType(SymbolTableRecord r) => r is ViewportTableRecord;
    }

    [Wrapper("AcDbRegAppTableRecord"), DxfName("APPID")]
    public sealed class RegAppTableRecord : SymbolTableRecord
    {
        public RegAppTableRecord() { }
    }

    [Wrapper("AcDbUCSTableRecord"), DxfName("UCS")]
    public sealed class UcsTableRecord : SymbolTableRecord
    {
        public UcsTableRecord() { }
        public Geometry.Point3d Origin { get; set; }
        public Geometry.Vector3d XAxis { get; set; } = Geometry.Vector3d.XAxis;
        public Geometry.Vector3d YAxis { get; set; } = Geometry.Vector3d.YAxis;
    }
}
