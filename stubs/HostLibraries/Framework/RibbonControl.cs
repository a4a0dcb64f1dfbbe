// Stand-in for the host's ribbon framework library (namespace Autodesk.Windows): the ribbon control
// itself and the dock container a palette hosts it in. WPF elements (their callers add them to WPF
// hosts, raise routed events on them and cast them to UIElement), so they run only where WPF does.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Windows
{
    /// <summary>The ribbon: its tabs, the active tab, docking, auto-hide and lock modes.</summary>
    public class RibbonControl : Control
    {
        public static readonly RoutedEvent HostEventEvent = EventManager.RegisterRoutedEvent("HostEvent", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RibbonControl));

        private RibbonTab m_activeTab;
        private RibbonAutoHideMode m_autoHideMode;
        private double m_panelBarMinHeight = double.NaN;

        public RibbonControl()
        {
            Tabs.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                    foreach (RibbonTab tab in e.NewItems)
                    {
                        tab.PropertyChanged -= OnTabPropertyChanged;
                        tab.PropertyChanged += OnTabPropertyChanged;
                    }
                if (m_activeTab != null && !Tabs.Contains(m_activeTab))
                    ActiveTab = null;
            };
        }

        /// <summary>A tab of the ribbon that is made active becomes the active tab.</summary>
        private void OnTabPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RibbonTab.IsActive) && sender is RibbonTab tab && tab.IsActive && Tabs.Contains(tab))
                ActiveTab = tab;
        }

        public event EventHandler AutoHideModeChanged;
        public event EventHandler<RibbonContextMenuEventArgs> ContextMenuOpened;
        public event EventHandler<RibbonContextMenuEventArgs> ContextMenuClosed;

        public RibbonTabCollection Tabs { get; } = new RibbonTabCollection();
        public IRibbonControlHostWindow HostWindow { get; set; }
        public RibbonDragDropOptions DragDropOption { get; set; }
        public RibbonLockModes LockMode { get; set; }
        public bool IsAutoHideEnabledInVerticalOrientation { get; set; }
        public bool ShowPanelTitleInHorizontalRibbon { get; set; } = true;
        public bool ShowPanelTitleInVerticalRibbon { get; set; } = true;

        /// <summary>The active tab; setting it deactivates the previous one and activates the new one.</summary>
        public RibbonTab ActiveTab
        {
            get => m_activeTab;
            set
            {
                if (m_activeTab == value)
                    return;
                if (m_activeTab != null)
                    m_activeTab.IsActive = false;
                m_activeTab = value;
                if (value != null)
                    value.IsActive = true;
            }
        }

        public RibbonDock Dock { get; set; } = RibbonDock.Top;

        /// <summary>Docked top or bottom the ribbon lies horizontally; docked at a side or floating, vertically.</summary>
        public Orientation RibbonOrientation => Dock == RibbonDock.Top || Dock == RibbonDock.Bottom ? Orientation.Horizontal : Orientation.Vertical;

        public RibbonAutoHideMode AutoHideMode
        {
            get => m_autoHideMode;
            set
            {
                if (m_autoHideMode == value)
                    return;
                m_autoHideMode = value;
                AutoHideModeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The auto-hide mode in effect: none while vertical unless auto-hide is enabled there.</summary>
        public RibbonAutoHideMode CurrentAutoHideMode => RibbonOrientation == Orientation.Vertical && !IsAutoHideEnabledInVerticalOrientation ? RibbonAutoHideMode.None : m_autoHideMode;

        /// <summary>The least height of the panel bar; NaN for none.</summary>
        public double PanelBarMinHeight
        {
            get => m_panelBarMinHeight;
            set { m_panelBarMinHeight = value; MinHeight = double.IsNaN(value) ? 0 : value; }
        }

        /// <summary>Returns the height to automatic, sized to the content.</summary>
        public void ResetHeight() => ClearValue(HeightProperty);

        /// <summary>Shows a contextual tab, merged into the tab row or on its own, and activates it if asked.</summary>
        public void ShowContextualTab(RibbonTab tab, bool merge, bool activate)
        {
            tab.IsMergedContextualTab = merge;
            tab.IsVisible = true;
            if (activate)
                ActiveTab = tab;
        }

        /// <summary>Hides a contextual tab; when it was active the first visible other tab becomes active.</summary>
        public void HideContextualTab(RibbonTab tab)
        {
            tab.IsVisible = false;
            if (m_activeTab == tab)
                ActiveTab = Tabs.FirstOrDefault(t => t.IsVisible && !t.IsContextualTab);
        }

        /// <summary>Returns every pinned panel of every tab to the ribbon.</summary>
        public void UnpinPanels()
        {
            foreach (RibbonTab tab in Tabs)
                foreach (RibbonPanel panel in tab.Panels)
                    panel.IsPinned = false;
        }

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            base.OnContextMenuOpening(e);
            if (ContextMenu == null)
                ContextMenu = new ContextMenu();
            ContextMenuOpened?.Invoke(this, MenuArgs());
        }

        protected override void OnContextMenuClosing(ContextMenuEventArgs e)
        {
            base.OnContextMenuClosing(e);
            ContextMenuClosed?.Invoke(this, MenuArgs());
        }

        private RibbonContextMenuEventArgs MenuArgs() => new RibbonContextMenuEventArgs(ContextMenu, m_activeTab != null ? RibbonContextMenuTarget.Tab : RibbonContextMenuTarget.Ribbon, m_activeTab);
    }

    /// <summary>Holds a ribbon control so a palette can dock it; the control fills it.</summary>
    public class RibbonControlDockContainer : Decorator
    {
        public RibbonControlDockContainer(RibbonControl ribbonControl)
        {
            Child = ribbonControl;
        }
    }
}
