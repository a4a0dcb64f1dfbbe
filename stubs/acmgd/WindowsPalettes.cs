// Stand-in for the native palette set (AdUiPaletteSet / AcMgPaletteSet) and its palettes: a
// WinForms tool window whose tab pages are the palettes. The window's own events are passed on to
// the managed PaletteSet's Fire* methods for each notification the wrapper switched on (jnt).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.AutoCAD.Windows;
using StandIn;

/// <summary>The native colour themes, under both the names PaletteSet and ActiveThemeColor use.</summary>
internal enum AcColorThemeEnum
{
    kAcDarkTheme = 0,
    kAcLightTheme = 1,
    kColorTheme_Dark = 0,
    kColorTheme_Light = 1,
    kColorTheme_User = 2,
}

internal unsafe partial struct AcMgPaletteSet { }
internal unsafe partial struct AcMgPalette { }
internal unsafe partial struct CAdUiPalette { }
internal unsafe partial struct CAdUiPaletteSetDockSite { }

internal unsafe partial struct CAdUiPaletteSet
{
    internal enum AdUiTitleBarLocation
    {
        kLeft = 0,
        kRight = 1,
    }

    internal PaletteSetWindow Window
    {
        get
        {
            fixed (CAdUiPaletteSet* self = &this)
                return Native.Get<PaletteSetWindow>(self);
        }
    }

    internal static AcMgPaletteSet* New(PaletteSet owner, string name, string cmd, Guid toolId) =>
        (AcMgPaletteSet*)Native.ToPointer(new PaletteSetWindow(owner, name, cmd, toolId));
}

internal unsafe partial struct CAdUiDockControlBar
{
    internal PaletteSetWindow Window
    {
        get
        {
            fixed (CAdUiDockControlBar* self = &this)
                return Native.Get<PaletteSetWindow>(self);
        }
    }
}

/// <summary>The palette set's window: a sizable tool window with a tab page for each palette.</summary>
internal sealed unsafe class PaletteSetWindow : Form
{
    internal const uint OpacityEnabled = (uint)PaletteSetStyles.OpacityEnabled;

    internal readonly PaletteSet Owner;
    internal readonly Guid ToolId;
    internal readonly string Command;
    internal readonly TabControl Tabs = new TabControl { Dock = DockStyle.Fill };
    internal uint Style;
    internal uint DockEnabled = (uint)(DockSides.Left | DockSides.Top | DockSides.Right | DockSides.Bottom);
    internal uint Docked;
    internal int Notify;
    internal bool RolledUp, AutoRollUp;
    internal int OpacityPercent = 100;
    internal int TitleBarLocation;
    internal readonly Dictionary<int, IntPtr> Icons = new Dictionary<int, IntPtr>();
    private Rectangle m_floatingBounds;
    private int m_restoreHeight;
    private TabPage m_activePalette;

    internal PaletteSetWindow(PaletteSet owner, string name, string cmd, Guid toolId)
    {
        Owner = owner;
        Command = cmd;
        ToolId = toolId;
        Text = name;
        FormBorderStyle = FormBorderStyle.SizableToolWindow;
        StartPosition = FormStartPosition.Manual;
        ShowInTaskbar = false;
        Controls.Add(Tabs);
        VisibleChanged += (s, e) => { if (On(4)) Owner.FireStateChange(Visible ? StateEventIndex.Show : StateEventIndex.Hide); };
        SizeChanged += (s, e) => { if (On(32)) Owner.FireSizeChange(Width, Height); };
        Move += (s, e) => { if (On(256)) Owner.FireMoved(Left, Top); };
        Activated += (s, e) => { if (On(1024)) Owner.FireSetFocus(null); };
        ResizeBegin += (s, e) => { if (On(4096)) Owner.FireHostEnterSizeMove(true); };
        ResizeEnd += (s, e) => { if (On(4096)) Owner.FireHostEnterSizeMove(false); };
        HelpRequested += (s, e) => { if (On(512)) Owner.FireHelp(); };
        Load += (s, e) => { if (On(2)) Owner.FireLoad(); };
        Tabs.SelectedIndexChanged += (s, e) => OnPaletteActivated();
        Tabs.MouseUp += (s, e) => { if (e.Button == MouseButtons.Right) ShowContextMenu(e.Location); };
    }

