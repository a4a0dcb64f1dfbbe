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
  /// This wrapper type is used when the NewDataItem encapsulates not just
  /// an object but an object referenced by an ObjectId.
  /// For this derived class, we add data items that would
  /// be critical in querying an object through its ObjectId
  /// without having to keep the object open.
  /// </summary>
  internal class NewObjectWrapperDataItem : NewDataItem
  {
    private ObjectId mId;

    /// <summary>
    /// Base is built with a null name and value, so Name, Value and ObjectType rely on the id and
    /// wrapper.
    /// </summary>
    public NewObjectWrapperDataItem(ObjectId id, ISubObject subObj)
      : base(default(string), default(object))
    {
      try
      {
        mId = id;
        // AddClassName runs only after mId is set, since it reads ObjectId.
        AddClassName();

        // A sub-object, when given, replaces the opened object as the wrapper and thus decides
        // ObjectType.
        if (subObj != null)
          mWrapper = subObj;
      }
      catch
      {
        base.Dispose(true);
        throw;
      }
    }

    public override bool Equals(object obj)
    {
      if( ReferenceEquals(this,obj) )
      {
        return true;
      }

      NewObjectWrapperDataItem other = obj as NewObjectWrapperDataItem;
      if (other == null)
      {
        return false;
      }

      // Two wrappers are equal when they refer to the same ObjectId, even if they are different
      // instances.
      return mId == other.mId;
    }

    public override ObjectId ObjectId
    {
      get { return mId; }
    }

    internal override Type ObjectType
    {
      get
      {
        if (mWrapper != null)
          return mWrapper.GetType();
        return typeof(NewObjectWrapperDataItem);
      }
    }

    protected override PropertyDescriptorCollection GetDynamicProperties()
    {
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
  }
}
