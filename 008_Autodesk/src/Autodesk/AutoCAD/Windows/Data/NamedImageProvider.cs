/*
 * Turns a NewDataItem into an image by asking the assigned INamedImageProvider for the image
 * registered under the item's name; converting back always yields null.
 */
namespace Autodesk.AutoCAD.Windows.Data
{
  using System;
  using System.Globalization;
  using System.Windows.Data;

  public class NamedImageProvider : IValueConverter
  {
    private INamedImageProvider mImageProvider;

    public INamedImageProvider ImageProvider
    {
      get => this.mImageProvider;
      set
      {
        // Null is ignored, so once a provider is set it can be replaced but never cleared.
        if (value == null)
          return;
        this.mImageProvider = value;
      }
    }

    public virtual object Convert(
      object value,
      Type targetType,
      object parameter,
      CultureInfo culture)
    {
      try
      {
        if (!(this.mImageProvider is INamedImageProvider namedImageProvider))
          return value;
        return !(value is NewDataItem newDataItem) ? (object) null : (object) namedImageProvider.GetNamedImage(newDataItem.Name);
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
      return (object) null;
    }
  }
}
