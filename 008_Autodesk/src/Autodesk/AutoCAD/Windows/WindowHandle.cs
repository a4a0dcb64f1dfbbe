using System;

namespace Autodesk.AutoCAD.Windows
{
  /// <summary>
  /// The window's construction over a native window or handle, its handle and its lookup by
  /// handle.
  /// </summary>
  public partial class Window
  {
    private protected Window()
    {
    }

    private protected unsafe Window(CWnd* pWnd, bool autoDelete)
      : base(new IntPtr(pWnd), autoDelete)
    {
    }

    // Kept as given: WindowOnHandle finds its CWnd from the handle on each call.
    private protected unsafe Window(HWND__* hWnd, bool autoDelete)
      : base(new IntPtr(hWnd), autoDelete)
    {
    }

    public unsafe IntPtr Handle
    {
      get
      {
        IntPtr handle = new IntPtr(GetWnd()->GetSafeHwnd());
        GC.KeepAlive(this);
        return handle;
      }
    }

    public unsafe IntPtr UnmanagedWindow
    {
      get
      {
        return new IntPtr(GetWnd());
      }
    }

    /// <summary>
    /// A zero handle gives null.
    /// </summary>
    public static unsafe Window FromHandle(IntPtr handle)
    {
      if (handle == IntPtr.Zero)
        return null;
      return new WindowOnHandle((HWND__*)handle.ToPointer());
    }

    public unsafe void Close()
    {
      GetWnd()->DestroyWindow();
      GC.KeepAlive(this);
    }

    public System.Windows.Vector GetDeviceIndependentScale()
    {
      return GetDeviceIndependentScale(Handle);
    }
  }
}
