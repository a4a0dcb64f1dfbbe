/*
 * Lets outside handlers supply a PropertyDescriptor for a named property of a data item.
 * TryGetExtendedProperty packs the property name, the item and its type name into one
 * ExtendedPropertyEventArgs, raises the static event with a null sender, and returns whatever
 * descriptor a handler stored in PropertyDesc. If nobody is subscribed, or no handler sets it, the
 * result is null.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

namespace Autodesk.AutoCAD.Windows.Data;

                                               
public sealed class ExtendedPropertyEventArgs : EventArgs
{
  private PropertyDescriptor m_pd;
  private string m_propName;
  private ICustomTypeDescriptor m_dataItem;
  private string m_dataItemType;
  
  public ExtendedPropertyEventArgs(string propertyName, ICustomTypeDescriptor dataItem, string dataItemType)
  {
    // Starts null, so a null result means no handler answered.
    m_pd = null;
    m_propName = propertyName;
    m_dataItem = dataItem;
    m_dataItemType = dataItemType;
  }
  public PropertyDescriptor PropertyDesc
  {
    get
    {
      return m_pd;
    }
    set
    {
      m_pd = value;
    }
  }
  public  string PropertyName
  {
    get
    {
      return m_propName;
    }
  }
  public  ICustomTypeDescriptor DataItem
  {
    get
    {
      return m_dataItem;
    }
  }
  public  string DataItemType
  {
    get
    {
      return m_dataItemType;
    }
  }
}
public class ExtendedPropertyManager
{
  /// <summary>
  /// Static, so a handler stays subscribed for every data item until it is removed.
  /// </summary>
  public static event ExtendedPropertyEventHandler RegisterExtendedProperty;
  
  public static PropertyDescriptor TryGetExtendedProperty(string propertyName, ICustomTypeDescriptor dataItem, string dataItemType)
  {
    if (ExtendedPropertyManager.RegisterExtendedProperty != null)
    {
      ExtendedPropertyEventArgs xpea = new ExtendedPropertyEventArgs(propertyName, dataItem, dataItemType);
      // Every subscribed handler gets the same args object, so a later handler can overwrite a
      // descriptor set by an earlier one.
      ExtendedPropertyManager.RegisterExtendedProperty(null, xpea);
      return xpea.PropertyDesc;
    }
    return null;
  } // TryGetExtendedProperty
}
