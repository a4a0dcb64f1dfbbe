// Stand-in for the host database's object ids and handles. An ObjectId is, as in the host, one
// pointer-sized value (OldIdPtr); here it is a number that keys a static table of slots, each slot
// naming its database, its handle and the object it holds (null once the object is gone).
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead = 0, ForWrite = 1, ForNotify = 2 }

    /// <summary>A database-wide unique number of an object, shown as hexadecimal.</summary>
    public struct Handle : IEquatable<Handle>
    {
        private readonly long m_value;
        public Handle(long value) { m_value = value; }
        public long Value => m_value;
        public bool IsNull => m_value == 0;
        public override string ToString() => m_value.ToString("X");
        public bool Equals(Handle other) => m_value == other.m_value;
        public override bool Equals(object obj) => obj is Handle h && h.m_value == m_value;
        public override int GetHashCode() => m_value.GetHashCode();
        public static bool operator ==(Handle a, Handle b) => a.m_value == b.m_value;
        public static bool operator !=(Handle a, Handle b) => a.m_value != b.m_value;
        public static Handle Parse(string hex) => new Handle(Convert.ToInt64(hex, 16));
    }

    /// <summary>The place of one object in one database.</summary>
    internal sealed class IdSlot
    {
        internal readonly IntPtr Key;
        internal readonly Database Database;
        internal readonly long Handle;
        internal DBObject Object;
        internal IdSlot(IntPtr key, Database db, long handle) { Key = key; Database = db; Handle = handle; }
    }

    [Wrapper("AcDbObjectId")]
    public struct ObjectId : IComparable<ObjectId>, IEquatable<ObjectId>
    {
        private static readonly Dictionary<IntPtr, IdSlot> s_slots = new Dictionary<IntPtr, IdSlot>();
        private static long s_next = 0x10000;
        private readonly IntPtr m_id;

        public ObjectId(IntPtr id) { m_id = id; }

        internal static IdSlot NewSlot(Database db, long handle)
        {
            lock (s_slots)
            {
                s_next += 16;
                var slot = new IdSlot(new IntPtr(s_next), db, handle);
                s_slots[slot.Key] = slot;
                return slot;
            }
        }

        internal static ObjectId Of(IdSlot slot) => slot == null ? Null : new ObjectId(slot.Key);

        internal IdSlot Slot
        {
            get
            {
                if (m_id == IntPtr.Zero) return null;
                lock (s_slots) return s_slots.TryGetValue(m_id, out IdSlot s) ? s : null;
            }
        }

        internal DBObject Target => Slot?.Object;

        public static ObjectId Null => default(ObjectId);
        public IntPtr OldIdPtr => m_id;
        public long OldId => m_id.ToInt64();
        public bool IsNull => m_id == IntPtr.Zero;
        public bool IsValid => Target != null;
        public bool IsResident => Target != null;
        public bool IsErased { get { DBObject o = Target; return o != null && o.IsErased; } }
        public bool IsEffectivelyErased
        {
            get
            {
                DBObject o = Target;
                for (int depth = 0; o != null && depth < 64; depth++, o = o.OwnerId.Target)
                    if (o.IsErased) return true;
                return false;
            }
        }
        public bool IsWellBehaved => Target != null;
        /// <summary>
        /// The stub has no redirected ids, so ConvertToRedirectedId gives back the same id and
        /// OriginalDatabase always equals Database; in AutoCAD, an id redirected into an external
        /// reference gives the id and database it stands for there.
        /// </summary>
        public ObjectId ConvertToRedirectedId() => this;
        public Database Database => Slot?.Database;
        public Database OriginalDatabase => Slot?.Database;
        public Handle Handle { get { IdSlot s = Slot; return s == null ? new Handle(0) : new Handle(s.Handle); } }
        public RXClass ObjectClass { get { DBObject o = Target; return o == null ? null : RXClass.GetClass(o.GetType()); } }

        public DBObject GetObject(OpenMode mode) => GetObject(mode, false, false);
        public DBObject GetObject(OpenMode mode, bool openErased) => GetObject(mode, openErased, false);
        public DBObject GetObject(OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            Database db = Database ?? throw new Runtime.Exception(ErrorStatus.NullObjectId);
            Transaction tr = db.TransactionManager.TopTransaction;
            // With no transaction running, this stub opens the object directly through Open.
            // AutoCAD's ObjectId.GetObject instead throws eNoActiveTransactions when no
            // transaction is active.
            return tr != null ? tr.GetObject(this, mode, openErased, forceOpenOnLockedLayer) : Open(mode, openErased, forceOpenOnLockedLayer);
        }

        public DBObject Open(OpenMode mode) => Open(mode, false, false);
        public DBObject Open(OpenMode mode, bool openErased) => Open(mode, openErased, false);
        public DBObject Open(OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            if (IsNull) throw new Runtime.Exception(ErrorStatus.NullObjectId);
            DBObject o = Target ?? throw new Runtime.Exception(ErrorStatus.WasErased);
            if (o.IsErased && !openErased) throw new Runtime.Exception(ErrorStatus.WasErased);
            o.OpenAs(mode, null);
            return o;
        }

        public int CompareTo(ObjectId other) => m_id.ToInt64().CompareTo(other.m_id.ToInt64());
        public bool Equals(ObjectId other) => m_id == other.m_id;
        public override bool Equals(object obj) => obj is ObjectId o && o.m_id == m_id;
        public override int GetHashCode() => m_id.GetHashCode();
        public override string ToString() => "(" + m_id.ToInt64() + ")";
        public static bool operator ==(ObjectId a, ObjectId b) => a.m_id == b.m_id;
        public static bool operator !=(ObjectId a, ObjectId b) => a.m_id != b.m_id;
        public static bool operator <(ObjectId a, ObjectId b) => a.CompareTo(b) < 0;
        public static bool operator >(ObjectId a, ObjectId b) => a.CompareTo(b) > 0;
        public static bool operator <=(ObjectId a, ObjectId b) => a.CompareTo(b) <= 0;
        public static bool operator >=(ObjectId a, ObjectId b) => a.CompareTo(b) >= 0;
    }

    /// <summary>An ordered list of object ids.</summary>
    public class ObjectIdCollection : DisposableWrapper, IList, IEnumerable<ObjectId>
    {
        private readonly List<ObjectId> m_ids = new List<ObjectId>();
        public ObjectIdCollection() { }
        public ObjectIdCollection(ObjectId[] ids) { m_ids.AddRange(ids); }
        internal ObjectIdCollection(IEnumerable<ObjectId> ids) { m_ids.AddRange(ids); }

        public ObjectId this[int index] { get => m_ids[index]; set => m_ids[index] = value; }
        public int Count => m_ids.Count;
        public int Add(ObjectId value) { m_ids.Add(value); return m_ids.Count - 1; }
        public void Insert(int index, ObjectId value) => m_ids.Insert(index, value);
        public void Remove(ObjectId value) => m_ids.Remove(value);
        public void RemoveAt(int index) => m_ids.RemoveAt(index);
        public bool Contains(ObjectId value) => m_ids.Contains(value);
        public int IndexOf(ObjectId value) => m_ids.IndexOf(value);
        public void Clear() => m_ids.Clear();
        public void CopyTo(ObjectId[] array, int index) => m_ids.CopyTo(array, index);
        public IEnumerator<ObjectId> GetEnumerator() => m_ids.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => m_ids.GetEnumerator();

        object IList.this[int index] { get => m_ids[index]; set => m_ids[index] = (ObjectId)value; }
        bool IList.IsReadOnly => false;
        bool IList.IsFixedSize => false;
        int IList.Add(object value) => Add((ObjectId)value);
        bool IList.Contains(object value) => value is ObjectId id && Contains(id);
        int IList.IndexOf(object value) => value is ObjectId id ? IndexOf(id) : -1;
        void IList.Insert(int index, object value) => Insert(index, (ObjectId)value);
        void IList.Remove(object value) { if (value is ObjectId id) Remove(id); }
        void ICollection.CopyTo(Array array, int index) => ((ICollection)m_ids).CopyTo(array, index);
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => m_ids;
    }

    public enum DuplicateRecordCloning { NotApplicable = 0, Ignore = 1, Replace = 2, XrefMangleName = 3, MangleName = 4, Merge = 5, MergeSortVertices = 6, Mask = 7 }

    public enum DeepCloneType { Copy = 1, Explode = 2, Xref = 3, XrefBind = 4, Insert = 5, InsertCopy = 6, CopyClipboard = 7, Wblock = 8, WblockObjects = 9 }

    /// <summary>One source id and the id of its clone.</summary>
    public struct IdPair
    {
        public IdPair(ObjectId key, ObjectId value, bool isCloned, bool isPrimary, bool isOwnerXlated)
        { Key = key; Value = value; IsCloned = isCloned; IsPrimary = isPrimary; IsOwnerTranslated = isOwnerXlated; }
        public ObjectId Key { get; }
        public ObjectId Value { get; set; }
        public bool IsCloned { get; }
        public bool IsPrimary { get; }
        public bool IsOwnerTranslated { get; }
    }

    /// <summary>The map from source ids to clone ids that a deep clone or wblock fills.</summary>
    public class IdMapping : IEnumerable<IdPair>, IDisposable
    {
        private readonly Dictionary<ObjectId, IdPair> m_pairs = new Dictionary<ObjectId, IdPair>();
        private readonly List<ObjectId> m_order = new List<ObjectId>();
        public Database OriginalDatabase { get; internal set; }
        public Database DestinationDatabase { get; set; }
        public DeepCloneType DeepCloneContext { get; internal set; } = DeepCloneType.Copy;
        public DuplicateRecordCloning DuplicateRecordCloning { get; internal set; } = DuplicateRecordCloning.Ignore;

        public void Add(IdPair pair)
        {
            if (!m_pairs.ContainsKey(pair.Key)) m_order.Add(pair.Key);
            m_pairs[pair.Key] = pair;
        }

        public IdPair Lookup(ObjectId key)
        {
            if (!m_pairs.TryGetValue(key, out IdPair pair)) throw new Runtime.Exception(ErrorStatus.KeyNotFound);
            return pair;
        }

        internal bool TryLookup(ObjectId key, out ObjectId value)
        {
            bool found = m_pairs.TryGetValue(key, out IdPair p);
            value = found ? p.Value : ObjectId.Null;
            return found;
        }

        public bool Contains(ObjectId key) => m_pairs.ContainsKey(key);
        public IdPair this[ObjectId key] => Lookup(key);
        public void Delete(ObjectId key) { m_pairs.Remove(key); m_order.Remove(key); }
        /// <summary>
        /// Dispose frees nothing in this stub. In AutoCAD, IdMapping wraps a native map that
        /// Dispose releases.
        /// </summary>
        public void Dispose() { }
        public IEnumerator<IdPair> GetEnumerator() { foreach (ObjectId k in m_order.ToArray()) yield return m_pairs[k]; }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
