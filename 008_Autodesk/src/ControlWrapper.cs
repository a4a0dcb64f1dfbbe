/*
 * Base class for Windows Forms controls backed by a native MFC window. It holds the native control
 * and font pointers, which start null, and draws only placeholder text. Both disposal paths run
 * Cleanup first and always reach base disposal.
 */
using System;
using System.Runtime.InteropServices;

public partial class ControlWrapper: System.Windows.Forms.Control
{
    unsafe private protected CWnd* m_pCtrl;     // unmanaged pointer to mfc control
    unsafe private protected CFont* m_pFont;

    unsafe private protected ControlWrapper()
    {
        m_pCtrl = (CWnd*)0;
        m_pFont = (CFont*)0;
    }

    private void DisposeManaged()
    {
        Cleanup();
    }

    override protected void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        System.Drawing.Brush brush = new System.Drawing.SolidBrush(this.ForeColor);
        try
        {
            // Draws fixed text at the top-left corner instead of the real control.
            e.Graphics.DrawString("No WYSWYG in designer", this.Font, brush, (float)0, (float)0);

        }
        finally
        {
            if (brush != null) brush.Dispose();
        }
        GC.KeepAlive(this);
    }


    override protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            // The finally block ensures base.Dispose still runs if Cleanup throws.
            try
            {
                DisposeManaged();
            }
            finally
            {
                base.Dispose(true);
            }
        }
        else
        {
            try
            {
                // The finalizer path also calls Cleanup, so native resources are released even
                // without an explicit Dispose.
                Cleanup();
            }
            finally
            {
                base.Dispose(false);
            }
        }
    }
}
