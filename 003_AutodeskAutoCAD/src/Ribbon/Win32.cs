/*
 * Declares the user32 calls that swap a window's message procedure for a managed one, hand
 * messages on to the old procedure, and post a message to a window.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Ribbon
{
    /// <summary>
    /// The window functions the ribbon palette uses to take the messages of its window.
    /// </summary>
    internal static class Win32
    {
        /// <summary>
        /// Index for replacing the window procedure; the call returns the previous one, which
        /// CallWindowProc then takes.
        /// </summary>
        internal const int GWL_WNDPROC = -4;

        internal delegate int WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtrW")]
        internal static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, WndProc newProc);

        [DllImport("user32.dll", EntryPoint = "CallWindowProcW")]
        internal static extern int CallWindowProc(IntPtr prevProc, IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "PostMessageW")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
    }
}
