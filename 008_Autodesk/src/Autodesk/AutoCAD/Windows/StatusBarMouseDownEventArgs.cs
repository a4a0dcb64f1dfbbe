/*
 * Carries a status bar mouse-down event's position, pressed button and double-click flag to
 * handlers; all four values are set once by the internal constructor and only read afterwards.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Windows
{
    public sealed class StatusBarMouseDownEventArgs : System.EventArgs
    {
        private bool m_doubleclick;
        private int m_x;
        private int m_y;
        private System.Windows.Forms.MouseButtons m_button;

        /// <summary>
        /// MarshalAs U1 makes the doubleclick flag cross the native boundary as a single byte
        /// rather than the default four-byte Win32 BOOL.
        /// </summary>
        internal StatusBarMouseDownEventArgs([MarshalAs(UnmanagedType.U1)] bool doubleclick, int x, int y, System.Windows.Forms.MouseButtons button)
        {
            this.m_doubleclick = doubleclick;
            this.m_x = x;
            this.m_y = y;
            this.m_button = button;
        }

        public int X
        {
            get
            {
                return m_x;
            }
        }

        public int Y
        {
            get
            {
                return m_y;
            }
        }

        public bool DoubleClick
        {
            // The getter applies the same one-byte marshaling to its return value.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_doubleclick;
            }
        }

        public System.Windows.Forms.MouseButtons Button
        {
            get
            {
                return m_button;
            }
        }
    }
}
