// Stand-in for the host's ribbon framework library (namespace Autodesk.Windows): the ribbon's data
// model — items, buttons, combos, galleries, tabs, panels and their collections, tooltips and the
// event arguments the ribbon raises. Plain classes that store what is set on them and report
// changes through PropertyChanged; values of WPF types are kept as object so that the classes load
// where WPF is absent (only a caller that reads them as WPF types needs WPF).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Orientation = System.Windows.Controls.Orientation;

namespace Autodesk.Windows
{
    public enum RibbonItemSize { Standard, Large }

    public enum GalleryDisplayMode { ComboBox, Window }

    /// <summary>An element of the ribbon: its text, images, tooltip, state and command handler.</summary>
    public class RibbonItem : INotifyPropertyChanged
    {
        private string m_id, m_text;
        private object m_toolTip, m_image, m_largeImage;
        private bool m_isEnabled = true, m_isVisible = true, m_showText = true, m_showImage = true;
        private RibbonItemSize m_size;
        private int m_orientation;
        private ICommand m_commandHandler;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>Stores a value and, when it differs, tells the listeners.</summary>
        protected bool SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            NotifyPropertyChanged(propertyName);
            return true;
        }

        public string Id { get => m_id; set => SetValue(ref m_id, value); }
        public string Text { get => m_text; set => SetValue(ref m_text, value); }
        public object ToolTip { get => m_toolTip; set => SetValue(ref m_toolTip, value); }
        public System.Windows.Media.ImageSource Image { get => (System.Windows.Media.ImageSource)m_image; set => SetValue(ref m_image, value, nameof(Image)); }
        public System.Windows.Media.ImageSource LargeImage { get => (System.Windows.Media.ImageSource)m_largeImage; set => SetValue(ref m_largeImage, value, nameof(LargeImage)); }
        public bool IsEnabled { get => m_isEnabled; set => SetValue(ref m_isEnabled, value); }
        public bool IsVisible { get => m_isVisible; set => SetValue(ref m_isVisible, value); }
        public bool ShowText { get => m_showText; set => SetValue(ref m_showText, value); }
        public bool ShowImage { get => m_showImage; set => SetValue(ref m_showImage, value); }
        public RibbonItemSize Size { get => m_size; set => SetValue(ref m_size, value); }
        public Orientation Orientation { get => (Orientation)m_orientation; set => SetValue(ref m_orientation, (int)value, nameof(Orientation)); }
        public ICommand CommandHandler { get => m_commandHandler; set => SetValue(ref m_commandHandler, value); }

