using System.Collections.Generic;
using Autodesk.AutoCAD.Customization;
using Autodesk.Windows;

namespace Autodesk.AutoCAD.Ribbon
{
    /// <summary>
    /// A workspace's ribbon: the tabs it shows and how (WorkspaceRibbonRoot), and the tool palette
    /// group that goes with each tab.
    /// </summary>
    internal class RibbonWorkspace
    {
        private WSRibbonRoot mWorkspaceRibbonRoot;
        private readonly Dictionary<string, string> mToolPaletteGroups = new Dictionary<string, string>();

        internal WSRibbonRoot WorkspaceRibbonRoot
        {
            get { return mWorkspaceRibbonRoot; }
            set { mWorkspaceRibbonRoot = value; }
        }

        internal void CopyFrom(RibbonWorkspace workspace)
        {
            mWorkspaceRibbonRoot = workspace.mWorkspaceRibbonRoot;
            mToolPaletteGroups.Clear();
            foreach (KeyValuePair<string, string> group in workspace.mToolPaletteGroups)
                mToolPaletteGroups.Add(group.Key, group.Value);
        }

        /// <summary>
        /// The tool palette group of a tab (by its full id), or null when it has none.
        /// </summary>
        internal string GetToolPaletteGroup(string tabId)
        {
            string group;
            return tabId != null && mToolPaletteGroups.TryGetValue(tabId, out group) ? group : null;
        }

        /// <summary>
        /// Sets the tool palette group of a tab; null takes it away.
        /// </summary>
        internal void SetToolPalettGroup(string tabId, string group)
        {
            if (group == null)
                mToolPaletteGroups.Remove(tabId);
            else
                mToolPaletteGroups[tabId] = group;
        }

        /// <summary>
        /// Takes the ribbon's present state into WorkspaceRibbonRoot: its regular tabs in order with
        /// their panels, and how the ribbon shows.
        /// </summary>
        internal void SaveWorkspace(RibbonControl ribbonControl)
        {
            if (ribbonControl == null)
                return;
            WSRibbonRoot root = new WSRibbonRoot();
            root.ShowPanelTitleInHorizontalOrientation = ribbonControl.ShowPanelTitleInHorizontalRibbon;
            root.ShowPanelTitleInVerticalOrientation = ribbonControl.ShowPanelTitleInVerticalRibbon;
            root.AutoHideMode = RibbonUtil.ConvertRibbonAutoHideMode(ribbonControl.AutoHideMode);
            root.LockMode = RibbonUtil.ConvertRibbonLockModes(ribbonControl.LockMode);
            foreach (RibbonTab tab in ribbonControl.Tabs)
            {
                if (tab.IsContextualTab)
                    continue;
                string menuGroup, tabId;
                Autodesk.AutoCAD.Customization.RibbonUtil.SplitId(tab.Id, out menuGroup, out tabId);
                WSRibbonTabSourceReference tabRef = new WSRibbonTabSourceReference();
                tabRef.MenuGroup = menuGroup;
                tabRef.TabId = tabId;
                tabRef.Show = tab.IsVisible;
                tabRef.IsActive = tab.IsActive;
                foreach (RibbonPanel panel in tab.Panels)
                {
                    WSRibbonPanelSourceReference panelRef = new WSRibbonPanelSourceReference();
                    panelRef.PanelId = panel.UID;
                    panelRef.Show = panel.IsVisible;
                    panelRef.Orientation = panel.IsFloating ? RibbonPanelOrient.ribpanel_orient_floating : RibbonPanelOrient.ribpanel_orient_docked;
                    panelRef.XCoordinate = panel.InitialFloatingLocation.X;
                    panelRef.YCoordinate = panel.InitialFloatingLocation.Y;
                    panelRef.FloatingGroup = panel.FloatingGroup;
                    panelRef.FloatingOrder = panel.FloatingOrder;
                    panelRef.FloatingOrientation = panel.FloatingOrientation == System.Windows.Controls.Orientation.Horizontal ? Autodesk.AutoCAD.Customization.Orientation.Horizontal : Autodesk.AutoCAD.Customization.Orientation.Vertical;
                    panelRef.PanelResizeOrder = panel.CollapseItemPriority;
                    tabRef.Panels.Add(panelRef);
                }
                root.WorkspaceTabs.Add(tabRef);
            }
            mWorkspaceRibbonRoot = root;
        }
    }
}
