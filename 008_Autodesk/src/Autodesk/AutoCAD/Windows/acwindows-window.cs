using System;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.GraphicsInterface;
using System.Windows.Forms;
using System.Windows.Interop;

namespace Autodesk.AutoCAD.Windows
{
  // WinForms' IWin32Window (the same Handle member): the WPF one lives in PresentationCore, which
  // Mono cannot load, and every palette set and document window derives from this class.
  /// <summary>
  /// Represents a panel of the AutoCAD user-interface.
  /// </summary>

  public partial class Window : DisposableWrapper, System.Windows.Forms.IWin32Window
  {
    internal unsafe virtual CWnd* GetWnd()
    {
      IntPtr hndl = UnmanagedObject;
      return (CWnd*)hndl.ToPointer();
    }

    /// <summary>
    /// Set the window state: normal, minimized or maximized
    /// </summary>
    public virtual unsafe State WindowState
    {
      get
      {
        CWnd* cwnd = GetWnd();
        return cwnd->IsIconic() ? State.Minimized : cwnd->IsZoomed() ? State.Maximized : State.Normal;
      }
      set
      {
        CWnd* cwnd = GetWnd();
        // State values are not ShowWindow codes; each is mapped here, and any value other than
        // Maximized or Minimized shows the window normally.
        if (value == State.Maximized)
          cwnd->ShowWindow(3); // maximized
        else if (value == State.Minimized)
          cwnd->ShowWindow(6); //minimized 
        else
          cwnd->ShowWindow(1); // normal
      }
    }

    /// <summary>
    /// Control the visibility of the window
    /// </summary>
    public virtual unsafe bool Visible
    {
      get { return GetWnd()->IsWindowVisible() != 0; }
      set
      {
        CWnd* cwnd = GetWnd();
        if (value == true)
          cwnd->ShowWindow(5); //show
        else
          cwnd->ShowWindow(0); //hide
      }
    }

    /// <summary>
    /// Control the window size
    /// </summary>
    public virtual unsafe System.Drawing.Size Size
    {
      get { return GetWnd()->GetWindowRect().Size; }
      set
      {
        // SWP_NOMOVE makes the 0, 0 position ignored, SWP_NOZORDER the zero insert-after handle,
        // and the window is not activated.
        GetWnd()->SetWindowPos(IntPtr.Zero, 0, 0, value.Width, value.Height, SWP_FLAGS.SWP_NOACTIVATE | SWP_FLAGS.SWP_NOMOVE | SWP_FLAGS.SWP_NOZORDER);
      }
    }

    /// <summary>
    /// Control the window's location
    /// </summary>
    public virtual unsafe System.Drawing.Point Location
    {
      get { return GetWnd()->GetWindowRect().Location; }
      set
      {
        // SWP_NOSIZE makes the 0, 0 size ignored, so only the position changes.
        GetWnd()->SetWindowPos(IntPtr.Zero, value.X, value.Y, 0, 0, SWP_FLAGS.SWP_NOACTIVATE | SWP_FLAGS.SWP_NOSIZE | SWP_FLAGS.SWP_NOZORDER);
      }
    }

    /// <summary>
    /// Control the window location using device independent pixels
    /// </summary>
    public virtual System.Windows.Point DeviceIndependentLocation
    {
      get
      {
        System.Windows.Point location = new System.Windows.Point(0, 0);

        System.Windows.Vector scaleFactor = GetDeviceIndependentScale();

        System.Drawing.Point location_pix = Location;

        // Physical pixels divided by the scale give device independent units: 300 px at 1.5 is
        // 200.
        location.X = location_pix.X / scaleFactor.X;
        location.Y = location_pix.Y / scaleFactor.Y;

        return location;
      }
      set
      {
        System.Windows.Vector scaleFactor = GetDeviceIndependentScale();

        // The cast truncates: 100.5 units at scale 1.5 is 150.75, stored as 150 px.
        System.Drawing.Point location_pix = 
          new System.Drawing.Point(
            (int)(scaleFactor.X*value.X), 
            (int)(scaleFactor.Y*value.Y));

        Location = location_pix;
      }
    }

    /// <summary>
    /// Control the window size using device independent pixels
    /// </summary>
    public virtual System.Windows.Size DeviceIndependentSize
    {
      get
      {
        System.Windows.Size size = new System.Windows.Size(0, 0);

        System.Windows.Vector scaleFactor = GetDeviceIndependentScale();

        System.Drawing.Size size_pix = Size;

        size.Width = size_pix.Width / scaleFactor.X;
        size.Height = size_pix.Height / scaleFactor.Y;

        return size;
      }
      set
      {
        System.Windows.Vector scaleFactor = GetDeviceIndependentScale();

        // Truncates as the location setter does: 80.9 units at 1.25 is 101.125, stored as 101.
        System.Drawing.Size size_pix =
          new System.Drawing.Size(
            (int)(scaleFactor.X * value.Width),
            (int)(scaleFactor.Y * value.Height));

        Size = size_pix;
      }
    }

