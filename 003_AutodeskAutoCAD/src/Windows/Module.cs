using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>
    /// The user interface resources of this assembly: the template of a search result of the
    /// application menu (its text) and the picture shown for a drawing without a preview (blank).
    /// </summary>
    internal static class Module
    {
        private static ResourceDictionary mResources;

        internal static ResourceDictionary Resources
        {
            get
            {
                if (mResources == null)
                {
                    mResources = new ResourceDictionary();
                    FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
                    text.SetBinding(TextBlock.TextProperty, new Binding("Text"));
                    mResources.Add("SearchResultItemContentTemplate", new DataTemplate { VisualTree = text });
                    mResources.Add("MenuNopreview", BlankImage(128));
                }
                return mResources;
            }
        }

        /// <summary>
        /// A transparent square picture of the given size.
        /// </summary>
        internal static BitmapSource BlankImage(int size)
        {
            BitmapSource image = BitmapSource.Create(size, size, 96, 96, PixelFormats.Bgra32, null, new byte[size * size * 4], size * 4);
            image.Freeze();
            return image;
        }
    }
}
