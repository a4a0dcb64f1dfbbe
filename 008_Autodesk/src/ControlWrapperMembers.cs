using System;

public partial class ControlWrapper
{
    /// <summary>
    /// True when the control runs in the program rather than in a designer, which shows only
    /// placeholder text.
    /// </summary>
    protected bool InAcad
    {
        get { return !this.DesignMode; }
    }

    /// <summary>
    /// Releases the native control and font, if a derived control made them.
    /// </summary>
    unsafe private void Cleanup()
    {
        StandIn.Native.Release(new IntPtr(m_pCtrl));
        StandIn.Native.Release(new IntPtr(m_pFont));
        m_pCtrl = (CWnd*)0;
        m_pFont = (CFont*)0;
    }
}
