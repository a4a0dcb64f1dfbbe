/*
 * Wraps a WPF HwndSource that hosts the InfoCenter toolbar and drives it through Win32 calls.
 * Setting Host marks the window as a popup and registers it through SetInfoCenterControl. After
 * that, Visible shows or hides it and KeepFocus can hand focus back to the main window. Toolbar
 * moves and resizes are forwarded to the public delegate fields when they are set.
 */
#pragma warning disable 1591

using System;
using System.Windows.Interop;

namespace Autodesk.AutoCAD.Windows
{
  public partial class InfoCenter
  {
    /// <summary>
    /// This holds the width reported while no resize delegate is set.
    /// </summary>
    public int                                  mInitWidth;
    public InfoToolbarMoveDelegate              m_pToolbarMoveDelegate;
    public InfoToolbarResizeTo                  m_pToolbarResizeDelegate;

    public InfoCenter() 
    {
      mInitWidth = 0;
      m_pToolbarMoveDelegate = null;
      m_pToolbarResizeDelegate = null;
    }

    public Boolean Visible
    {
      set
      {
        unsafe
        {
          // Without a host, the setter does nothing, so Visible keeps returning its earlier value.
          if (mInfoCenterHost != null)
          {
            HWND__* hWnd = (HWND__*)mInfoCenterHost.Handle.ToPointer();

            // ShowWindow is called only when the requested state differs from the stored one.
            if (m_bVisible != value)
            {
              m_bVisible = value;
              if (value)
                NativeMethods.ShowWindow(hWnd, 1);//SW_SHOWNORMAL);
              else
                NativeMethods.ShowWindow( hWnd, 0);//SW_HIDE);
            }
            GC.KeepAlive(this);
          }
        }
      }
      get
      {
        return m_bVisible;
      }
    }

    public Boolean KeepFocus
    {
      set
      {
        m_bKeepFocus = value;
        // Clearing KeepFocus re-enables the main window and gives it focus, but only if that
        // window is currently disabled.
        if (!value)
        {
          unsafe
          {
            HWND__* hAcad = NativeMethods.adsw_acadMainWnd();
            if (NativeMethods.IsWindowEnabled(hAcad) == 0)
            {
              NativeMethods.EnableWindow(hAcad, 1);
              NativeMethods.SetFocus(hAcad);
            }
          }
        }
        GC.KeepAlive(this);
      }
      get
      {
        return m_bKeepFocus;
      }
    }

    public System.Windows.Interop.HwndSource Host
    {
      set
      {
        mInfoCenterHost = value;

        unsafe
        {
          // The value must not be null because its Handle is read. The window's style is read, the
          // popup bit is ORed in, and the result is written back before the window is registered.
          HWND__* hwnd = (HWND__*)value.Handle.ToPointer();
          uint style = (uint)NativeMethods.GetWindowLongW(hwnd, -16);
          style |= 0x80000000; // WS_POPUP
          NativeMethods.SetWindowLongW(hwnd, -16, (int)style);
          NativeMethods.SetInfoCenterControl(hwnd);
          GC.KeepAlive(this);
        }
      }

      get
      {
        return mInfoCenterHost;
      }
    }

    public void InfoToolbarSizeChanged(Boolean bExpand)
    {
    }

    #region From UIBaseEvents
    public void InvokeToolbarMoveEvent()
    {
      // Nothing happens if no move delegate is set.
      if (m_pToolbarMoveDelegate != null)
        m_pToolbarMoveDelegate();
      GC.KeepAlive(this);
    }
    #endregion

    public void InvokeToolbarResizeEvent(int width)
    {
      // When no resize delegate is set, the width is kept instead. For example, a report of 240
      // before a handler is attached leaves mInitWidth at 240.
      if (m_pToolbarResizeDelegate != null)
        m_pToolbarResizeDelegate(width);
      else
        mInitWidth = width;
    }
    #region
    // The host window source (WPF's) is kept in a field of type object: a runtime without WPF
    // loads the types of a class's fields with the class, and the InfoCenter's other members must
    // load there too.
    private object                              mInfoCenterHostSource;
    private System.Windows.Interop.HwndSource  mInfoCenterHost { get => (System.Windows.Interop.HwndSource)mInfoCenterHostSource; set => mInfoCenterHostSource = value; }
    private Boolean                             m_bVisible;
    private Boolean                             m_bKeepFocus;
    #endregion
  }
}
