/*
 * Relays native notices about the application's main window to managed subscribers.
 * ApplicationEventManager is a single shared instance with five events, one per kind of change.
 * Each Fire method raises its event with the manager as sender. Only the sized notice carries
 * data: the Fire method turns its raw type and size into an
 * ApplicationMainWindowStateChangedEventArgs. SunViewportMonitorEventManager has no members here.
 */
using System;
using System.Drawing;

namespace Autodesk.AutoCAD.Internal.Reactors
{
  public sealed partial class ApplicationMainWindowStateChangedEventArgs
  {
    /// <summary>
    /// type is the window's size request (1 minimized, 2 maximized, else restored); the new size
    /// is x by y.
    /// </summary>
    internal ApplicationMainWindowStateChangedEventArgs(int type, int x, int y)
    {
      // Any type other than 1 or 2 falls through to Restore, including 0 and negative values.
      m_changeType = type == 1 ? StateChangeType.Minimize : type == 2 ? StateChangeType.Maximize : StateChangeType.Restore;
      m_newSize = new Size(x, y);
    }
  }

  /// <summary>
  /// Tells of changes to the application's main window and its docking layout; the native frame
  /// calls the Fire methods.
  /// </summary>
  public sealed class ApplicationEventManager
  {
    /// <summary>
    /// The one shared instance. Instance() creates it on the first call, and nothing in this class
    /// clears it again.
    /// </summary>
    private static ApplicationEventManager m_this;

    /// <summary>
    /// These are the backing delegates of the events below. Each stays null until a handler is
    /// added, and goes back to null once the last handler is removed.
    /// </summary>
    private ApplicationMainWindowMovedEventHandler m_movedEvent;
    private ApplicationMainWindowSizedEventHandler m_sizedEvent;
    private ApplicationMainWindowVisibleChangedEventHandler m_visibleChangedEvent;
    private ApplicationDockLayoutChangedEventHandler m_dockLayoutChangedEvent;
    private ApplicationDocumentFrameChangedEventHandler m_documentFrameChangedEvent;

    private ApplicationEventManager()
    {
    }

    /// <summary>
    /// Every call returns the same object. Creation is not locked, so it relies on callers reaching
    /// it from one thread.
    /// </summary>
    public static ApplicationEventManager Instance()
    {
      if (m_this == null)
        m_this = new ApplicationEventManager();
      return m_this;
    }

    public event ApplicationMainWindowMovedEventHandler ApplicationMainWindowMoved
    {
      // Adding the same handler twice makes it run twice per event. One remove takes off only one
      // of the copies.
      add { m_movedEvent = (ApplicationMainWindowMovedEventHandler)Delegate.Combine(m_movedEvent, value); }
      remove { m_movedEvent = (ApplicationMainWindowMovedEventHandler)Delegate.Remove(m_movedEvent, value); }
    }

    public event ApplicationMainWindowSizedEventHandler ApplicationMainWindowSized
    {
      add { m_sizedEvent = (ApplicationMainWindowSizedEventHandler)Delegate.Combine(m_sizedEvent, value); }
      remove { m_sizedEvent = (ApplicationMainWindowSizedEventHandler)Delegate.Remove(m_sizedEvent, value); }
    }

    public event ApplicationMainWindowVisibleChangedEventHandler ApplicationMainWindowVisibleChanged
    {
      add { m_visibleChangedEvent = (ApplicationMainWindowVisibleChangedEventHandler)Delegate.Combine(m_visibleChangedEvent, value); }
      remove { m_visibleChangedEvent = (ApplicationMainWindowVisibleChangedEventHandler)Delegate.Remove(m_visibleChangedEvent, value); }
    }

    public event ApplicationDockLayoutChangedEventHandler ApplicationDockLayoutChanged
    {
      add { m_dockLayoutChangedEvent = (ApplicationDockLayoutChangedEventHandler)Delegate.Combine(m_dockLayoutChangedEvent, value); }
      remove { m_dockLayoutChangedEvent = (ApplicationDockLayoutChangedEventHandler)Delegate.Remove(m_dockLayoutChangedEvent, value); }
    }

    public event ApplicationDocumentFrameChangedEventHandler ApplicationDocumentFrameChanged
    {
      add { m_documentFrameChangedEvent = (ApplicationDocumentFrameChangedEventHandler)Delegate.Combine(m_documentFrameChangedEvent, value); }
      remove { m_documentFrameChangedEvent = (ApplicationDocumentFrameChangedEventHandler)Delegate.Remove(m_documentFrameChangedEvent, value); }
    }

    internal void FireApplicationMainWindowMoved()
    {
      // The null-conditional call makes a Fire with no subscribers do nothing.
      m_movedEvent?.Invoke(this, EventArgs.Empty);
    }

    internal void FireApplicationMainWindowSized(int type, int x, int y)
    {
      // For example, (2, 800, 600) gives Maximize with a new size of 800 by 600, and (1, 0, 0)
      // gives Minimize with 0 by 0.
      m_sizedEvent?.Invoke(this, new ApplicationMainWindowStateChangedEventArgs(type, x, y));
    }

    internal void FireApplicationMainWindowVisibleChanged()
    {
      m_visibleChangedEvent?.Invoke(this, EventArgs.Empty);
    }

    internal void FireApplicationDockLayoutChanged()
    {
      m_dockLayoutChangedEvent?.Invoke(this, EventArgs.Empty);
    }

    internal void FireApplicationDocumentFrameChanged()
    {
      m_documentFrameChangedEvent?.Invoke(this, EventArgs.Empty);
    }
  }

  /// <summary>
  /// The manager that the native sun-and-viewport monitor holds on to.
  /// </summary>
  public sealed class SunViewportMonitorEventManager
  {
  }
}
