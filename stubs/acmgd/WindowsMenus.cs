// Stand-in for the native document windows (AcApDocWindow, AcApDwgDocWindow: a WinForms window
// per stand-in document) and for the native half of context-menu extensions (ContextMenuExtImpl):
// the registered extensions make up the document window's shortcut menu, the application's items
// always and an object class's items when the document's picked objects are of that class.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using StandIn;

internal unsafe partial struct DocWindowReactor { }
internal unsafe partial struct AcApDwgDocWindow { }

/// <summary>A document's window, made when it is first asked for.</summary>
internal sealed unsafe class DocumentWindowForm : Form
{
    private static readonly Dictionary<HostDocument, DocumentWindowForm> s_windows = new Dictionary<HostDocument, DocumentWindowForm>();
    internal readonly HostDocument Document;
    private IntPtr m_title;

    private DocumentWindowForm(HostDocument doc)
    {
        Document = doc;
        Text = doc.FileName ?? "Drawing";
        ContextMenuStrip = new ContextMenuStrip();
        ContextMenuStrip.Opening += (s, e) =>
        {
            ContextMenuExtImpl.Fill(ContextMenuStrip, Document.ImpliedSelection.Select(id => id.ObjectClass));
            e.Cancel = ContextMenuStrip.Items.Count == 0;
        };
        Disposed += (s, e) => s_windows.Remove(Document);
    }

    internal static DocumentWindowForm Of(HostDocument doc)
    {
        if (!s_windows.TryGetValue(doc, out DocumentWindowForm form))
            s_windows[doc] = form = new DocumentWindowForm(doc);
        return form;
    }

    /// <summary>The title (the document's file name, which a save changes) as native text, kept until the title changes or the window goes.</summary>
    internal char* Title
    {
        get
        {
            if (m_title != IntPtr.Zero)
                Marshal.FreeHGlobal(m_title);
            m_title = Marshal.StringToHGlobalUni(Text = Document.FileName);
            return (char*)m_title;
        }
    }
}

internal unsafe partial struct AcApDocWindow
{
    internal DocumentWindowForm Window
    {
        get
        {
            fixed (AcApDocWindow* self = &this)
                return Native.Get<DocumentWindowForm>(self);
        }
    }

    internal static AcApDocWindow* Of(HostDocument doc) => (AcApDocWindow*)Native.ToPointer(DocumentWindowForm.Of(doc));
}

/// <summary>One registered extension: the application's (no class) or an object class's.</summary>
internal sealed class ContextMenuRegistration
{
    internal static readonly List<ContextMenuRegistration> All = new List<ContextMenuRegistration>();
    internal ContextMenuExtension Extension;
    internal RXClass Class;
}

internal unsafe partial struct ContextMenuExtImpl
{
    internal static ContextMenuExtImpl* New(ContextMenuExtension extension, RXClass rxClass)
    {
        ContextMenuRegistration registration = new ContextMenuRegistration { Extension = extension, Class = rxClass };
        ContextMenuRegistration.All.Add(registration);
        return (ContextMenuExtImpl*)Native.ToPointer(registration);
    }

    internal static void Delete(ContextMenuExtImpl* impl)
    {
        ContextMenuRegistration registration = Native.Get<ContextMenuRegistration>(impl);
        if (registration == null)
            return;
        ContextMenuRegistration.All.Remove(registration);
        Native.Release(new IntPtr(impl));
    }

    /// <summary>A menu entry for an item; its click runs the item's Click handlers.</summary>
    internal static ToolStripMenuItem ToStrip(IMenuItem item)
    {
        ToolStripMenuItem strip = new ToolStripMenuItem(item.Text)
        {
            Enabled = item.Enabled,
            Visible = item.Visible,
            Checked = item.Checked,
            Image = item.Icon?.ToBitmap(),
        };
        foreach (IMenuItem child in item.Items)
            strip.DropDownItems.Add(ToStrip(child));
        if (strip.DropDownItems.Count == 0)
            strip.Click += (s, e) => item.OnClicked(EventArgs.Empty);
        return strip;
    }

    /// <summary>
    /// Each extension that applies hears Popup first; a titled one makes a sub-menu, an untitled
    /// one puts its items in the menu itself.
    /// </summary>
    internal static void Fill(ContextMenuStrip menu, IEnumerable<RXClass> picked)
    {
        menu.Items.Clear();
        List<RXClass> classes = picked.Where(c => c != null).ToList();
        foreach (ContextMenuRegistration registration in ContextMenuRegistration.All.ToArray())
        {
            if (registration.Class != null && !classes.Any(c => c.IsDerivedFrom(registration.Class)))
                continue;
            ContextMenuExtension extension = registration.Extension;
            extension.FirePopup(EventArgs.Empty);
            ToolStripItemCollection target = menu.Items;
            if (!string.IsNullOrEmpty(extension.Title))
            {
                ToolStripMenuItem sub = new ToolStripMenuItem(extension.Title);
                menu.Items.Add(sub);
                target = sub.DropDownItems;
            }
            foreach (IMenuItem item in extension.getMenuItems())
                target.Add(ToStrip(item));
        }
    }
}

internal unsafe partial class Module1
{
    internal static void mau(AcApDocWindow* w)
    {
        DocumentWindowForm form = w->Window;
        form.Show();
        form.Activate();
        HostCore.Activate(form.Document);
    }

    internal static void mav(AcApDocWindow* w) => HostCore.CloseDocument(w->Window.Document, null);

    internal static AcRxObject* maw(AcApDocWindow* w) => (AcRxObject*)AcApDocument.Of(w->Window.Document);

    internal static char* may(AcApDocWindow* w) => w->Window.Title;

    /// <summary>A stand-in document window is a window of its own: it floats.</summary>
    internal static bool maz(AcApDocWindow* w) => w->Window.TopLevel;

    internal static bool mba(AcApDocWindow* w) => !w->Window.IsDisposed;
}
