/*
 * Replaces a null binding value with the shared static VariesValue and passes every other value
 * through. ConvertBack returns its input unchanged, so the placeholder itself goes back to the
 * source.
 */
namespace Autodesk.AutoCAD.Windows.Data
{
  using System;
  using System.Globalization;
  using System.Windows.Data;

  public partial class NullToVariesConverter : IValueConverter
  {
    private static object g_VariesValue = null;

    public virtual object Convert(
      object value,
      Type targetType,
      object parameter,
      CultureInfo culture)
    {
      if (value == null)
      {
        try
        {
          return NullToVariesConverter.VariesValue;
        }
        finally
        {
          GC.KeepAlive(this);
        }
      }
      else
        return value;
    }

    public virtual object ConvertBack(
      object value,
      Type targetType,
      object parameter,
      CultureInfo culture)
    {
      return value;
    }
  }
}
