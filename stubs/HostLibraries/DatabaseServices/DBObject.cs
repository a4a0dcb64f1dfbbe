// Stand-in for the host database's object base class.
//
// HOW OBJECTS KEEP THEIR DATA (the extension point for new object types):
// every DBObject keeps its persistent data in ordinary instance fields, auto-property backing
// fields included, of its class and its base classes. DrawingFiler (DrawingFiler.cs) walks those
// fields by reflection: it writes and reads drawing files, takes the snapshots that let an aborted
// transaction undo its changes, and copies objects for Clone, DeepClone and Wblock. A new object
// type therefore needs no storage code: derive from DBObject/Entity/Curve…, keep state in fields
// or auto-properties (values: primitives, strings, enums, ObjectId, geometry structs, arrays,
// List<T>/Dictionary<K,V>, plain classes made of the same), give it a parameterless constructor
// (any access) and, if its file name should not be its upper-cased class name, [DxfName("…")].
// Fields marked [NonSerialized] and delegate (event) fields are run-time state and are skipped.
// An object that owns others (an entity list, dictionary entries …) holds their ids in fields and
// each owned object's OwnerId names it; that is how deep clones find what to copy with it.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum AnnotativeStates { NotApplicable = 0, True = 1, False = 2 }

    [Wrapper("AcDbObject")]
    public abstract class DBObject : Drawable
    {
        [NonSerialized] internal IdSlot m_slot;
        [NonSerialized] private bool m_writeEnabled;
        [NonSerialized] private bool m_readEnabled;

        private ObjectId m_ownerId;
        private bool m_erased;
        private ObjectId m_extensionDictionary;
        private TypedValue[] m_xdata;
        private AnnotativeStates m_annotative;
        private List<ObjectId> m_contexts;

        protected DBObject() { }
        protected internal DBObject(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }

        public ObjectId ObjectId => ObjectId.Of(m_slot);
        public override ObjectId Id => ObjectId.Of(m_slot);
        public Handle Handle => new Handle(m_slot?.Handle ?? 0);
        public Database Database => m_slot?.Database;
        public override bool IsPersistent => m_slot != null;
        public ObjectId OwnerId { get => m_ownerId; internal set => m_ownerId = value; }
        public bool IsErased => m_erased;
        public bool IsWriteEnabled => m_writeEnabled;
        public bool IsReadEnabled => m_readEnabled || m_writeEnabled;
        public bool IsNotifyEnabled => false;
        public bool IsNewObject => m_slot != null && Database.TransactionManager.TopTransaction?.IsNew(this) == true;
        public bool IsAProxy => false;
        public bool IsTransactionResident => m_slot != null && Database.TransactionManager.TopTransaction != null;
        public virtual AnnotativeStates Annotative { get => m_annotative; set => m_annotative = value; }
        public ObjectId ExtensionDictionary => m_extensionDictionary;
        /// <summary>The object's automation object: with no separate COM layer here, the object itself.</summary>
        public object AcadObject => this;

        public ResultBuffer XData
        {
            get => m_xdata == null ? null : new ResultBuffer(m_xdata);
            set => m_xdata = value?.AsArray();
        }

        public ResultBuffer GetXDataForApplication(string appName)
        {
            if (m_xdata == null) return null;
            var rb = new ResultBuffer();
            bool inApp = false;
            foreach (TypedValue tv in m_xdata)
            {
                if (tv.TypeCode == (short)DxfCode.ExtendedDataRegAppName) inApp = string.Equals(tv.Value as string, appName, StringComparison.OrdinalIgnoreCase);
                if (inApp) rb.Add(tv);
            }
            return rb.Count == 0 ? null : rb;
        }

        internal void OpenAs(OpenMode mode, Transaction tr)
        {
            if (mode == OpenMode.ForWrite)
            {
                tr?.Snapshot(this);
                m_writeEnabled = true;
            }
            m_readEnabled = true;
        }

        internal void CloseOpen() { m_writeEnabled = false; m_readEnabled = false; }

        /// <summary>Takes an undo snapshot in the database's open transaction before a change.</summary>
        internal void Touch() => Database?.TransactionManager.TopTransaction?.Snapshot(this);

        public void UpgradeOpen() { Touch(); m_writeEnabled = true; }
        public void DowngradeOpen() { m_writeEnabled = false; m_readEnabled = true; }
        public void UpgradeFromNotify() => UpgradeOpen();
        public void DowngradeToNotify(bool wasWritten) => DowngradeOpen();

        public void Close()
        {
            bool wrote = m_writeEnabled;
            CloseOpen();
            if (wrote && m_slot != null) Database.OnObjectModified(this);
        }

        public void Cancel() => CloseOpen();

        protected override void Dispose(bool disposing)
        {
            if (m_slot != null && !IsTransactionResident) Close();
            base.Dispose(disposing);
        }

        public void Erase() => Erase(true);

        public void Erase(bool erasing)
        {
            if (m_erased == erasing) return;
            if (m_slot == null) throw new Runtime.Exception(ErrorStatus.NotInDatabase);
            Touch();
            m_erased = erasing;
            OnErased(erasing);
            Database.OnObjectErased(this, erasing);
        }

        /// <summary>Called after the erased flag changed; owners drop or take back the entry.</summary>
        internal virtual void OnErased(bool erasing) { }

        public void CreateExtensionDictionary()
        {
            if (!m_extensionDictionary.IsNull && m_extensionDictionary.IsValid) return;
            Database db = Database ?? throw new Runtime.Exception(ErrorStatus.NotInDatabase);
            Touch();
            var dict = new DBDictionary();
            m_extensionDictionary = db.AddObject(dict, ObjectId);
        }

        public void ReleaseExtensionDictionary()
        {
            DBObject d = m_extensionDictionary.Target;
            if (d is DBDictionary dict && dict.Count > 0) throw new Runtime.Exception(ErrorStatus.InvalidInput);
            Touch();
            d?.Erase();
            m_extensionDictionary = ObjectId.Null;
        }

        /// <summary>The annotation scales the object is shown at.</summary>
        public bool HasContext(ObjectContext context) => context is AnnotationScale s && m_contexts != null && m_contexts.Contains(s.RecordId);

        public void AddContext(ObjectContext context)
        {
            var s = context as AnnotationScale ?? throw new Runtime.Exception(ErrorStatus.WrongObjectType);
            if (s.RecordId.IsNull) throw new Runtime.Exception(ErrorStatus.NotInDatabase);
            if (HasContext(s)) throw new Runtime.Exception(ErrorStatus.DuplicateKey);
            Touch();
            (m_contexts ?? (m_contexts = new List<ObjectId>())).Add(s.RecordId);
        }

        public void RemoveContext(ObjectContext context)
        {
            if (!HasContext(context)) throw new Runtime.Exception(ErrorStatus.KeyNotFound);
            Touch();
            m_contexts.Remove(((AnnotationScale)context).RecordId);
        }

        /// <summary>A copy of this object that is in no database.</summary>
        public override object Clone()
        {
            DBObject copy = DrawingFiler.CopyOf(this);
            copy.m_ownerId = ObjectId.Null;
            copy.m_extensionDictionary = ObjectId.Null;
            return copy;
        }

        public DBObject DeepClone(DBObject owner, IdMapping idMap, bool isPrimary)
        {
            Database db = Database ?? throw new Runtime.Exception(ErrorStatus.NotInDatabase);
            var ids = new ObjectIdCollection { ObjectId };
            db.DeepCloneObjects(ids, owner.ObjectId, idMap, false);
            return idMap.Lookup(ObjectId).Value.Target;
        }

        public DBObject WblockClone(RXObject owner, IdMapping idMap, bool isPrimary)
        {
            var ownerObj = (DBObject)owner;
            var ids = new ObjectIdCollection { ObjectId };
            ownerObj.Database.WblockCloneObjects(ids, ownerObj.ObjectId, idMap, DuplicateRecordCloning.Ignore, false);
            return idMap.Lookup(ObjectId).Value.Target;
        }

        /// <summary>Ids of the objects this one owns (they name it as their owner).</summary>
        internal IEnumerable<ObjectId> OwnedIds()
        {
            foreach (ObjectId id in DrawingFiler.IdsIn(this))
            {
                DBObject o = id.Target;
                if (o != null && o.m_ownerId == ObjectId && !id.IsNull) yield return id;
            }
        }

        protected internal override bool SubWorldDraw(WorldDraw wd) => true;

        /// <summary>Whether an object is of a class that is not the database's own (a custom object).</summary>
        public static bool IsCustomObject(ObjectId id)
        {
            DBObject o = id.Target;
            return o != null && o.GetType().Assembly != typeof(DBObject).Assembly;
        }

        /// <summary>Takes over the data of another object of the same class (its place in the database kept).</summary>
        public void CopyFrom(RXObject source)
        {
            if (!(source is DBObject src) || src.GetType() != GetType()) throw new Runtime.Exception(ErrorStatus.WrongObjectType);
            Touch();
            DrawingFiler.CopyFields(src, this, null);
        }

        /// <summary>Drops scale-dependent cached values (nothing is cached here).</summary>
        public void ResetScaleDependentProperties() { }
    }
}
