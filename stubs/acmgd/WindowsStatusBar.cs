// Stand-in for the native application status bar (AcApStatusBar) with its panes and tray items
// (AcStatusBarItem, AcPane, AcTrayItem) and the tray's bubble window: a WinForms StatusStrip whose
// labels are the items, panes first and tray items at the right.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.AutoCAD.Windows;
using StandIn;

/// <summary>A pane or tray item: its label on the strip and the managed item that hears its clicks.</summary>
internal sealed class StatusBarItemHost
{
    internal readonly StatusBarItem Owner;
    internal readonly bool IsTrayItem;
    internal readonly ToolStripStatusLabel Label = new ToolStripStatusLabel();
    internal PaneStyles Style = PaneStyles.Normal;

    internal StatusBarItemHost(StatusBarItem owner, bool trayItem)
    {
        Owner = owner;
        IsTrayItem = trayItem;
        Label.MouseDown += (s, e) => Owner.FireMouseDown(new StatusBarMouseDownEventArgs(false, e.X, e.Y, e.Button));
        Label.DoubleClick += (s, e) =>
        {
            Point at = Label.Owner == null ? Point.Empty : Label.Owner.PointToClient(Cursor.Position);
            Owner.FireMouseDown(new StatusBarMouseDownEventArgs(true, at.X, at.Y, MouseButtons.Left));
        };
    }
}

/// <summary>The application's status bar.</summary>
internal sealed class ApplicationStatusBar : StatusStrip
{
    private static ApplicationStatusBar s_instance;
    internal readonly List<StatusBarItemHost> Panes = new List<StatusBarItemHost>();
    internal readonly List<StatusBarItemHost> TrayItems = new List<StatusBarItemHost>();

    /// <summary>
    /// This stub creates the bar the first time it is used and puts it on no window itself, while
    /// AutoCAD's status bar sits along the bottom of its application window.
    /// </summary>
    internal static ApplicationStatusBar Instance => s_instance ?? (s_instance = new ApplicationStatusBar());

    /// <summary>Lays the labels out again: panes, then the tray items at the right.</summary>
    internal void Relayout()
    {
        Items.Clear();
        foreach (StatusBarItemHost pane in Panes)
            Items.Add(pane.Label);
        Items.Add(new ToolStripStatusLabel { Spring = true });
        foreach (StatusBarItemHost tray in TrayItems)
            Items.Add(tray.Label);
    }

    internal void Remove(List<StatusBarItemHost> list, int index)
    {
        StatusBarItemHost host = list[index];
        list.RemoveAt(index);
        Relayout();
        host.Owner.FireDeleted(EventArgs.Empty);
    }
}

internal unsafe partial struct AcStatusBarItem
{
    internal StatusBarItemHost Host
    {
        get
        {
            fixed (AcStatusBarItem* self = &this)
                return Native.Get<StatusBarItemHost>(self);
        }
    }

    internal static AcStatusBarItem* New(StatusBarItem owner, bool trayItem) =>
        (AcStatusBarItem*)Native.ToPointer(new StatusBarItemHost(owner, trayItem));
}

internal unsafe partial struct AcPane { }
internal unsafe partial struct AcTrayItem { }

internal unsafe partial struct AcApStatusBar
{
    internal ApplicationStatusBar Bar
    {
        get
        {
            fixed (AcApStatusBar* self = &this)
                return Native.Get<ApplicationStatusBar>(self);
        }
    }

    internal static AcApStatusBar* Application => (AcApStatusBar*)Native.ToPointer(ApplicationStatusBar.Instance);

    private List<StatusBarItemHost> List(bool trayItems) => trayItems ? Bar.TrayItems : Bar.Panes;

    internal int GetPaneCount() => Bar.Panes.Count;

    internal int GetTrayItemCount() => Bar.TrayItems.Count;

    internal int GetCount(bool trayItems) => List(trayItems).Count;

    internal AcStatusBarItem* GetItem(bool trayItems, int index) => (AcStatusBarItem*)Native.ToPointer(List(trayItems)[index]);

    internal int IndexOf(bool trayItems, AcStatusBarItem* item) => List(trayItems).IndexOf(item->Host);

    /// <summary>An item already on the bar is refused (-1).</summary>
    internal int Insert(bool trayItems, int index, AcStatusBarItem* item)
    {
        StatusBarItemHost host = item->Host;
        if (Bar.Panes.Contains(host) || Bar.TrayItems.Contains(host))
            return -1;
        List<StatusBarItemHost> list = List(trayItems);
        index = index < 0 || index > list.Count ? list.Count : index;
        list.Insert(index, host);
        Bar.Relayout();
        return index;
    }

