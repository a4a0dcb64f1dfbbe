/*
 * Wraps an unmanaged group-control object, held through m_pControl, in a Windows Forms control
 * with a title, a restored height, an active state and three events. Each event keeps one managed
 * delegate chain, and Module1.knd is called with a per-event number as handlers change. Internal
 * code raises the events through FireGroupControlEvent, passing an event index. Calls that need
 * the native object go through GetImpObj, which throws once the pointer is null, while
 * RestoredHeight's getter and EnableTitleButton fall back to a cached value or false. Most native
 * calls end with GC.KeepAlive(this), so the object cannot be finalized while a call is still using
 * its pointer.
 */
namespace Autodesk.AutoCAD.Internal
{
  using Autodesk.AutoCAD.Runtime;
  using System;
  using System.Diagnostics;
  using System.Runtime.InteropServices;
  using System.Windows.Forms;

  [Wrapper("AdUiGroupCtrl")]
  public partial class GroupControl : Control
  {
    /// <summary>
    /// The title presented to the end users
    /// </summary>
    private string msTitle;

    /// <summary>
    /// Event Handler for the visibility event
    /// </summary>
    private HiddenChangedEventHandler m_pHiddenChangedEvent;

    /// <summary>
    /// Event handler for the resize and chevron click events
    /// </summary>
    private GroupControlEventHandler m_pReSizeEvent;

    /// <summary>
    /// Event handler for the focus change event
    /// </summary>
    private FocusChangedEventHandler m_pFocusChangedEvent;

    /// <summary>
    /// The unmanaged implementation object
    /// </summary>
    private unsafe AcMgGroupControl* m_pControl;

    /// <summary>
    /// Is the control minimized
    /// </summary>
    private bool mbMinimized;

    /// <summary>
    /// Is the control hidden
    /// </summary>
    private bool mbHidden;

    /// <summary>
    /// Is the dialog background being used
    /// </summary>
    private bool mbUseDialogTheme;

    /// <summary>
    /// The most recent header height
    /// </summary>
    private int mHeaderHeight;

    /// <summary>
    /// The most recent height
    /// </summary>
    private int mRestoreHeight;

    /// <summary>
    /// Called by Dispose(true); it delegates to pyk, the same call the finalizer path makes.
    /// </summary>
    private void DisposeManaged()
    {
      this.pyk();
    }

