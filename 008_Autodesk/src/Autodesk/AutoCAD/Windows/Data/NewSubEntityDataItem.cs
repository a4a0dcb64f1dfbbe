/*
 * Marks a data item as a subentity. IsSubentity is true and ObjectType is always this class, so
 * its properties come from NewSubEntityDataItem's own type, and the base Name getter does not read
 * a Name property.
 */
using System;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

using System.Dynamic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.AutoCAD.Windows.Data
{
  /// <summary>
  /// Used to represent a subentity of an Entity Node.
  /// </summary>
  internal class NewSubEntityDataItem : NewDataItem
  {
    private Type mParentType;

    public Type ParentType
    {
      get { return mParentType; }
    }

    public override bool IsSubentity
    {
      get { return true; }
    }

    internal override Type ObjectType
    {
      get
      {
        return typeof(NewSubEntityDataItem);
      }
    }

    /// <summary>
    /// Unlike the other data items, these descriptors are returned without a
    /// NewDataItemPropertyDescriptor wrapper.
    /// </summary>
    protected override PropertyDescriptorCollection GetDynamicProperties()
    {
      // get display properties of subent
      PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(ObjectType);
      return pdc;
    }
  }
}
