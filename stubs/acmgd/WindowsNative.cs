// Stand-in for the native window layer that 008's Windows classes reach through pointers: a CWnd is
// a WinForms control (its pointer made by StandIn.Native), an HWND is that control's handle, a
// device context is a Graphics; and for the user32/gdi32 calls that Window makes.
using System;
using System.Drawing;
using System.Windows.Forms;
using StandIn;

internal unsafe partial struct HWND__ { }
internal unsafe partial struct HDC__ { }
internal unsafe partial struct HICON__ { }
internal unsafe partial struct HBITMAP__ { }
internal unsafe partial struct CObject { }
internal unsafe partial struct CRuntimeClass { }
internal unsafe partial struct CControlBar { }

[Flags]
internal enum SWP_FLAGS : uint
{
    SWP_NOSIZE = 0x1,
    SWP_NOMOVE = 0x2,
    SWP_NOZORDER = 0x4,
    SWP_NOACTIVATE = 0x10,
}

/// <summary>A native window: the WinForms control behind the pointer.</summary>
internal unsafe partial struct CWnd
{
    internal Control Control
    {
        get
        {
            fixed (CWnd* self = &this)
                return Native.Get<Control>(self);
        }
    }

    internal static CWnd* Of(Control control) => (CWnd*)Native.ToPointer(control);

    internal static CWnd* FromHandle(HWND__* hWnd)
    {
        Control control = hWnd == null ? null : Control.FromHandle(new IntPtr(hWnd));
        return control == null ? null : Of(control);
    }

    internal HWND__* GetSafeHwnd() => Control == null ? null : (HWND__*)Control.Handle.ToPointer();

    /// <summary>SW_HIDE 0, SW_SHOWNORMAL 1, SW_MAXIMIZE 3, SW_SHOW 5, SW_MINIMIZE 6.</summary>
    internal int ShowWindow(int nCmdShow)
    {
        Control control = Control;
        bool wasVisible = control.Visible;
        if (control is Form form && nCmdShow != 0 && nCmdShow != 5)
            form.WindowState = nCmdShow == 3 ? FormWindowState.Maximized : nCmdShow == 6 ? FormWindowState.Minimized : FormWindowState.Normal;
        control.Visible = nCmdShow != 0;
        return wasVisible ? 1 : 0;
    }

    internal int SetWindowPos(IntPtr hWndInsertAfter, int x, int y, int cx, int cy, SWP_FLAGS flags)
    {
        Control control = Control;
        if ((flags & SWP_FLAGS.SWP_NOMOVE) == 0)
            control.Location = new Point(x, y);
        if ((flags & SWP_FLAGS.SWP_NOSIZE) == 0)
            control.Size = new Size(cx, cy);
        return 1;
    }

    /// <summary>Only WM_SETICON (0x80) means something to a stand-in window.</summary>
    internal long SendMessageA(uint msg, ulong wParam, HICON__* lParam)
    {
        if (msg == 0x80 && lParam != null && Control is Form form)
            form.Icon = Icon.FromHandle(new IntPtr(lParam));
        return 0;
    }

    internal int IsWindowVisible() => Control.Visible ? 1 : 0;

    internal Rectangle GetWindowRect() => Control.Bounds;

    internal int DestroyWindow()
    {
        Control control = Control;
        if (control is Form form)
            form.Close();
        control.Dispose();
        return 1;
    }
}

namespace Autodesk.AutoCAD.Windows
{
    public partial class Window
    {
        private static unsafe HDC__* GetWindowDC(HWND__* hWnd) =>
            (HDC__*)Native.ToPointer(Graphics.FromHwnd(new IntPtr(hWnd)));

        /// <summary>LOGPIXELSX (88) and LOGPIXELSY (90): the device's dots per inch.</summary>
        private static unsafe int GetDeviceCaps(HDC__* hDC, int index)
        {
            Graphics graphics = Native.Get<Graphics>(hDC);
            return index == 88 ? (int)graphics.DpiX : index == 90 ? (int)graphics.DpiY : 0;
        }

        private static unsafe int ReleaseDC(HWND__* hWnd, HDC__* hDC)
        {
            Native.Get<Graphics>(hDC)?.Dispose();
            Native.Release(new IntPtr(hDC));
            return 1;
        }

        /// <summary>
        /// The host runtime's Interop as seen from the window classes, with its window call added
        /// (CWndFromHandle takes the native window types, which live in this assembly).
        /// </summary>
        internal static class Interop
        {
            internal static unsafe CWnd* CWndFromHandle(HWND__* hWnd) => CWnd.FromHandle(hWnd);

            internal static void CheckBoolean(bool succeeded) => Runtime.Interop.CheckBoolean(succeeded);

            internal static void SetAutoDelete(Runtime.DisposableWrapper wrapper, bool autoDelete) => Runtime.Interop.SetAutoDelete(wrapper, autoDelete);
        }
    }
}

internal unsafe partial class Module1
{
    /// <summary>The program's icon.</summary>
    internal static HICON__* AcUiGetAppIcon(int size, bool bLarge) => (HICON__*)SystemIcons.Application.Handle.ToPointer();
}

/// <summary>The user32 calls of InfoCenter, on the stand-in windows that a handle names.</summary>
internal static unsafe partial class NativeMethods
{
    internal static int ShowWindow(HWND__* hWnd, int nCmdShow)
    {
        CWnd* wnd = CWnd.FromHandle(hWnd);
        return wnd == null ? 0 : wnd->ShowWindow(nCmdShow);
    }

    /// <summary>The stand-in program has no main frame window.</summary>
    internal static HWND__* adsw_acadMainWnd() => null;

    internal static int IsWindowEnabled(HWND__* hWnd)
    {
        CWnd* wnd = CWnd.FromHandle(hWnd);
        return wnd != null && wnd->Control.Enabled ? 1 : 0;
    }

    internal static int EnableWindow(HWND__* hWnd, int bEnable)
    {
        CWnd* wnd = CWnd.FromHandle(hWnd);
        if (wnd == null)
            return 0;
        bool wasDisabled = !wnd->Control.Enabled;
        wnd->Control.Enabled = bEnable != 0;
        return wasDisabled ? 1 : 0;
    }

    internal static HWND__* SetFocus(HWND__* hWnd)
    {
        CWnd* wnd = CWnd.FromHandle(hWnd);
        if (wnd != null)
            wnd->Control.Focus();
        return null;
    }

    /// <summary>Window longs (the style at -16) are kept per handle.</summary>
    private static readonly System.Collections.Generic.Dictionary<(IntPtr, int), int> s_windowLongs = new System.Collections.Generic.Dictionary<(IntPtr, int), int>();

    internal static int GetWindowLongW(HWND__* hWnd, int nIndex) =>
        s_windowLongs.TryGetValue((new IntPtr(hWnd), nIndex), out int value) ? value : 0;

    internal static int SetWindowLongW(HWND__* hWnd, int nIndex, int dwNewLong)
    {
        int old = GetWindowLongW(hWnd, nIndex);
        s_windowLongs[(new IntPtr(hWnd), nIndex)] = dwNewLong;
        return old;
    }

    /// <summary>The window that hosts the InfoCenter toolbar.</summary>
    internal static HWND__* InfoCenterControl;

    internal static void SetInfoCenterControl(HWND__* hWnd) => InfoCenterControl = hWnd;
}

internal unsafe partial struct CWnd
{
    /// <summary>WM_GETICON: a form's icon; other windows have none.</summary>
    internal Icon GetIcon() => (Control as Form)?.Icon;
}
