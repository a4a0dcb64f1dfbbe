/*
 * Picks an image by position from a list that is filled through the Images content property, so
 * XAML can put ImageSource items directly inside the converter. The bound value is converted to an
 * int and used as the index.
 */
namespace Autodesk.AutoCAD.Windows.Data
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Windows.Data;
  using System.Windows.Markup;
  using System.Windows.Media;

  [ContentProperty("Images")]
  public class Int32ToImageConverter : IValueConverter
  {
    private List<ImageSource> m_images;

    public Int32ToImageConverter() => this.m_images = new List<ImageSource>();

    public virtual object Convert(
      object value,
      Type targetType,
      object parameter,
      CultureInfo culture)
    {
      // A null value converts to 0 and so selects the first image.
      int index = System.Convert.ToInt32(value);
      // Indices outside 0 to Count-1 throw. For example, value 3 fails with three images, and
      // every value fails while the list is empty.
      if (index >= 0 && index < this.m_images.Count)
      {
        try
        {
          return (object) this.m_images[index];
        }
        finally
        {
          GC.KeepAlive(this);
        }
      }
      else
        throw new ArgumentOutOfRangeException(nameof (value));
    }

    public virtual object ConvertBack(
      object value,
      Type targetType,
      object parameter,
      CultureInfo culture)
    {
      throw new InvalidOperationException();
    }

    public List<ImageSource> Images => this.m_images;
  }
}
