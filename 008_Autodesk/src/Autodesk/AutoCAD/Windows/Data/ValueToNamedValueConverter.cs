/*
 * Wraps a bound value in a NewDataItem that pairs it with a display name, and unwraps the item
 * when converting back.
 */
namespace Autodesk.AutoCAD.Windows.Data
{
  using System;
  using System.ComponentModel;
  using System.Globalization;
  using System.Windows.Data;

  public class ValueToNamedValueConverter : IValueConverter
  {
    public virtual object Convert(
      object value,
      Type targetType,
      object parameter,
      CultureInfo culture)
    {
      try
      {
        // The name comes from the value type's TypeConverter, so an enum member yields its member
        // name.
        string name = TypeDescriptor.GetConverter(value).ConvertToString(value);
        return (object) new NewDataItem(name, value);
      }
      finally
      {
        GC.KeepAlive(this);
      }
    }

    public virtual object ConvertBack(
      object value,
      Type targetType,
      object parameter,
      CultureInfo culture)
    {
      // Any value that is not a NewDataItem throws NotSupportedException.
      return value is NewDataItem newDataItem ? newDataItem.Value : throw new NotSupportedException();
    }
  }
}
