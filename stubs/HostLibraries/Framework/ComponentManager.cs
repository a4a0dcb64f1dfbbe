// Stand-in for the host's UI framework library's component manager (namespace Autodesk.Windows):
// the shared UI components — application menu and its document lists, quick access toolbar, help
// button, tooltip settings, key tips, the current theme — and the InfoCenter it creates. Plain
// classes; values of WPF types are kept as object so they load where WPF is absent.
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Autodesk.Internal.InfoCenter;
using Autodesk.Windows.Themes;

namespace Autodesk.Windows
{
    public static class ComponentManager
    {
        private static object s_infoCenterToolBarHost;

        public static RibbonButton HelpButton { get; } = new RibbonButton();
        public static ToolTipSettings ToolTipSettings { get; } = new ToolTipSettings();
        public static ApplicationMenu ApplicationMenu { get; } = new ApplicationMenu();
        public static QuickAccessToolBarSource QuickAccessToolBar { get; } = new QuickAccessToolBarSource();
        public static bool IsHorizontalTitleInVerticalOrientation { get; set; }

        /// <summary>The theme of the ribbon and the palettes: the palette settings' current theme.</summary>
        public static PaletteTheme CurrentTheme
        {
            get => ThemeManager.PaletteSettings.CurrentTheme;
            set => ThemeManager.PaletteSettings.CurrentTheme = value;
        }

        /// <summary>Whether the key tips (the access-key letters) are shown.</summary>
        public static bool AreKeyTipsVisible { get; set; }

        /// <summary>
        /// Takes a key message for the key tips: releasing Alt (or F10) shows or hides them and Escape
        /// hides them. True when the message was used.
        /// </summary>
        public static bool ProcessKey(uint msg, IntPtr wParam, IntPtr lParam, IntPtr hWnd)
        {
            const uint WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_SYSKEYUP = 0x105;
            const int VK_ESCAPE = 0x1B, VK_MENU = 0x12, VK_F10 = 0x79;
            int key = wParam.ToInt32();
            if ((msg == WM_SYSKEYUP || msg == WM_KEYUP) && (key == VK_MENU || key == VK_F10))
            {
                AreKeyTipsVisible = !AreKeyTipsVisible;
                return true;
            }
            if (msg == WM_KEYDOWN && key == VK_ESCAPE && AreKeyTipsVisible)
            {
                AreKeyTipsVisible = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Opens the help of the ribbon item under the pointer or with the focus. The stand-in host's
        /// ribbon has no pointer or focus, so there is none to open: false, the caller opens its own.
        /// </summary>
        public static bool ProcessHelp() => false;

        public static PaletteMgr InfoCenterPaletteManager { get; private set; }
        public static InfoToolbar InfoCenterToolBar { get; private set; }

        /// <summary>The window source that holds the InfoCenter toolbar; null while there is no frame window to host it.</summary>
        public static System.Windows.Interop.HwndSource InfoCenterToolBarHost => (System.Windows.Interop.HwndSource)s_infoCenterToolBarHost;

        /// <summary>Creates the InfoCenter toolbar and its palette manager on a frame window, for a product's connector.</summary>
        public static void CreateInfoCenter(IntPtr frameWindow, ICommunicationCenterConnector connector)
        {
            InfoCenterToolBar = new InfoToolbar();
            InfoCenterPaletteManager = new PaletteMgr(connector);
        }
    }

    /// <summary>The tooltip settings: whether tooltips show, and the files extended tooltip content comes from.</summary>
    public sealed class ToolTipSettings
    {
        public bool IsEnabled { get; set; } = true;
        public Collection<Uri> ContentSources { get; } = new Collection<Uri>();
    }

    /// <summary>The items of the quick access toolbar.</summary>
    public sealed class QuickAccessToolBarSource
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }

    public enum DocumentView { SmallImages, LargeImages, SmallIcons, LargeIcons }

    public enum DocumentGroupBy { OrderedList, AccessDate, Size, Type }

    public enum DocumentListType { RecentDocuments, OpenedDocuments }

    /// <summary>
    /// The application menu: its content, buttons, search and document-list settings. It opens and
    /// closes at the user's click (Opening, Closing), in the frame window the stand-in host lacks.
    /// </summary>
    public sealed class ApplicationMenu
    {
        private object m_searchResultItemTemplate;

        public event EventHandler Opening;
        public event EventHandler Closing;

        public MenuContent MenuContent { get; set; } = new MenuContent();
        public RibbonButton OptionsButton { get; } = new RibbonButton();
        public RibbonButton ExitButton { get; } = new RibbonButton();
        public ICommand CommandHandler { get; set; }
        public bool IsSearchEnabled { get; set; }
        public ObservableCollection<SearchContent> SearchableContents { get; } = new ObservableCollection<SearchContent>();
        public System.Windows.DataTemplate SearchResultItemTemplate { get => (System.Windows.DataTemplate)m_searchResultItemTemplate; set => m_searchResultItemTemplate = value; }
        public DocumentView DocumentView { get; set; }
        public DocumentGroupBy DocumentGroupBy { get; set; }
        public DocumentListType DocumentListType { get; set; }
    }

    /// <summary>What the application menu lists: its items, the open and the recent documents.</summary>
    public sealed class MenuContent
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
        public RibbonItemCollection OpenDocuments { get; } = new RibbonItemCollection();
        public RibbonItemCollection RecentDocuments { get; } = new RibbonItemCollection();
    }

    /// <summary>The sources the application menu searches: toolbar, menu content, ribbon tabs and command macros.</summary>
    public sealed class SearchContent
    {
        public SearchContent(QuickAccessToolBarSource quickAccessToolBar, MenuContent menuContent, RibbonTabCollection ribbonTabs, System.Collections.IEnumerable macros)
        {
            QuickAccessToolBar = quickAccessToolBar;
            MenuContent = menuContent;
            RibbonTabs = ribbonTabs;
            Macros = macros;
        }

        public QuickAccessToolBarSource QuickAccessToolBar { get; }
        public MenuContent MenuContent { get; }
        public RibbonTabCollection RibbonTabs { get; }
        public System.Collections.IEnumerable Macros { get; }
    }

    /// <summary>A document listed by the application menu: its file, preview, dates, size and who has it.</summary>
    public class DocumentItem : RibbonItem
    {
        private object m_previewImage;

        public string FullName { get; set; }
        public System.Windows.Media.Imaging.BitmapSource PreviewImage { get => (System.Windows.Media.Imaging.BitmapSource)m_previewImage; set => SetValue(ref m_previewImage, value, nameof(PreviewImage)); }
        public DateTime LastAccessTime { get; set; }
        public DateTime LastWriteTime { get; set; }
        public ulong FileSize { get; set; }
        public bool IsPinned { get; set; }
        public string Version { get; set; }
        public string CurrentlyOpenBy { get; set; }
        public string LastSavedBy { get; set; }
    }
}
