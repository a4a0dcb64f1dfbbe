/*
 * Hosts the ribbon control inside a dockable palette set, builds its tabs and panels from
 * customization menu groups and workspace data, and keeps the window's size, style and dock state
 * in step with the ribbon. Initialize must run after construction: it subclasses the native window
 * procedure, loads the ribbon, adds the control as the set's visual and subscribes to palette,
 * document, system-variable, customization and idle events, and the destroy handler detaches most
 * of these again. LoadRibbon fills a per-menu-group content table and a workspace table,
 * ApplyWorkspace inserts the chosen workspace's tabs, and panel content is loaded lazily by
 * LoadTabContent when a tab becomes active. Contextual tabs are shown or hidden by
 * UpdateContextualTabs on selection, double-click and system-variable triggers. Resizing runs
 * through a private window message or waits for idle, and host events are forwarded as routed
 * events on the ribbon control.
 */
namespace Autodesk.AutoCAD.Ribbon {
    using System;
    using System.ComponentModel;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Input;
    using System.Runtime.InteropServices;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using Autodesk.Windows;
    using Autodesk.Internal.Windows;
    using Autodesk.AutoCAD.Customization;
    using Autodesk.AutoCAD.Internal.Windows;
    using Autodesk.AutoCAD.Runtime;
    using Autodesk.AutoCAD.Internal.Reactors;
    using static Autodesk.AutoCAD.Internal.IPEWrapper;
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.Geometry;
    using Autodesk.AutoCAD.Internal;
    using Autodesk.AutoCAD.Windows;
    using Autodesk.AutoCAD.Windows.Data;
    using MenuItem = System.Windows.Controls.MenuItem;
    using Size = System.Windows.Size;

    /// <summary>
    /// Ribbon palette set class
    /// </summary>
    public partial class RibbonPaletteSet : PaletteSet, IRibbonControlHostWindow {

        /// <summary>
        /// Base style mask that Initialize, ApplyWorkspace and the show handler start from whenever
        /// they recompute Style; the sizable and auto-hide-button bits are combined with it.
        /// </summary>
        private const int mnDefaultPaletteSetStyle = 1574;

        /// <summary>
        /// Private message that PostResizeMessage posts to this window's own handle; WndProc
        /// answers it by calling ResizeControl, so the resize runs later from the message loop.
        /// </summary>
        private const int kResizeMessage = 1025;
        /// <summary>
        /// Message whose wParam tells WndProc to hide the ribbon (zero or less) or show it again
        /// (greater than zero) around plot preview.
        /// </summary>
        private const int kPlotPreviewMessage = 1165;
        /// <summary>
        /// Message acted on only while floating; its wParam carries a horizontal mouse position
        /// that picks a left or right vertical ribbon.
        /// </summary>
        private const int kDockMessage = 1166;
        /// <summary>
        /// Style bit added on show when the set is floating or docked left or right.
        /// </summary>
        private const int kSizableStyle = 8;

        /// <summary>
        /// Tag value that marks the "None" tool palette group item, so the click handler stores
        /// null instead of the item's header text.
        /// </summary>
        private const int kMenuItemNone = 1;
        /// <summary>
        /// Minimum width applied only when docked left or right with auto-hide off; every other
        /// case uses a zero minimum size.
        /// </summary>
        private const int kVerticalMinWidth = 150;

        #region Events

        /// <summary>
        /// Event notification sent when the ribbon content has successfully loaded.
        /// </summary>
        public event EventHandler Loaded;

        /// <summary>
        /// Event notification sent when the ribbon content has been unloaded.
        /// </summary>
        public event EventHandler Unloading;

        /// <summary>
        /// Event notification sent when the ribbon host window visibility changed.
        /// </summary>
        public event EventHandler VisibleChanged;
        /// <summary>
        /// Event notification sent when the user has finished moving or resizing the ribbon host window.
        /// </summary>
        public event EventHandler DockStateChanged;
        /// <summary>
        /// Event notification sent when the ribbon host window moved.
        /// </summary>
        public event EventHandler Moved;
        /// <summary>
        /// Event sent when the RibbonWindow object is about to be destroyed.
        /// </summary>
        public event EventHandler Destroy;

        /// <summary>
        /// Raised from the palette size-changed handler with the new palette size.
        /// </summary>
        public event EventHandler<RibbonHostWindowSizeEventArgs> HostSizeChanged;

        /// <summary>
        /// Raised by UpdateContextualTabs before tabs change, and only when at least one tab is
        /// about to be shown or hidden.
        /// </summary>
        public event EventHandler<ContextualTabEventArgs> ContextualTabDisplayed;
        #endregion

        #region Members

            /// <summary>
            /// Created in the constructor; LoadRibbon reuses it and only builds a new one when it
            /// is null.
            /// </summary>
            private RibbonControl mRibbonControl;

            /// <summary>
            /// Set when the ribbon was hidden because the last MDI document is closing;
            /// DocumentActivated shows the ribbon again and clears it.
            /// </summary>
            private bool mbRestoreRibbon;
            /// <summary>
            /// Remembers whether the ribbon was open before clean-screen mode or a dock bar change,
            /// so leaving clean-screen mode can reopen it.
            /// </summary>
            private bool m_bRibbonWasVisible = false;
            /// <summary>
            /// False until the first ApplyWorkspace finishes; every later ApplyWorkspace raises
            /// Unloading before it rebuilds the tabs.
            /// </summary>
            private bool mbLoaded;
            /// <summary>
            /// Tick count of the last idle host event, used to send that event at most once every
            /// 200 milliseconds.
            /// </summary>
            private int mnLastIdleTickCount;
            /// <summary>
            /// Set when a resize has to wait: the editor was busy when one was requested, or the
            /// set was shown without auto roll-up; idle runs ResizeControl and clears it.
            /// </summary>
            private bool mbResizeOnIdle;
            /// <summary>
            /// Floating window size saved when auto-hide first shrinks the width; a zero width
            /// means nothing is saved, and the saved width is restored when auto-hide is turned
            /// off.
            /// </summary>
            private Size mOriginalSize;
            /// <summary>
            /// Same as the floating size, but for the docked vertical case; the Saving handler
            /// writes this width back so a persisted layout keeps the width from before auto-hide.
            /// </summary>
            private Size mDockedOriginalSize;

            /// <summary>
            /// Workspace name to ribbon workspace, rebuilt by each LoadRibbon; when two menu groups
            /// define the same name, the first one loaded keeps it.
            /// </summary>
            private Dictionary<string, RibbonWorkspace> mWorkspaces;
            /// <summary>
            /// Workspace last applied or saved; LoadTabContent uses its ribbon root to order
            /// panels, and the Save handler writes it out.
            /// </summary>
            private RibbonWorkspace mCurrWorkspace;
            /// <summary>
            /// Built in the constructor, initialized at the end of Initialize and uninitialized in
            /// the destroy handler.
            /// </summary>
            private RibbonSelectionManager mSelectionManager;

            /// <summary>
            /// Menu group name to loaded ribbon content; created on first use by RibbonContents and
            /// cleared, not replaced, by LoadRibbon.
            /// </summary>
            private Dictionary<string, RibbonContent> mRibbonContents;
            /// <summary>
            /// Contextual tab ids whose rule asks for activation; UpdateContextualTabs may activate
            /// these even when the selection mode would not.
            /// </summary>
            private List<string> mActivateContextualTabs;
            /// <summary>
            /// Contextual tab ids whose rule trigger lacks the Selection condition, so they come up
            /// from system variables alone.
            /// </summary>
            private List<string> mNonSelectionBasedContextualTabs;
            
            /// <summary>
            /// True while ApplyWorkspace rebuilds the tabs, so Ribbontab_Activated does not load
            /// content for each tab as tabs are inserted and made active.
            /// </summary>
            private bool mbIgnoreActivateEvent;
            /// <summary>
            /// Previous window procedure; WndProc passes every message on to it.
            /// </summary>
            private nint mOldWndProc = IntPtr.Zero;
            /// <summary>
            /// The delegate handed to native code is kept in this field so the garbage collector
            /// cannot collect it while the window still calls it.
            /// </summary>
            private Win32.WndProc mNewWndProc;
            
            /// <summary>
            /// True only while the ribbon is hidden for plot preview, so the end of preview reshows
            /// a ribbon the preview hid and not one the user closed.
            /// </summary>
            private bool mbInPlotPreview;
            /// <summary>
            /// CurrentAutoHideMode recorded by the last UpdateDockedRibbonHeight; idle recomputes
            /// the docked height when the control's mode no longer matches it.
            /// </summary>
            private RibbonAutoHideMode mPrevAutoHideMode;
            /// <summary>
            /// Set when a ribbon reload arrives while the control is disabled by a modal dialog;
            /// idle then does the reload, and workspace restores are ignored until it does.
            /// </summary>
            private bool mbLoadRibbonOnIdle;
        #endregion


        #region Properties

        public RibbonControl RibbonControl {
            get {
                return mRibbonControl;
            }
        }

        /// <summary>
        /// Maps the palette docking to a ribbon dock value: Dock None gives Floating, and otherwise
        /// DockEnabled must equal exactly one side. Any other mask, such as the combined left,
        /// right and top mask set in Initialize, also gives Floating.
        /// </summary>
        public RibbonDock DockState {
            get {
                if (Dock == DockSides.None) {
                    return RibbonDock.Floating;
                }
                else if (DockEnabled == DockSides.Left) {
                    return RibbonDock.Left;
                } else if (DockEnabled == DockSides.Right) {
                    return RibbonDock.Right;
                } else if (DockEnabled == DockSides.Top) {
                    return RibbonDock.Top;
                } else if (DockEnabled == DockSides.Bottom) {
                    return RibbonDock.Bottom;
                }

                return RibbonDock.Floating;
            }

        }

        /// <summary>
        /// Gets property to Visible. 
        /// </summary>
        public override bool Visible {
            get {
                return base.Visible;
            }
            set {
                base.Visible = value;
            }
        }

        /// <summary>
        /// Also reports true when keyboard focus is in a text box inside the ribbon's window
        /// source, as HandleKeepFocus checks.
        /// </summary>
        public override bool KeepFocus {
            get {
                if (base.KeepFocus) {
                    return true;
                }
                return HandleKeepFocus(RibbonControl);
            }
        }
        #endregion

        /// <summary>
        /// Passes the localized title, a registration name and a fixed GUID to the base set and
        /// builds the control and selection manager. No window hooks or content exist until
        /// Initialize runs.
        /// </summary>
        internal RibbonPaletteSet()
            : base(ResxResource.GetString("RibbonPaletteSetTitle"), "_RIBBON", new Guid("B1AC3ED0-9573-4569-A97A-D9CAE382F5D2")) {
            mRibbonControl = new RibbonControl();
            mSelectionManager = new RibbonSelectionManager(this);
            // Panels can be dragged and dropped onto the ribbon.
            mRibbonControl.DragDropOption = RibbonDragDropOptions.PanelDrop;
        }

        /// <summary>
        /// Window procedure installed by Initialize. It handles the three private messages and then
        /// passes every message, handled or not, to the previous procedure.
        /// </summary>
        private Int32 WndProc(nint hWnd, Int32 Msg, IntPtr wParam, nint lParam) {
            switch (Msg) {
                case kResizeMessage: {
                        ResizeControl();
                        break;
                    }

                //Hides the ribbon for plot preview and shows it again afterwards
                case kPlotPreviewMessage: {
                        // Example: wParam 0 gives false, so a visible ribbon not already hidden
                        // for preview is hidden and flagged; a later wParam of 1 reshows it only
                        // while the flag is set.
                        bool value = (Int32)wParam > 0;
                        //Hide for preview
                        if (!value && Visible && !mbInPlotPreview) {
                            Visible = value;
                            mbInPlotPreview = true;
                        }//Show after preview
                        else if (value && !Visible && mbInPlotPreview) {
                            Visible = value;
                            mbInPlotPreview = false;
                        }
                        break;
                    }
                case kDockMessage: {
                        // Only a floating ribbon picks its vertical side from the message.
                        if (Dock == DockSides.None) {
                            Int32 mousePosX = (Int32)wParam;
                            // Example: with a working area 1920 wide, an x of 1000 is above 960
                            // and gives Right, while 960 or less gives Left.
                            if (mousePosX > System.Windows.Forms.SystemInformation.WorkingArea.Width / 2) {
                                RibbonControl.Dock = RibbonDock.Right;
                            } else {
                                RibbonControl.Dock = RibbonDock.Left;
                            }
                        }
                        break;
                    }
            }
            // Chaining to the old procedure keeps the base palette set's handling of every
            // message, including those handled above.
            return Win32.CallWindowProc(mOldWndProc, hWnd, Msg, wParam, lParam);
        }

