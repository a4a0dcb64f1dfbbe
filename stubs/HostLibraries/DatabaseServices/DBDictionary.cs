// Stand-in for the host database's dictionaries: named entries, each an object the dictionary owns
// (or, for a hard-pointer dictionary, references), enumerated in key order.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public struct DBDictionaryEntry
    {
        public DBDictionaryEntry(string key, ObjectId value) { Key = key; Value = value; }
        public string Key { get; }
        public ObjectId Value { get; }
        public static implicit operator DictionaryEntry(DBDictionaryEntry e) => new DictionaryEntry(e.Key, e.Value);
    }

    [Wrapper("AcDbDictionary"), DxfName("DICTIONARY")]
    public class DBDictionary : DBObject, IEnumerable<DBDictionaryEntry>, IEnumerable
    {
        private SortedDictionary<string, ObjectId> m_entries = new SortedDictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);

        public DBDictionary() { }
        protected internal DBDictionary(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }

        public bool TreatElementsAsHard { get; set; }
        public DuplicateRecordCloning MergeStyle { get; set; } = DuplicateRecordCloning.Ignore;

        private bool Live(ObjectId id) => id.Target != null && !id.IsErased;

        public int Count { get { int n = 0; foreach (ObjectId id in m_entries.Values) if (Live(id)) n++; return n; } }
        public bool Contains(string key) => key != null && m_entries.TryGetValue(key, out ObjectId id) && Live(id);
        public bool Contains(ObjectId id) => m_entries.ContainsValue(id) && Live(id);

        public ObjectId GetAt(string key)
        {
            if (key != null && m_entries.TryGetValue(key, out ObjectId id) && Live(id)) return id;
            throw new Runtime.Exception(ErrorStatus.KeyNotFound, key);
        }

        public string NameAt(ObjectId id)
        {
            foreach (KeyValuePair<string, ObjectId> e in m_entries) if (e.Value == id) return e.Key;
            throw new Runtime.Exception(ErrorStatus.KeyNotFound);
        }

        /// <summary>Adds or replaces an entry; a new object joins the dictionary's database with the dictionary as its owner.</summary>
        public ObjectId SetAt(string searchKey, DBObject newValue)
        {
            if (newValue == null) throw new Runtime.Exception(ErrorStatus.NullPtr);
            Database db = Database ?? throw new Runtime.Exception(ErrorStatus.NotInDatabase);
            Touch();
            if (m_entries.TryGetValue(searchKey, out ObjectId old) && old.Target != null && old.Target != newValue && !old.IsErased)
                old.Target.Erase();
            ObjectId id = newValue.m_slot == null ? db.AddObject(newValue, ObjectId) : newValue.ObjectId;
            if (!TreatElementsAsHard) { newValue.Touch(); newValue.OwnerId = ObjectId; }
            m_entries[searchKey] = id;
            return id;
        }

        public ObjectId Remove(string key)
        {
            ObjectId id = GetAt(key);
            Touch();
            m_entries.Remove(key);
            return id;
        }

        public void Remove(ObjectId objId)
        {
            foreach (KeyValuePair<string, ObjectId> e in m_entries)
                if (e.Value == objId) { Touch(); m_entries.Remove(e.Key); return; }
            throw new Runtime.Exception(ErrorStatus.KeyNotFound);
        }

        public void SetName(string oldName, string newName)
        {
            ObjectId id = GetAt(oldName);
            if (Contains(newName)) throw new Runtime.Exception(ErrorStatus.DuplicateKey, newName);
            Touch();
            m_entries.Remove(oldName);
            m_entries[newName] = id;
        }

        public IEnumerator<DBDictionaryEntry> GetEnumerator()
        {
            foreach (KeyValuePair<string, ObjectId> e in new List<KeyValuePair<string, ObjectId>>(m_entries))
                if (Live(e.Value)) yield return new DBDictionaryEntry(e.Key, e.Value);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
