using System;
using System.Windows;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;

using System.Dynamic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.AutoCAD.Windows.Data
{
  /// <summary>
  /// Used to represent managed data item
  /// </summary>
  /// <intfs>
  /// <intf>IDataItem</intf>
  /// <intf>IInvalidateProperty</intf>
  /// </intfs>
  internal partial class NewDataItem : DynamicObject, IInvalidateProperty, INamedValue, IDataItem
  {
    private string mDataItemName;
    private object mValue;
    private unsafe AcDiObjectReactor* mpReactor;
    private long mObjectIdAsFastInt;
    private bool mbNameHasChanged;
    protected object mWrapper;

    /// <summary>
    /// Managed-value item: no native object behind it, so properties come from the value's own type
    /// via reflection.
    /// </summary>
    public unsafe NewDataItem(string name, object value)
      : base(null)
    {
      mDataItemName = name;
      mValue = value;
      mpReactor = null;
      mObjectIdAsFastInt = 0;
      mbNameHasChanged = false;

      // If setup throws, the base is disposed before rethrowing so a half-built item holds
      // nothing.
      try
      {
        mWrapper = mValue;
      }
      catch
      {
        base.Dispose(true);
        throw;
      }
    }

    /// <summary>
    /// Native item: the class name of the referenced object is registered with the selection during
    /// construction.
    /// </summary>
    public unsafe NewDataItem(AcDiDynamicObject* pDataItem)
      : base(pDataItem) // "AcApDataItem" rxObject
    {
      try
      {
        AddClassName();
      }
      catch
      {
        base.Dispose(true);
        throw;
      }
    }

    public virtual unsafe string Name
    {
      get
      {
        // An explicit name wins; otherwise it is read from a "Name" property, ignoring case.
        if (!String.IsNullOrEmpty(mDataItemName))
        {
          return mDataItemName;
        }
        else
        {
          PropertyDescriptorCollection pds = GetProperties();
          if (pds != null)
          {
            PropertyDescriptor pd = pds.Find("Name", true);
            if (pd != null)
            {
              if (this.mpRxObject != null)
              {
                // Sub-entity items never take their name from the property list and fall through
                // to null.
                if (this.ObjectType != typeof(NewSubEntityDataItem))
                  return pd.GetValue(this) as String;
              }
            }
          }
        }
        return null;
      }
    } // Name

    /// <summary>
    /// Define the sort order.  Data items are sorted Database properties, Xdata or application data.
    /// </summary>
    /// <retdesc>integer indicating the order</retdesc>
    public int SortOrder
    {
      // Without a name the item sorts first (-1); then ByLayer 1, ByBlock 2, Default 3, everything
      // else 4. Comparisons ignore case.
      get
      {
        string name = this.Name;
        if (name == null)
          return -1;
        if (String.Compare(name, ByLayer, true) == 0)
          return 1;
        if (String.Compare(name, ByBlock, true) == 0)
          return 2;
        if (String.Compare(name, Default, true) == 0)
          return 3;
        return 4;
      }
    }

    // <summary>
    // Set to true if this property has ByLayer value (color, ltype, etc.).
    // Override default value ("Name" == "ByLayer") if necessary.
    // </summary>
    public bool IsByLayer
    {
      get
      {
        // A property named "IsByLayer" overrides the name check; its value must be a bool or the
        // cast throws.
        if (null != GetProperties())
        {
          PropertyDescriptorCollection pds = GetProperties();
          PropertyDescriptor pd = pds.Find("IsByLayer", true);
          if (null != pd)
          {
            return (bool)pd.GetValue(this);
          }
        }
        String objName = this.Name;
        if (objName != null && String.Compare(objName, ByLayer, true) == 0)
        {
          return true;
        }
        return false;
      }
    }

    // <summary>
    // Set to true if this property has ByBlock value (color, ltype, etc.).
    // Override default value ("Name" == "ByBlock") if necessary.
    // </summary>
    public bool IsByBlock
    {
      get
      {
        // A property named "IsByBlock" overrides the name check; its value must be a bool or the
        // cast throws.
        if (null != GetProperties())
        {
          PropertyDescriptorCollection pds = GetProperties();
          PropertyDescriptor pd = pds.Find("IsByBlock", true);
          if (null != pd)
          {
            return (bool)pd.GetValue(this);
          }
        }
        String objName = this.Name;
        if (objName != null && String.Compare(objName, ByBlock, true) == 0)
        {
          return true;
        }
        return false;
      }
    }

    public virtual object Value
    {
      get
      {
        // With no wrapped value the item stands for itself.
        if (mValue != null)
          return mValue;
        return this;
      }
    }

    public virtual Boolean IsSubentity
    {
      get
      {
        return false;
      }
    }

    public virtual Int64 ObjectIdAsFastInt
    {
      get
      {
        return mObjectIdAsFastInt;
      }
      set
      {
        mObjectIdAsFastInt = value;
      }
    }

    /// <summary>
    /// Returns null when there is no object type, not an empty string.
    /// </summary>
    public override string ToString()
    {
      if (ObjectType != null)
        return ObjectType.ToString();
      return null;
    }

    // IInvalidateProperty implementation
    public virtual void InvalidateProperty(string propertyName)
    {
      OnPropertyChanged(propertyName);
    }

    // This property is used just to allow derived wrapper type to return
    // the wrapped type instead of the NewDataItem.
    internal override Type ObjectType
    {
      get
      {
        if (mValue != null)
          return mValue.GetType();
        return typeof(NewDataItem);
      }
    }

    // This property is used to allow derived wrapper type to provide wrapper
    // object.
    internal virtual Object Wrapper
    {
      get
      {
        return mWrapper;
      }
    }

    internal Boolean NameHasChanged
    {
      get 
      {
        return mbNameHasChanged;
      }
      set 
      {
        mbNameHasChanged = value;
      }
    }

    internal void ItemChanged()
    {
      // A null property name raises change for every property at once.
      OnPropertyChanged(null);
    }

    internal void ItemChanged(String newName)
    {
      // Only a real rename raises "Name" and sets the changed flag, so setting the same name again
      // does nothing.
      if (mDataItemName != newName)
      {
        mDataItemName = newName;
        OnPropertyChanged("Name");
        mbNameHasChanged = true;
      }
    }

    internal virtual PropertyDescriptor TryGetExtendedProperty(String name)
    {
      String objectClassName = null;
      // The class name may stay null; it is passed on to add-in handlers unchanged.
      if (!(this.ObjectId.ObjectClass == null))
      {
        objectClassName = this.ObjectId.ObjectClass.Name;
      }
      return ExtendedPropertyManager.TryGetExtendedProperty(name, this, objectClassName);
    }

    /// <summary>
    /// Builds the list of properties of a data item.
    /// </summary>
    /// <retdesc> A collection of properties.</retdesc>
    protected override unsafe PropertyDescriptorCollection GetDynamicProperties()
    {
      // Native items list their properties through the base; managed ones reflect over ObjectType
      // and wrap each descriptor.
      if (this.mpRxObject != null)
        return base.GetDynamicProperties();

      PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(ObjectType);
      if (pdc == null)
        return pdc;

      PropertyDescriptor[] arr = new PropertyDescriptor[pdc.Count];
      for (Int32 i = 0; i < pdc.Count; i++)
      {
        arr[i] = new NewDataItemPropertyDescriptor(pdc[i]);
      }
      return new PropertyDescriptorCollection(arr);
    }

    /// <summary>
    /// Opens the referenced object and registers its runtime class name
    /// with the selection so that appropriate UI is displayed.
    /// </summary>
    protected void AddClassName()
    {
      ObjectId valueId = this.ObjectId;

      // A null id means there is no object to open and no type to register.
      if (valueId == ObjectId.Null)
        return;

      // The object is opened read-only, including erased objects, and closed straight away; only
      // the managed wrapper is kept.
      DBObject rxObj = valueId.Open(OpenMode.ForRead, true, true);
      rxObj.Close();
      mWrapper = rxObj;

      Type type = rxObj.GetType();
      if (type == null)
        return;

      // Don't add if the type name is already registered
      if (Selection.HasTypeName(type.Name))
        return;

      RXClass wrappedObjectClass = RXObject.GetClass(type);
      if (wrappedObjectClass == null)
        return;

      String className = wrappedObjectClass.Name;
      Selection.AddTypeName(type.Name, className);
    }

    private static string ByLayer
    {
      get
      {
        // Reserved strings are fetched from the native side on first use and cached for the
        // process.
        if (msByLayer == null)
        {
          unsafe
          {
            msByLayer = new string(NativeMethods.acdbGetReservedString(AcDb.reservedStringEnumType.kByLayer, true));
          }
        }
        return msByLayer;
      }
    }

    private static string ByBlock
    {
      get
      {
        if (msByBlock == null)
        {
          unsafe
          {
            msByBlock = new string(NativeMethods.acdbGetReservedString(AcDb.reservedStringEnumType.kByBlock, true));
          }
        }
        return msByBlock;
      }
    }

    private static string Default
    {
      get
      {
        if (msDefault == null)
        {
          unsafe
          {
            msDefault = new string(NativeMethods.acdbGetReservedString(AcDb.reservedStringEnumType.kDefault, true));
          }
        }
        return msDefault;
      }
    }

    private static string msByLayer = null;
    private static string msByBlock = null;
    private static string msDefault = null;
  }
}
