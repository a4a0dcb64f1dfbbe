using System;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.EditorInput
{
  /// <summary>
  /// Provides the graphics system marker and the window message
  /// parameters of a device input event.
  /// </summary>
  public sealed class DeviceInputEventArgs : EventArgs
  {
    private bool handled;
    private IntPtr m_gsMarker;
    private int m_message;
    private IntPtr m_wparam;
    private IntPtr m_lparam;

    /// <summary>
    /// The native values arrive as fixed 64-bit integers and are stored as IntPtr to match the
    /// window-message shape.
    /// </summary>
    internal unsafe DeviceInputEventArgs(long gsMarker, int message, ulong wparam, long lparam)
    {
      IntPtr num1 = new IntPtr(gsMarker);
      this.m_gsMarker = num1;
      this.m_message = message;
      // The unsigned wparam is reinterpreted as signed, so values above long.MaxValue become
      // negative instead of overflowing.
      IntPtr num2 = new IntPtr((long) wparam);
      this.m_wparam = num2;
      IntPtr num3 = new IntPtr(lparam);
      this.m_lparam = num3;
    }

    /// <summary>
    /// Returns the graphics system marker for this event
    /// </summary>
    public IntPtr GraphicsSystemMarker
    {
      get
      {
        return this.m_gsMarker;
      }
    }

    /// <summary>
    /// Parameter to the windows proc hook
    /// </summary>
    public int Message
    {
      get
      {
        return this.m_message;
      }
    }

    /// <summary>
    /// Parameter to the windows proc hook
    /// </summary>
    public IntPtr WParam
    {
      get
      {
        return this.m_wparam;
      }
    }

    /// <summary>
    /// Parameter to the windows proc hook
    /// </summary>
    public IntPtr LParam
    {
      get
      {
        return this.m_lparam;
      }
    }

    /// <summary>
    /// True if event is handled
    /// </summary>
    public bool Handled
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return this.handled;
      }
      [param: MarshalAs(UnmanagedType.U1)] set
      {
        // Handlers set this to report that they consumed the input.
        this.handled = value;
      }
    }
  }
}