        /// <summary>
        /// Must be called once, after the constructor and after the window handle exists. Order
        /// matters: the window procedure is subclassed first, content loads before the control is
        /// added as a visual, and the selection manager starts last.
        /// </summary>
        internal void Initialize() {

            // Initialize native window handle
            mNewWndProc = new Win32.WndProc(this.WndProc);
            // Swaps in WndProc and keeps the old procedure for chaining.
            mOldWndProc = Win32.SetWindowLong(Handle, Win32.GWL_WNDPROC, mNewWndProc);

            //Docking
            DockEnabled = (DockSides.Left | DockSides.Right | DockSides.Top);

            // Selection and double-click only feed contextual tabs, so they are hooked only when
            // an evaluator exists; UpdateContextualTabs uses the evaluator without checking it for
            // null.
            if (RibbonContent.ContextualTabEvaluator != null) {
                Application.UIBindings.Collections.Selection.CollectionChanged += OnSelectionChanged;
                Application.BeginDoubleClick += OnBeginDoubleClick;
            }
            ((System.ComponentModel.INotifyPropertyChanged)Application.UIBindings.SystemVariables).PropertyChanged += OnSystemVariableChanged;

            // Builds the tabs and applies the stored or current workspace before the control is
            // shown.
            LoadRibbon();

            SetTheme();

            //Ribbon Window Icon
            System.Drawing.Icon obj = Utils.GetAcadResourceIcon("RCDATA_16_RIBBON");
            // The window icon is replaced only when the resource is found.
            if (obj != null) {
                Icon = obj;
            }

            EnableTransparency(false);

            // Gives the control this set as its host window.
            mRibbonControl.HostWindow = this;
            mRibbonControl.IsAutoHideEnabledInVerticalOrientation = true;

            //Id property is used by RibbonButton to impact Display Order in Quick Access Toolbar's List Menu.
            // If by default Id property is empty and user loads additional menu groups then relative positions for
            // Qick Access Toolbar's items between the menugroups may not be maintained. Because comparison 
            // always returns one for empty string Id properties of RibbonButtons.
            ComponentManager.HelpButton.Id = "ID_Help";
            // The Loaded handler attaches the size, auto-hide and context-menu handlers, and the
            // Unloaded handler removes them.
            mRibbonControl.Loaded += new System.Windows.RoutedEventHandler(this.RibbonControl_Loaded);
            // The control is placed in the set through a dock container visual.
            AddVisual("Ribbon", new RibbonControlDockContainer(mRibbonControl));
            // Adds the auto-hide button bit to the base style only when the control starts in an
            // auto-hide mode.
            Style = mRibbonControl.AutoHideMode == RibbonAutoHideMode.None ? (PaletteSetStyles)mnDefaultPaletteSetStyle : (PaletteSetStyles)(mnDefaultPaletteSetStyle | (int)PaletteSetStyles.ShowAutoHideButton);

            Dock = DockSides.Top;
            // Each handler attached here has a matching removal in RibbonPaletteSet_Destroy, so a
            // new subscription needs a removal there too.
            StateChanged += new PaletteSetStateEventHandler(RibbonPaletteSet_StateChanged);
            SizeChanged += new PaletteSetSizeEventHandler(RibbonPaletteSet_SizeChanged);
            // DockStateChanged is this class's own event, raised by the show branch of
            // RibbonPaletteSet_StateChanged, so the minimum-size rule runs each time the set is
            // shown.
            DockStateChanged += new EventHandler(RibbonPaletteSet_DockStateChanged);
            PaletteSetMoved += new PaletteSetMoveEventHandler(RibbonPaletteSet_Moved);
            Save += new PalettePersistEventHandler(RibbonPaletteSet_Save);
            Saving += new PalettePersistEventHandler(RibbonPaletteSet_Saving);
            PaletteSetDestroy += new PaletteSetDestroyEventHandler(RibbonPaletteSet_Destroy);
            PaletteAddContextMenu += new PaletteAddContextMenuEventHandler(RibbonPaletteSet_PaletteAddContextMenu);
            PaletteSetShowDockBar += new PaletteSetShowDockBarEventHandler(RibbonPaletteSet_PaletteSetShowDockBar);
            PaletteSetTitleBarLocationChange += new PaletteSetTitleBarLocationChangeEventHandler(RibbonPaletteSet_PaletteSetTitleBarLocationChange);
            Help += new PaletteSetHelpEventHandler(RibbonPaletteSet_Help);

            //Palette will be responsible to manage host events for the rest of palettes
            Application.DocumentManager.DocumentCreated += new DocumentCollectionEventHandler(DocumentManager_DocumentCreated);
            // Document, layout, in-place editor and cell events are forwarded as host events; the
            // activation and to-be-destroyed handlers also hide and restore the ribbon around
            // closing the last document.
            Application.DocumentManager.DocumentBecameCurrent += new DocumentCollectionEventHandler(DocumentManager_DocumentBecameCurrent);
            Application.DocumentManager.DocumentActivated += new DocumentCollectionEventHandler(DocumentManager_DocumentActivated);
            Application.DocumentManager.DocumentToBeDestroyed += new DocumentCollectionEventHandler(DocumentManager_DocumentToBeDestroyed);
            Application.DocumentManager.DocumentDestroyed += new DocumentDestroyedEventHandler(DocumentManager_DocumentDestroyed);
            Application.SystemVariableChanged += new SystemVariableChangedEventHandler(AcadApplication_SystemVariableChanged);
            LayoutManager.Current.LayoutSwitched += new LayoutEventHandler(Current_LayoutSwitched);
            IPEWrapper.IPEEventManager.UpdateUI += new UpdateUIEventHandler(IPEEventManager_UpdateUI);
            TableSubSelectFilter.Instance().CellSelected += new TableSubSelectFilterEventHandler(TableSubSelectFilter_CellSelected);
            // Customization events restore workspaces, save the ribbon layout into a workspace and
            // reload the ribbon.
            CuiEventManager.Instance().WorkspaceRestore += new WorkspaceRestoreEventHandler(CuiEventManager_WorkspaceRestore);
            CuiEventManager.Instance().WorkspaceRibbonSave += new WorkspaceRibbonSaveEventHandler(CuiEventManager_WorkspaceRibbonSave);
            CuiEventManager.Instance().LoadRibbon += new LoadRibbonEventHandler(CuiEventManager_LoadRibbon);
            // Idle handles deferred reloads, resizes, docked-height updates and the throttled idle
            // host event.
            Application.Idle += new EventHandler(AcadApplication_Idle);
            ApplicationEventManager.Instance().ApplicationMainWindowMoved += new ApplicationMainWindowMovedEventHandler(ApplicationEventManager_ApplicationMainWindowMoved);
            // Modal enter and leave disable and re-enable the control; a disabled control defers
            // customization reloads to idle.
            Application.EnterModal += new EventHandler(AcadApplication_EnterModal);
            Application.LeaveModal += new EventHandler(AcadApplication_LeaveModal);
            ActiveThemeColor.Instance().ColorThemeChanged += new ColorThemeChangedEventHandler(ActiveThemeColor_ColorThemeChanged);

            // The selection manager starts only after the window, content and event hooks are in
            // place.
            mSelectionManager.Initialize();
        }

        /// <summary>
        /// While floating, the title bar side picks the vertical side: a Left title bar gives Left,
        /// any other location gives Right.
        /// </summary>
        void RibbonPaletteSet_PaletteSetTitleBarLocationChange(object sender, EventArgs e) {
            if (Dock == DockSides.None) {
                RibbonControl.Dock = TitleBarLocation == PaletteSetTitleBarLocation.Left ? RibbonDock.Left : RibbonDock.Right;
            }
        }

#region Methods

        /// <summary>
        /// Created on first access, so callers never see null; LoadRibbon clears it in place.
        /// </summary>
        internal Dictionary<string, RibbonContent> RibbonContents {
            get {
                if (mRibbonContents == null) {
                    mRibbonContents = new Dictionary<string, RibbonContent>();
                }
                return mRibbonContents;
            }
        }

        /// <summary>
        /// Assigned a new list by each LoadRibbon before any early return, so it is non-null once
        /// Initialize has run.
        /// </summary>
        internal List<string> NonSelectionBasedContextualTabs {
            get {
                return mNonSelectionBasedContextualTabs;
            }
        }

