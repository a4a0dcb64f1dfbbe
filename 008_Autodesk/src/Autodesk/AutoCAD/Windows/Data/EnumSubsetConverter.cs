/*
 * Converts an enum value to a bool that tells whether its numeric value appears in a
 * colon-separated list of integers supplied as the binding parameter; converting back always
 * throws.
 */
namespace Autodesk.AutoCAD.Windows.Data
{
  using System;
  using System.Globalization;
  using System.Windows.Data;

  public class EnumSubsetConverter : IValueConverter
  {
    public virtual object Convert(
      object value,
      Type targetType,
      object parameter,
      CultureInfo culture)
    {
      if (!value.GetType().IsEnum)
        throw new ArgumentException();
      // Widening to long lets any underlying enum type be compared. For example, a member with
      // value 3 gives true for the parameter "1:3:5".
      long enumValue = (value as IConvertible).ToInt64((IFormatProvider) null);
      if (!(targetType == typeof (bool)))
        throw new ArgumentException();
      if (parameter == null || (object) (parameter as string) == null)
        return (object) false;
      foreach (string current in (parameter as string).Split(':'))
      {
        // Blank pieces, such as the middle piece of "1::2", are skipped; a non-numeric piece makes
        // long.Parse throw.
        if (!current.Trim().Equals("") && long.Parse(current) == enumValue)
          return (object) true;
      }
      return (object) false;
    }

    public virtual object ConvertBack(
      object value,
      Type targetType,
      object parameter,
      CultureInfo culture)
    {
      throw new InvalidOperationException();
    }
  }
}
