/*
 * Keeps lists of data items, one per drawing object, that the UI binds to, and rebuilds them from
 * the active document. CreateCollection picks a subclass by name, fills it through Refresh and
 * hooks Application.Idle. Each idle pass then rereads the owning table, dictionary or implied
 * selection, and raises a single Reset only when ids or names differ. Layer filter items build
 * sorted layer lists from the Layers collection. Selection adds type checks and can drop objects
 * on unusable layers. CommonProperties exposes the properties that all selected objects share,
 * reading and writing through every item. Dispose unhooks the idle handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.Windows.Data
{
    /// <summary>
    /// The data items of one kind of drawing object in the current drawing: the records of a
    /// symbol table ("LAYER", "LINETYPE" …), the entries of a named-object dictionary
    /// ("ACAD_TABLESTYLE" …), or the objects picked before a command ("SELECTION"). The list is
    /// read again when the program falls idle and raises a Reset only when it changed.
    /// </summary>
    public class DataItemCollection : IEnumerable<ICustomTypeDescriptor>, INotifyCollectionChanged, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// The native collection handed to the constructor; CreateCollection passes null.
        /// </summary>
        private protected unsafe AcDiObservableCollection* mpDataItemCollection;
        /// <summary>
        /// The items in listed order; Count, the indexer, enumeration and GetItem all read this
        /// list.
        /// </summary>
        private protected readonly List<NewDataItem> mList = new List<NewDataItem>();
        /// <summary>
        /// Set by CreateCollection; ReadEntries uses it to find the owning table or dictionary.
        /// </summary>
        private string mName;
        /// <summary>
        /// Set by CurrentItemChanged; it is null when that object is not in the list.
        /// </summary>
        private object mCurrentItem;

        internal unsafe DataItemCollection(AcDiObservableCollection* pImp)
        {
            mpDataItemCollection = pImp;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Count
        {
            get { return mList.Count; }
        }

        public object this[int index]
        {
            get { return mList[index]; }
        }

        public object CurrentItem
        {
            get { return mCurrentItem; }
        }

        public IEnumerator<ICustomTypeDescriptor> GetEnumerator()
        {
            return mList.Cast<ICustomTypeDescriptor>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// A null native object yields no item, so AddItem adds nothing for it.
        /// </summary>
        private protected virtual unsafe NewDataItem GenerateDataItem(AcDiDynamicObject* item)
        {
            return item == null ? null : new NewDataItem(item);
        }

        private protected virtual unsafe NewDataItem AddItem(AcDiDynamicObject* item)
        {
            NewDataItem newDataItem = GenerateDataItem(item);
            if (newDataItem != null)
            {
                // Every item the list holds gets LooseItem false, the same as the items Refresh
                // adds.
                newDataItem.LooseItem = false;
                mList.Add(newDataItem);
            }
            return newDataItem;
        }

        private protected virtual unsafe NewDataItem RemoveItem(AcDiDynamicObject* item)
        {
            // Found by native pointer; when no item matches, the list is left unchanged and null
            // is returned.
            NewDataItem newDataItem = GetItem(item);
            if (newDataItem != null)
                mList.Remove(newDataItem);
            return newDataItem;
        }

        private protected virtual void ClearItems()
        {
            mList.Clear();
        }

        /// <summary>
        /// A linear search that returns the first item whose native object is the same pointer.
        /// </summary>
        internal unsafe NewDataItem GetItem(AcDiDynamicObject* item)
        {
            foreach (NewDataItem newDataItem in mList)
            {
                if (newDataItem.GetDataItem() == item)
                    return newDataItem;
            }
            return null;
        }

        internal virtual unsafe void CurrentItemChanged(AcDiDynamicObject* newObject)
        {
            mCurrentItem = GetItem(newObject);
            // The notice is raised even when the new current item is null.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CurrentItem"));
        }

        /// <summary>
        /// Builds the collection of the given name over the current drawing; null when the drawing
        /// has no table or dictionary of that name.
        /// </summary>
        internal static unsafe DataItemCollection CreateCollection(string name)
        {
            DataItemCollection collection;
            // Names are matched ignoring case. SELECTION, LAYER and ACAD_PLOTSTYLENAME always get
            // their own types, even without a document; any other name needs an owner in the
            // active drawing.
            switch (name.ToUpperInvariant())
            {
                case "SELECTION":
                    collection = new Selection(null);
                    break;
                case "LAYER":
                    collection = new LayerRecordCollection(null);
                    break;
                case "ACAD_PLOTSTYLENAME":
                    collection = new PlotStyleCollection(null);
                    break;
                default:
                    Database db = Application.DocumentManager?.MdiActiveDocument?.Database;
                    if (db == null || OwnerId(db, name).IsNull)
                        return null;
                    collection = new DbObjectCollection(null);
                    break;
            }
            // The name is stored as given; OwnerId upper-cases it again on each lookup.
            collection.mName = name;
            // Filling the list before hooking Idle means the first idle pass finds nothing changed
            // and raises no Reset.
            collection.Refresh();
            Application.Idle += collection.OnIdle;
            return collection;
        }

        private static ObjectId OwnerId(Database db, string name)
        {
            // Fixed names map to the drawing's symbol tables; any other name is looked up as a key
            // of the named-objects dictionary. For example, ACAD_TABLESTYLE gives that
            // dictionary's entry, or Null when the entry is absent.
            switch (name.ToUpperInvariant())
            {
                case "LAYER": return db.LayerTableId;
                case "LINETYPE": return db.LinetypeTableId;
                case "TEXTSTYLE": return db.TextStyleTableId;
                case "DIMSTYLE": return db.DimStyleTableId;
                case "BLOCK": return db.BlockTableId;
                case "NAMEDVIEWS": return db.ViewTableId;
                case "UCS_PLANES": return db.UcsTableId;
                case "ACAD_PLOTSTYLENAME": return db.PlotStyleNameDictionaryId;
            }
            DBDictionary nod = (DBDictionary)Open(db.NamedObjectsDictionaryId);
            return nod != null && nod.Contains(name) ? nod.GetAt(name) : ObjectId.Null;
        }

        private static DBObject Open(ObjectId id)
        {
            // A null or erased id gives null, which makes OwnerId return Null and ReadEntries
            // return no entries.
            if (id.IsNull || id.IsErased)
                return null;
            DBObject dbObject = id.Open(OpenMode.ForRead);
            dbObject.Close();
            return dbObject;
        }

        /// <summary>
        /// The objects the collection lists now, each with its name (null for the selection).
        /// </summary>
        private IEnumerable<KeyValuePair<ObjectId, string>> ReadEntries()
        {
            Document doc = Application.DocumentManager?.MdiActiveDocument;
            if (doc == null)
                return Enumerable.Empty<KeyValuePair<ObjectId, string>>();
            if (this is Selection)
            {
                // The objects picked before a command form the implied selection. Any status other
                // than OK gives an empty list, and the names are null.
                PromptSelectionResult result = doc.Editor.SelectImplied();
                ObjectId[] ids = result.Status == PromptStatus.OK ? result.Value.GetObjectIds() : new ObjectId[0];
                return ids.Select(id => new KeyValuePair<ObjectId, string>(id, null));
            }
            DBObject owner = Open(OwnerId(doc.Database, mName));
            if (owner is SymbolTable table)
                return table.Cast<ObjectId>().Select(id => new KeyValuePair<ObjectId, string>(id, ((SymbolTableRecord)Open(id)).Name)).ToList();
            if (owner is DBDictionary dictionary)
                return dictionary.Select(entry => new KeyValuePair<ObjectId, string>(entry.Value, entry.Key)).ToList();
            return Enumerable.Empty<KeyValuePair<ObjectId, string>>();
        }

        internal void Refresh()
        {
            List<KeyValuePair<ObjectId, string>> entries = ReadEntries().ToList();
            // The list is compared with what is read in order, first by id and then by name, with
            // a null name counted as empty. A rename, reorder, addition or removal fails the
            // comparison; an unchanged list returns with no event.
            if (entries.Select(e => e.Key).SequenceEqual(mList.Select(item => item.ObjectId)) &&
                entries.Select(e => e.Value ?? "").SequenceEqual(mList.Select(item => item.Name ?? "")))
                return;
            ClearItems();
            foreach (KeyValuePair<ObjectId, string> entry in entries)
            {
                // Selection entries have no name and are wrapped by id; named entries keep their
                // name and the opened object.
                NewDataItem item = entry.Value == null ? new NewObjectWrapperDataItem(entry.Key, null) : new NewDataItem(entry.Value, Open(entry.Key));
                item.LooseItem = false;
                mList.Add(item);
            }
            // One Reset stands for the whole rebuild; no per-item add or remove notices are
            // raised.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void OnIdle(object sender, EventArgs e)
        {
            // Every idle pass rereads the drawing, so the list trails changes by at most one idle.
            Refresh();
        }

        protected virtual void Dispose(bool disposing)
        {
            // The handler is removed in every case, but the list is cleared only on an explicit
            // Dispose.
            Application.Idle -= OnIdle;
            if (disposing)
                mList.Clear();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public sealed partial class DataItemCollections
    {
        /// <summary>
        /// The collection under SELECTION is always built as a Selection, so this cast holds.
        /// </summary>
        public Selection Selection => (Selection)this["SELECTION"];
    }

    [DefaultMember("Item")]
    public class ColorCollection : DataItemCollection
    {
        internal unsafe ColorCollection(AcDiObservableCollection* pImp)
            : base(pImp)
        {
        }
    }

    /// <summary>
    /// The values of a native enumeration as data items.
    /// </summary>
    [DefaultMember("Item")]
    public class EnumItemCollection : DataItemCollection
    {
        internal unsafe EnumItemCollection(AcDiObservableEnumCollection* pImp)
            : base((AcDiObservableCollection*)pImp)
        {
        }

        internal static unsafe EnumItemCollection CreateCollection(IAcRxEnumeration* pEnum)
        {
            // A null enumeration gives null; otherwise the collection starts with no native
            // pointer and no items.
            return pEnum == null ? null : new EnumItemCollection(null);
        }
    }

    /// <summary>
    /// The layers of a layer filter as its item lists them.
    /// </summary>
    internal class LayerFilterItemLayerCollection : List<ICustomTypeDescriptor>, INotifyCollectionChanged
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        internal void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
        }
    }

    internal partial class LayerNameComparer
    {
        /// <summary>
        /// Layer names compare in the current culture, ignoring case and width.
        /// </summary>
        public static int Compare(string name1, string name2)
        {
            // Compares in the current culture, ignoring case and width. StringSort orders hyphens
            // and apostrophes as symbols instead of giving them minimal weight.
            return string.Compare(name1, name2, System.Globalization.CultureInfo.CurrentCulture,
                System.Globalization.CompareOptions.IgnoreCase | System.Globalization.CompareOptions.IgnoreWidth | System.Globalization.CompareOptions.StringSort);
        }
    }

    internal partial class LayerFilterItem
    {
        /// <summary>
        /// The layer lists are built from the drawing's layers, sorted by name; the list with the
        /// current layer adds it when the filter's list lacks it.
        /// </summary>
        private void UpdateLayerList()
        {
            // The flag lets a rebuild happen once per request and is cleared before the work
            // starts.
            if (!mbUpdateLayerList)
                return;
            mbUpdateLayerList = false;
            DataItemCollection all = Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Layers;
            // With no Layers collection, both lists come out empty.
            List<NewDataItem> layers = all == null ? new List<NewDataItem>() : all.Cast<NewDataItem>().ToList();
            layers.Sort(mLayerNameComparer);
            // Each list is created once and then refilled in place, so bindings keep the same list
            // object.
            mList = mList ?? new LayerFilterItemLayerCollection();
            mListWithCurrent = mListWithCurrent ?? new LayerFilterItemLayerCollection();
            mList.Clear();
            mList.AddRange(layers);
            mListWithCurrent.Clear();
            mListWithCurrent.AddRange(layers);
            ObjectId current = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager?.MdiActiveDocument?.Database.Clayer ?? ObjectId.Null;
            // The Layers collection changes only on idle, so a layer made current since then can
            // be missing. It is opened and added to the list that includes the current layer only.
            if (!current.IsNull && !layers.Any(layer => layer.ObjectId == current))
            {
                SymbolTableRecord record = (SymbolTableRecord)current.GetObject(OpenMode.ForRead);
                mListWithCurrent.Add(new NewDataItem(record.Name, record));
            }
        }
    }

    public sealed partial class Selection
    {
        internal unsafe Selection(AcDiObservableCollection* pImp)
            : base(pImp)
        {
            // Type names are compared ignoring case, so hatch and HATCH are the same type.
            m_types = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True when the selection holds objects and all of them are of the given types (class
        /// names, such as "Hatch"). The types of newly listed items are gathered once each.
        /// </summary>
        public bool ContainsOnly(params string[] typeNames)
        {
            // m_inspectedForType counts the items whose types are already in the set; when it is
            // 0, the set starts over.
            if (m_inspectedForType == 0)
                m_types.Clear();
            for (; m_inspectedForType < mList.Count; m_inspectedForType++)
                m_types.Add(mList[m_inspectedForType].ObjectType.Name);
            // An empty selection gives false. IsSubsetOf uses the set's comparer, so for items
            // Hatch, Hatch and Line, ContainsOnly("hatch", "LINE") is true and
            // ContainsOnly("Hatch") is false.
            return m_types.Count > 0 && m_types.IsSubsetOf(typeNames);
        }

        /// <summary>
        /// Takes out of the picked objects those on layers that are locked, frozen or off, as the
        /// flags ask, and returns how many were taken out.
        /// </summary>
        public int RemoveNonEditableObjects(NonEditableType type)
        {
            List<ObjectId> kept = new List<ObjectId>();
            foreach (NewDataItem item in mList)
            {
                // Objects that are not entities, or whose layer cannot be read as a layer record,
                // are kept.
                LayerTableRecord layer = (item.Wrapper as Entity)?.LayerId.GetObject(OpenMode.ForRead) as LayerTableRecord;
                // The flags combine with OR. With Locked|Off, an object on a layer that is only
                // frozen is kept.
                bool nonEditable = layer != null &&
                    (((type & NonEditableType.Locked) != 0 && layer.IsLocked) ||
                     ((type & NonEditableType.Frozen) != 0 && layer.IsFrozen) ||
                     ((type & NonEditableType.Off) != 0 && layer.IsOff));
                if (!nonEditable)
                    kept.Add(item.ObjectId);
            }
            int removed = mList.Count - kept.Count;
            if (removed > 0)
            {
                // The kept objects become the implied selection, and Refresh reads it back at once
                // instead of waiting for idle.
                Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.SetImpliedSelection(kept.ToArray());
                Refresh();
            }
            return removed;
        }
    }

    /// <summary>
    /// The properties that every selected object has, each reading the value the objects share,
    /// or null where their values differ.
    /// </summary>
    public sealed class CommonProperties : ICustomTypeDescriptor
    {
        private readonly Selection mSelection;

        internal CommonProperties(Selection selection)
        {
            mSelection = selection;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            List<PropertyDescriptorCollection> all = mSelection.Select(item => item.GetProperties()).ToList();
            if (all.Count == 0)
                return PropertyDescriptorCollection.Empty;
            // Keeps the first item's properties whose names every item has. A Line with Layer,
            // Color and Length and a Circle with Layer, Color and Radius share Layer and Color;
            // the type comes from the first item.
            IEnumerable<PropertyDescriptor> shared = all[0].Cast<PropertyDescriptor>().Where(pd => all.All(c => c.Find(pd.Name, false) != null));
            return new PropertyDescriptorCollection(shared.Select(pd => (PropertyDescriptor)new CommonPropertyDescriptor(pd.Name, pd.PropertyType, mSelection)).ToArray());
        }

        private sealed class CommonPropertyDescriptor : PropertyDescriptor
        {
            private readonly Type mType;
            private readonly Selection mSelection;

            public CommonPropertyDescriptor(string name, Type type, Selection selection)
              : base(name, null)
            {
                mType = type;
                mSelection = selection;
            }

            public override Type ComponentType => typeof(CommonProperties);
            public override bool IsReadOnly => false;
            public override Type PropertyType => mType;
            public override bool CanResetValue(object component) => false;
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) => false;

            public override object GetValue(object component)
            {
                // Each read asks every selected item again. The shared value is returned when all
                // values are equal by Equals, and null otherwise.
                List<object> values = mSelection.Select(item => item.GetProperties().Find(Name, false).GetValue(item)).ToList();
                return values.All(v => Equals(v, values[0])) ? values[0] : null;
            }

            public override void SetValue(object component, object value)
            {
                // The same value is written to each selected item in turn, through that item's own
                // descriptor.
                foreach (ICustomTypeDescriptor item in mSelection)
                    item.GetProperties().Find(Name, false).SetValue(item, value);
            }
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes) => GetProperties();
        System.ComponentModel.AttributeCollection ICustomTypeDescriptor.GetAttributes() => System.ComponentModel.AttributeCollection.Empty;
        string ICustomTypeDescriptor.GetClassName() => nameof(CommonProperties);
        string ICustomTypeDescriptor.GetComponentName() => null;
        TypeConverter ICustomTypeDescriptor.GetConverter() => null;
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() => null;
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() => null;
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType) => null;
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() => EventDescriptorCollection.Empty;
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) => EventDescriptorCollection.Empty;
        /// <summary>
        /// Descriptors report this object as the owner; their values actually come from the
        /// selection.
        /// </summary>
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) => this;
    }
}
