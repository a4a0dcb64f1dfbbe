/*
 * Hosts WPF content in a child window of a native parent handle and answers one window message
 * itself.
 */
namespace Autodesk.AutoCAD.Windows
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Windows.Interop;

  internal partial class PaletteHwndSource : HwndSource
  {
    private unsafe HwndSourceParameters CreateParams(global::HWND__* hParent)
    {
      try
      {
        HwndSourceParameters hwndSourceParameters = new HwndSourceParameters();
        IntPtr num = new IntPtr((void*) hParent);
        // The native handle becomes the parent, so the new window lives inside it.
        hwndSourceParameters.ParentWindow = num;
        // WS_CHILD | WS_VISIBLE
        hwndSourceParameters.WindowStyle = 0x50000000;
        return hwndSourceParameters;
      }
      finally
      {
        GC.KeepAlive(this);
      }
    }

    private IntPtr HwndHook(
      IntPtr hwnd,
      int msg,
      IntPtr wParam,
      IntPtr lParam,
      ref bool handled)
    {
      // Every other message returns zero with handled left false, so normal processing continues.
      if (msg != 135)
        return IntPtr.Zero;
      // Setting handled stops further hooks and the default window procedure from seeing the
      // message, and the returned 4 becomes its result.
      handled = true;
      try
      {
        return new IntPtr(4L);
      }
      finally
      {
        GC.KeepAlive(this);
      }
    }
  }
}
