/*
 * Wraps a native status bar pointer without owning it. Each read of Panes or TrayItems builds a
 * new collection over the same pointer, and Window turns the status bar's native window handle
 * into a Window.
 */
namespace Autodesk.AutoCAD.Windows
{
using System;
using System.Windows.Threading;
using Autodesk.AutoCAD.Runtime;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

[Autodesk.AutoCAD.Runtime.WrapperAttribute("AcApStatusBar")]
public sealed class StatusBar
{
    internal static unsafe StatusBar Create(global::AcApStatusBar* impObj)
    {
        return new StatusBar(impObj);
    }
    internal unsafe global::AcApStatusBar* GetImpObj()
    {
        return this.m_pImpObj;
    }
    private unsafe StatusBar(global::AcApStatusBar* impObj)
    {
        this.m_pImpObj = impObj;
    }

    /// <summary>
    /// Nothing here releases this pointer, so the native status bar has to outlive this wrapper and
    /// every collection taken from it.
    /// </summary>
    private unsafe global::AcApStatusBar* m_pImpObj;
    public unsafe PaneCollection Panes
    {
        get
        {
            return new PaneCollection(this.m_pImpObj);
        }
    }

    public unsafe TrayItemCollection TrayItems
    {
        get
        {
            return new TrayItemCollection(this.m_pImpObj);
        }
    }

    public unsafe Window Window
    {
        get
        {
            IntPtr hwnd = new IntPtr((void*)global::Module1.acedGetStatusBarHwnd(this.m_pImpObj));
            Window pWindow = Autodesk.AutoCAD.Windows.Window.FromHandle(hwnd);
            GC.KeepAlive(this);
            return pWindow;
        }
    }

};
}