    internal bool RemoveAt(bool trayItems, int index)
    {
        if (index < 0 || index >= List(trayItems).Count)
            return false;
        Bar.Remove(List(trayItems), index);
        return true;
    }

    internal void RemoveAll(bool trayItems)
    {
        while (List(trayItems).Count > 0)
            Bar.Remove(List(trayItems), List(trayItems).Count - 1);
    }
}

/// <summary>The tray's balloon: a small window with a title, text and a link, closed by the user or the link.</summary>
internal sealed class BubbleWindowHost
{
    internal readonly TrayItemBubbleWindow Owner;
    internal string Title = "", Text = "", HyperText = "", HyperLink = "";
    internal Form Window;

    internal BubbleWindowHost(TrayItemBubbleWindow owner) { Owner = owner; }

    internal void Show(StatusBarItemHost trayItem)
    {
        Form form = new Form { Text = Title, FormBorderStyle = FormBorderStyle.FixedToolWindow, ShowInTaskbar = false, AutoSize = true };
        FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill };
        panel.Controls.Add(new Label { Text = Text, AutoSize = true });
        LinkLabel link = new LinkLabel { Text = HyperText, AutoSize = true, Visible = HyperText.Length > 0 };
        panel.Controls.Add(link);
        form.Controls.Add(panel);
        TrayItemBubbleWindowCloseReason reason = TrayItemBubbleWindowCloseReason.ClosedByUser;
        link.LinkClicked += (s, e) => { reason = TrayItemBubbleWindowCloseReason.HyperlinkClicked; form.Close(); };
        form.FormClosed += (s, e) => { Window = null; Owner.FireClosed(new TrayItemBubbleWindowClosedEventArgs(reason)); };
        Window = form;
        form.Show();
    }
}

internal unsafe partial struct AcTrayItemBubbleWindowControl
{
    internal BubbleWindowHost Host
    {
        get
        {
            fixed (AcTrayItemBubbleWindowControl* self = &this)
                return Native.Get<BubbleWindowHost>(self);
        }
    }

    internal static AcTrayItemBubbleWindowControl* New(TrayItemBubbleWindow owner) =>
        (AcTrayItemBubbleWindowControl*)Native.ToPointer(new BubbleWindowHost(owner));
}

internal unsafe partial class Module1
{
    internal static HWND__* acedGetStatusBarHwnd(AcApStatusBar* bar) => (HWND__*)bar->Bar.Handle.ToPointer();

    /// <summary>Closes the bubble if it is showing, before it is deleted.</summary>
    internal static void mrk(AcTrayItemBubbleWindowControl* bubble)
    {
        Form window = bubble->Host.Window;
        if (window != null)
            window.Dispose();
    }
}

internal unsafe partial struct AcStatusBarItem
{
    internal string Text { get => Host.Label.Text; set => Host.Label.Text = value; }

    internal string ToolTipText { get => Host.Label.ToolTipText; set => Host.Label.ToolTipText = value; }

    internal Icon Icon
    {
        get => Host.Label.Tag as Icon;
        set { Host.Label.Tag = value; Host.Label.Image = value?.ToBitmap(); }
    }

    internal bool Visible { get => Host.Label.Visible; set => Host.Label.Visible = value; }

    internal bool Enabled { get => Host.Label.Enabled; set => Host.Label.Enabled = value; }

    /// <summary>A pane with the PopUp style shows as a drop-down look; Stretch takes the free room.</summary>
    internal PaneStyles Style
    {
        get => Host.Style;
        set
        {
            Host.Style = value;
            Host.Label.Spring = (value & PaneStyles.Stretch) != 0;
            Host.Label.BorderSides = (value & PaneStyles.NoBorders) != 0 ? ToolStripStatusLabelBorderSides.None : ToolStripStatusLabelBorderSides.All;
        }
    }

    internal void ShowBubble(AcTrayItemBubbleWindowControl* bubble) => bubble->Host.Show(Host);
}

internal unsafe partial struct AcTrayItemBubbleWindowControl
{
    internal string Title { get => Host.Title; set => Host.Title = value ?? ""; }

    internal string Text { get => Host.Text; set => Host.Text = value ?? ""; }

    internal string HyperText { get => Host.HyperText; set => Host.HyperText = value ?? ""; }

    internal string HyperLink { get => Host.HyperLink; set => Host.HyperLink = value ?? ""; }
}
