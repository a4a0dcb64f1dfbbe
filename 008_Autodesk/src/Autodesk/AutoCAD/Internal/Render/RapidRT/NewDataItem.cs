/*
 * Declares an empty sealed RenderUtil class and two helpers: a property descriptor that forwards
 * to a wrapped descriptor while reporting ObjectId-typed properties as NewDataItem, and an
 * equality comparer that matches ObjectId values by OldIdPtr.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows.Data;
using Autodesk.AutoCAD.Internal;

#endregion

namespace Autodesk.AutoCAD.Internal.Render.RapidRT
{
  /// <summary>
  /// Public class RenderUtil. 
  /// </summary>
  public sealed class RenderUtil
  {
    /// <summary>
    /// Public constructor.
    /// </summary>
    public RenderUtil()
    {
    }
  }
}



internal partial class NewDataItemPropertyDescriptor : PropertyDescriptor
{ 
  /// <summary>
  /// The wrapped descriptor that type, attribute, equality and hash queries defer to.
  /// </summary>
  private PropertyDescriptor mPropertyDescriptor;

  public PropertyDescriptor PropertyDesc
  {
    get { return mPropertyDescriptor; }
  }

  public override bool IsReadOnly
  {
    get { return false; }
  }
  
  public override Type ComponentType
  {
    get 
    {
      Type type = PropertyDesc.ComponentType;
      GC.KeepAlive(this);
      return type;
    }
  }
  
  public override Type PropertyType
  {
    get 
    {
      Type type = PropertyDesc.PropertyType;
      // An ObjectId property is reported as NewDataItem; every other type passes through
      // unchanged.
      if ( type == typeof(ObjectId) ) {
        type = typeof(NewDataItem);
      }  
      GC.KeepAlive(this);            
      return type;
    }
  }
  
  public override bool Equals(object obj)
  {
    NewDataItemPropertyDescriptor property = obj as NewDataItemPropertyDescriptor;
    // Two wrappers are equal when their wrapped descriptors are, which matches GetHashCode below,
    // since it hashes the wrapped descriptor.
    bool ret = ( property != null && property.PropertyDesc.Equals(PropertyDesc) );
    GC.KeepAlive(this);
    return ret;
  }     
       
  public override int GetHashCode()
  {    
    int hashCode = PropertyDesc.GetHashCode();      
    GC.KeepAlive(this);
    return hashCode;
  }  
  
  /// <summary>
  /// Reset does nothing, and the two members below report false, so the value is never reset or
  /// serialized through this descriptor.
  /// </summary>
  public override void ResetValue(object component)
  {
  }
  
  public override bool CanResetValue(object component)
  {
    return false;
  }
  
  public override bool ShouldSerializeValue(object component)
  {
    return false;
  }
  
  protected override void FillAttributes(IList attributeList) 
  {
    // Copies the wrapped descriptor's attributes into the list in their existing order.
    System.ComponentModel.AttributeCollection attributes = PropertyDesc.Attributes;
    for (int i = 0; i < attributes.Count; i++)
    {
      attributeList.Add(attributes[i]);
    }
    GC.KeepAlive(this); 
  }
}

















internal class NewDataItemObjectIdComparer : EqualityComparer<ObjectId>
{
  public override bool Equals(ObjectId a, ObjectId b)
  {
    // Two ObjectIds are equal when their OldIdPtr values match.
    bool ret = a.OldIdPtr == b.OldIdPtr;
    GC.KeepAlive(this);
    return ret;
  }

  public override int GetHashCode(ObjectId oid)
  {
    int ret = oid.GetHashCode();
    GC.KeepAlive(this);
    return ret;
  }
}
