// Stand-in for the host database's transactions. A transaction remembers, for each object it
// opened for write, a snapshot of its persistent fields (DrawingFiler), and the objects added to a
// database while it was open. Commit hands both to the enclosing transaction (or forgets them at the
// outermost level); Abort, or Dispose without Commit, puts every snapshot back and takes the new
// objects out of their database, so an aborted transaction leaves the drawing as it found it.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    [Wrapper("AcDbTransaction")]
    public class Transaction : DisposableWrapper
    {
        private TransactionManager m_manager;
        private Database m_database;          // whose stack holds this transaction (null: not stacked)
        private bool m_ended;
        private readonly Dictionary<DBObject, string> m_snapshots = new Dictionary<DBObject, string>();
        private readonly List<DBObject> m_opened = new List<DBObject>();
        private readonly HashSet<DBObject> m_new = new HashSet<DBObject>();

        /// <summary>A wrapper of a transaction the host started, behind its native pointer: it shares the
        /// transaction's records, and with autoDelete disposing it ends that transaction.</summary>
        protected internal Transaction(IntPtr unmanagedPointer, bool autoDelete) : this((Transaction)StandIn.Native.Get(unmanagedPointer)) { Attach(unmanagedPointer, autoDelete); }
        internal Transaction(TransactionManager manager, bool stacked) { m_manager = manager; Start(stacked); }

        /// <summary>Another wrapper of an open transaction (what TopTransaction gives): it shares the
        /// transaction's records, and disposing it leaves the transaction open, as the host's does.</summary>
        private Transaction(Transaction open) { m_manager = open.m_manager; m_open = open; m_snapshots = open.m_snapshots; m_opened = open.m_opened; m_new = open.m_new; }
        private readonly Transaction m_open;
        private bool IsBorrowed => m_open != null;
        internal Transaction Borrow() => IsBorrowed ? this : new Transaction(this);

        public virtual TransactionManager TransactionManager => m_manager;

        /// <summary>Puts the transaction on its database's stack.</summary>
        private void Start(bool stacked)
        {
            if (stacked && (m_database = TransactionManager?.Database) != null) m_database.Transactions.Add(this);
        }

        internal bool IsNew(DBObject obj) => m_new.Contains(obj);

        internal void Snapshot(DBObject obj)
        {
            if (m_ended || m_new.Contains(obj) || m_snapshots.ContainsKey(obj)) return;
            m_snapshots[obj] = DrawingFiler.Snapshot(obj);
        }

        internal void Added(DBObject obj)
        {
            if (!m_ended) m_new.Add(obj);
        }

        public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => GetObject(id, mode, openErased, false);

        public virtual DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            if (id.IsNull) throw new Runtime.Exception(ErrorStatus.NullObjectId);
            DBObject obj = id.Target ?? throw new Runtime.Exception(ErrorStatus.WasErased);
            if (obj.IsErased && !openErased) throw new Runtime.Exception(ErrorStatus.WasErased);
            obj.OpenAs(mode, this);
            m_opened.Add(obj);
            return obj;
        }

        public virtual void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
            if (add) { if (obj.m_slot == null) throw new Runtime.Exception(ErrorStatus.NotInDatabase); m_new.Add(obj); m_opened.Add(obj); }
            else m_new.Remove(obj);
        }

        public DBObjectCollection GetAllObjects()
        {
            var all = new DBObjectCollection();
            foreach (DBObject o in m_opened) if (!all.Contains(o)) all.Add(o);
            return all;
        }

        public virtual void Commit()
        {
            if (IsBorrowed) { m_open.Commit(); return; }
            if (m_ended) throw new Runtime.Exception(ErrorStatus.InvalidInput);
            Transaction outer = End();
            if (outer != null)
            {
                foreach (KeyValuePair<DBObject, string> s in m_snapshots)
                    if (!outer.m_new.Contains(s.Key) && !outer.m_snapshots.ContainsKey(s.Key)) outer.m_snapshots[s.Key] = s.Value;
                foreach (DBObject o in m_new) outer.m_new.Add(o);
                outer.m_opened.AddRange(m_opened);
                return;
            }
            foreach (DBObject o in m_opened) o.CloseOpen();
            foreach (DBObject o in m_snapshots.Keys) if (o.m_slot != null) o.Database.OnObjectModified(o);
        }

        public virtual void Abort()
        {
            if (IsBorrowed) { m_open.Abort(); return; }
            if (m_ended) return;
            Transaction outer = End();
            foreach (KeyValuePair<DBObject, string> s in m_snapshots) DrawingFiler.Restore(s.Key, s.Value);
            foreach (DBObject o in m_new) o.Database?.RemoveObject(o);
            if (outer == null) foreach (DBObject o in m_opened) o.CloseOpen();
        }

        /// <summary>Takes the transaction off its stack and returns the one it was nested in.</summary>
        private Transaction End()
        {
            m_ended = true;
            if (m_database == null) return null;
            List<Transaction> stack = m_database.Transactions;
            int i = stack.IndexOf(this);
            if (i >= 0) stack.RemoveAt(i);
            return i > 0 ? stack[i - 1] : null;
        }

        protected override void Dispose(bool disposing)
        {
            if (!m_ended && !IsBorrowed) Abort();
            base.Dispose(disposing);
        }

        protected override void DeleteUnmanagedObject() => m_open.Dispose();
    }

    /// <summary>A transaction that keeps no place on the stack.</summary>
    public sealed class OpenCloseTransaction : Transaction
    {
        internal OpenCloseTransaction(TransactionManager manager) : base(manager, false) { }
    }

    [Wrapper("AcDbTransactionManager")]
    public class TransactionManager : DisposableWrapper
    {
        private readonly Database m_database;

        protected internal TransactionManager(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }
        internal TransactionManager(Database database) { m_database = database; }

        /// <summary>The database whose transactions this manages: its own, or for the application's
        /// manager the database its native pointer stands for, else the working database.</summary>
        internal Database Database => m_database ?? StandIn.Native.Get(UnmanagedObject) as Database ?? HostApplicationServices.WorkingDatabase;

        public virtual Transaction StartTransaction() => new Transaction(this, true);
        public virtual OpenCloseTransaction StartOpenCloseTransaction() => new OpenCloseTransaction(this);

        public Transaction TopTransaction
        {
            get { List<Transaction> s = Database?.Transactions; return s == null || s.Count == 0 ? null : s[s.Count - 1].Borrow(); }
        }

        public int NumberOfActiveTransactions => Database?.Transactions.Count ?? 0;

        public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => GetObject(id, mode, openErased, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            Transaction top = TopTransaction ?? throw new Runtime.Exception(ErrorStatus.InvalidInput, "No active transaction");
            return top.GetObject(id, mode, openErased, forceOpenOnLockedLayer);
        }

        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
            Transaction top = TopTransaction ?? throw new Runtime.Exception(ErrorStatus.InvalidInput, "No active transaction");
            top.AddNewlyCreatedDBObject(obj, add);
        }

    }
}
