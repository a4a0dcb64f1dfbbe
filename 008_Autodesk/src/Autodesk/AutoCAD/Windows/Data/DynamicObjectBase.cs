using System;
using System.ComponentModel;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Windows.Data
{
    /// <summary>
    /// Base of the data items that bindings read: a type descriptor whose properties come from
    /// GetDynamicProperties, with change notification. mpRxObject is the native object of a native
    /// item and stays null for the managed ones, which override GetDynamicProperties.
    /// </summary>
    internal abstract class DynamicObjectBase : ICustomTypeDescriptor, INotifyPropertyChanged, IDisposable
    {
        protected unsafe AcRxObject* mpRxObject;

        protected unsafe DynamicObjectBase(AcRxObject* pObject)
        {
            mpRxObject = pObject;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The type whose properties the item shows.
        /// </summary>
        internal virtual Type ObjectType
        {
            get { return GetType(); }
        }

        public virtual ObjectId ObjectId
        {
            get { return ObjectId.Null; }
        }

        /// <summary>
        /// True while no collection holds the item.
        /// </summary>
        internal bool LooseItem { get; set; } = true;

        protected abstract unsafe AcRxMemberIterator* GetPropertyIterator();

        /// <summary>
        /// A native item's members are read through its native iterator; none are listed as
        /// descriptors here.
        /// </summary>
        protected virtual PropertyDescriptorCollection GetDynamicProperties()
        {
            return PropertyDescriptorCollection.Empty;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetDynamicProperties() ?? PropertyDescriptorCollection.Empty;
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes) => GetProperties();
        System.ComponentModel.AttributeCollection ICustomTypeDescriptor.GetAttributes() => TypeDescriptor.GetAttributes(ObjectType);
        string ICustomTypeDescriptor.GetClassName() => ObjectType.Name;
        string ICustomTypeDescriptor.GetComponentName() => null;
        TypeConverter ICustomTypeDescriptor.GetConverter() => null;
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() => null;
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() => null;
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType) => null;
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() => EventDescriptorCollection.Empty;
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) => EventDescriptorCollection.Empty;
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) => this;

        protected virtual unsafe void Dispose(bool disposing)
        {
            mpRxObject = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal partial class DynamicObject
    {
        internal unsafe AcDiDynamicObject* GetDataItem()
        {
            return (AcDiDynamicObject*)mpRxObject;
        }
    }

    internal partial class NewDataItem
    {
        protected NewDataItem()
          : this(null, null)
        {
        }

        /// <summary>
        /// A native item that also carries its own name and value.
        /// </summary>
        public unsafe NewDataItem(AcDiDynamicObject* pDataItem, string name, object value)
          : base(pDataItem)
        {
            mDataItemName = name;
            mValue = value;
            mWrapper = value;
        }

        /// <summary>
        /// Opens the item's object; Commit closes it, Dispose without Commit cancels the changes.
        /// </summary>
        public IDataItemTransaction StartTransaction(OpenMode mode)
        {
            DBObject dbObject = ObjectId.Open(mode);
            return new DataItemTransaction(dbObject, dbObject);
        }

        /// <summary>
        /// An item that wraps a drawing object stands for that object's id.
        /// </summary>
        public override ObjectId ObjectId
        {
            get { return mWrapper is DBObject dbObject ? dbObject.ObjectId : ObjectId.Null; }
        }
    }
}

/// <summary>
/// The wrapped descriptor reads and writes the item's wrapped object; an id is shown as the data
/// item of the object it names.
/// </summary>
internal partial class NewDataItemPropertyDescriptor
{
    public NewDataItemPropertyDescriptor(System.ComponentModel.PropertyDescriptor propertyDescriptor)
      : base(propertyDescriptor.Name, null)
    {
        mPropertyDescriptor = propertyDescriptor;
    }

    private static object Target(object component)
    {
        return component is Autodesk.AutoCAD.Windows.Data.NewDataItem item ? item.Wrapper : component;
    }

    public override object GetValue(object component)
    {
        object value = PropertyDesc.GetValue(Target(component));
        if (value is Autodesk.AutoCAD.DatabaseServices.ObjectId id)
            return id.IsNull ? null : new Autodesk.AutoCAD.Windows.Data.NewObjectWrapperDataItem(id, null);
        return value;
    }

    public override void SetValue(object component, object value)
    {
        if (value is Autodesk.AutoCAD.Windows.Data.NewDataItem item && PropertyDesc.PropertyType == typeof(Autodesk.AutoCAD.DatabaseServices.ObjectId))
            value = item.ObjectId;
        PropertyDesc.SetValue(Target(component), value);
        OnValueChanged(component, EventArgs.Empty);
    }
}
