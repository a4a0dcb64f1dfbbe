/*
 * Converts a selected item back into its name string for the binding source. Any value that is not
 * an INamedValue, null included, throws NotSupportedException.
 */
namespace Autodesk.AutoCAD.Windows.Data
{
  using System;
  using System.Globalization;
  using System.Windows.Data;

  public partial class PlotStyleNameToDataItemConverter : IValueConverter
  {
    public virtual object ConvertBack(
      object value,
      Type targetType,
      object parameter,
      CultureInfo culture)
    {
      switch (value)
      {
        case INamedValue namedValue:
          try
          {
            return (object) namedValue.Name;
          }
          finally
          {
            GC.KeepAlive(this);
          }
        default:
          throw new NotSupportedException();
      }
    }
  }
}