        public override string ToString() => m_text ?? base.ToString();
    }

    public class RibbonSeparator : RibbonItem { }

    /// <summary>A button; its command handler runs when it is clicked.</summary>
    public class RibbonButton : RibbonItem
    {
        private object m_commandHandlerBinding;

        /// <summary>A binding (System.Windows.Data.BindingBase) that supplies the command handler.</summary>
        public System.Windows.Data.BindingBase CommandHandlerBinding { get => (System.Windows.Data.BindingBase)m_commandHandlerBinding; set => SetValue(ref m_commandHandlerBinding, value, nameof(CommandHandlerBinding)); }
    }

    /// <summary>A button that runs a command macro.</summary>
    public class RibbonCommandButton : RibbonButton
    {
        private string m_macro;
        public string Macro { get => m_macro; set => SetValue(ref m_macro, value); }
    }

    /// <summary>A drop-down list: its items (any objects) and the current one.</summary>
    public class RibbonCombo : RibbonItem
    {
        private object m_current, m_itemTemplate, m_selectionBoxItemTemplate;

        public ObservableCollection<object> Items { get; } = new ObservableCollection<object>();

        public event EventHandler<RibbonPropertyChangedEventArgs> CurrentChanged;

        public object Current
        {
            get => m_current;
            set
            {
                object old = m_current;
                if (SetValue(ref m_current, value))
                    CurrentChanged?.Invoke(this, new RibbonPropertyChangedEventArgs(old, value));
            }
        }

        public System.Windows.DataTemplate ItemTemplate { get => (System.Windows.DataTemplate)m_itemTemplate; set => SetValue(ref m_itemTemplate, value, nameof(ItemTemplate)); }
        public System.Windows.DataTemplate SelectionBoxItemTemplate { get => (System.Windows.DataTemplate)m_selectionBoxItemTemplate; set => SetValue(ref m_selectionBoxItemTemplate, value, nameof(SelectionBoxItemTemplate)); }
    }

    /// <summary>A combo that shows its items as images, in a list or a window.</summary>
    public class RibbonGallery : RibbonCombo
    {
        private GalleryDisplayMode m_displayMode;
        public GalleryDisplayMode DisplayMode { get => m_displayMode; set => SetValue(ref m_displayMode, value); }
    }

    public class RibbonPropertyChangedEventArgs : EventArgs
    {
        public RibbonPropertyChangedEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; }
        public object NewValue { get; }
    }

    /// <summary>The parameter a list item's command handler gets: the item that was clicked.</summary>
    public class ItemsControlCommandParameter
    {
        public ItemsControlCommandParameter(object item) { Item = item; }
        public object Item { get; }
    }

    /// <summary>A rich tooltip: title, content and the help topic F1 opens.</summary>
    public class RibbonToolTip : INotifyPropertyChanged
    {
        private string m_title, m_helpTopic;
        private object m_content;

        public event PropertyChangedEventHandler PropertyChanged;

        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public string Title { get => m_title; set => Set(ref m_title, value); }
        public object Content { get => m_content; set => Set(ref m_content, value); }
        public string HelpTopic { get => m_helpTopic; set => Set(ref m_helpTopic, value); }
    }

    public class RibbonItemCollection : ObservableCollection<RibbonItem> { }

    /// <summary>The items of a panel, as a tab source's panel reference names it.</summary>
    public class RibbonPanelSource : RibbonItem
    {
        private string m_title;
        public string Title { get => m_title; set => SetValue(ref m_title, value); }
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }

    [Flags]
    public enum RibbonResizeStyles { None = 0, NoCollapse = 1, NoResizeWidth = 2, NoHideText = 4, NoChangeImageSize = 8 }

    /// <summary>A panel of a tab: its source and where and how it shows.</summary>
    public class RibbonPanel : INotifyPropertyChanged
    {
        private RibbonPanelSource m_source;
        private bool m_isVisible = true, m_isFloating, m_isPinned;
        private int m_floatingOrientation;

        public event PropertyChangedEventHandler PropertyChanged;

        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public RibbonPanelSource Source { get => m_source; set => Set(ref m_source, value); }
        public string UID { get; set; }
        public RibbonResizeStyles ResizeStyle { get; set; }
        public bool IsVisible { get => m_isVisible; set => Set(ref m_isVisible, value); }
        public bool IsFloating { get => m_isFloating; set => Set(ref m_isFloating, value); }
        public bool IsPinned { get => m_isPinned; set => Set(ref m_isPinned, value); }
        public System.Windows.Point InitialFloatingLocation { get; set; }
        public int FloatingGroup { get; set; }
        public int FloatingOrder { get; set; }
        public Orientation FloatingOrientation { get => (Orientation)m_floatingOrientation; set => Set(ref m_floatingOrientation, (int)value, nameof(FloatingOrientation)); }
        public int CollapseItemPriority { get; set; }
        public int ResizeItemWidthPriority { get; set; }
        public int HideTextPriority { get; set; }
        public int ChangeImageSizePriority { get; set; }
    }

    public class RibbonPanelCollection : ObservableCollection<RibbonPanel> { }

    /// <summary>A tab colour scheme; contextual tabs show theirs.</summary>
    public class TabTheme
    {
        public TabTheme(string name) { Name = name; }
        public string Name { get; }
    }

    public static class TabThemes
    {
        public static TabTheme Blue { get; } = new TabTheme("Blue");
        public static TabTheme Cyan { get; } = new TabTheme("Cyan");
        public static TabTheme Green { get; } = new TabTheme("Green");
        public static TabTheme Purple { get; } = new TabTheme("Purple");
        public static TabTheme Yellow { get; } = new TabTheme("Yellow");
        public static Dictionary<string, TabTheme> CustomThemes { get; } = new Dictionary<string, TabTheme>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>A tab of the ribbon; Activated is raised each time it becomes the active tab.</summary>
    public class RibbonTab : INotifyPropertyChanged
    {
        private string m_id, m_title;
        private bool m_isVisible = true, m_isActive, m_isContextualTab, m_isMergedContextualTab;
        private TabTheme m_theme;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler Activated;

        private bool Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            return true;
        }

        public string Id { get => m_id; set => Set(ref m_id, value); }
        public string Title { get => m_title; set => Set(ref m_title, value); }
        public bool IsVisible { get => m_isVisible; set => Set(ref m_isVisible, value); }
        public bool IsContextualTab { get => m_isContextualTab; set => Set(ref m_isContextualTab, value); }
        public bool IsMergedContextualTab { get => m_isMergedContextualTab; set => Set(ref m_isMergedContextualTab, value); }
        public TabTheme Theme { get => m_theme; set => Set(ref m_theme, value); }
        public RibbonPanelCollection Panels { get; } = new RibbonPanelCollection();

        public bool IsActive
        {
            get => m_isActive;
            set
            {
                if (Set(ref m_isActive, value) && value)
                    Activated?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class RibbonTabCollection : ObservableCollection<RibbonTab> { }

    public enum RibbonDock { Top, Bottom, Left, Right, Floating }

    public enum RibbonAutoHideMode { None, AutoHideTab, AutoHidePanel }

    [Flags]
    public enum RibbonLockModes { None = 0, LockPostion = 1, LockTabs = 2 }

    [Flags]
    public enum RibbonDragDropOptions { None = 0, PanelDrop = 1 }

    public enum RibbonContextMenuTarget { Ribbon, Tab }

    /// <summary>A context menu of the ribbon that opens or closes, with the tab it was opened on.</summary>
    public class RibbonContextMenuEventArgs : EventArgs
    {
        private readonly object m_contextMenu;

        public RibbonContextMenuEventArgs(System.Windows.Controls.ContextMenu contextMenu, RibbonContextMenuTarget target, RibbonTab tab)
        {
            m_contextMenu = contextMenu;
            Target = target;
            Tab = tab;
        }

        public System.Windows.Controls.ContextMenu ContextMenu => (System.Windows.Controls.ContextMenu)m_contextMenu;
        public RibbonContextMenuTarget Target { get; }
        public RibbonTab Tab { get; }
    }

    /// <summary>The window that hosts a ribbon control (RibbonControl.HostWindow).</summary>
    public interface IRibbonControlHostWindow { }

    public class RibbonHostWindowSizeEventArgs : EventArgs
    {
        public RibbonHostWindowSizeEventArgs(System.Windows.Size size) { Size = size; }
        public System.Windows.Size Size { get; }
    }

    /// <summary>The contextual tabs about to be shown and hidden.</summary>
    public class ContextualTabEventArgs : EventArgs
    {
        public ContextualTabEventArgs(Collection<RibbonTab> activatedTabs, Collection<RibbonTab> deactivatedTabs)
        {
            ActivatedTabs = activatedTabs;
            DeactivatedTabs = deactivatedTabs;
        }

        public Collection<RibbonTab> ActivatedTabs { get; }
        public Collection<RibbonTab> DeactivatedTabs { get; }
    }

    /// <summary>The tooltip setting of commands (system variable TOOLTIPS shows or hides them).</summary>
    public sealed class CommandToolTipSetting
    {
        public static CommandToolTipSetting Instance { get; } = new CommandToolTipSetting();

        public bool ShowToolTip
        {
            get => !(StandIn.HostCore.GetVariable("TOOLTIPS") is object value) || Convert.ToInt32(value) != 0;
            set => StandIn.HostCore.SetVariable("TOOLTIPS", (short)(value ? 1 : 0));
        }
    }
}