    /// <summary>
    /// Restored height property
    /// </summary>
    public unsafe int RestoredHeight
    {
      get
      {
        // While the native object exists, the cached value is refreshed from Module1.kne; once the
        // pointer is gone, the last cached height is returned instead of throwing.
        if (this.m_pControl != null)
          this.mRestoreHeight = Module1.kne(this.GetImpObj());
        GC.KeepAlive(this);
        return this.mRestoreHeight;
      }
      set
      {
        // Unlike the getter, the setter goes through GetImpObj, so it throws
        // ObjectDisposedException once the native object is gone.
        Module1.knf(this.GetImpObj(), value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// The control title text
    /// </summary>
    public string Title => this.msTitle;

    /// <summary>
    /// Set the active state
    /// </summary>
    /// <param name="bActive">The active state</param>
    public unsafe void SetActive([MarshalAs(UnmanagedType.U1)] bool bActive)
    {
      Module1.nmg((CAdUiGroupCtrl*) this.GetImpObj(), bActive);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Hidden changed event
    /// </summary>
    public unsafe event HiddenChangedEventHandler HiddenChanged
    {
      add
      {
        Delegate d = Delegate.Combine((Delegate) this.m_pHiddenChangedEvent, (Delegate) value);
        this.m_pHiddenChangedEvent = (HiddenChangedEventHandler) d;
        // Module1.knd gets 4 for this event, 2 for Resize and 1 for FocusChanged.
        if (d == null)
          Module1.knd(this.GetImpObj(), 4);
        GC.KeepAlive(this);
      }
      remove
      {
        Delegate handler = Delegate.Remove((Delegate) this.m_pHiddenChangedEvent, (Delegate) value);
        this.m_pHiddenChangedEvent = (HiddenChangedEventHandler) handler;
        // Delegate.Remove yields null only when no handlers remain, so knd runs when the last
        // handler is removed.
        if (handler == null)
          Module1.knd(this.GetImpObj(), 4);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Resize event
    /// </summary>
    public unsafe event GroupControlEventHandler Resize
    {
      add
      {
        Delegate d = Delegate.Combine((Delegate) this.m_pReSizeEvent, (Delegate) value);
        this.m_pReSizeEvent = (GroupControlEventHandler) d;
        if (d == null)
          Module1.knd(this.GetImpObj(), 2);
        GC.KeepAlive(this);
      }
      remove
      {
        Delegate handler = Delegate.Remove((Delegate) this.m_pReSizeEvent, (Delegate) value);
        this.m_pReSizeEvent = (GroupControlEventHandler) handler;
        if (handler == null)
          Module1.knd(this.GetImpObj(), 2);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Focus changed event
    /// </summary>
    public unsafe event FocusChangedEventHandler FocusChanged
    {
      add
      {
        Delegate d = Delegate.Combine((Delegate) this.m_pFocusChangedEvent, (Delegate) value);
        this.m_pFocusChangedEvent = (FocusChangedEventHandler) d;
        if (d == null)
          Module1.knd(this.GetImpObj(), 1);
        GC.KeepAlive(this);
      }
      remove
      {
        Delegate handler = Delegate.Remove((Delegate) this.m_pFocusChangedEvent, (Delegate) value);
        this.m_pFocusChangedEvent = (FocusChangedEventHandler) handler;
        if (handler == null)
          Module1.knd(this.GetImpObj(), 1);
        GC.KeepAlive(this);
      }
    }

    internal void FireGroupControlEvent(GroupControlEventIndex index)
    {
      switch (index)
      {
        // Show and Hide share the HiddenChanged event and differ only in the bool argument: Show
        // passes false and Hide passes true.
        case GroupControlEventIndex.Show:
          if (!(this.m_pHiddenChangedEvent != null))
            break;
          this.m_pHiddenChangedEvent(this, false);
          break;
        case GroupControlEventIndex.Hide:
          if (!(this.m_pHiddenChangedEvent != null))
            break;
          this.m_pHiddenChangedEvent(this, true);
          break;
        case GroupControlEventIndex.ChevronClick:
          // The height is updated before subscribers run, so Resize handlers see the size after
          // the chevron click.
          this.SetHeight();
          if (!(this.m_pReSizeEvent != null))
            break;
          this.m_pReSizeEvent(this, EventArgs.Empty);
          break;
        // Title button clicks raise no event here.
        case GroupControlEventIndex.TitleButtonClick:
          break;
        case GroupControlEventIndex.Resize:
          if (!(this.m_pReSizeEvent != null))
            break;
          this.m_pReSizeEvent(this, EventArgs.Empty);
          break;
        case GroupControlEventIndex.FocusChange:
          if (!(this.m_pFocusChangedEvent != null))
            break;
          this.m_pFocusChangedEvent(this);
          break;
        default:
          // Fires only in debug builds; in release builds an unknown index is silently ignored.
          Debug.Assert(false, "Invalid Event Index.");
          break;
      }
      GC.KeepAlive(this);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool EnableTitleButton(uint* dwCookie, [MarshalAs(UnmanagedType.U1)] bool bEnable)
    {
      AcMgGroupControl* pControl = this.m_pControl;
      // Returns false rather than throwing when the native object is gone, so callers must check
      // the result.
      if (pControl == null)
        return false;
      bool flag = Module1.kni(pControl, dwCookie, bEnable);
      GC.KeepAlive(this);
      return flag;
    }

    internal void UpdateTitleBar() => this.OnUpdateTitleBar();

    private unsafe AcMgGroupControl* GetImpObj()
    {
      AcMgGroupControl* pControl = this.m_pControl;
      if (pControl == null)
        throw new ObjectDisposedException("GroupControl");
      return pControl;
    }

    protected override unsafe CreateParams CreateParams
    {
      get
      {
        CreateParams createParams = base.CreateParams;
        // Before the native object exists, the base parameters pass through unchanged; afterwards
        // the window is created with the Static class and these fixed style values.
        if (this.m_pControl != null)
        {
          createParams.ClassName = "Static";
          createParams.Style = 1342177280;
          createParams.ExStyle = 65536;
        }
        GC.KeepAlive(this);
        return createParams;
      }
    }

    /// <summary>
    /// An empty hook that UpdateTitleBar forwards to; subclasses override it to redraw their title
    /// area.
    /// </summary>
    protected virtual void OnUpdateTitleBar()
    {
    }

    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
    {
      if (A_0)
      {
        try
        {
          this.DisposeManaged();
          // The return still runs the finally block, so base.Dispose(true) follows pyk, and the
          // non-disposing path below is skipped.
          return;
        }
        finally
        {
          base.Dispose(true);
        }
      }
      try
      {
        // Finalizer path: pyk is called here too, so native cleanup happens even if Dispose was
        // never called.
        this.pyk();
      }
      finally
      {
        base.Dispose(false);
      }
    }
  }
}
