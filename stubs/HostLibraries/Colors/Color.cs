// Stand-in for the host's colour library: true colours, indexed (ACI) colours with the standard
// 256-entry palette, by-layer/by-block colours, entity colours and transparency.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Colors
{
    public enum ColorMethod : byte { ByLayer = 192, ByBlock = 193, ByColor = 194, ByAci = 195, ByPen = 196, Foreground = 197, LayerOff = 198, LayerFrozen = 199, None = 200 }

    /// <summary>The ACI palette: 1-9 fixed, 10-249 24 hues × (5 values × full/half saturation), 250-255 greys.</summary>
    internal static class AciPalette
    {
        private static readonly int[] s_rgb = Build();

        private static int[] Build()
        {
            var t = new int[256];
            int[] fixedColors = { 0x000000, 0xFF0000, 0xFFFF00, 0x00FF00, 0x00FFFF, 0x0000FF, 0xFF00FF, 0xFFFFFF, 0x808080, 0xC0C0C0 };
            for (int i = 0; i < 10; i++) t[i] = fixedColors[i];
            int[] values = { 255, 165, 127, 76, 38 };
            for (int i = 10; i < 250; i++)
            {
                double hue = (i / 10 - 1) * 15.0;
                int v = values[(i % 10) / 2];
                int lo = (i % 2) == 1 ? v / 2 : 0;
                int sector = (int)(hue / 60);
                double f = hue / 60 - sector;
                int up = (int)(lo + (v - lo) * f), down = (int)(v - (v - lo) * f);
                int r, g, b;
                switch (sector)
                {
                    case 0: r = v; g = up; b = lo; break;
                    case 1: r = down; g = v; b = lo; break;
                    case 2: r = lo; g = v; b = up; break;
                    case 3: r = lo; g = down; b = v; break;
                    case 4: r = up; g = lo; b = v; break;
                    default: r = v; g = lo; b = down; break;
                }
                t[i] = (r << 16) | (g << 8) | b;
            }
            int[] greys = { 51, 91, 132, 173, 214, 255 };
            for (int i = 0; i < 6; i++) t[250 + i] = greys[i] * 0x10101;
            return t;
        }

        internal static int Rgb(int index) => index >= 0 && index < 256 ? s_rgb[index] : 0xFFFFFF;

        internal static short Nearest(byte r, byte g, byte b)
        {
            int best = 7, bestD = int.MaxValue;
            for (int i = 1; i < 256; i++)
            {
                int c = s_rgb[i], dr = ((c >> 16) & 255) - r, dg = ((c >> 8) & 255) - g, db = (c & 255) - b;
                int d = dr * dr + dg * dg + db * db;
                if (d < bestD) { bestD = d; best = i; }
            }
            return (short)best;
        }
    }

    /// <summary>A colour as the database stores it: by layer, by block, by index or a true colour.</summary>
    [Wrapper("AcCmColor")]
    public sealed class Color : DisposableWrapper, IEquatable<Color>
    {
        private ColorMethod m_method = ColorMethod.ByLayer;
        private short m_index = 256;
        private byte m_red, m_green, m_blue;
        private string m_colorName, m_bookName;

        public Color() { }

        public static Color FromColorIndex(ColorMethod colorMethod, short colorIndex)
        {
            var c = new Color { m_method = colorMethod, m_index = colorIndex };
            if (colorMethod == ColorMethod.ByLayer) c.m_index = 256;
            else if (colorMethod == ColorMethod.ByBlock) c.m_index = 0;
            else if (colorMethod == ColorMethod.Foreground) c.m_index = 7;
            else if (colorMethod == ColorMethod.ByColor) { int rgb = AciPalette.Rgb(colorIndex); c.SetRgb((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb); }
            return c;
        }

        public static Color FromRgb(byte red, byte green, byte blue)
        {
            var c = new Color { m_method = ColorMethod.ByColor };
            c.SetRgb(red, green, blue);
            return c;
        }

        public static Color FromColor(System.Drawing.Color color) => FromRgb(color.R, color.G, color.B);

        /// <summary>
        /// In this stub the book is never read: any pair of names gives a by-ACI colour of index 7
        /// that only carries the two names, while AutoCAD takes the colour from the named colour
        /// book.
        /// </summary>
        public static Color FromNames(string colorName, string bookName)
        {
            var c = FromColorIndex(ColorMethod.ByAci, 7);
            c.m_colorName = colorName;
            c.m_bookName = bookName;
            return c;
        }

        public static Color FromEntityColor(EntityColor color) =>
            color.ColorMethod == ColorMethod.ByColor ? FromRgb(color.Red, color.Green, color.Blue) : FromColorIndex(color.ColorMethod, color.ColorIndex);

        private void SetRgb(byte r, byte g, byte b) { m_red = r; m_green = g; m_blue = b; m_index = AciPalette.Nearest(r, g, b); }

        public ColorMethod ColorMethod => m_method;
        public short ColorIndex => m_index;
        public bool IsByLayer => m_method == ColorMethod.ByLayer;
        public bool IsByBlock => m_method == ColorMethod.ByBlock;
        public bool IsByAci => m_method == ColorMethod.ByAci;
        public bool IsByColor => m_method == ColorMethod.ByColor;
        public bool IsNone => m_method == ColorMethod.None;
        public bool IsForeground => m_method == ColorMethod.Foreground;
        public bool HasColorName => !string.IsNullOrEmpty(m_colorName);
        public bool HasBookName => !string.IsNullOrEmpty(m_bookName);
        public string ColorName => m_colorName ?? "";
        public string BookName => m_bookName ?? "";

        public byte Red => m_method == ColorMethod.ByColor ? m_red : (byte)(AciPalette.Rgb(m_index) >> 16);
        public byte Green => m_method == ColorMethod.ByColor ? m_green : (byte)(AciPalette.Rgb(m_index) >> 8);
        public byte Blue => m_method == ColorMethod.ByColor ? m_blue : (byte)AciPalette.Rgb(m_index);

        /// <summary>The colour to paint with (by-layer and by-block paint white, as index 7).</summary>
        public System.Drawing.Color ColorValue => System.Drawing.Color.FromArgb(Red, Green, Blue);

        public EntityColor EntityColor => m_method == ColorMethod.ByColor ? new EntityColor(m_red, m_green, m_blue) : new EntityColor(m_method, m_index);

        public string ColorNameForDisplay
        {
            get
            {
                switch (m_method)
                {
                    case ColorMethod.ByLayer: return "ByLayer";
                    case ColorMethod.ByBlock: return "ByBlock";
                    case ColorMethod.None: return "None";
                    case ColorMethod.Foreground: return "Foreground";
                    case ColorMethod.ByColor: return m_red + "," + m_green + "," + m_blue;
                }
                string[] names = { "", "red", "yellow", "green", "cyan", "blue", "magenta", "white" };
                return m_index > 0 && m_index < names.Length ? names[m_index] : m_index.ToString();
            }
        }

        public string ColorDescription => ColorNameForDisplay;

        public bool Equals(Color other) => !(other is null) && other.m_method == m_method && other.m_index == m_index &&
            (m_method != ColorMethod.ByColor || (other.m_red == m_red && other.m_green == m_green && other.m_blue == m_blue));
        public override bool Equals(object obj) => Equals(obj as Color);
        public override int GetHashCode() => ((int)m_method << 24) ^ m_index ^ (m_red << 16) ^ (m_green << 8) ^ m_blue;
        public static bool operator ==(Color a, Color b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(Color a, Color b) => !(a == b);
        public override string ToString() => ColorNameForDisplay;
    }

    /// <summary>The compact colour an entity is drawn with.</summary>
    public struct EntityColor : IEquatable<EntityColor>
    {
        private readonly ColorMethod m_method;
        private readonly short m_index;
        private readonly byte m_red, m_green, m_blue;

        public EntityColor(ColorMethod method, short index) { m_method = method; m_index = index; m_red = m_green = m_blue = 0; }
        public EntityColor(byte red, byte green, byte blue) { m_method = ColorMethod.ByColor; m_index = AciPalette.Nearest(red, green, blue); m_red = red; m_green = green; m_blue = blue; }
        public EntityColor(int value) : this((byte)(value >> 16), (byte)(value >> 8), (byte)value) { }

        public ColorMethod ColorMethod => m_method;
        public short ColorIndex => m_index;
        public byte Red => m_method == ColorMethod.ByColor ? m_red : (byte)(AciPalette.Rgb(m_index) >> 16);
        public byte Green => m_method == ColorMethod.ByColor ? m_green : (byte)(AciPalette.Rgb(m_index) >> 8);
        public byte Blue => m_method == ColorMethod.ByColor ? m_blue : (byte)AciPalette.Rgb(m_index);
        public bool IsByLayer => m_method == ColorMethod.ByLayer;
        public bool IsByBlock => m_method == ColorMethod.ByBlock;
        public bool IsByColor => m_method == ColorMethod.ByColor;
        public bool IsByAci => m_method == ColorMethod.ByAci;
        public bool IsNone => m_method == ColorMethod.None;
        public bool IsForeground => m_method == ColorMethod.Foreground;
        public int TrueColor => (Red << 16) | (Green << 8) | Blue;

        public static int LookUpRgb(byte colorIndex) => AciPalette.Rgb(colorIndex);
        public static byte LookUpAci(byte red, byte green, byte blue) => (byte)AciPalette.Nearest(red, green, blue);

        public bool Equals(EntityColor o) => o.m_method == m_method && o.m_index == m_index && o.m_red == m_red && o.m_green == m_green && o.m_blue == m_blue;
        public override bool Equals(object obj) => obj is EntityColor o && Equals(o);
        public override int GetHashCode() => ((int)m_method << 24) ^ m_index ^ (m_red << 16) ^ (m_green << 8) ^ m_blue;
        public static bool operator ==(EntityColor a, EntityColor b) => a.Equals(b);
        public static bool operator !=(EntityColor a, EntityColor b) => !a.Equals(b);
    }

    public enum TransparencyMethod { ByLayer = 0, ByBlock = 1, ByAlpha = 2, ErrorValue = 3 }

    /// <summary>Transparency: by layer, by block or an alpha (255 opaque).</summary>
    public struct Transparency : IEquatable<Transparency>
    {
        private readonly TransparencyMethod m_method;
        private readonly byte m_alpha;

        public Transparency(byte alpha) { m_method = TransparencyMethod.ByAlpha; m_alpha = alpha; }
        public Transparency(TransparencyMethod method) { m_method = method; m_alpha = 255; }

        public byte Alpha => m_alpha;
        public TransparencyMethod TransparencyMethod => m_method;
        public bool IsByAlpha => m_method == TransparencyMethod.ByAlpha;
        public bool IsByLayer => m_method == TransparencyMethod.ByLayer;
        public bool IsByBlock => m_method == TransparencyMethod.ByBlock;
        public bool IsClear => IsByAlpha && m_alpha == 0;
        public bool IsSolid => IsByAlpha && m_alpha == 255;
        public bool IsInvalid => m_method == TransparencyMethod.ErrorValue;

        public bool Equals(Transparency o) => o.m_method == m_method && (m_method != TransparencyMethod.ByAlpha || o.m_alpha == m_alpha);
        public override bool Equals(object obj) => obj is Transparency o && Equals(o);
        public override int GetHashCode() => ((int)m_method << 8) | m_alpha;
        public static bool operator ==(Transparency a, Transparency b) => a.Equals(b);
        public static bool operator !=(Transparency a, Transparency b) => !a.Equals(b);
    }

    public class EntityColorCollection : List<EntityColor> { }
    public class TransparencyCollection : List<Transparency> { }
}
