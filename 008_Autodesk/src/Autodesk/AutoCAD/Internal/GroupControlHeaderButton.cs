/*
 * Holds the state of one header button on a GroupControl: a click handler, a tooltip, a managed
 * Bitmap mirrored into a native bitmap holder, an enabled flag and a cookie set by internal code.
 * Native code calls back through the pointer from GetCallbackAddress, and ButtonCallback raises
 * Click only while the button is enabled. Explicit Dispose and the finalizer both end in
 * ReleaseResources.
 */
#pragma warning disable 1591

namespace Autodesk.AutoCAD.Internal
{
  using Autodesk.AutoCAD.Runtime;
  using System;
  using System.Drawing;
  using System.Runtime.InteropServices;

  public class GroupControlHeaderButton : System.IDisposable
  {
    private EventHandler m_pClickHandler;
    private uint m_nCookie;
    private string m_sToolTip;
    private Bitmap m_pBitmap;
    private unsafe CBitmap* m_pBMPHolder;
    private Delegate m_invoker;
    private bool m_bEnabled;
    private bool m_bInitialized;
    private GroupControl m_pParent;

    public void Dispose()
    {
      this.Dispose(true);
      // Resources are already released, so the finalizer is suppressed and does not run
      // ReleaseResources a second time.
      GC.SuppressFinalize((object) this);
      GC.KeepAlive(this);
    }

    ~GroupControlHeaderButton()
    {
      this.Dispose(false);
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
    {
      this.ReleaseResources();
    }

    private void DisposeManaged()
    {
      this.ReleaseResources();
    }

    private unsafe void ReleaseResources()
    {
      this.m_pClickHandler = null;
      this.m_sToolTip = null;
      this.m_pBitmap = null;
      // The holder is released only when present and then set to null, so a repeated call skips
      // Module1.nmd.
      if (this.m_pBMPHolder != null)
        Module1.nmd((CGdiObject*) this.m_pBMPHolder);
      this.m_pBMPHolder = null;
    }

    public unsafe Bitmap Bitmap
    {
      get => this.m_pBitmap;
      set
      {
        this.m_pBitmap = value;
        // The existing native bitmap is released before a new one is attached, so assigning null
        // leaves the holder empty.
        Module1.nmd((CGdiObject*) this.m_pBMPHolder);
        if (value != null)
        {
          CBitmap* bmpHolder = this.m_pBMPHolder;
          void* handle;
          // GetHbitmap creates a GDI bitmap from the managed image; its handle is passed to
          // Module1.nmb with the holder.
          IntPtr hbitmap = this.m_pBitmap.GetHbitmap();
          handle = hbitmap.ToPointer();
          Module1.nmb((CGdiObject*) bmpHolder, handle);
        }
        GC.KeepAlive(this);
      }
    }

    public string ToolTip
    {
      get => this.m_sToolTip;
      set => this.m_sToolTip = value;
    }

    public bool Enabled
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get => this.m_bEnabled;
    }

    public GroupControl Parent
    {
      get => this.m_pParent;
      internal set => this.m_pParent = value;
    }

    public event EventHandler Click
    {
      add
      {
        this.m_pClickHandler += value;
        GC.KeepAlive(this);
      }
      remove
      {
        this.m_pClickHandler -= value;
        GC.KeepAlive(this);
      }
    }

    internal uint Cookie
    {
      get => this.m_nCookie;
      set => this.m_nCookie = value;
    }

    internal unsafe CBitmap* GetBitmap() => this.m_pBMPHolder;

    internal unsafe void ButtonCallback(CWnd* pWnd)
    {
      // Clicks are dropped unless a handler is attached and m_bEnabled is true.
      if (this.m_pClickHandler != null && this.m_bEnabled)
        this.m_pClickHandler((object) this, EventArgs.Empty);
    }

    internal unsafe void* GetCallbackAddress()
    {
      // The pointer is only valid while the m_invoker delegate stays reachable; the field holds
      // that reference.
      IntPtr functionPointerForDelegate = Marshal.GetFunctionPointerForDelegate((Delegate) this.m_invoker);
      void* pointer = functionPointerForDelegate.ToPointer();
      GC.KeepAlive(this);
      return pointer;
    }

    /// <summary>
    /// Native callers must use the cdecl convention and pass a CWnd pointer, matching
    /// ButtonCallback's signature.
    /// </summary>
    [UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
    internal unsafe delegate void InvokeHandler(CWnd* pWnd);
  }
}

#pragma warning restore 1591