    private bool On(int flag) => (Notify & flag) != 0;

    /// <summary>The close button hides a palette set; only its owner destroys it.</summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        if (e.CloseReason == CloseReason.UserClosing)
        {
            e.Cancel = true;
            Hide();
        }
        base.OnFormClosing(e);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && !IsDisposed)
        {
            if (On(1))
                Owner.FireSave();
            if (On(64))
                Owner.FireDestroy();
        }
        base.Dispose(disposing);
    }

    internal CAdUiPalette* Palette(int index) =>
        index >= 0 && index < Tabs.TabPages.Count ? (CAdUiPalette*)Native.ToPointer(Tabs.TabPages[index]) : null;

    internal CAdUiPalette* AddPalette(string name, Control content)
    {
        TabPage page = new TabPage(name);
        content.Dock = DockStyle.Fill;
        page.Controls.Add(content);
        Tabs.TabPages.Add(page);
        if (Tabs.TabPages.Count == 1)
            OnPaletteActivated();
        return (CAdUiPalette*)Native.ToPointer(page);
    }

    private void OnPaletteActivated()
    {
        TabPage before = m_activePalette;
        m_activePalette = Tabs.SelectedTab;
        if (On(8) && before != m_activePalette)
            Owner.FirePaletteActivated(
                m_activePalette == null ? null : (CAdUiPalette*)Native.ToPointer(m_activePalette),
                before == null || !Tabs.TabPages.Contains(before) ? null : (CAdUiPalette*)Native.ToPointer(before));
    }

    /// <summary>
    /// The palette's menu: handlers add their items (hit flag 0 for the palette area, the tab
    /// under the mouse as the right-clicked tab); each item's click runs its handlers.
    /// </summary>
    internal ContextMenuStrip ShowContextMenu(Point at)
    {
        List<Autodesk.AutoCAD.Windows.MenuItem> items = new List<Autodesk.AutoCAD.Windows.MenuItem>();
        int tab = -1;
        for (int i = 0; i < Tabs.TabCount; i++)
            if (Tabs.GetTabRect(i).Contains(at))
                tab = i;
        if (On(16))
            Owner.FireAddContextMenuItems(items, new List<int>(), 0, tab);
        ContextMenuStrip menu = new ContextMenuStrip();
        foreach (Autodesk.AutoCAD.Windows.MenuItem item in items)
            menu.Items.Add(ContextMenuExtImpl.ToStrip(item));
        if (menu.Items.Count > 0)
            menu.Show(Tabs, at);
        return menu;
    }

    internal void SetOpacity(int percent)
    {
        OpacityPercent = percent;
        Opacity = (Style & OpacityEnabled) != 0 ? percent / 100.0 : 1.0;
    }

    /// <summary>Docked at a side of the screen's working area; None floats it where it was.</summary>
    internal bool DockTo(uint side)
    {
        if (side != 0 && (side & DockEnabled) != side)
            return false;
        if (Docked == 0 && side != 0)
            m_floatingBounds = Bounds;
        // Docking puts the window against the primary screen's working area and keeps its width
        // (for Left or Right) or its height (for Top or Bottom), whereas AutoCAD docks a palette
        // set inside its application window. For example, with a working area of 0,0,1920,1040 and
        // a window 300 wide, docking Right gives the bounds 1620,0,300,1040.
        Rectangle area = Screen.PrimaryScreen.WorkingArea;
        uint before = Docked;
        Docked = side;
        if (side == (uint)DockSides.Left)
            Bounds = new Rectangle(area.Left, area.Top, Width, area.Height);
        else if (side == (uint)DockSides.Right)
            Bounds = new Rectangle(area.Right - Width, area.Top, Width, area.Height);
        else if (side == (uint)DockSides.Top)
            Bounds = new Rectangle(area.Left, area.Top, area.Width, Height);
        else if (side == (uint)DockSides.Bottom)
            Bounds = new Rectangle(area.Left, area.Bottom - Height, area.Width, Height);
        else if (before != 0)
            Bounds = m_floatingBounds;
        if (On(128) && (before == 0) != (side == 0))
            Owner.FireShowDockBar(side != 0);
        return true;
    }

    internal void RollUp()
    {
        if (RolledUp)
            return;
        m_restoreHeight = Height;
        RolledUp = true;
        ClientSize = new Size(ClientSize.Width, 0);
    }

    internal void Restore()
    {
        if (!RolledUp)
            return;
        RolledUp = false;
        Height = m_restoreHeight;
    }
}