        /// <summary>
        /// Rebuilds the ribbon from scratch: detaches and clears tabs, clears contents and rule
        /// mappings, loads the main and enterprise menu groups, applies stored or current workspace
        /// settings, and then adds contextual tabs from the rule mappings. Initialize, the
        /// customization LoadRibbon event and a pending idle reload call it.
        /// </summary>
        private void LoadRibbon() {

            // mRibbonControl would have been a valid object if LoadRibbon was invoked
            // on theme change.
            if (mRibbonControl == null) {
                mRibbonControl = new RibbonControl();
                mRibbonControl.IsAutoHideEnabledInVerticalOrientation = true;
            }
            // Handlers are detached before the tabs are cleared so discarded tabs stop calling
            // Ribbontab_Activated.
            foreach (RibbonTab tab in mRibbonControl.Tabs) {
                tab.Activated -= new EventHandler(Ribbontab_Activated);
            }

            mRibbonControl.Tabs.Clear();

            // After this, LoadTabContent finds nothing until LoadRibbonContent fills the table
            // again.
            RibbonContents.Clear();
            //Clear Existing Evaluator Rule Mappings. Mappings would again be fetched 
            //by Ribbon Loader.
            if (RibbonContent.ContextualTabEvaluator != null) {
                // AddRulesTab appends ids to each rule's tab list during loading, so clearing
                // first keeps repeated loads from listing the same ids again.
                foreach (Rule rule in RibbonContent.ContextualTabEvaluator.Rules) {
                    rule.Tabs.Clear();
                }
            }

            // Workspaces and contextual tab lists start empty on each load.
            mWorkspaces = new Dictionary<string, RibbonWorkspace>();
            mActivateContextualTabs = new List<string>();
            mNonSelectionBasedContextualTabs = new List<string>();

            // Tooltip content sources are added to the shared tooltip settings, and tooltips
            // follow the command tooltip preference.
            foreach (Uri uri in RibbonData.GetDefaultToolTipContentSources()) {
                ComponentManager.ToolTipSettings.ContentSources.Add(uri);
            }
            ComponentManager.ToolTipSettings.IsEnabled = CommandToolTipSetting.Instance.ShowToolTip;
            ComponentManager.IsHorizontalTitleInVerticalOrientation = true;

            // A null list means the menu groups could not be read: the tabs are cleared and the
            // set hidden. An empty list returns with the tabs already cleared but visibility
            // unchanged.
            List<AutoCAD.Internal.Windows.MenuGroupData> menuGroupDataList = RibbonData.GetMenuGroups();

            // Did CUI command fail?
            if ((null == menuGroupDataList) && (null != RibbonControl)) {
                // Dump ribbon to get back to initial state
                RibbonControl.Tabs.Clear();
                Visible = false;
                return;
            }

            if (menuGroupDataList.Count <= 0) {
                return;
            }

            MenuGroupData mainData = null;
            MenuGroupData aliasData = null;
            // If several groups have the same type, the last one in the list is used.
            foreach (MenuGroupData data in menuGroupDataList) {
                if (data.MenuGroupType == MenuGroupTypeEnum.Main) {
                    mainData = data;
                } else if (data.MenuGroupType == MenuGroupTypeEnum.Enterprise) {
                    aliasData = data;
                }
            }

            if (null == mainData && null == aliasData) {
                return;
            }
           

            // The main group loads before the enterprise group, and both skip names already
            // present, so on a clash the main group's content and workspaces win.
            if (null != mainData) {
                LoadRibbonContent(mainData, mRibbonContents, mWorkspaces);
            }

            if (null != aliasData) {
                LoadRibbonContent(aliasData, mRibbonContents, mWorkspaces);
            }

            WSRibbonRoot ribbonRoot = null;

            //Load stored workspace settings unless the customization file is newer.
            if (!ShouldLoadWorkspaceSettingsFromCUI(aliasData)) {
                ribbonRoot = RibbonUtil.ReadRibbonWorkspaceData();
                if (null != ribbonRoot) {
                    RibbonWorkspace ribbonWorkspace = new RibbonWorkspace();
                    ribbonWorkspace.WorkspaceRibbonRoot = ribbonRoot;
                    // Stored settings become a fresh workspace that is not entered into the
                    // workspace table.
                    ApplyWorkspace(ribbonWorkspace);
                }
            }

            // Without stored data the workspace named by WSCURRENT is applied, if the table has
            // it.
            if (null == ribbonRoot) {
                string wsName = (string)Application.GetSystemVariable("WSCURRENT");
                if (!string.IsNullOrEmpty(wsName)) {
                    ApplyWorkspace(wsName);
                }
            }

            // Each contextual tab id is processed once even if several rules name it, so only the
            // first rule naming a tab sets its theme, activation and trigger lists.
            List<string> contextualTabList = new List<string>();
            if (RibbonContent.ContextualTabEvaluator != null) {
                foreach (Rule rule in RibbonContent.ContextualTabEvaluator.Rules) {
                    foreach (string tabId in rule.Tabs) {
                        if (!contextualTabList.Contains(tabId)) {
                            string menuGroupName;
                            string rawTabId;

                            // The id splits into menu group and raw tab id; ids with no menu group
                            // are skipped.
                            Autodesk.AutoCAD.Customization.RibbonUtil.SplitId(tabId, out menuGroupName, out rawTabId);
                            if (!string.IsNullOrEmpty(menuGroupName)) {
                                RibbonContent ribbonContent;
                                if (RibbonContents.TryGetValue(menuGroupName, out ribbonContent)) {
                                    RibbonTab tab = ribbonContent.GetTab(rawTabId);
                                    if (tab != null) {
                                        // The tab keeps its group-qualified id, starts hidden and
                                        // is flagged contextual, which keeps it out of
                                        // ApplyWorkspace's removal loop.
                                        tab.Id = tabId;
                                        tab.IsVisible = false;
                                        tab.IsContextualTab = true;
                                        tab.Activated += new EventHandler(Ribbontab_Activated);
					
                                        RibbonControl.Tabs.Add(tab);
                                        contextualTabList.Add(tabId);

                                        // A rule theme that GetTabTheme cannot resolve leaves the
                                        // tab's theme unchanged.
                                        if (!string.IsNullOrEmpty(rule.Theme)) {
                                            TabTheme tabTheme = GetTabTheme(rule.Theme);
                                            if (null != tabTheme) {
                                                tab.Theme = tabTheme;
                                            }
                                        }


                                        if (rule.Activate && !mActivateContextualTabs.Contains(tabId)) {
                                            mActivateContextualTabs.Add(tabId);
                                        }

                                        // Example: a rule triggered only by a system variable has
                                        // no Selection bit, so its tab goes on the non-selection
                                        // list.
                                        if ((rule.Trigger & Rule.TriggerCondition.Selection) == 0 && !mNonSelectionBasedContextualTabs.Contains(tabId)) {
                                            mNonSelectionBasedContextualTabs.Add(tabId);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Evaluates once with both triggers and no double-click, so tabs whose rules
                // already match appear right after loading.
                UpdateContextualTabs(Rule.TriggerCondition.Selection | Rule.TriggerCondition.SystemVariable, false);
            }
        }

        /// <summary>
        /// Matches five built-in names regardless of case, for example "green" gives Green. Any
        /// other name is looked up in CustomThemes, and the result is null when no entry exists or
        /// the name is empty.
        /// </summary>
        private TabTheme GetTabTheme(string theme) {
            if (string.IsNullOrEmpty(theme))
                return null;

            TabTheme tabTheme;

            if (string.Compare("Blue", theme, true) == 0) {
                tabTheme = TabThemes.Blue;
            } else if (string.Compare("Cyan", theme, true) == 0) {
                tabTheme = TabThemes.Cyan;
            } else if (string.Compare("Green", theme, true) == 0) {
                tabTheme = TabThemes.Green;
            } else if (string.Compare("Purple", theme, true) == 0) {
                tabTheme = TabThemes.Purple;
            } else if (string.Compare("Yellow", theme, true) == 0) {
                tabTheme = TabThemes.Yellow;
            } else {
                TabThemes.CustomThemes.TryGetValue(theme, out tabTheme);
            }

            return tabTheme;
        }

        /// <summary>
        /// Opens the group's customization file and returns with nothing added when it has no
        /// ribbon root; in that case its partial menus and workspaces are skipped too. Partial
        /// menus are added before the main content, each only if its group name is new, and
        /// workspaces are added only under names not yet present.
        /// </summary>
        private void LoadRibbonContent(MenuGroupData menuGroupData, Dictionary<string, RibbonContent> ribbonContents, Dictionary<string, RibbonWorkspace> workspaces) {

            CustomizationSection custSection = new CustomizationSection(menuGroupData.FileName, menuGroupData.Name, false, true, new string[] { "RibbonRoot.cui", "WorkspaceRoot.cui" });
            if (null == custSection.MenuGroup.RibbonRoot) {
                return;
            }

            RibbonContent ribbonMainContent = new RibbonContent(menuGroupData.MenuGroupType, custSection.MenuGroupName, custSection.CUIFileName, menuGroupData.MenuMacros);
            // The content builds its tab and panel definitions from the ribbon root before rule
            // mappings are read.
            ribbonMainContent.Initialize(custSection.MenuGroup.RibbonRoot);
            //Load Rule-Tabs mappings
            AddRulesTab(custSection);

            //Load Ribbon Partial Menus to Ribbon Contents
            foreach (MenuGroupData partialData in menuGroupData.PartialMenus) {
                CustomizationSection partialSection = new CustomizationSection(partialData.FileName, partialData.Name, false, true, new string[] { "RibbonRoot.cui", "WorkspaceRoot.cui" });
                if (null != partialSection.MenuGroup.RibbonRoot && !ribbonContents.ContainsKey(partialSection.MenuGroupName)) {
                    RibbonContent ribbonPartialContent = new RibbonContent(partialData.MenuGroupType, partialSection.MenuGroupName, partialSection.CUIFileName, partialData.MenuMacros);
                    ribbonPartialContent.Initialize(partialSection.MenuGroup.RibbonRoot);
                    //Load Rule-Tabs mappings
                    AddRulesTab(partialSection);

                    ribbonContents.Add(ribbonPartialContent.MenuGroupName, ribbonPartialContent);
                }
            }

            // The main content is added only when its group name is not already in the table.
            if (!ribbonContents.ContainsKey(custSection.MenuGroupName)) {
                ribbonContents.Add(ribbonMainContent.MenuGroupName, ribbonMainContent);
            }

            //Load Workspaces
            foreach (Workspace workspace in custSection.Workspaces) {
                if (!workspaces.ContainsKey(workspace.Name)) {
                    RibbonWorkspace wspace = new RibbonWorkspace();
                    wspace.WorkspaceRibbonRoot = workspace.WorkspaceRibbonRoot;
                    workspaces.Add(workspace.Name, wspace);
                }
            }
        }

        /// <summary>
        /// Returns true only when the header part's modified date is later than the profile storage
        /// file's last write time. A null group, a missing file or file name, a missing header
        /// date, or any exception gives false. Example: a header dated later than the file's last
        /// write gives true, and an earlier one gives false.
        /// </summary>
        private bool ShouldLoadWorkspaceSettingsFromCUI(MenuGroupData mainData) {
            bool bLoad = false;

            if (null == mainData) {
                return bLoad;
            }

            try {
                DateTime headerPartTimeStamp;
                if (GetHeaderPartDateStamp(mainData, out headerPartTimeStamp)) {
                    string fileName = RibbonData.GetProfileStorageFilename();
                    if (string.IsNullOrEmpty(fileName) || !System.IO.File.Exists(fileName)) {
                        return false;
                    }
                    if (headerPartTimeStamp > System.IO.File.GetLastWriteTime(fileName)) {
                        bLoad = true;
                    }
                }
            } catch (System.Exception) {
                // eveything is same as before.
            }
            return bLoad;

        }

        /// <summary>
        /// Opens the menu package for reading and asks for the header part's modified date; the
        /// using block disposes the package, and exceptions reach the caller's catch.
        /// </summary>
        private bool GetHeaderPartDateStamp(MenuGroupData menuGroupData, out DateTime dateStamp) {
            using (MenuPackage menuPackage = new MenuPackage()) {
                menuPackage.OpenPackageForRead(menuGroupData.FileName);
                return menuPackage.TryGetPartModifiedDate("Header.cui", out dateStamp);

            }
         
        }

        /// <summary>
        /// For each evaluator rule, finds tab selectors in this section that name the rule's uid
        /// and appends their tab ids, qualified with this section's menu group name. Selectors with
        /// an empty rule or no tabs are ignored, and nothing happens without an evaluator.
        /// </summary>
        private void AddRulesTab(CustomizationSection custSection) {
            if (RibbonContent.ContextualTabEvaluator != null) {
                foreach (Rule rule in RibbonContent.ContextualTabEvaluator.Rules) {
                    foreach (RibbonTabSelector tabSelector in custSection.MenuGroup.RibbonRoot.RibbonTabSelectors) {
                        string[] tabIds = tabSelector.Tabs;
                        if (!string.IsNullOrEmpty(tabSelector.Rule) && null != tabIds && tabIds.Length > 0) {
                            if (rule.Uid == tabSelector.Rule) {
                                foreach (string rawTabId in tabIds) {
                                    string tabId = Autodesk.AutoCAD.Customization.RibbonUtil.FormatId(custSection.MenuGroupName, rawTabId);
                                    rule.Tabs.Add(tabId);
                                }
                            } 
                        }


                    }
                }
            }
        }

        /// <summary>
        /// Applies a workspace by name; it does nothing when the control, name, table or entry is
        /// missing.
        /// </summary>
        private void ApplyWorkspace(string workspaceName) {
            if (null == RibbonControl) {
                return;
            }

            if (string.IsNullOrEmpty(workspaceName)) {
                return;
            }

            if (null == mWorkspaces) {
                return;
            }

            RibbonWorkspace ribbonWorkspace;
            if (!mWorkspaces.TryGetValue(workspaceName, out ribbonWorkspace)) {
                return;
            }

            ApplyWorkspace(ribbonWorkspace);
        }

        /// <summary>
        /// Rebuilds the non-contextual tabs from the workspace, applies its title, auto-hide and
        /// lock settings, picks the active tab, loads content for the active tab and tabs with
        /// floating panels, then raises Loaded. Contextual tabs stay in place across workspaces.
        /// </summary>
        private void ApplyWorkspace(RibbonWorkspace ribbonWorkspace) {
            if (mbLoaded && null != Unloading) {
                Unloading(this, new EventArgs());
            }

            // Tab activations during the rebuild must not trigger lazy loading; the flag is
            // cleared before Loaded is raised.
            mbIgnoreActivateEvent = true;

            int insertIndex;
            // Removes every non-contextual tab; the index steps back after each removal so the tab
            // that moves into the freed slot is still checked. Example: tabs A, B, C where C is
            // contextual; A and B are removed at index 0 in turn and C remains.
            for (insertIndex = 0; insertIndex < RibbonControl.Tabs.Count; insertIndex++) {
                RibbonTab tab = RibbonControl.Tabs[insertIndex];
                if (!tab.IsContextualTab) {
                    tab.Activated -= new EventHandler(Ribbontab_Activated);
                    RibbonControl.Tabs.RemoveAt(insertIndex);
                    insertIndex--;
                }
            }

            RibbonTab activeTab = null;
            RibbonTabCollection mergeTabs = null;
            if (null != ribbonWorkspace.WorkspaceRibbonRoot) {
                // Restarting at zero puts workspace tabs before the remaining contextual tabs, in
                // workspace order.
                insertIndex = 0;
                foreach (WSRibbonTabSourceReference tabRefSource in ribbonWorkspace.WorkspaceRibbonRoot.WorkspaceTabs) {
                    RibbonContent ribbonContent;
                    if (RibbonContents.TryGetValue(tabRefSource.MenuGroup, out ribbonContent)) {
                        RibbonTab tab = ribbonContent.GetTab(tabRefSource.TabId);
                        if (null != tab) {
                            tab.Activated += new EventHandler(Ribbontab_Activated);

                            // Ids are stored group-qualified so LoadTabContent can split them back
                            // into group and raw tab id.
                            tab.Id = Autodesk.AutoCAD.Customization.RibbonUtil.FormatId(tabRefSource.MenuGroup, tabRefSource.TabId);
                            tab.IsActive = tabRefSource.IsActive;
                            tab.IsVisible = tabRefSource.Show;
                            // A tab marked active but hidden is made inactive; among visible
                            // active tabs the last one becomes the candidate.
                            if (tab.IsActive) {
                                if (tab.IsVisible) {
                                    activeTab = tab;
                                } else {
                                    tab.IsActive = false;
                                }
                            }

                            RibbonControl.Tabs.Insert(insertIndex++, tab);

                            // A tab with at least one floating panel is added once, through the
                            // break, to the tabs whose content is loaded up front.
                            foreach (WSRibbonPanelSourceReference wsRibbonPanelSourceReference in tabRefSource.Panels) {
                                if (wsRibbonPanelSourceReference.Orientation == RibbonPanelOrient.ribpanel_orient_floating) {
                                    if (mergeTabs == null) {
                                        mergeTabs = new RibbonTabCollection();
                                    }
                                    mergeTabs.Add(tab);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // A workspace with no ribbon root leaves the control's title, auto-hide and lock
            // settings as they were.
            if (null != ribbonWorkspace.WorkspaceRibbonRoot) {
                RibbonControl.ShowPanelTitleInHorizontalRibbon = ribbonWorkspace.WorkspaceRibbonRoot.ShowPanelTitleInHorizontalOrientation;
                RibbonControl.ShowPanelTitleInVerticalRibbon = ribbonWorkspace.WorkspaceRibbonRoot.ShowPanelTitleInVerticalOrientation;            
                RibbonControl.AutoHideMode = RibbonUtil.ConvertRibbonAutoHideMode(ribbonWorkspace.WorkspaceRibbonRoot.AutoHideMode);
            }


            // Zero minimum size unless docked left or right with auto-hide off, which uses the
            // vertical minimum width; the same rule appears in the dock-state and auto-hide
            // handlers.
            if (RibbonControl.AutoHideMode != RibbonAutoHideMode.None || 
                Dock == DockSides.Top || 
                Dock == DockSides.Bottom || 
                Dock == DockSides.None) {
                MinimumSize = new System.Drawing.Size(0, 0);
            } else {
                MinimumSize = new System.Drawing.Size(kVerticalMinWidth, 0);
            }

            // Only the auto-hide button bit changes; all other style bits stay as they were.
            Style = (PaletteSetStyles)(RibbonControl.AutoHideMode != RibbonAutoHideMode.None ? 
                                ((int)Style | (int)PaletteSetStyles.ShowAutoHideButton) : 
                                ((int)Style & ~(int)PaletteSetStyles.ShowAutoHideButton));

            if (null != ribbonWorkspace.WorkspaceRibbonRoot) {
                RibbonControl.LockMode = RibbonUtil.ConvertRibbonLockModes(ribbonWorkspace.WorkspaceRibbonRoot.LockMode);
            }

            // Must be set before LoadTabContent, which reads the current workspace to order
            // panels.
            mCurrWorkspace = ribbonWorkspace;

            // Without an active candidate the first tab is used if it is visible; otherwise no tab
            // is made active and no content loads here.
            if (null != activeTab) {
                RibbonControl.ActiveTab = activeTab;
            } else if (null != RibbonControl.Tabs && RibbonControl.Tabs.Count > 0 && RibbonControl.Tabs[0].IsVisible) {
                RibbonControl.ActiveTab = RibbonControl.Tabs[0];
            }

            // Other tabs get their panels later, when they are first activated.
            if (null != RibbonControl.ActiveTab) {
                LoadTabContent(RibbonControl.ActiveTab);

                if (null != mergeTabs) {
                    foreach (RibbonTab tab in mergeTabs) {
                        LoadTabContent(tab);
                    }    
                }
            }

            mbIgnoreActivateEvent = false;

            if (null != Loaded) {
                Loaded(this, new EventArgs());
            }

            // Later applies see this flag and raise Unloading first.
            mbLoaded = true;
        }

        /// <summary>
        /// Shows and hides contextual tabs for a trigger. RIBBONCONTEXTSELECT 1 lets any Selection
        /// trigger activate tabs, 2 does so only for double-click, and other values never force
        /// activation. Rules flagged for activation can still activate a newly shown tab. At most
        /// one tab is activated per call.
        /// </summary>
        private void UpdateContextualTabs(Rule.TriggerCondition trigger, bool bFromDoubleClick) {
            short selectMode = (short)Application.UIBindings.SystemVariables["RIBBONCONTEXTSELECT"].Value;
            bool bActivateContextualTab = false;
            //check it was fired from double click
            bool bIsDoubleClickDisplay = selectMode == 2 ? bFromDoubleClick : false;
            if (selectMode == 1 || bIsDoubleClickDisplay) {
                // if display on selection only, check if the trigger was by selection
                bActivateContextualTab = (trigger & Rule.TriggerCondition.Selection) != 0;
            }

            // The evaluator returns the ids of the contextual tabs that should be visible for this
            // trigger.
            ICollection<string> contextualTabIds = RibbonContent.ContextualTabEvaluator.Evaluate(trigger);
            //Tracking previous and subsequent tabs state
            Collection<RibbonTab> deActivateTabs = new Collection<RibbonTab>();
            Collection<RibbonTab> activateTabs = new Collection<RibbonTab>();
            // Visible contextual tabs not in the result are hidden; hidden contextual tabs in the
            // result are shown; visible ones in the result are shown again with activation when
            // activation is wanted and they are inactive. Non-contextual tabs are never changed.
            foreach (RibbonTab tab in mRibbonControl.Tabs) {
                bool bIsTabToDisplay = contextualTabIds.Contains(tab.Id);
                if (tab.IsVisible) {
                    if (tab.IsContextualTab) {
                        if (!bIsTabToDisplay)
                        {
                            deActivateTabs.Add(tab);
                        }
                        else
                        {
                            if (bActivateContextualTab && !tab.IsActive)
                            {
                                activateTabs.Add(tab);
                            }
                        }
                    }
                    else
                    {
                        //If tab is visible and not a contextual tab , ignore its state.
                        if (!bIsTabToDisplay)
                        {
                            continue;
                        }
                    }
                }
                else
                {
                    if (tab.IsContextualTab)
                    {
                        if (bIsTabToDisplay)
                        {
                            activateTabs.Add(tab);
                        }
                    }
                }
            }
            //Raise new ribbon event for contextual tab  
            if (null != ContextualTabDisplayed)
            {
                if (activateTabs.Count > 0 || deActivateTabs.Count > 0) {
                    ContextualTabDisplayed(this, new ContextualTabEventArgs(activateTabs, deActivateTabs));
                }
            }


            // Tabs are hidden before any are shown.
            foreach (RibbonTab tab in deActivateTabs) {
                mRibbonControl.HideContextualTab(tab);
            }

            bool activatedNewTab = false;
            foreach (RibbonTab tab in activateTabs) {
                bool bActivate = false;
                // Only the first eligible tab is activated: it must be wanted by the selection
                // mode or its rule, must not be merged, and must be hidden or part of a
                // double-click display.
                if (!activatedNewTab && (bActivateContextualTab || mActivateContextualTabs.Contains(tab.Id))) {
                    if (!tab.IsMergedContextualTab && (bIsDoubleClickDisplay || !tab.IsVisible)) {
                        bActivate = true;
                        activatedNewTab = true;
                    }
                }
                // A merged contextual tab has its panels loaded before it is shown, since it is
                // never activated through the Activated handler.
                if (tab.IsMergedContextualTab && tab.Panels.Count <= 0) {
                    LoadTabContent(tab);
                }
                mRibbonControl.ShowContextualTab(tab, tab.IsMergedContextualTab, bActivate);
            }
        }


        /// <summary>
        /// Loads panels for every non-contextual tab, and for contextual tabs too when asked; tabs
        /// that already have panels are skipped inside LoadTabContent.
        /// </summary>
        internal void LoadTabContents(bool bLoadContextual) {
            foreach (RibbonTab tab in RibbonControl.Tabs) {
                if (!tab.IsContextualTab || bLoadContextual) {
                    LoadTabContent(tab);
                }
            }
        }

        /// <summary>
        /// The dark host theme maps to the dark component theme and any other theme to light; the
        /// setting is global to the component manager.
        /// </summary>
        private void SetTheme() {
            if (null == RibbonControl) {
                return;
            }

            ComponentManager.CurrentTheme = ActiveThemeColor.CurrentTheme == ColorThemeEnum.Dark ? Autodesk.Internal.Windows.Themes.Dark : Autodesk.Internal.Windows.Themes.Light;
        }

        /// <summary>
        /// Fits the window to the ribbon. Horizontal: window height follows the control's actual
        /// height. Vertical docked or floating: with auto-hide the window width follows the
        /// control's natural width and the pre-auto-hide size is saved once; without auto-hide the
        /// saved width is restored and cleared. Afterwards the docking is reapplied and the dock
        /// site layout recalculated.
        /// </summary>
        private void ResizeControl() {
            if (RibbonControl.RibbonOrientation == System.Windows.Controls.Orientation.Horizontal) {
                Size szWin = DeviceIndependentSize;
                szWin.Height = RibbonControl.ActualHeight;
                DeviceIndependentSize = szWin;
            } else { //vertical
                if (Dock != DockSides.None) {
                    // Without the opacity bit, a docked vertical ribbon only sets the control's
                    // width (window width, or NaN under auto-hide) and returns before the dock and
                    // layout steps at the end.
                    if ((PaletteSetStyles.OpacityEnabled & Style) == 0) {
                        if (RibbonControl.AutoHideMode == RibbonAutoHideMode.None) {
                            RibbonControl.Width = DeviceIndependentSize.Width;
                        } else {
                            RibbonControl.Width = Double.NaN;
                        }
                        return;
                    }
                    if (RibbonControl.AutoHideMode != RibbonAutoHideMode.None) {
                        //Set to NaN so that ActualWidth returns the size required to fully display the content.
                        RibbonControl.Width = Double.NaN;
                    }

                    Size szWin = DeviceIndependentSize;
                    if (RibbonControl.AutoHideMode != RibbonAutoHideMode.None) {
                        szWin.Width = RibbonControl.ActualWidth;
                        // Only the first shrink saves the size, so repeated resizes keep the width
                        // from before auto-hide.
                        if (mDockedOriginalSize.Width == 0.0) {
                            mDockedOriginalSize = DeviceIndependentSize;
                        }
                    } else {
                        if (mDockedOriginalSize.Width != 0.0) {
                            szWin.Width = mDockedOriginalSize.Width;
                        }
                        mDockedOriginalSize.Width = 0.0;
                    }
                    DeviceIndependentSize = szWin;
                } else {
                    //When not docked try to fetch the content size that could fit, limiting to
                    //what is being displayed.
                    Size adjustedSizeForBorder = DeviceIndependentSize;
                    // The border allowance is window size minus palette size, clamped at zero.
                    // Example: a window 300 wide and palette 280 wide give 20, and a control 60
                    // wide then gives a window 80 wide.
                    adjustedSizeForBorder.Width = Math.Max(adjustedSizeForBorder.Width - PaletteSize.Width, 0);
                    adjustedSizeForBorder.Height = Math.Max(adjustedSizeForBorder.Height - PaletteSize.Height, 0);
                    if (RibbonControl.AutoHideMode != RibbonAutoHideMode.None) {
                        RibbonControl.Width = Double.NaN;
                        RibbonControl.InvalidateVisual();
                    }
                    Size szWin = DeviceIndependentSize;
                    if (RibbonControl.AutoHideMode != RibbonAutoHideMode.None) {
                        szWin.Width = RibbonControl.ActualWidth + adjustedSizeForBorder.Width;
                        if (mOriginalSize.Width == 0.0) {
                            mOriginalSize = DeviceIndependentSize;
                        }
                    } else {
                        if (mOriginalSize.Width != 0.0) {
                            szWin.Width = mOriginalSize.Width;
                        }
                        mOriginalSize.Width = 0.0;
                    }
                    DeviceIndependentSize = szWin;
                }
          }
            // A docked set re-docks to its enabled side so the dock site takes the new size.
            if (Dock != DockSides.None) {
                Dock = DockEnabled;
            }
            RecalculateDockSiteLayout();
        }
        
        /// <summary>
        /// Requests a resize only when the control is shown in a window. If the active document's
        /// editor is busy and no text editor is active, the resize waits for idle; otherwise the
        /// private message is posted so WndProc resizes from the message loop.
        /// </summary>
        private void PostResizeMessage() {
            System.Windows.PresentationSource source = System.Windows.PresentationSource.FromVisual(RibbonControl);
            if (null != source) {
                Document activeDocument = Application.DocumentManager.MdiActiveDocument;

                bool bIsTextEditorActive = Utils.IsTextEditorActive();
                bool bEditing = (null != activeDocument && null != activeDocument.Editor && (!activeDocument.Editor.IsQuiescent && !bIsTextEditorActive));
                // If the application is  busy peform resizing on idling.
                if (!bEditing) {
                    Win32.PostMessage(Handle, kResizeMessage, IntPtr.Zero, IntPtr.Zero);
                } else {
                    mbResizeOnIdle = true;
                }
            }
        }

        /// <summary>
        /// True only when keyboard focus is inside the visual's window source and the focused
        /// element is a text box; a visual with no presentation source gives false.
        /// </summary>
        private bool HandleKeepFocus(System.Windows.Media.Visual rootVisual) {
            HwndSource source = (HwndSource)System.Windows.PresentationSource.FromVisual(rootVisual);
            if (source == null) {
                return false;
            }
            IKeyboardInputSink inputSink = source;
            if (inputSink.HasFocusWithin()) {
                TextBoxBase textbox = Keyboard.FocusedElement as TextBoxBase;
                if (null != textbox) {
                    return true;
                }
            }
            return false;
        }
#endregion

        #region Ribbon events
        /// <summary>
        /// Loads a tab's panels the first time it is activated, except during ApplyWorkspace.
        /// RIBBONDOCKEDHEIGHT 0 means automatic height, so the height is reset to fit the new
        /// panels.
        /// </summary>
        private void Ribbontab_Activated(object sender, EventArgs e) {
            if (mbIgnoreActivateEvent) {
                return;
            }
            LoadTabContent(sender as RibbonTab);
            short dockedHeightSize = (short)Application.UIBindings.SystemVariables["RIBBONDOCKEDHEIGHT"].Value;
            if (dockedHeightSize == 0) {//Auto Size
                RibbonControl.ResetHeight();
            }
        }

        /// <summary>
        /// Loads panels for a tab once; a null tab, one that already has panels, or an unknown
        /// group or tab source returns without change. Panels load in tab-source order, and then,
        /// unless the tab is contextual or there is no workspace ribbon root, are reordered and
        /// styled by the matching workspace tab reference.
        /// </summary>
        private void LoadTabContent(RibbonTab ribbonTab) {
            if (null == ribbonTab) {
                return;
            }

            if (ribbonTab.Panels.Count > 0) {
                return;
            }

            string menuGroupName;
            string rawTabId;

            Autodesk.AutoCAD.Customization.RibbonUtil.SplitId(ribbonTab.Id, out menuGroupName, out rawTabId);
            RibbonContent ribbonContent;
            if (!RibbonContents.TryGetValue(menuGroupName, out ribbonContent)) {
                return;
            }

            RibbonTabSource tabElement = ribbonContent.GetTabElement(rawTabId);
            if (null == tabElement) {
                return;
            }

            // Panels that fail to resolve are dropped rather than added as empty entries.
            Collection<RibbonPanel> loadedPanelContents = new Collection<RibbonPanel>();
            foreach (RibbonPanelSourceReference panelRef in tabElement.Items)
            {
                RibbonPanel ribbonPanel = LoadPanelContent(ribbonContent, panelRef);
                if (null != ribbonPanel)
                {
                    loadedPanelContents.Add(ribbonPanel);
                }
            }

            // Without a workspace or its ribbon root, or for contextual tabs, panels keep the
            // order of the tab source.
            if (null == mCurrWorkspace || null == mCurrWorkspace.WorkspaceRibbonRoot || ribbonTab.IsContextualTab)
            {
                foreach (RibbonPanel ribbonPanel in loadedPanelContents){

                    ribbonTab.Panels.Add(ribbonPanel);
                }
            } else {

                //When the panels shares the same source, you can shuffle them around in the panel bars as desired. 
                //Panels with different sources are distinctly separate,ie you cannot reorder them 
                //because they pertain to different menugroups.
                WSRibbonTabSourceReference wsTabSource = null;
                // The workspace tab reference is matched by comparing this tab's id with each
                // reference's group-qualified id.
                foreach (WSRibbonTabSourceReference tabSourceRef in mCurrWorkspace.WorkspaceRibbonRoot.WorkspaceTabs) {
                    if (string.Compare(ribbonTab.Id, Autodesk.AutoCAD.Customization.RibbonUtil.FormatId(tabSourceRef.MenuGroup, tabSourceRef.TabId)) == 0) {
                        wsTabSource = tabSourceRef;
                        break;
                    }
                }

                if (null != wsTabSource) {
                    RibbonPanel ribbonPanel;
                    foreach (WSRibbonPanelSourceReference panelRef in wsTabSource.Panels) {
                        ribbonPanel = null;
                        // A loaded panel is reused when its UID equals the reference's panel id
                        // with the group prefix removed.
                        foreach (RibbonPanel panel in loadedPanelContents) {
                            string rawPanelId = Autodesk.AutoCAD.Customization.RibbonUtil.ExtractId(panelRef.PanelId);
                            if (string.Compare(panel.UID, rawPanelId) == 0) {
                                ribbonPanel = panel;
                                break;
                            }
                        }
                        if (null == ribbonPanel) {
                            // A panel the tab source does not list is loaded straight from the
                            // workspace reference, which may point into another menu group.
                            ribbonPanel = LoadPanelContent(ribbonContent, panelRef);
                            if (null != ribbonPanel) {
                                loadedPanelContents.Add(ribbonPanel);
                            }
                        }
                        if (null != ribbonPanel) {
                            ribbonTab.Panels.Add(ribbonPanel);

                            ribbonPanel.IsFloating = panelRef.Orientation == RibbonPanelOrient.ribpanel_orient_floating;
                            ribbonPanel.IsVisible = panelRef.Show;
                            ribbonPanel.InitialFloatingLocation = new System.Windows.Point(panelRef.XCoordinate, panelRef.YCoordinate);

                            if (ribbonPanel.IsFloating) {
                                ribbonPanel.FloatingGroup = panelRef.FloatingGroup;
                                ribbonPanel.FloatingOrder = panelRef.FloatingOrder;
                                ribbonPanel.FloatingOrientation = panelRef.FloatingOrientation == AutoCAD.Customization.Orientation.Horizontal ? System.Windows.Controls.Orientation.Horizontal : System.Windows.Controls.Orientation.Vertical ;
                            }

                            // All four resize priorities share the reference's panel resize order.
                            ribbonPanel.CollapseItemPriority = ribbonPanel.ResizeItemWidthPriority = 
                                ribbonPanel.HideTextPriority = ribbonPanel.ChangeImageSizePriority = panelRef.PanelResizeOrder;
                            // Placed panels leave the list, so only unplaced ones remain to be
                            // appended next.
                            loadedPanelContents.Remove(ribbonPanel);
                        }
                    }
                    //In some cases ribbon panel sources may not have a wspaneref that sorts them,so we add them 
                    //directly to tab.
                    foreach (RibbonPanel remainingPanel in loadedPanelContents) {
                        ribbonTab.Panels.Add(remainingPanel);
                    }
                }

            }
            //Useful to add them directly if user has added a different tabsource from another menu group then the one specified in
            //workspace tab sources.
            if (ribbonTab.Panels.Count <= 0 && loadedPanelContents.Count > 0) {
                foreach (RibbonPanel ribbonPanel in loadedPanelContents) {
                    ribbonTab.Panels.Add(ribbonPanel);
                }
            }
        }

        /// <summary>
        /// Builds a panel from a tab-source or workspace panel reference; any other element type,
        /// an empty id, or an id that resolves nowhere gives null. The id is looked up first in the
        /// given content and then, split into group and raw id, in that group's content. The
        /// panel's UID keeps the id as given.
        /// </summary>
        private RibbonPanel LoadPanelContent<T>(RibbonContent content, T refElement) where T : CustomizationElement {
            if (!(refElement is RibbonPanelSourceReference) && !(refElement is WSRibbonPanelSourceReference)) {
                return null;
            }

            string panelId;
            if (refElement is RibbonPanelSourceReference) {
                panelId = (refElement as RibbonPanelSourceReference).PanelId;
            } else {
                panelId = (refElement as WSRibbonPanelSourceReference).PanelId;
            }

            if (string.IsNullOrEmpty(panelId)) {
                return null;
            }

            RibbonPanel ribbonPanel = null;
            Autodesk.Windows.RibbonPanelSource ribbonPanelSource = null;
            // Check for panel definition in Tab content
            Autodesk.AutoCAD.Customization.RibbonPanelSource panelSourceElment = content.GetRibbonPanelElement(panelId);
            if (null != panelSourceElment) {
                ribbonPanelSource = RibbonContent.CreateRibbonPanelSource(panelSourceElment, content.MenuGroupName,
                                                                            content.FileName, content.MenuMacros);
            } else {
                string menuGroupName;
                string rawPanelId;
                Autodesk.AutoCAD.Customization.RibbonUtil.SplitId(panelId, out menuGroupName, out rawPanelId);
                if (string.IsNullOrEmpty(menuGroupName) || string.IsNullOrEmpty(rawPanelId)) {
                    return null;
                }
                RibbonContent ribbonContent;
                if (!RibbonContents.TryGetValue(menuGroupName, out ribbonContent)) {
                    return null;
                }
                panelSourceElment = ribbonContent.GetRibbonPanelElement(rawPanelId);
                if (null == panelSourceElment) {
                    return null;
                }
                ribbonPanelSource = RibbonContent.CreateRibbonPanelSource(panelSourceElment, ribbonContent.MenuGroupName,
                                                                        ribbonContent.FileName, ribbonContent.MenuMacros);
            }

            if (null == ribbonPanelSource) {
                return null;
            }
            ribbonPanel = new RibbonPanel();
            ribbonPanel.Source = ribbonPanelSource;
            ribbonPanel.UID = panelId;

            // Only tab-source references carry a resize style; workspace references keep the
            // panel's default.
            if (refElement is RibbonPanelSourceReference) {
                ribbonPanel.ResizeStyle = RibbonUtil.ConvertRibbonPanelResizeStyle((refElement as RibbonPanelSourceReference).ResizeStyle);
            }

            ribbonPanel.IsVisible = true;

            return ribbonPanel;
        }

        #endregion Ribbon events

        #region Events from other components

        /// <summary>
        /// Selection changes update contextual tabs only while no command is active.
        /// </summary>
        private void OnSelectionChanged(System.Object sender, NotifyCollectionChangedEventArgs e) {
            if (string.IsNullOrEmpty(Application.UIBindings.ActiveCommands.AllCommands)) {
                UpdateContextualTabs(Rule.TriggerCondition.Selection, false);
            }
        }

        /// <summary>
        /// Every bound system variable change re-evaluates system-variable rules; a docked-height
        /// change also reapplies the height when the ribbon is docked at the top.
        /// </summary>
        private void OnSystemVariableChanged(System.Object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if (e.PropertyName == "RIBBONDOCKEDHEIGHT" && DockState == RibbonDock.Top) {
                UpdateDockedRibbonHeight();
            }
            UpdateContextualTabs(Rule.TriggerCondition.SystemVariable, false);
        }

        /// <summary>
        /// Double-click passes the flag that RIBBONCONTEXTSELECT mode 2 needs for activation.
        /// </summary>
        private void OnBeginDoubleClick(object sender, BeginDoubleClickEventArgs e) {
            UpdateContextualTabs(Rule.TriggerCondition.Selection, true);
        }

        private void OnVisibleChanged() {
            EventArgs e = new EventArgs();
            if (null != VisibleChanged) {
                VisibleChanged(this, e);
            }
        }        

        /// <summary>
        /// Removes the handlers that RibbonControl_Loaded attached, along with the Loaded handler
        /// attached in Initialize.
        /// </summary>
        private void RibbonControl_Unloaded(object sender, System.Windows.RoutedEventArgs e) {
            if (null != mRibbonControl) {
                mRibbonControl.Loaded -= new System.Windows.RoutedEventHandler(RibbonControl_Loaded);
                mRibbonControl.Unloaded -= new System.Windows.RoutedEventHandler(RibbonControl_Unloaded);
                mRibbonControl.SizeChanged -= new System.Windows.SizeChangedEventHandler(RibbonControl_SizeChanged);
                mRibbonControl.AutoHideModeChanged -= new EventHandler(RibbonControl_AutoHideModeChanged);
                mRibbonControl.ContextMenuOpened -= new EventHandler<RibbonContextMenuEventArgs>(RibbonControl_ContextMenuOpened);
                mRibbonControl.ContextMenuClosed -= new EventHandler<RibbonContextMenuEventArgs>(RibbonControl_ContextMenuClosed);
            }
        }

        /// <summary>
        /// Attaches the control's size, auto-hide and context-menu handlers once it is loaded;
        /// RibbonControl_Unloaded removes them again.
        /// </summary>
        private void RibbonControl_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            mRibbonControl.Unloaded += new System.Windows.RoutedEventHandler(RibbonControl_Unloaded);
            mRibbonControl.SizeChanged += new System.Windows.SizeChangedEventHandler(RibbonControl_SizeChanged);
            mRibbonControl.AutoHideModeChanged += new EventHandler(RibbonControl_AutoHideModeChanged);
            mRibbonControl.ContextMenuOpened += new EventHandler<RibbonContextMenuEventArgs>(RibbonControl_ContextMenuOpened);
            mRibbonControl.ContextMenuClosed += new EventHandler<RibbonContextMenuEventArgs>(RibbonControl_ContextMenuClosed);
        }

        /// <summary>
        /// RIBBONSTATE is 1 while the set is shown and 0 while it is hidden.
        /// </summary>
        private void SetRibbonState(bool value) {
            Variable var = SystemObjects.Variables["RIBBONSTATE"];
            var.Value = (short)(value ? 1 : 0);
        }
        #endregion Events from other components

        #region Ribbon Events

        /// <summary>
        /// Focus is held while a ribbon context menu is open and released on close; a null menu
        /// skips customization.
        /// </summary>
        void RibbonControl_ContextMenuOpened(object sender, RibbonContextMenuEventArgs e) {
            KeepFocus = true;
            if (null == e.ContextMenu) {
                return;
            }

            CustomizeContextMenu(sender, e);
        }

        void RibbonControl_ContextMenuClosed(object sender, RibbonContextMenuEventArgs e) {
            KeepFocus = false;
            // Closing a menu while docked at the top with no current auto-hide reapplies the
            // docked height.
            if (RibbonControl.Dock == RibbonDock.Top) {
                if (RibbonControl.CurrentAutoHideMode == RibbonAutoHideMode.None) {
                    UpdateDockedRibbonHeight();
                }
            }
        }

        /// <summary>
        /// Adds items to a tab's context menu. Items are found by header text, so later openings
        /// reuse them: activate-group at index 0, the group submenu at 1 and a separator at 2. The
        /// submenu is rebuilt each time from the tool palette scheme's groups, with exactly one of
        /// the matching group or None checked. Undock and close are appended once, and undock is
        /// visible only when docked.
        /// </summary>
        private void CustomizeContextMenu(object sender, RibbonContextMenuEventArgs e) {
            if (null == e || null == e.ContextMenu) {
                // Throws when the arguments or menu are missing; the context-menu-opened handler
                // checks the menu first.
                throw new ArgumentNullException("e.ContextMenu");
            }

            if (RibbonContextMenuTarget.Tab == e.Target) {
                RibbonTab tab = e.Tab;
                if (null != tab) {
                    //Active Tool Palette Group sub-menu item
                    MenuItem item = null;
                    item = FindMenuItem(e.ContextMenu, ResxResource.GetString("RibbonMenuActivateToolPaletteGroup"));
                    if (null == item) {
                        item = new MenuItem();
                        item.Header = ResxResource.GetString("RibbonMenuActivateToolPaletteGroup");
                        item.Click += new System.Windows.RoutedEventHandler(this.RibbonMenuActivateToolPaletteGroup_Click);
                        e.ContextMenu.Items.Insert(0, item);
                    }
                    // The tab is stored on the item so the click handler knows which tab's group
                    // to navigate to.
                    item.CommandParameter = tab;

                    MenuItem submenu = null;
                    //Tool Palette Group sub-menu item.
                    submenu = FindMenuItem(e.ContextMenu, ResxResource.GetString("RibbonMenuToolPaletteGroup"));
                    if (null == submenu) {
                        submenu = new MenuItem();
                        submenu.Header = ResxResource.GetString("RibbonMenuToolPaletteGroup");
                        if (e.ContextMenu.Items.Count > 1) {
                            e.ContextMenu.Items.Insert(1, submenu);
                        } else {
                            e.ContextMenu.Items.Add(submenu);
                        }

                        Separator separator = new Separator();
                        if (e.ContextMenu.Items.Count > 2) {
                            e.ContextMenu.Items.Insert(2, separator);
                        } else {
                            e.ContextMenu.Items.Add(separator);
                        }
                    }

                    if (null != submenu) {
                        string paletteGroup = null;
                        if(null != mCurrWorkspace) {
                            paletteGroup = mCurrWorkspace.GetToolPaletteGroup(tab.Id);
                        }

                        StringCollection cTPGroups;
                        Utils.GetToolPaletteGroups("ToolPaletteScheme", out cTPGroups);

                        int index = 0;
                        bool bChecked = false;
                        // With no scheme groups but a group already assigned to the tab, the
                        // submenu lists just that group.
                        if(null == cTPGroups && !string.IsNullOrEmpty(paletteGroup)) {
                            cTPGroups = new StringCollection();
                            cTPGroups.Add(paletteGroup);
                        }
                        //Add Tool palettes and select the one that is active for the context menu tab id.
                        submenu.Items.Clear();
                        if (cTPGroups != null) {
                            
                            foreach (string grpName in cTPGroups) {
                                MenuItem groupMenuItem = new MenuItem();
                                groupMenuItem.Header = grpName;
                                groupMenuItem.Click +=new System.Windows.RoutedEventHandler(this.RibbonMenuToolPaletteGroup_Click);
                                groupMenuItem.CommandParameter = tab;
                                groupMenuItem.IsCheckable = true;
                                // The assigned group is matched regardless of case and checked;
                                // None is checked only when no group matched.
                                if(!string.IsNullOrEmpty(paletteGroup) && string.Compare(grpName, paletteGroup, true) == 0) {
                                    groupMenuItem.IsChecked = true;
                                    bChecked = true;
                                }
                                submenu.Items.Add(groupMenuItem);
                                index++;
                            }
                        }
                        //Add None and select if its active for the context menu tab id.
                        MenuItem noneMenuItem = new MenuItem();
                        noneMenuItem.Header = ResxResource.GetString("RibbonMenuNone");
                        noneMenuItem.Click += new System.Windows.RoutedEventHandler(this.RibbonMenuToolPaletteGroup_Click);
                        noneMenuItem.Tag = kMenuItemNone;
                        noneMenuItem.CommandParameter = tab;
                        noneMenuItem.IsCheckable = true;
                        noneMenuItem.IsChecked = !bChecked;

                        submenu.Items.Add(noneMenuItem);

                        //The Activate menu item is enabled only when a tool palette group is associated with the tab.
                        if (null != item) {
                            // Activate is enabled only when a listed group is checked.
                            item.IsEnabled = bChecked;
                        }
                    }
                }
                
                MenuItem undockMenuItem = FindMenuItem(e.ContextMenu, ResxResource.GetString("RibbonMenuUndock"));
                if (null == undockMenuItem) {
                    Separator separator = new Separator();
                    e.ContextMenu.Items.Add(separator);

                    MenuItem undockItem = new MenuItem();
                    undockItem.Header = ResxResource.GetString("RibbonMenuUndock");
                    undockItem.Click += new System.Windows.RoutedEventHandler(RibbonMenuUndock_Click);
                    undockMenuItem = undockItem;
                    e.ContextMenu.Items.Add(undockItem);
                
                    MenuItem closeItem = new MenuItem();
                    closeItem.Header = ResxResource.GetString("RibbonMenuClose");
                    closeItem.Click += new System.Windows.RoutedEventHandler(RibbonMenuClose_Click);
                    e.ContextMenu.Items.Add(closeItem);
                }
                if (null != undockMenuItem) {
                    // Undock is hidden while floating, since the set is already undocked.
                    undockMenuItem.Visibility = Dock != DockSides.None ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Returns the first MenuItem whose header equals the given value; separators and other
        /// items are ignored, and null means not found.
        /// </summary>
        private MenuItem FindMenuItem(ContextMenu cMenu, object item) {
            foreach (object obj in cMenu.Items) {
                MenuItem menuItem = obj as MenuItem;
                if (null != menuItem && menuItem.Header.Equals(item)) {
                    return menuItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Stores the clicked group name as the tab's tool palette group in the current workspace;
        /// the None item, marked by its tag, stores null. Nothing is stored without a current
        /// workspace.
        /// </summary>
        private void RibbonMenuToolPaletteGroup_Click(object sender, System.Windows.RoutedEventArgs e) {
            MenuItem menuItem = sender as MenuItem;
            if (null == menuItem) {
                return;
            }

            RibbonTab tab = menuItem.CommandParameter as RibbonTab;
            if (null == tab) {
                return;
            }

            if (null != mCurrWorkspace) {
                mCurrWorkspace.SetToolPalettGroup(tab.Id,
                                                menuItem.Tag != null && (Int32)menuItem.Tag == kMenuItemNone ? null : (string)menuItem.Header);
            }
        }

        /// <summary>
        /// Runs the tool palette navigate command with the tab's assigned group; nothing runs when
        /// the tab has no group or there is no current workspace.
        /// </summary>
        private void RibbonMenuActivateToolPaletteGroup_Click(object sender, System.Windows.RoutedEventArgs e) {
            MenuItem menuItem = sender as MenuItem;
            if (null == menuItem) {
                return;
            }

            RibbonTab tab = menuItem.CommandParameter as RibbonTab;
            if (null == tab) {
                return;
            }

            string tpGroup = null;
            if (null != mCurrWorkspace) {
                tpGroup = mCurrWorkspace.GetToolPaletteGroup(tab.Id);
            }
            if (string.IsNullOrEmpty(tpGroup)) {
                return;
            }

			string result = string.Format("_TpNavigate _group;{0};;", tpGroup);
			RibbonUtil.SendStringToExecute(result, null, SenderType.Ribbon);
        }

        /// <summary>
        /// Setting Dock to None floats the set.
        /// </summary>
        private void RibbonMenuUndock_Click(object sender, System.Windows.RoutedEventArgs e) {
			Dock = DockSides.None;
        }

        private void RibbonMenuClose_Click(object sender, System.Windows.RoutedEventArgs e) {
			RibbonUtil.SendStringToExecute("_RibbonClose ", null, SenderType.Ribbon);
        }

        private void RibbonMenuCustomize_Click(object sender, System.Windows.RoutedEventArgs e) {
			RibbonUtil.SendStringToExecute("_cui ", null, SenderType.Ribbon);
        }

        private void RibbonMenuHelp_Click(object sender, System.Windows.RoutedEventArgs e) {
            InvokeRibbonHelp();
        }

        /// <summary>
        /// When the usage component is operational it is told the ribbon launched help; if the
        /// component manager does not handle help, the application's help opens on the ribbon
        /// topic.
        /// </summary>
        private void InvokeRibbonHelp()
        {
            if (CipUtils.Instance().IsOperational())
            {
                CipUtils.Instance().SetUaLaunchType("Ribbon");
            }
            if (!ComponentManager.ProcessHelp())
            {
                Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(null, "Ribbon");
            }
        }

        #endregion Ribbon Events

        #region PaletteSet Events

        /// <summary>
        /// Before the layout is persisted, a vertical ribbon's width is set back to the saved
        /// pre-auto-hide width, so reopening uses that width and not the shrunk one. A horizontal
        /// ribbon is left as is, and a zero saved width keeps the current width.
        /// </summary>
        private void RibbonPaletteSet_Saving(object sender, PalettePersistEventArgs e) {
            if (RibbonControl.RibbonOrientation == System.Windows.Controls.Orientation.Horizontal) {
                return;
            }
            Size szWin = DeviceIndependentSize;
            if (Dock != DockSides.None) {
                //Sets restore size to round trip original here so that, on exit when pltset is reopened,
                //its original size is docked with that dimension
                szWin.Width = mDockedOriginalSize.Width == 0.0 ? DeviceIndependentSize.Width : mDockedOriginalSize.Width;
            } else {
                szWin.Width = mOriginalSize.Width != 0.0 ? mOriginalSize.Width : DeviceIndependentSize.Width;
            }
            DeviceIndependentSize = szWin;
        }

        /// <summary>
        /// Copies the ribbon's current layout into the current workspace and writes its ribbon root
        /// to storage; without a current workspace nothing is saved.
        /// </summary>
        private void RibbonPaletteSet_Save(object sender, PalettePersistEventArgs e) {
            if (null == mCurrWorkspace) {
                return;
            }
            mCurrWorkspace.SaveWorkspace(RibbonControl);
            RibbonUtil.WriteRibbonWorkspaceData(mCurrWorkspace.WorkspaceRibbonRoot);
        }

        /// <summary>
        /// Turning auto-hide on clears the minimum size and adds the auto-hide button; turning it
        /// off applies the docked-side minimum width rule and removes the button. A vertical ribbon
        /// also gets its width released and a resize requested.
        /// </summary>
        void RibbonControl_AutoHideModeChanged(object sender, EventArgs e) {
            if (RibbonControl.AutoHideMode != RibbonAutoHideMode.None) {
                MinimumSize = new System.Drawing.Size(0, 0);
                Style |= PaletteSetStyles.ShowAutoHideButton;
            } else {
                if (Dock == DockSides.Top || Dock == DockSides.Bottom || Dock == DockSides.None) {
                    MinimumSize = new System.Drawing.Size(0, 0);
                } else {
                    MinimumSize = new System.Drawing.Size(kVerticalMinWidth, 0);
                }
                Style &= ~PaletteSetStyles.ShowAutoHideButton;
            }

            if (RibbonControl.RibbonOrientation != System.Windows.Controls.Orientation.Vertical) {
                return;
            }

           RibbonControl.Width = double.NaN;
           PostResizeMessage();
        }

        /// <summary>
        /// A vertical ribbon without auto-hide takes its width from the window, so control size
        /// changes only request a resize in other cases.
        /// </summary>
        private void RibbonControl_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e) {
            if (RibbonControl.RibbonOrientation == System.Windows.Controls.Orientation.Vertical
                && RibbonControl.AutoHideMode == RibbonAutoHideMode.None) {
                return;
            }
            PostResizeMessage();
        }

        /// <summary>
        /// Applies the same minimum-size rule as ApplyWorkspace each time this set raises
        /// DockStateChanged.
        /// </summary>
        private void RibbonPaletteSet_DockStateChanged(object sender, EventArgs e) {
            if (RibbonControl.AutoHideMode != RibbonAutoHideMode.None ||
                Dock == DockSides.Top ||
                Dock == DockSides.Bottom ||
                Dock == DockSides.None) {
                MinimumSize = new System.Drawing.Size(0, 0);
                return;
            }
            MinimumSize = new System.Drawing.Size(kVerticalMinWidth, 0);
        }

        /// <summary>
        /// Makes the control follow the palette area. Width follows the palette unless auto-hide is
        /// on and the ribbon is not docked top or bottom; height follows the palette when floating
        /// or docked left or right, and otherwise comes from RIBBONDOCKEDHEIGHT. HostSizeChanged
        /// then reports the palette size.
        /// </summary>
        private void RibbonPaletteSet_SizeChanged(object sender, PaletteSetSizeEventArgs e) {
            if (null == mRibbonControl) {
                return;
            }

            Size szPaletteSize = PaletteSize;
            if (RibbonControl.AutoHideMode == RibbonAutoHideMode.None ||
                DockState == RibbonDock.Top || DockState == RibbonDock.Bottom ) {
                RibbonControl.Width = szPaletteSize.Width;
            }
            
            if (Dock == DockSides.None|| DockEnabled == DockSides.Left || DockEnabled == DockSides.Right) {
                RibbonControl.Height = szPaletteSize.Height;
            } else {
                //In dockstate the ribbon must be auto sized when palette dimensions change to avoid clipping and other
                //weird behavior, resetting height sets the height to auto.
                UpdateDockedRibbonHeight();
            }
            if (null != HostSizeChanged) {
                RibbonHostWindowSizeEventArgs args = new RibbonHostWindowSizeEventArgs(szPaletteSize);
                HostSizeChanged(this, args);
            }
        }
        
        private void RibbonPaletteSet_Moved(object sender, EventArgs e) {
            if (null == mRibbonControl) {
                return;
            }

            // Moved is raised only while docked at the top or bottom.
            if (Dock != DockSides.None) {
                if (DockEnabled == DockSides.Top || DockEnabled == DockSides.Bottom) {
                    RaiseMovedEvent();
                }
            }
        }

        private void RibbonPaletteSet_Help(object sender, PaletteSetHelpEventArgs e)
        {
            InvokeRibbonHelp();
        }

        private void RemoveContextualTabs(RibbonTabCollection tabs) {
            for (int index = 0; index < tabs.Count; index++) {
                RibbonTab tab = tabs[index];
                if (tab.IsContextualTab) {
                    tabs.RemoveAt(index--);
                }
            }
        }

        /// <summary>
        /// On show, the control becomes visible, its dock follows the set, with Left for any
        /// combined side mask, and DockStateChanged is raised. The style is rebuilt from the base
        /// mask, sizable when floating or docked left or right, then RIBBONSTATE is set and
        /// VisibleChanged raised. On hide, the control collapses and RIBBONSTATE is cleared.
        /// </summary>
        private void RibbonPaletteSet_StateChanged(object sender, PaletteSetStateEventArgs e) {
            if (null == mRibbonControl)
                return;

            if (e.NewState == StateEventIndex.Show) {
                mRibbonControl.Visibility = System.Windows.Visibility.Visible;
                if (Dock == DockSides.None) {
                    mRibbonControl.Dock = RibbonDock.Floating;
                } else if (DockEnabled == DockSides.Left) {
                    mRibbonControl.Dock = RibbonDock.Left;
                } else if (DockEnabled == DockSides.Right) {
                    mRibbonControl.Dock = RibbonDock.Right;
                } else if (DockEnabled == DockSides.Top) {
                    mRibbonControl.Dock = RibbonDock.Top;
                } else if (DockEnabled == DockSides.Bottom) {
                    mRibbonControl.Dock = RibbonDock.Bottom;
                } else {
                    mRibbonControl.Dock = RibbonDock.Left;
                }

                if (null != DockStateChanged) {
                    DockStateChanged(this, new EventArgs());
                }

                // Without auto roll-up the window is resized on the next idle.
                if (!AutoRollUp) {
                    mbResizeOnIdle = true;
                }

                int style = mnDefaultPaletteSetStyle;
                if (Dock == DockSides.None) {
                    style |= kSizableStyle;
                } else if (DockEnabled == DockSides.Left || DockEnabled == DockSides.Right) {
                    style |= kSizableStyle;
                }

                Style = (PaletteSetStyles)(mRibbonControl.AutoHideMode != RibbonAutoHideMode.None ? (style | (int)PaletteSetStyles.ShowAutoHideButton) : (style & ~(int)PaletteSetStyles.ShowAutoHideButton));

                SetRibbonState(true);
                OnVisibleChanged();
            } else if (e.NewState == StateEventIndex.Hide) {
                mRibbonControl.Visibility = System.Windows.Visibility.Collapsed;
                SetRibbonState(false);
                OnVisibleChanged();
            }
        }

        /// <summary>
        /// Builds the set's own menu. When docked, size and move are removed, and a horizontal
        /// ribbon also gets close and an auto-hide submenu whose three choices are checked by the
        /// current mode. Show-titles toggles the flag for the current orientation, and customize
        /// appears only when the CUI command is enabled.
        /// </summary>
        private void RibbonPaletteSet_PaletteAddContextMenu(object sender, PaletteAddContextMenuEventArgs e) {

            Autodesk.AutoCAD.Windows.MenuItem item = null;
            if (DockState != RibbonDock.Floating) {
                e.RemoveMenuItems.Add(ePaletteSetMenu.ePaletteSetMenu_Size);
                e.RemoveMenuItems.Add(ePaletteSetMenu.ePaletteSetMenu_Move);

                if (RibbonControl.RibbonOrientation == System.Windows.Controls.Orientation.Horizontal) {
                    item = new Autodesk.AutoCAD.Windows.MenuItem(ResxResource.GetString("RibbonMenuClose"));
                    item.Click += new EventHandler(this.RibbonMenuClose_Click);
                    e.MenuItems.Add(item);

                    item = new Autodesk.AutoCAD.Windows.MenuItem(ResxResource.GetString("RibbonMenuAutoHide"));
                    e.MenuItems.Add(item);

                    Autodesk.AutoCAD.Windows.MenuItem subitem = new Autodesk.AutoCAD.Windows.MenuItem(ResxResource.GetString("RibbonMenuTabs"));
                    subitem.Checked = RibbonControl != null && RibbonControl.AutoHideMode == RibbonAutoHideMode.AutoHideTab;
                    subitem.Click += new EventHandler(RibbonMenuAutoHideTabs_Click);
                    item.MenuItems.Add(subitem);

                    subitem = new Autodesk.AutoCAD.Windows.MenuItem(ResxResource.GetString("RibbonMenuPanels"));
                    subitem.Checked = RibbonControl != null && RibbonControl.AutoHideMode == RibbonAutoHideMode.AutoHidePanel;
                    subitem.Click += new EventHandler(RibbonMenuAutoHidePanels_Click);
                    item.MenuItems.Add(subitem);

                    subitem = new Autodesk.AutoCAD.Windows.MenuItem(ResxResource.GetString("RibbonMenuAutoHide_None"));
                    subitem.Checked = RibbonControl != null && RibbonControl.AutoHideMode == RibbonAutoHideMode.None;
                    subitem.Click += new EventHandler(RibbonMenuAutoHideNone_Click);
                    item.MenuItems.Add(subitem);
                }
            }

            //Shows the menu commands in ribbon contextual menu
            item = new Autodesk.AutoCAD.Windows.MenuItem(ResxResource.GetString("RibbonMenuShowTitles"));
            if (RibbonControl != null && RibbonControl.RibbonOrientation == System.Windows.Controls.Orientation.Horizontal) {
                item.Checked = RibbonControl.ShowPanelTitleInHorizontalRibbon;
            } else {
                item.Checked = RibbonControl != null && RibbonControl.ShowPanelTitleInVerticalRibbon;
            }
            item.Click += new EventHandler(RibbonMenuShowPanelTitle_Click);
            e.MenuItems.Add(item);

            if (DockState == RibbonDock.Floating) {
                // A floating set gets an item with empty text before the customize and help items.
                item = new Autodesk.AutoCAD.Windows.MenuItem("");
                e.MenuItems.Add(item);
            }

            // Customize.If user configuration setting is not enabled we do not show it.
            if (Autodesk.AutoCAD.Internal.Utils.IsCuiCommandEnabled) {
                item = new Autodesk.AutoCAD.Windows.MenuItem(ResxResource.GetString("RibbonMenuCustomize"));
                item.Click += new EventHandler(RibbonMenuCustomizeInPaletteSet_Click);
                e.MenuItems.Add(item);
            }

            item = new Autodesk.AutoCAD.Windows.MenuItem(ResxResource.GetString("RibbonMenuHelp"));
            item.Click += new EventHandler(RibbonMenuHelpInPaletteSet_Click);
            e.MenuItems.Add(item);
        }

        /// <summary>
        /// Raises this set's Destroy event first, then detaches the palette-set, document,
        /// application, customization and theme handlers that Initialize attached, and stops the
        /// selection manager.
        /// </summary>
        private void RibbonPaletteSet_Destroy(object sender, EventArgs e) {
            if (null != Destroy) {
                Destroy(this, new EventArgs());
            }

            //Undo events hooked in Initialize()
            StateChanged -= new PaletteSetStateEventHandler(RibbonPaletteSet_StateChanged);
            SizeChanged -= new PaletteSetSizeEventHandler(RibbonPaletteSet_SizeChanged);
            DockStateChanged -= new EventHandler(RibbonPaletteSet_DockStateChanged);
            Saving -= new PalettePersistEventHandler(RibbonPaletteSet_Saving);
            Save -= new PalettePersistEventHandler(RibbonPaletteSet_Save);
            PaletteSetDestroy -= new PaletteSetDestroyEventHandler(RibbonPaletteSet_Destroy);
            PaletteAddContextMenu -= new PaletteAddContextMenuEventHandler(RibbonPaletteSet_PaletteAddContextMenu);
            PaletteSetShowDockBar -= new PaletteSetShowDockBarEventHandler(RibbonPaletteSet_PaletteSetShowDockBar);
            PaletteSetTitleBarLocationChange -= new PaletteSetTitleBarLocationChangeEventHandler(RibbonPaletteSet_PaletteSetTitleBarLocationChange);
            Help -= new PaletteSetHelpEventHandler(RibbonPaletteSet_Help);

            Application.DocumentManager.DocumentCreated -= new DocumentCollectionEventHandler(DocumentManager_DocumentCreated);
            Application.DocumentManager.DocumentBecameCurrent -=new DocumentCollectionEventHandler(DocumentManager_DocumentBecameCurrent);
            Application.DocumentManager.DocumentActivated -= new DocumentCollectionEventHandler(DocumentManager_DocumentActivated);
            Application.DocumentManager.DocumentToBeDestroyed -= new DocumentCollectionEventHandler(DocumentManager_DocumentToBeDestroyed);
            Application.DocumentManager.DocumentDestroyed -= new DocumentDestroyedEventHandler(DocumentManager_DocumentDestroyed);
            Application.SystemVariableChanged -= new SystemVariableChangedEventHandler(AcadApplication_SystemVariableChanged);
            LayoutManager.Current.LayoutSwitched -= new LayoutEventHandler(Current_LayoutSwitched);
            IPEWrapper.IPEEventManager.UpdateUI -= new UpdateUIEventHandler(IPEEventManager_UpdateUI);
            TableSubSelectFilter.Instance().CellSelected -= new TableSubSelectFilterEventHandler(TableSubSelectFilter_CellSelected);
            CuiEventManager.Instance().WorkspaceRestore -= new WorkspaceRestoreEventHandler(CuiEventManager_WorkspaceRestore);
            CuiEventManager.Instance().WorkspaceRibbonSave -= new WorkspaceRibbonSaveEventHandler(CuiEventManager_WorkspaceRibbonSave);
            CuiEventManager.Instance().LoadRibbon -= new LoadRibbonEventHandler(CuiEventManager_LoadRibbon);
            ApplicationEventManager.Instance().ApplicationMainWindowMoved -= new ApplicationMainWindowMovedEventHandler(ApplicationEventManager_ApplicationMainWindowMoved);
            Application.Idle -= new EventHandler(AcadApplication_Idle);
            Application.EnterModal -= new EventHandler(AcadApplication_EnterModal);
            Application.LeaveModal -= new EventHandler(AcadApplication_LeaveModal);
            ActiveThemeColor.Instance().ColorThemeChanged -= new ColorThemeChangedEventHandler(ActiveThemeColor_ColorThemeChanged);


            mSelectionManager.Uninitialize();
        }


        /// <summary>
        /// Showing the dock bar clears the remembered visibility; hiding it records whether the
        /// ribbon is visible with a control present.
        /// </summary>
        private void RibbonPaletteSet_PaletteSetShowDockBar(object sender, PaletteShowDockBarEventArgs e) {
            if (e.ShowDockBar) {
                if (!m_bRibbonWasVisible) {
                    return;
                }
                m_bRibbonWasVisible = false;
                return;
            }
            m_bRibbonWasVisible = false;
            if (!Visible || null == RibbonControl) {
                return;
            }
            m_bRibbonWasVisible = true;
        }

        private void RibbonMenuClose_Click(object sender, EventArgs e) {
			RibbonUtil.SendStringToExecute("_RibbonClose ", null, SenderType.Ribbon);
        }
        
        private void RibbonMenuCustomizeInPaletteSet_Click(object sender, EventArgs e)
        {
			RibbonUtil.SendStringToExecute("_cui ", null, SenderType.Ribbon);
        }

        private void RibbonMenuHelpInPaletteSet_Click(object sender, EventArgs e)
        {
            InvokeRibbonHelp();
        }

        /// <summary>
        /// Each auto-hide menu choice sets the control's mode; the size and style follow in
        /// RibbonControl_AutoHideModeChanged.
        /// </summary>
        private void RibbonMenuAutoHideTabs_Click(object sender, EventArgs e) {
            if (null == RibbonControl) {
                return;
            }
            
            RibbonControl.AutoHideMode = RibbonAutoHideMode.AutoHideTab;
        }

        private void RibbonMenuAutoHidePanels_Click(object sender, EventArgs e) {
            if (null == RibbonControl) {
                return;
            }

            RibbonControl.AutoHideMode = RibbonAutoHideMode.AutoHidePanel;
        }

        private void RibbonMenuAutoHideNone_Click(object sender, EventArgs e) {
            if (null == RibbonControl) {
                return;
            }

            RibbonControl.AutoHideMode = RibbonAutoHideMode.None;
        }

        /// <summary>
        /// Toggles panel titles only for the ribbon's current orientation.
        /// </summary>
        private void RibbonMenuShowPanelTitle_Click(object sender, EventArgs e) {
            if (null == RibbonControl) {
                return;
            }

            if (RibbonControl.RibbonOrientation == System.Windows.Controls.Orientation.Horizontal) {
                RibbonControl.ShowPanelTitleInHorizontalRibbon = !RibbonControl.ShowPanelTitleInHorizontalRibbon;
            } else {
                RibbonControl.ShowPanelTitleInVerticalRibbon = !RibbonControl.ShowPanelTitleInVerticalRibbon;
            }
        }
        #endregion PaletteSet Events

        #region Host events
        private void DocumentManager_DocumentCreated(object sender, DocumentCollectionEventArgs e) {
            RaiseHostEvent(AcadHostEventType.DocumentCreated, sender, e);
        }

        private void DocumentManager_DocumentBecameCurrent(object sender, DocumentCollectionEventArgs e) {
            RaiseHostEvent(AcadHostEventType.DocumentBecameCurrent, sender, e);
        }

        /// <summary>
        /// Restores the ribbon that was hidden when the last document was closed.
        /// </summary>
        private void DocumentManager_DocumentActivated(object sender, DocumentCollectionEventArgs e) {
            if (Application.DocumentManager.Count == 1 && mbRestoreRibbon) {
                Visible = true;
                mbRestoreRibbon = false;
            }

            RaiseHostEvent(AcadHostEventType.DocumentActivated, sender, e);
        }

        /// <summary>
        /// Hides the ribbon when the last document is about to be closed.
        /// </summary>
        private void DocumentManager_DocumentToBeDestroyed(object sender, DocumentCollectionEventArgs e) {
            // Applies only in MDI mode (SDI 0) and only when the last document closes while the
            // ribbon is visible.
            bool bSDI = (short)(Application.GetSystemVariable("SDI")) == 0 ? false : true;
            if (Application.DocumentManager.Count == 1 && !bSDI && Visible) {
                Visible = false;
                mbRestoreRibbon = true;
            }

            RaiseHostEvent(AcadHostEventType.DocumentToBeDestroyed, sender, e);
        }

        private void DocumentManager_DocumentDestroyed(object sender, DocumentDestroyedEventArgs e) {
            RaiseHostEvent(AcadHostEventType.DocumentDestroyed, sender, e);
        }

        /// <summary>
        /// Applies LOCKUI and CLEANSCREENSTATE changes to the ribbon and forwards the change as a host event.
        /// </summary>
        private void AcadApplication_SystemVariableChanged(object sender, SystemVariableChangedEventArgs e) {
            if (Autodesk.AutoCAD.Internal.NavigationUtils.IsNavActive()) {
                return;
            }
            if (e.Changed && e.Name == "LOCKUI") {
                short lockui = (short)(Application.GetSystemVariable("LOCKUI"));
                mRibbonControl.LockMode = RibbonLockModes.None;
                if ((lockui & 1) != 0) {
                    mRibbonControl.LockMode |= RibbonLockModes.LockPostion;
                }
                if ((lockui & 4) != 0) {
                    mRibbonControl.LockMode |= RibbonLockModes.LockTabs;
                }
            }
            if (e.Changed && e.Name == "CLEANSCREENSTATE") {
                bool bCleanState = (short)(Application.GetSystemVariable("CLEANSCREENSTATE")) == 1 ? true : false;
                if (bCleanState) {
                    bool bState = (short)(Application.GetSystemVariable("RIBBONSTATE")) == 1 ? true : false;
                    if (bState) {
                        m_bRibbonWasVisible = true;
                    } else {
                        m_bRibbonWasVisible = false;
                    }

                    if (m_bRibbonWasVisible) {
                        Document doc = Application.DocumentManager.MdiActiveDocument;
                        if (null != doc) {
                            doc.SendStringToExecute("_.RIBBONCLOSE ", false, true, false);
                        }
                    }
                } else {
                    if (m_bRibbonWasVisible) {
                        m_bRibbonWasVisible = true;
                        bool bState = (short)(Application.GetSystemVariable("RIBBONSTATE")) == 1 ? true : false;
                        if (!bState) {
                            Document doc = Application.DocumentManager.MdiActiveDocument;
                            if (null != doc) {
                                doc.SendStringToExecute("_.RIBBON ", false, true, false);
                            }
                        }
                    }
                }
            }

            RaiseHostEvent(AcadHostEventType.SystemVariableChanged, sender, e);
        }

        private void Current_LayoutSwitched(object sender, LayoutEventArgs e) {
            RaiseHostEvent(AcadHostEventType.LayoutSwitched, sender, e);
        }

        private void IPEEventManager_UpdateUI(object sender, IPEUpdateUIEventArgs e) {
            RaiseHostEvent(AcadHostEventType.IPEUpdateUI, sender, e);
        }

        private void TableSubSelectFilter_CellSelected(object sender, TableSubSelectFilterEventArgs e) {
            RaiseHostEvent(AcadHostEventType.CellSelected, sender, e);
        }


        /// <summary>
        /// Applies the restored workspace to the ribbon.
        /// </summary>
        private void CuiEventManager_WorkspaceRestore(object sender, WorkspaceEventArgs e) {
            if (mbLoadRibbonOnIdle) {
                return;
            }

            ApplyWorkspace(e.Name);
        }

        /// <summary>
        /// Stores the current ribbon state in the workspace being saved.
        /// </summary>
        private void CuiEventManager_WorkspaceRibbonSave(object sender, WorkspaceEventArgs e) {
            if (null == RibbonControl || null == e.Workspace) {
                return;
            }

            if (null == mCurrWorkspace) {
                return;
            }

            RibbonWorkspace ribbonWorkspace = null;
            if (!mWorkspaces.ContainsKey(e.Name)) {
                ribbonWorkspace = new RibbonWorkspace();
                ribbonWorkspace.CopyFrom(mCurrWorkspace);
                mWorkspaces.Add(e.Name, ribbonWorkspace);
            } else {
                ribbonWorkspace = mWorkspaces[e.Name];
            }

            ribbonWorkspace.SaveWorkspace(RibbonControl);


            if (null == ribbonWorkspace.WorkspaceRibbonRoot) {
                return;
            }

            e.Workspace.WorkspaceRibbonRoot = ribbonWorkspace.WorkspaceRibbonRoot;

            if (mWorkspaces.ContainsKey(e.Name)) {
                mWorkspaces.Remove(e.Name);
            }
            mWorkspaces.Add(e.Name, ribbonWorkspace);
            mCurrWorkspace = ribbonWorkspace;
        }

        /// <summary>
        /// While a modal dialog disables the control, the reload is deferred to idle; otherwise the
        /// ribbon reloads and the named workspace is applied.
        /// </summary>
        private void CuiEventManager_LoadRibbon(object sender, CuiLoadEventArgs e) {
            if (null != RibbonControl && !RibbonControl.IsEnabled) {
                mbLoadRibbonOnIdle = true;
                return;
            }
            LoadRibbon();
            ApplyWorkspace(e.CurrentWorkspaceName);
        }

        private void AcadApplication_LeaveModal(object sender, EventArgs e) {
            if (null == RibbonControl) {
                return;
            }

            //Enable control.
            RibbonControl.IsEnabled = true;

        }

        private void AcadApplication_EnterModal(object sender, EventArgs e) {
            if (null == RibbonControl) {
                return;
            }

            //Disable control while a modal dialog is shown.
            RibbonControl.IsEnabled = false;
        }

        /// <summary>
        /// Theme changes update the shared ribbon theme.
        /// </summary>
        private void ActiveThemeColor_ColorThemeChanged(object sender, EventArgs e) {
            SetTheme();
        }
        #endregion Host Events

        #region EventManager
        #region PaletteSetEvents
        /// <summary>
        /// Deferred work runs only with at least one document, a visible set and a quiescent active
        /// editor: a pending reload, a docked-height refresh when the auto-hide mode changed,
        /// unpinning panels while rolled up, and a pending resize. The idle host event then goes
        /// out at most once per 200 milliseconds.
        /// </summary>
        private void AcadApplication_Idle(object sender, EventArgs e) {

            //If we never loaded a file.
            if (Application.DocumentManager.Count < 1) {
                return;
            }

            if (!Visible) {
                return;
            }

            Document activeDoc = Application.DocumentManager.MdiActiveDocument;
            if (null == activeDoc) {
                return;
            }
            if (!activeDoc.Editor.IsQuiescent) {
                return;
            }

            // Ribbon customizations are applied lazily, so a pending reload is done on idle.
            if (mbLoadRibbonOnIdle) {
                LoadRibbon();
                string wsName = (string)Application.GetSystemVariable("WSCURRENT");
                if (!string.IsNullOrEmpty(wsName)) {
                    ApplyWorkspace(wsName);
                }
                mbLoadRibbonOnIdle = false;
            }

            if (RibbonControl != null && RibbonControl.Dock == RibbonDock.Top) {
                if (RibbonControl.CurrentAutoHideMode != mPrevAutoHideMode) {
                    UpdateDockedRibbonHeight();
                }
            }

            //If rolled up but panels are still pinned to ribbon.
            if (RolledUp && null != RibbonControl && null != RibbonControl.ActiveTab) {
                foreach (RibbonPanel panel in RibbonControl.ActiveTab.Panels) {
                    if (panel.IsPinned) {
                        panel.IsPinned = false;
                    }
                }
            }

            if (mbResizeOnIdle) {
                ResizeControl();
                mbResizeOnIdle = false;
            }

            // Example: last tick 10000 and now 10150 gives 150, so the event is skipped. The
            // positive checks guard against Environment.TickCount wrapping to negative values
            // after about 24.9 days.
            if (mnLastIdleTickCount > 0 && Environment.TickCount > 0 && Environment.TickCount - mnLastIdleTickCount < 200) {
                return;
            }
            mnLastIdleTickCount = Environment.TickCount;

            // Idle goes to the window object target; the other host events use the palette object
            // target.
            RaiseHostEvent(AcadHostEventType.AcadApplicationIdle, sender, e, RibbonHostEventTargets.WindowObject);
        }
        #endregion

        #region ApplicationEventManager
        private void ApplicationEventManager_ApplicationMainWindowMoved(object sender, EventArgs e) {
            RaiseMovedEvent();
        }

        private void RaiseMovedEvent() {
            if (null == Moved) {
                return;
            }
            Moved(this, new EventArgs());
        }

        #endregion
        #endregion
        #region HostEvents

        /// <summary>
        /// Host events default to the palette object target and do not stop once handled.
        /// </summary>
        private void RaiseHostEvent(AcadHostEventType nEventType, object sender, EventArgs e) {
            RaiseHostEvent(nEventType, sender, e, RibbonHostEventTargets.PaletteObject);
        }

        private void RaiseHostEvent(AcadHostEventType nEventType, object sender, EventArgs e, RibbonHostEventTargets nTarget) {
            RaiseHostEvent(nEventType, sender, e, nTarget, false);
        }

        /// <summary>
        /// Wraps the original sender and arguments in a routed host event on the control. Runtime
        /// exceptions from the handlers are swallowed, and other exception types propagate.
        /// </summary>
        private void RaiseHostEvent(AcadHostEventType nEventType, object sender, EventArgs e, RibbonHostEventTargets nTarget, bool bStopIfHandled) {
            if (null == RibbonControl) {
                return;
            }

            try {
                AcadHostEventArgs args = new AcadHostEventArgs(bStopIfHandled);
                args.RoutedEvent = RibbonControl.HostEventEvent;
                args.Source = this;

                args.EventType = nEventType;
                args.OriginalSender = sender;
                args.OriginalEventArgs = e;
                args.Target = nTarget;
                OnHostEvent(this, args);
            } catch (Autodesk.AutoCAD.Runtime.Exception) {
            }
        }

        /// <summary>
        /// Raises the host event as a routed event on the ribbon control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnHostEvent(Object sender, Autodesk.Internal.Windows.HostEventArgs e) {
            if (null == e.OriginalSender) {
                e.OriginalSender = sender;
            }

            //Route host event to any additional structured gui element
            if (null != RibbonControl) {
                RibbonControl.RaiseEvent(e);
            }
        }

        #endregion HostEvents


        #region Public Methods
        /// <summary>
        /// Searches each menu group's content in table order and resolves the first element with
        /// the given uid; null when none has it or the table does not exist yet.
        /// </summary>
        internal Autodesk.Windows.RibbonItem GetItem(string uid) {
            if (null == mRibbonContents || string.IsNullOrEmpty(uid) || null == mRibbonContents) {
                return null;
            }

            foreach (RibbonContent menuContent in mRibbonContents.Values) {
                AutoCAD.Customization.RibbonItem element = menuContent.FindItem(uid);
                if (null != element) {
                    return menuContent.Resolve(element);
                }
            }

            return null;
        }
        #endregion


        #region Private Methods
        /// <summary>
        /// Applies RIBBONDOCKEDHEIGHT: a positive value resets Height to automatic and sets the
        /// panel bar minimum, so 120 gives a minimum of 120 with automatic height. Zero, or any
        /// current auto-hide mode, sets both to NaN so the ribbon fits its content. The mode is
        /// recorded for idle's comparison.
        /// </summary>
        private void UpdateDockedRibbonHeight() {
            short height = (short)Application.UIBindings.SystemVariables["RIBBONDOCKEDHEIGHT"].Value;
            
            if (null != RibbonControl) {
                double controlheight = height > 0 ? height : Double.NaN;
                //NaN when autohide mode is either type will make ribbon height set to someting thats fit to content.
                if (RibbonControl.CurrentAutoHideMode != RibbonAutoHideMode.None) {
                    controlheight = Double.NaN;
                }

                if (Double.IsNaN(controlheight)) {
                    RibbonControl.PanelBarMinHeight = controlheight;
                    RibbonControl.Height = controlheight;
                } else {
                    RibbonControl.Height = Double.NaN;
                    RibbonControl.PanelBarMinHeight = controlheight;
                }
                
                mPrevAutoHideMode = RibbonControl.CurrentAutoHideMode;
            }
        }
        #endregion
    }
}
