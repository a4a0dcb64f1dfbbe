/*
 * Keeps a wrapper for each document window and arranges the windows on screen. The collection
 * registers, as native objects, a map from native window pointers to wrappers and a reactor
 * delegate. It subscribes the delegate to HostCore.DocumentEvent, and DestructCollection
 * unsubscribes and releases both. Document creation makes a window wrapper and reports it, while
 * activation and destruction go to the OnDocumentWindow* handlers. Document.Window and
 * CreateDocumentWindow reuse a mapped wrapper before making a new one. Application creates the
 * collection lazily, and Arrange collects the WinForms forms behind the documents and hands each
 * one to a placement lambda.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Windows;
using StandIn;

namespace Autodesk.AutoCAD.ApplicationServices
{
  public sealed partial class DocumentWindowCollection
  {
    /// <summary>
    /// Wraps the native window manager; its reactor passes window creation (the window made
    /// first), activation and destruction on to the OnDocumentWindow* handlers.
    /// </summary>
    internal unsafe DocumentWindowCollection()
    {
      // The map is held as a registered native object so its pointer fits the native-typed field;
      // Map reads it back.
      m_pMap = (std.DocumentWindowMap*)Native.ToPointer(new Dictionary<IntPtr, DocumentWindow>());
      Action<string, HostDocument> reactor = OnHostDocumentEvent;
      // The same delegate instance is kept so that DestructCollection can remove exactly what was
      // added here.
      m_pDocWindowManagerReactor = (DocWindowManagerReactor*)Native.ToPointer(reactor);
      HostCore.DocumentEvent += reactor;
    }

    private unsafe Dictionary<IntPtr, DocumentWindow> Map
    {
      get { return Native.Get<Dictionary<IntPtr, DocumentWindow>>(m_pMap); }
    }

    private unsafe void OnHostDocumentEvent(string name, HostDocument doc)
    {
      switch (name)
      {
        case "DocumentCreated":
          // Makes sure a wrapper exists before the created handlers run; a wrapper already in the
          // map is reused.
          CreateDocumentWindow(AcApDocWindow.Of(doc));
          OnDocumentWindowCreated(AcApDocWindow.Of(doc));
          break;
        case "DocumentActivated": OnDocumentWindowActivated(AcApDocWindow.Of(doc)); break;
        // Destruction handlers run on DocumentToBeDestroyed, while the host document still exists.
        case "DocumentToBeDestroyed": OnDocumentWindowDestroyed(AcApDocWindow.Of(doc)); break;
      }
    }

    /// <summary>
    /// The wrapper of a native window: the one already made, else a new drawing window wrapper
    /// (every window of the stand-in core shows a drawing).
    /// </summary>
    internal static unsafe DocumentWindow CreateDocumentWindow(AcApDocWindow* docWindow)
    {
      // The collection is null until the document manager exists, and then no lookup is possible,
      // so a new wrapper is made.
      DocumentWindowCollection collection = Application.DocumentWindowCollection;
      DocumentWindow dw = collection != null ? collection.LookupDocumentWindow(docWindow) : null;
      return dw ?? DrawingDocumentWindow.Create((AcApDwgDocWindow*)docWindow);
    }

    internal unsafe DocumentWindow LookupDocumentWindow(AcApDocWindow* docWindow)
    {
      DocumentWindow dw;
      // A null pointer returns null without touching the map.
      return docWindow != null && Map.TryGetValue(new IntPtr(docWindow), out dw) ? dw : null;
    }

    internal unsafe void AddDocumentWindow(AcApDocWindow* docWindow, DocumentWindow documentWindow)
    {
      // Overwrites any wrapper already stored for the same pointer.
      Map[new IntPtr(docWindow)] = documentWindow;
    }

    private unsafe void RemoveDocumentWindow(AcApDocWindow* docWindow)
    {
      Map.Remove(new IntPtr(docWindow));
    }

    public DocumentWindow FindDocumentWindowByHandle(IntPtr hWnd)
    {
      // A linear search through the collection's enumeration that returns the first window with a
      // matching handle, or null.
      foreach (DocumentWindow dw in this)
      {
        if (dw.Handle == hWnd)
          return dw;
      }
      return null;
    }

    private unsafe void DestructCollection()
    {
      // Each part is checked and set to null after release, so a second call releases nothing
      // twice.
      if (m_pDocWindowManagerReactor != null)
      {
        // Reads the stored delegate back from its native registration, so the unsubscribe removes
        // the instance added in the constructor.
        HostCore.DocumentEvent -= Native.Get<Action<string, HostDocument>>(m_pDocWindowManagerReactor);
        Native.Release(new IntPtr(m_pDocWindowManagerReactor));
        m_pDocWindowManagerReactor = null;
      }
      if (m_pMap != null)
      {
        Native.Release(new IntPtr(m_pMap));
        m_pMap = null;
      }
    }
  }

  internal partial class DocumentWindowIterator
  {
    internal unsafe DocumentWindowIterator() : base(new IntPtr(Module1.mbk()), true)
    {
      m_bBeforeFirst = true;
    }
  }

  public sealed partial class Application
  {
    private static DocumentWindowCollection s_documentWindowCollection;

    /// <summary>
    /// Made on first use, so no window is made for a run that asks for none.
    /// </summary>
    public static DocumentWindowCollection DocumentWindowCollection
    {
      get
      {
        // Stays null until the document manager exists, so early callers must allow for null. Once
        // made, the collection is kept in the static field.
        if (s_documentWindowCollection == null && s_documentManager != null)
          s_documentWindowCollection = new DocumentWindowCollection();
        return s_documentWindowCollection;
      }
    }

    public static System.Drawing.Size ToSystemDrawingSize(System.Windows.Size size)
    {
      // Math.Round's default rounds halves to even; for example, 10.5 becomes 10 and 11.5 becomes
      // 12.
      return new System.Drawing.Size((int)Math.Round(size.Width), (int)Math.Round(size.Height));
    }

    public static System.Windows.Size ToSystemWindowsSize(System.Drawing.Size size)
    {
      // Exact, because every int fits in a double.
      return new System.Windows.Size(size.Width, size.Height);
    }

    public static System.Drawing.Point ToSystemDrawingPoint(System.Windows.Point point)
    {
      return new System.Drawing.Point((int)Math.Round(point.X), (int)Math.Round(point.Y));
    }

    public static System.Windows.Point ToSystemWindowsPoint(System.Drawing.Point point)
    {
      return new System.Windows.Point(point.X, point.Y);
    }
  }

  public sealed partial class Document
  {
    /// <summary>
    /// The document's window.
    /// </summary>
    public unsafe Window Window
    {
      // Goes through CreateDocumentWindow on each read, so a mapped wrapper is returned when one
      // exists and a new one is made otherwise.
      get { return DocumentWindowCollection.CreateDocumentWindow(AcApDocWindow.Of(Host)); }
    }
  }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
  public sealed partial class DocumentWindowCollection
  {
    /// <summary>
    /// Places each document's window (its index, the number of windows, the screen's working
    /// area).
    /// </summary>
    private unsafe void Arrange(Action<System.Windows.Forms.Form, int, int, System.Drawing.Rectangle> place, bool minimizedOnly)
    {
      // Every window is placed within the primary screen's working area, whichever monitor it is
      // on.
      System.Drawing.Rectangle area = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
      List<System.Windows.Forms.Form> forms = new List<System.Windows.Forms.Form>();
      foreach (HostDocument doc in HostCore.Documents)
      {
        System.Windows.Forms.Form form = (System.Windows.Forms.Form)AcApDocWindow.Of(doc)->Window;
        // Picks minimized forms when minimizedOnly is true and all other forms otherwise. For
        // example, with two normal windows and one minimized, Cascade places two and ArrangeIcons
        // places one.
        if (minimizedOnly == (form.WindowState == System.Windows.Forms.FormWindowState.Minimized))
          forms.Add(form);
      }
      for (int i = 0; i < forms.Count; i++)
      {
        // Maximized windows are set back to Normal first, so the new bounds take effect.
        if (!minimizedOnly)
          forms[i].WindowState = System.Windows.Forms.FormWindowState.Normal;
        place(forms[i], i, forms.Count, area);
      }
    }

    public void Cascade()
    {
      // Each window is offset 30 pixels right and down from the one before and sized to two thirds
      // of the area. For example, a 1200x900 area gives 800x600 windows at offsets 0, 30 and 60.
      Arrange((f, i, n, a) => f.Bounds = new System.Drawing.Rectangle(a.X + 30 * i, a.Y + 30 * i, a.Width * 2 / 3, a.Height * 2 / 3), false);
    }

    public void TileVertically()
    {
      // Integer division splits the width into n columns. For example, a width of 1000 with three
      // windows gives x offsets 0, 333 and 666, each 333 wide, leaving one pixel on the right.
      Arrange((f, i, n, a) => f.Bounds = new System.Drawing.Rectangle(a.X + a.Width * i / n, a.Y, a.Width / n, a.Height), false);
    }

    public void TileHorizontally()
    {
      // The same integer split, applied to the height, gives n full-width rows.
      Arrange((f, i, n, a) => f.Bounds = new System.Drawing.Rectangle(a.X, a.Y + a.Height * i / n, a.Width, a.Height / n), false);
    }

    /// <summary>
    /// Lines the minimized windows up along the bottom of the screen.
    /// </summary>
    public void ArrangeIcons()
    {
      // Minimized windows sit 160 pixels apart from the left edge, each resting on the bottom of
      // the working area.
      Arrange((f, i, n, a) => f.Location = new System.Drawing.Point(a.X + 160 * i, a.Bottom - f.Height), true);
    }
  }
}
