// Stand-in for the host's UI framework library's imaging helpers (namespace Autodesk.Windows.Media):
// a bitmap decoded from a stream (the largest of its frames), a bitmap with colours replaced, and
// scaling a bitmap to a size. WPF bitmaps: they run only where WPF does.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Autodesk.Windows.Media
{
    /// <summary>A bitmap held as 32-bit BGRA pixels in memory.</summary>
    public abstract class MemoryBitmap : BitmapSource
    {
        private int m_width, m_height;
        private double m_dpiX = 96, m_dpiY = 96;
        private byte[] m_pixels = new byte[0];

        protected MemoryBitmap() { }

        /// <summary>Takes the pixels of a bitmap, converted to BGRA.</summary>
        protected void SetPixels(BitmapSource source)
        {
            BitmapSource bgra = source.Format == PixelFormats.Bgra32 ? source : new FormatConvertedBitmap(source, PixelFormats.Bgra32, null, 0);
            m_width = bgra.PixelWidth;
            m_height = bgra.PixelHeight;
            m_dpiX = source.DpiX;
            m_dpiY = source.DpiY;
            m_pixels = new byte[m_width * m_height * 4];
            bgra.CopyPixels(m_pixels, m_width * 4, 0);
        }

        protected byte[] Pixels => m_pixels;

        public override int PixelWidth => m_width;
        public override int PixelHeight => m_height;
        public override double DpiX => m_dpiX;
        public override double DpiY => m_dpiY;
        public override PixelFormat Format => PixelFormats.Bgra32;
        public override BitmapPalette Palette => null;
        public override double Width => m_width * 96.0 / m_dpiX;
        public override double Height => m_height * 96.0 / m_dpiY;

        public override void CopyPixels(Int32Rect sourceRect, System.Array pixels, int stride, int offset)
        {
            if (sourceRect.IsEmpty)
                sourceRect = new Int32Rect(0, 0, m_width, m_height);
            for (int row = 0; row < sourceRect.Height; row++)
                System.Buffer.BlockCopy(m_pixels, ((sourceRect.Y + row) * m_width + sourceRect.X) * 4, pixels, offset + row * stride, sourceRect.Width * 4);
        }

        public override void CopyPixels(System.Array pixels, int stride, int offset) => CopyPixels(Int32Rect.Empty, pixels, stride, offset);

        public override void CopyPixels(Int32Rect sourceRect, System.IntPtr buffer, int bufferSize, int stride)
        {
            if (sourceRect.IsEmpty)
                sourceRect = new Int32Rect(0, 0, m_width, m_height);
            byte[] part = new byte[stride * sourceRect.Height];
            CopyPixels(sourceRect, part, stride, 0);
            System.Runtime.InteropServices.Marshal.Copy(part, 0, buffer, System.Math.Min(bufferSize, part.Length));
        }

        private void CopyFrom(Freezable source)
        {
            MemoryBitmap from = (MemoryBitmap)source;
            m_width = from.m_width; m_height = from.m_height; m_dpiX = from.m_dpiX; m_dpiY = from.m_dpiY; m_pixels = from.m_pixels;
        }

        protected override void CloneCore(Freezable source) { base.CloneCore(source); CopyFrom(source); }
        protected override void CloneCurrentValueCore(Freezable source) { base.CloneCurrentValueCore(source); CopyFrom(source); }
        protected override void GetAsFrozenCore(Freezable source) { base.GetAsFrozenCore(source); CopyFrom(source); }
        protected override void GetCurrentValueAsFrozenCore(Freezable source) { base.GetCurrentValueAsFrozenCore(source); CopyFrom(source); }
    }

    /// <summary>A bitmap decoded from a stream (an icon, PNG, BMP …); of several frames, the largest.</summary>
    public class AdaptiveBitmap : MemoryBitmap
    {
        private AdaptiveBitmap() { }

        public AdaptiveBitmap(Stream stream)
        {
            BitmapDecoder decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
            SetPixels(decoder.Frames.OrderByDescending(f => f.PixelWidth * f.PixelHeight).First());
        }

        protected override Freezable CreateInstanceCore() => new AdaptiveBitmap();
    }

    /// <summary>A bitmap with each colour of the table replaced by its value (e.g. a background colour by transparent).</summary>
    public class ColorReplacedBitmap : MemoryBitmap
    {
        private ColorReplacedBitmap() { }

        public ColorReplacedBitmap(BitmapSource source, Dictionary<Color, Color> replacements)
        {
            SetPixels(source);
            byte[] p = Pixels;
            for (int i = 0; i < p.Length; i += 4)
                if (replacements.TryGetValue(Color.FromArgb(p[i + 3], p[i + 2], p[i + 1], p[i]), out Color to))
                {
                    p[i] = to.B; p[i + 1] = to.G; p[i + 2] = to.R; p[i + 3] = to.A;
                }
        }

        protected override Freezable CreateInstanceCore() => new ColorReplacedBitmap();
    }

    public static class BitmapSourceExtensions
    {
        /// <summary>The bitmap scaled to a size in pixels.</summary>
        public static BitmapSource Scale(this BitmapSource source, Size size)
        {
            TransformedBitmap scaled = new TransformedBitmap(source, new ScaleTransform(size.Width / source.PixelWidth, size.Height / source.PixelHeight));
            scaled.Freeze();
            return scaled;
        }
    }
}
