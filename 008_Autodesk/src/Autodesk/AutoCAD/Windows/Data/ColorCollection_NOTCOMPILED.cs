/*
 * Wraps a native color collection for WPF data binding, and converts colors to and from
 * NewDataItem entries that pair a display string with the color. The object overload of
 * AddIfNotContain searches the existing items first, so a matching color returns the item already
 * stored. Otherwise it updates the native collection, then the managed list, and then raises a
 * CollectionChanged Add event. The command lookup builds a fresh ColorCommand for each key.
 */
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Input;

namespace Autodesk.AutoCAD.Windows.Data
{
  /// <summary>
  /// Nothing is cached, so each indexer call creates a new ColorCommand for the given key.
  /// </summary>
  internal class ColorCommands : ILookup<ICommand>
  {
    public virtual ICommand this[string key]
    {
      get
      {
        return (ICommand) new ColorCommand(key);
      }
    }
  }

  [DefaultMember("Item")]
  public class ColorCollection : DataItemCollection
  {
    private readonly ColorCommands mColorCommands = new ColorCommands();

    internal unsafe ColorCollection(AcDiObservableCollection* pImp)
        : base(pImp)
    {
    }

    public ILookup<ICommand> Commands
    {
      get
      {
        return (ILookup<ICommand>) this.mColorCommands;
      }
    }

    /// <summary>
    /// Passes the color's unmanaged AcCmColor pointer to native code. GC.KeepAlive stops this
    /// collection, whose native pointer is in use, from being collected before the call returns.
    /// </summary>
    public unsafe AcDiDynamicObject* AddIfNotContain(Color value)
    {
      IntPtr num = ((DisposableWrapper) value).UnmanagedObject;
      AcCmColor* pValue = (AcCmColor*) num.ToPointer();
      AcDiDynamicObject* obj = NativeMethods.AddColorIfNotContain((AcDiColorCollection*) this.mpDataItemCollection, pValue);
      GC.KeepAlive(this);
      return obj;
    }

    /// <summary>
    /// Input that is not a NewDataItem holding a Color is returned unchanged and is not added.
    /// Matching uses Color.Equals, so when an equal color is already present the stored item is
    /// returned, not the argument.
    /// </summary>
    public unsafe new object AddIfNotContain(object value)
    {
      NewDataItem newDataItem = value as NewDataItem;
      if (null != (object) newDataItem)
      {
        Color color = newDataItem.Value as Color;
        if ((Color) null != color)
        {
          foreach (NewDataItem newDataItem2 in (IEnumerable<ICustomTypeDescriptor>) this)
          {
            if ((newDataItem2.Value as Color).Equals((object) color))
              return (object) newDataItem2;
          }
          // The native side is updated before the managed list, so the Add notification below
          // reports an item that is already in both.
          this.AddIfNotContain(color);
          this.mList.Add((object) newDataItem);
          // The event carries a one-element list, so listeners see exactly one added item.
          List<NewDataItem> list = new List<NewDataItem>();
          list.Add(newDataItem);
          this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, (IList) list));
        }
      }
      return value;
    }
  }

  public class ColorToNamedValueConverter : IValueConverter
  {
    public virtual unsafe object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The label is chosen in this order: a named color uses its name. An ACI color uses a loaded
      // resource string, a space and its index, so index 7 gives that text followed by " 7". Any
      // other color uses its type converter's string. Input that is not a Color throws
      // NotSupportedException.
      if (value is Color)
      {
        Color color = value as Color;
        if (color.HasColorName)
        {
          NewDataItem newDataItem = new NewDataItem(color.ColorName, (object) color);
          GC.KeepAlive(this);
          return (object) newDataItem;
        }
        if (color.IsByAci)
        {
          string str = NativeMethods.LoadStringW(NativeMethods.hResDll, 4257u);
          NewDataItem newDataItem = new NewDataItem(string.Format("{0} {1}", (object) str, (object) color.ColorIndex), (object) color);
          GC.KeepAlive(this);
          return (object) newDataItem;
        }
        NewDataItem newDataItem1 = new NewDataItem(TypeDescriptor.GetConverter(value).ConvertToString(value), (object) color);
        GC.KeepAlive(this);
        return (object) newDataItem1;
      }
      throw new NotSupportedException();
    }

    /// <summary>
    /// Returns the Value of a NewDataItem; any other input, null included, throws
    /// NotSupportedException.
    /// </summary>
    public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      NewDataItem newDataItem = value as NewDataItem;
      if (null == (object) newDataItem)
        throw new NotSupportedException();
      object obj = newDataItem.Value;
      GC.KeepAlive(this);
      return obj;
    }
  }
}
