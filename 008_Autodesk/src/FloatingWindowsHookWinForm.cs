/*
 * Attaches floating-window handling to a WinForms Form. The form's Load and Closed events are
 * wired to the base class handlers. The OnFormLoad and OnFormClosed methods here call Disable and
 * Enable respectively.
 */
using System;
using System.Windows.Forms;

class FloatingWindowsHookWinForm : FloatingWindowsHook
{
  protected override void HookEvents()
  {
    ((Form)TargetWindow).Load   += new EventHandler(base.OnFormLoad);
    ((Form)TargetWindow).Closed += new EventHandler(base.OnFormClosed);
    GC.KeepAlive(this);
  }

  protected override void UnhookEvents()
  {
    ((Form)TargetWindow).Load -= new EventHandler(base.OnFormLoad);
    ((Form)TargetWindow).Closed -= new EventHandler(base.OnFormClosed);
    GC.KeepAlive(this);
  }

  public FloatingWindowsHookWinForm(Form form)
    : base(form)
  { }

  public void OnFormLoad(Object sender, EventArgs e)
  {
    Disable();
  }

  public void OnFormClosed(Object sender, EventArgs e)
  {
    Enable();
  }
}
