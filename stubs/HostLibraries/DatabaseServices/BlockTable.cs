// Stand-in for the host database's block table and block table records (model space, paper
// spaces, block definitions and external references): each record owns its entities, in order.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    [Wrapper("AcDbBlockTable"), DxfName("BLOCK_TABLE")]
    public sealed class BlockTable : SymbolTable
    {
        public BlockTable() { }
        internal override bool IsValidRecordType(SymbolTableRecord r) => r is BlockTableRecord;
    }

    [Wrapper("AcDbBlockTableRecord"), DxfName("BLOCK_RECORD")]
    public sealed class BlockTableRecord : SymbolTableRecord, IEnumerable<ObjectId>, IEnumerable
    {
        public const string ModelSpace = "*Model_Space";
        public const string PaperSpace = "*Paper_Space";

        private List<ObjectId> m_entities = new List<ObjectId>();
        [NonSerialized] private bool m_includingErased;

        public BlockTableRecord() { }

        public Point3d Origin { get; set; }
        public string Comments { get; set; } = "";
        public string PathName { get; set; } = "";
        public ObjectId LayoutId { get; set; }
        public bool Explodable { get; set; } = true;
        public UnitsValue Units { get; set; }
        public BlockScaling BlockScaling { get; set; }
        public bool IsFromExternalReference => !string.IsNullOrEmpty(PathName);
        public bool IsFromOverlayReference { get; set; }
        public bool IsUnloaded { get; set; }
        /// <summary>
        /// Only NotAnXref, Resolved or Unloaded can come out of this stub, decided by the path name
        /// and the unloaded flag; the host can also report Unreferenced, FileNotFound and
        /// Unresolved.
        /// </summary>
        public XrefStatus XrefStatus => IsFromExternalReference ? (IsUnloaded ? XrefStatus.Unloaded : XrefStatus.Resolved) : XrefStatus.NotAnXref;
        public bool IsLayout => !LayoutId.IsNull || Name.StartsWith(ModelSpace, StringComparison.OrdinalIgnoreCase) || Name.StartsWith(PaperSpace, StringComparison.OrdinalIgnoreCase);
        public bool IsAnonymous => Name.StartsWith("*") && !IsLayout;
        /// <summary>
        /// This is always false in this stub, whereas the host reports whether the block definition
        /// is a dynamic block.
        /// </summary>
        public bool IsDynamicBlock => false;

        public bool HasAttributeDefinitions
        {
            get { foreach (ObjectId id in this) if (id.Target is AttributeDefinition) return true; return false; }
        }

        public BlockTableRecord IncludingErased
        {
            get { var view = (BlockTableRecord)MemberwiseClone(); view.m_includingErased = true; return view; }
        }

        public ObjectId AppendEntity(Entity entity)
        {
            if (entity == null) throw new Runtime.Exception(ErrorStatus.NullPtr);
            Database db = Database ?? throw new Runtime.Exception(ErrorStatus.NotInDatabase);
            Touch();
            entity.SetDefaultsIfUnset(db);
            ObjectId id = db.AddObject(entity, ObjectId);
            m_entities.Add(id);
            return id;
        }

        /// <summary>Ids of the block references that insert this block (nested ones too unless directOnly).</summary>
        public ObjectIdCollection GetBlockReferenceIds(bool directOnly, bool forceValidity)
        {
            var result = new ObjectIdCollection();
            var blocks = new List<ObjectId> { ObjectId };
            for (int i = 0; i < blocks.Count; i++)
                foreach (DBObject o in Database.AllObjects())
                    if (o is BlockReference br && !br.IsErased && br.BlockTableRecord == blocks[i])
                    {
                        if (i == 0) result.Add(br.ObjectId);
                        if (!directOnly && !blocks.Contains(br.OwnerId)) blocks.Add(br.OwnerId);
                    }
            if (!directOnly)
                foreach (DBObject o in Database.AllObjects())
                    if (o is BlockReference br && !br.IsErased && blocks.IndexOf(br.BlockTableRecord) > 0 && !result.Contains(br.ObjectId)) result.Add(br.ObjectId);
            return result;
        }

        /// <summary>
        /// This stub always gives an empty collection, whereas the host lists the anonymous blocks
        /// made from a dynamic block.
        /// </summary>
        public ObjectIdCollection GetAnonymousBlockIds() => new ObjectIdCollection();

        /// <summary>The draw order table of the record's entities, made on first use (in its extension dictionary).</summary>
        public ObjectId DrawOrderTableId
        {
            get
            {
                if (Database == null) return ObjectId.Null;
                if (!(ExtensionDictionary.Target is DBDictionary d)) { CreateExtensionDictionary(); d = (DBDictionary)ExtensionDictionary.Target; }
                return d.Contains("ACAD_SORTENTS") ? d.GetAt("ACAD_SORTENTS") : d.SetAt("ACAD_SORTENTS", new DrawOrderTable());
            }
        }

        internal void RemoveEntity(ObjectId id) { Touch(); m_entities.Remove(id); }
        internal void InsertEntity(int index, ObjectId id) { Touch(); m_entities.Insert(index, id); }
        internal IList<ObjectId> EntityIds => m_entities;

        public IEnumerator<ObjectId> GetEnumerator()
        {
            foreach (ObjectId id in m_entities.ToArray())
            {
                DBObject o = id.Target;
                if (o != null && (m_includingErased || !o.IsErased)) yield return id;
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public enum BlockScaling { Any = 0, Uniform = 1 }
    public enum XrefStatus { NotAnXref = 0, Resolved = 1, Unloaded = 2, Unreferenced = 3, FileNotFound = 4, Unresolved = 5 }
}