    /// <summary>
    /// Set the icon for a Window.
    /// </summary>
    /// <param name="value">The Icon.</param>
    public virtual unsafe System.Drawing.Icon Icon
    {
      set 
      {
        // A null icon sends nothing, so the window keeps its current icon.
        if (value != null)
        {
          System.Drawing.Bitmap bitmap = null;
          System.Drawing.Graphics graphics = null;
          try
          {
            // The icon is drawn onto a 32-bit ARGB bitmap of its own size so GetHicon can produce
            // a handle.
            bitmap = new System.Drawing.Bitmap( value.Width, value.Height,
              System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            if (bitmap != null)
            {
              graphics = System.Drawing.Graphics.FromImage(bitmap);
              if (graphics != null)
              {
                graphics.DrawIcon(value, 0, 0);
                HICON__* smallIconHndl = (HICON__*)bitmap.GetHicon().ToPointer();
                if (smallIconHndl != null)
                {
                  // The same handle is sent as both the big and the small icon.
                  GetWnd()->SendMessageA(
                    0x0080/*WM_SETICON*/,    // Msg to set Icon
                    1,                     // ICON_BIG
                    smallIconHndl);          // hIcon
                  GetWnd()->SendMessageA(
                    0x0080/*WM_SETICON*/,    // Msg to set Icon
                    0,                     // ICON_SMALL
                    smallIconHndl);          // hIcon
                }
              }
            }
          }
          finally
          {
            if (bitmap != null)
              bitmap.Dispose();
            if (graphics != null)
              graphics.Dispose();
          }
        }
      }
    }

    /// <summary>
    /// Retrieves the scale factor for converting device independent pixes into physical device pixels
    /// </summary>
    /// <param name="hWnd">The window handle whose device context we will use to get info. 
    /// If 0 is passed, the scale factor is 1</param>
    /// <returns>The scale factor used to convert device independent pixels into physical pixels</returns>
    public static unsafe System.Windows.Vector GetDeviceIndependentScale(IntPtr hWnd)
    {
      System.Windows.Vector scaleFactor = new System.Windows.Vector(1, 1);

      HWND__* hWndUse = (HWND__*)hWnd.ToPointer();

      // A zero handle or a failed GetWindowDC leaves the factor at (1, 1).
      if (hWndUse != null )
      {
        HDC__* hDC = GetWindowDC(hWndUse);
        if (hDC != null)
        {
          // Each device reading is divided by 96.0: a reading of 96 gives 1.0, a reading of 144
          // gives 1.5.
          scaleFactor.X = GetDeviceCaps(hDC, 88) / 96.0;
          scaleFactor.Y = GetDeviceCaps(hDC, 90) / 96.0;

          // The device context is released only on the path where it was obtained.
          ReleaseDC(hWndUse, hDC);
        }
      }

      return scaleFactor;
    }

    protected override void DeleteUnmanagedObject()
    {
      // Disposing this wrapper closes the native window.
      Close();
    }
    
    public enum State
    {
      /// <summary>
      /// Maximized Window
      /// </summary>
      Maximized =2,       // Maximizes the specified window.
      /// <summary>
      /// Minimized Window
      /// </summary>
      Minimized =1,       // Minimizes the specified window and activates the next top-level window in the Z order.
      /// <summary>
      /// Normal Window
      /// </summary>
      Normal =0          // Activates and displays the window in its original size and position.
    }
  }
  /// <summary>
  /// Represents a panel of the AutoCAD user-interface.
  /// </summary>

  internal class WindowOnHandle : Window
  {
    public unsafe WindowOnHandle(HWND__* hWnd)
      : base(hWnd, true)
    {
      bool disposeWindow = false;

      try
      {
        // If suppressing finalization throws, the flag stays false and the wrapper is disposed
        // before the exception leaves the constructor.
        GC.SuppressFinalize(this);

        disposeWindow = true;
      }
      finally
      {
        if (!disposeWindow)
          base.Dispose(true);
      }
    }

    // Gets the native CWnd from the MFC based window handle.
    internal unsafe override CWnd* GetWnd()
    {
      IntPtr hndl = base.UnmanagedObject;
      // The stored value is a window handle, so the CWnd is looked up from it on each call rather
      // than cast directly as the base class does.
      return Interop.CWndFromHandle((HWND__*)hndl.ToPointer());
    }

    protected override void Dispose(bool wasException)
    {
      base.Dispose(wasException);
    }
  }
}
