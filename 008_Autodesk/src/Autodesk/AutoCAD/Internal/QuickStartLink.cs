using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Internal
{
  public class QuickStartLink : ControlWrapper
  {
    private const int WM_ERASEBKGND = 0x0014;

    unsafe protected CAdUiQuickStartLink* GetImpObj()
    {
      // Outside the host application there is no native control, so callers get null.
      if (!InAcad)
        return null;
      return (CAdUiQuickStartLink*)m_pCtrl;
    }

    protected override unsafe CreateParams CreateParams
    {
      get
      {
        CreateParams p = base.CreateParams;

        // The window is created as a Static notify control only when a native control exists.
        // Otherwise the base parameters are kept.
        if (m_pCtrl != null)
        {
          p.ClassName = "Static";
          // WS_CHILD | WS_VISIBLE | WS_GROUP | SS_NOTIFY
          p.Style = 0x50020100;

          // Clears every extended style inherited from the base parameters.
          p.ExStyle = 0;
        }
        GC.KeepAlive(this);

        return p;
      }
    }

    protected override void WndProc(ref Message msg)
    {
      if (msg.Msg == WM_ERASEBKGND)
      {
        // Instead of erasing the background, resulting in visible flicker on the
        // backdrop of AcUiSysPropertyManagerCtrl, draw it using the same color
        // we'll use to draw the control background.
        IntPtr hdc = msg.WParam;
        // The device context is lent by the message and is not owned here.
        using (Graphics g = Graphics.FromHdc(hdc))
        {
          using (SolidBrush backBrush = new SolidBrush(BackColor))
          {
            Rectangle r = ClientRectangle;
            g.FillRectangle(backBrush, r);
          }
        }

        // Returning a non-zero value tells Windows the background has been erased.
        IntPtr nonZero = new IntPtr(1);
        msg.Result = nonZero;

        GC.KeepAlive(this);
      }
      else
      {
        // All other messages, including painting, go to the base handler.
        base.WndProc(ref msg);
      }
    }
  }
}
