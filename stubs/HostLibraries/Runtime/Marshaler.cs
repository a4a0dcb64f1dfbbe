// Stand-in for the host's marshaling helpers: a native device-independent bitmap (BITMAPINFO with
// its pixels after the header) turned into a managed bitmap.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Runtime
{
    public static class Marshaler
    {
        /// <summary>Reads a 32-bit BITMAPINFOHEADER and its rows (bottom-up when the height is positive).</summary>
        public static Bitmap BitmapInfoToBitmap(IntPtr bitmapInfo)
        {
            if (bitmapInfo == IntPtr.Zero)
                return null;
            int headerSize = Marshal.ReadInt32(bitmapInfo, 0);
            int width = Marshal.ReadInt32(bitmapInfo, 4);
            int height = Marshal.ReadInt32(bitmapInfo, 8);
            bool bottomUp = height > 0;
            height = Math.Abs(height);
            Bitmap bitmap = new Bitmap(width, height);
            IntPtr pixels = bitmapInfo + headerSize;
            for (int y = 0; y < height; y++)
            {
                int row = bottomUp ? height - 1 - y : y;
                for (int x = 0; x < width; x++)
                    bitmap.SetPixel(x, y, Color.FromArgb(Marshal.ReadInt32(pixels, (row * width + x) * 4) | unchecked((int)0xFF000000)));
            }
            return bitmap;
        }
    }
}