internal unsafe partial class Module1
{
    private static PaletteSetWindow PS(CAdUiPaletteSet* ps) => ps->Window;

    internal static uint mry(CAdUiPaletteSet* ps) => PS(ps).Style;

    internal static void mrx(CAdUiPaletteSet* ps, uint style)
    {
        PaletteSetWindow w = PS(ps);
        w.Style = style;
        w.ControlBox = (style & (uint)PaletteSetStyles.ShowCloseButton) != 0;
        w.FormBorderStyle = (style & (uint)PaletteSetStyles.NoTitleBar) != 0 ? FormBorderStyle.None : FormBorderStyle.SizableToolWindow;
        w.SetOpacity(w.OpacityPercent);
    }

    internal static void msp(CAdUiPaletteSet* ps, uint sides) => PS(ps).DockEnabled = sides;

    internal static int mso(CAdUiPaletteSet* ps) => PS(ps).AutoRollUp ? 1 : 0;

    internal static bool msn(CAdUiPaletteSet* ps, int value)
    {
        PS(ps).AutoRollUp = value != 0;
        return true;
    }

    internal static int mrw(CAdUiPaletteSet* ps) => PS(ps).RolledUp ? 1 : 0;

    internal static void mrv(CAdUiPaletteSet* ps) => PS(ps).RollUp();

    internal static void mru(CAdUiPaletteSet* ps, bool bRedraw) => PS(ps).Restore();

    internal static int mno(CAdUiPaletteSet* ps) => PS(ps).Tabs.TabCount;

    internal static int mrt(CAdUiPaletteSet* ps) => PS(ps).OpacityPercent;

    internal static void mrs(CAdUiPaletteSet* ps, int percent) => PS(ps).SetOpacity(percent);

    internal static int mrr(CAdUiPaletteSet* ps) => PS(ps).TitleBarLocation;

    /// <summary>The title bar side changes; the wrapper hears of it whether or not it listens.</summary>
    internal static void mrq(CAdUiPaletteSet* ps, CAdUiPaletteSet.AdUiTitleBarLocation location)
    {
        PaletteSetWindow w = PS(ps);
        if (w.TitleBarLocation == (int)location)
            return;
        w.TitleBarLocation = (int)location;
        w.Owner.FireTitleBarLocationChange();
    }

    /// <summary>Nonzero while the palette set floats.</summary>
    internal static int msd(CAdUiDockControlBar* bar) => bar->Window.Docked == 0 ? 1 : 0;

    internal static bool mrp(CAdUiDockControlBar* bar) => bar->Window.Docked != 0 && bar->Window.AutoRollUp;

    internal static bool msm(CAdUiPaletteSet* ps, int index)
    {
        TabControl tabs = PS(ps).Tabs;
        if (index < 0 || index >= tabs.TabCount)
            return false;
        tabs.SelectedIndex = index;
        return true;
    }

    internal static bool msk(CAdUiPaletteSet* ps, int index)
    {
        TabControl tabs = PS(ps).Tabs;
        if (index < 0 || index >= tabs.TabCount)
            return false;
        TabPage page = tabs.TabPages[index];
        tabs.TabPages.RemoveAt(index);
        Native.Release(StandIn.Native.PointerOf(page));
        return true;
    }

