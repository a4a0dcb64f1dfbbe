/*
 * Switches a native floating-windows hook off while a managed window is open. The hook is disabled
 * when the window loads and enabled again when it closes or when this helper is disposed. The
 * abstract base stores the window, calls HookEvents from its constructor and tracks the state in
 * m_bEnabled, so it re-enables only after disabling. The WPF subclass attaches to
 * SourceInitialized and Closed.
 */
using System;
using System.Windows;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;

internal abstract class FloatingWindowsHook : IDisposable
{
    private bool m_bEnabled = true;
    private Object m_form = null;

    protected abstract void HookEvents();
    protected abstract void UnhookEvents();
    protected object TargetWindow { get { return m_form; } }
    /// <summary>
    /// Disable always calls the native switch, but Enable calls it only while disabled, so a
    /// repeated close or dispose does not enable twice.
    /// </summary>
    protected void Disable() { Module1.EnableFloatingWindowsHook(0); m_bEnabled = false; }
    protected void Enable() { if (!m_bEnabled) { Module1.EnableFloatingWindowsHook(1); m_bEnabled = true; } }

    /// <summary>
    /// HookEvents runs inside the base constructor, before any derived constructor body. Overrides
    /// should therefore rely only on TargetWindow, which is set on the line before.
    /// </summary>
    public FloatingWindowsHook(object form)
    {
        m_form = form;
        HookEvents();
    }

    private void Cleanup()
    {
        UnhookEvents();
        if (!m_bEnabled) { Module1.EnableFloatingWindowsHook(1); m_bEnabled = true; }
    }

    // event handlers
    public void OnFormLoad(Object sender, EventArgs e)
    {
        Module1.EnableFloatingWindowsHook(0);
        m_bEnabled = false;
    }

    public void OnFormClosed(Object sender, EventArgs e)
    {
        if (!m_bEnabled) { Module1.EnableFloatingWindowsHook(1); m_bEnabled = true; }
    }

    
    // IDisposable
    protected virtual void Dispose(bool disposing)
    {
        // Unhooking and restoring the hook happen only when disposing is true. This lets disposing
        // an open window turn the native hook back on.
        if (disposing == true)
        {
            // unhook
            UnhookEvents();

            // restore our floating windows
            if (!m_bEnabled) { Module1.EnableFloatingWindowsHook(1); m_bEnabled = true; }
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}


//
// WPF
//
internal class FloatingWindowsHookWPF : FloatingWindowsHook
{
    protected override void HookEvents()
    {
        ((System.Windows.Window)TargetWindow).SourceInitialized += new EventHandler(this.OnFormLoad);
        ((System.Windows.Window)TargetWindow).Closed += new EventHandler(this.OnFormClosed);
    }

    /// <summary>
    /// Removing a newly created delegate works because delegates with the same target and method
    /// compare equal.
    /// </summary>
    protected override void UnhookEvents()
    {
        ((System.Windows.Window)TargetWindow).SourceInitialized -= new EventHandler(this.OnFormLoad);
        ((System.Windows.Window)TargetWindow).Closed -= new EventHandler(this.OnFormClosed);
    }

    public FloatingWindowsHookWPF(System.Windows.Window form) : base(form){}

    // event-handlers
    public new void OnFormLoad(Object sender, EventArgs e)
    {
        Disable();
    }

    public new void OnFormClosed(Object sender, EventArgs e)
    {
        Enable();
    }
}
