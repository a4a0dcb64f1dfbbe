// Stand-in for the host's UI framework library's themes (namespaces Autodesk.Windows.Themes,
// Autodesk.Windows.Palettes and the Themes of Autodesk.Internal.Windows): the light and the dark
// palette theme with the colours the palettes and tool strips paint with, and the palette settings
// that tell their listeners when the current theme changes.
using System.ComponentModel;
using Autodesk.Windows.Palettes;

namespace Autodesk.Windows.Themes
{
    /// <summary>A theme colour; ToSDColor gives it as a System.Drawing colour.</summary>
    public struct ThemeColor
    {
        private readonly byte m_r, m_g, m_b;

        public ThemeColor(byte r, byte g, byte b) { m_r = r; m_g = g; m_b = b; }

        public System.Drawing.Color ToSDColor() => System.Drawing.Color.FromArgb(m_r, m_g, m_b);
    }

    /// <summary>The colours of a palette theme.</summary>
    public sealed class PaletteTheme
    {
        private PaletteTheme(bool isDark) { IsDark = isDark; }

        public static PaletteTheme Light { get; } = new PaletteTheme(false)
        {
            ControlTextColor = new ThemeColor(0, 0, 0), ComboBoxArrowColor = new ThemeColor(60, 60, 60), MenuCheckMarkColor = new ThemeColor(40, 40, 40),
            SquareButtonClickBackgroundTopColor = new ThemeColor(180, 200, 225), SquareButtonHoverBackgroundTopColor = new ThemeColor(210, 225, 240),
            MenuItemHoverBackgroundTopColor = new ThemeColor(210, 225, 240), MenuBackgroundColor = new ThemeColor(245, 245, 245),
            MenuSeparatorColor = new ThemeColor(200, 200, 200), MenuOuterBorderColor = new ThemeColor(160, 160, 160), ToolbarBorderColor = new ThemeColor(170, 170, 170),
        };

        public static PaletteTheme Dark { get; } = new PaletteTheme(true)
        {
            ControlTextColor = new ThemeColor(235, 235, 235), ComboBoxArrowColor = new ThemeColor(220, 220, 220), MenuCheckMarkColor = new ThemeColor(230, 230, 230),
            SquareButtonClickBackgroundTopColor = new ThemeColor(70, 90, 115), SquareButtonHoverBackgroundTopColor = new ThemeColor(80, 85, 95),
            MenuItemHoverBackgroundTopColor = new ThemeColor(70, 80, 95), MenuBackgroundColor = new ThemeColor(59, 68, 83),
            MenuSeparatorColor = new ThemeColor(80, 80, 80), MenuOuterBorderColor = new ThemeColor(40, 40, 40), ToolbarBorderColor = new ThemeColor(90, 90, 90),
        };

        public bool IsDark { get; }
        public ThemeColor ControlTextColor { get; private set; }
        public ThemeColor ComboBoxArrowColor { get; private set; }
        public ThemeColor MenuCheckMarkColor { get; private set; }
        public ThemeColor SquareButtonClickBackgroundTopColor { get; private set; }
        public ThemeColor SquareButtonHoverBackgroundTopColor { get; private set; }
        public ThemeColor MenuItemHoverBackgroundTopColor { get; private set; }
        public ThemeColor MenuBackgroundColor { get; private set; }
        public ThemeColor MenuSeparatorColor { get; private set; }
        public ThemeColor MenuOuterBorderColor { get; private set; }
        public ThemeColor ToolbarBorderColor { get; private set; }
    }

    /// <summary>Holds the palette settings; the current palette theme is theirs.</summary>
    public sealed class ThemeManager
    {
        public static ThemeManager Instance { get; } = new ThemeManager();
        public static PaletteSettings PaletteSettings { get; } = new PaletteSettings();

        public PaletteTheme CurrentPaletteTheme => PaletteSettings.CurrentTheme;
    }
}

namespace Autodesk.Windows.Palettes
{
    using Autodesk.Windows.Themes;

    /// <summary>The palettes' settings; PropertyChanged names CurrentTheme when the theme changes.</summary>
    public sealed class PaletteSettings : INotifyPropertyChanged
    {
        private PaletteTheme m_currentTheme = PaletteTheme.Dark;

        public event PropertyChangedEventHandler PropertyChanged;

        public PaletteTheme CurrentTheme
        {
            get => m_currentTheme;
            set
            {
                if (value == null || value == m_currentTheme)
                    return;
                m_currentTheme = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentTheme)));
            }
        }
    }
}

namespace Autodesk.Internal.Windows
{
    using Autodesk.Windows.Themes;

    /// <summary>The built-in themes the ribbon can be given (ComponentManager.CurrentTheme).</summary>
    public static class Themes
    {
        public static PaletteTheme Dark => PaletteTheme.Dark;
        public static PaletteTheme Light => PaletteTheme.Light;
    }
}