    internal static void mrz(CAdUiPaletteSet* ps, HICON__* icon, AcColorThemeEnum theme, bool bBigIcon)
    {
        PaletteSetWindow w = PS(ps);
        w.Icons[(int)theme * 2 + (bBigIcon ? 1 : 0)] = new IntPtr(icon);
        // The form only ever shows the small light-theme icon, whatever theme is current, and the
        // other three icons are just stored in Icons. AutoCAD instead uses the icon set for its
        // active theme.
        if (theme == AcColorThemeEnum.kAcLightTheme && !bBigIcon && icon != null)
            w.Icon = Icon.FromHandle(new IntPtr(icon));
    }

    /// <summary>Switches the native notification for one event on or off.</summary>
    internal static void jnt(AcMgPaletteSet* ps, int flag) => ((CAdUiPaletteSet*)ps)->Window.Notify ^= flag;

    /// <summary>The desktop's scale from device-independent units to pixels, across and down.</summary>
    internal static double lvb(long hwnd) => Autodesk.AutoCAD.Windows.Window.GetDeviceIndependentScale(new IntPtr(hwnd)).X;

    internal static double lvc(long hwnd) => Autodesk.AutoCAD.Windows.Window.GetDeviceIndependentScale(new IntPtr(hwnd)).Y;

    /// <summary>The stand-in has no desktop window of its own: its scale is 1.</summary>
    internal static HWND__* GetDesktopWindow() => null;

    /// <summary>No native dock site is ever made here, so there is none to dock into.</summary>
    internal static bool mnl(CAdUiPaletteSetDockSite* site, CControlBar* bar) =>
        site != null && ((CAdUiDockControlBar*)bar)->Window.DockTo((uint)DockSides.Left);
}

internal static unsafe partial class NativeMethods
{
    internal static CAdUiPalette* AdUiPaletteSet_getPalette(CAdUiPaletteSet* ps, int index) => ps->Window.Palette(index);

    internal static int AdUiPaletteSet_numPalettes(CAdUiPaletteSet* ps) => ps->Window.Tabs.TabCount;

    internal static CRuntimeClass* CAdUiPalette_GetThisClass() => (CRuntimeClass*)Native.ToPointer(typeof(TabPage));

    /// <summary>The object itself when it is of the class asked for, otherwise null.</summary>
    internal static CObject* AfxDynamicDownCast(CRuntimeClass* cls, CObject* obj) =>
        Native.Get<Type>(cls).IsInstanceOfType(Native.Get(new IntPtr(obj))) ? obj : null;
}

internal unsafe partial struct CAdUiPaletteSet
{
    internal uint GetDockEnabled() => Window.DockEnabled;

    internal string GetName() => Window.Text;

    internal void SetName(string name) => Window.Text = name;

    internal CAdUiPalette* AddPalette(string name, Control content) => Window.AddPalette(name, content);

    /// <summary>Transparency is the OpacityEnabled style bit; without it the window is opaque.</summary>
    internal void EnableTransparency(bool enable)
    {
        PaletteSetWindow w = Window;
        w.Style = enable ? w.Style | PaletteSetWindow.OpacityEnabled : w.Style & ~PaletteSetWindow.OpacityEnabled;
        w.SetOpacity(w.OpacityPercent);
    }

    internal Size GetMinimumSize() => Window.MinimumSize;

    internal void SetMinimumSize(Size size) => Window.MinimumSize = size;

    /// <summary>The palettes' area: the client size of the tab pages.</summary>
    internal Size GetPaletteSize() => Window.Tabs.DisplayRectangle.Size;

    internal void RecalculateDockSiteLayout()
    {
        PaletteSetWindow w = Window;
        if (w.Docked != 0)
            w.DockTo(w.Docked);
    }
}

internal unsafe partial struct CAdUiDockControlBar
{
    internal uint GetDockSide() => Window.Docked;

    internal bool DockTo(uint side) => Window.DockTo(side);
}
