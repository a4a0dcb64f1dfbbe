/*
 * Turns native property inspector notifications into managed events. Each Fire method converts the
 * native property interface pointer and VARIANT value into managed objects. It wraps them, with
 * the parent window handle, in a PropertyInspectorEventArgs and raises the matching one of four
 * events. A single manager, created on first use, holds the four delegate chains behind custom
 * event accessors, and removing the last handler from a chain passes the native reactor to
 * Module1.lbc. Will-change and changed notifications carry a mode of 0, while dialog invoked and
 * dismissed notifications carry the mode passed in.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Internal;

namespace Autodesk.AutoCAD.Internal.PropertyInspector
{
  public sealed class PropertyInspectorEventArgs : global::System.EventArgs
  {
    private object m_pProp;

    private object m_varValue;

    private IntPtr m_pParentWnd;

    private int m_mode;

    internal PropertyInspectorEventArgs(object prop, object value, IntPtr parent, int mode)
    {
      m_pProp = prop;
      m_varValue = value;
      m_pParentWnd = parent;
      m_mode = mode;
    }

    /// <summary>
    /// Used by the will-change and changed notifications, which have no mode, so OPMModeFlag reads
    /// 0.
    /// </summary>
    internal PropertyInspectorEventArgs(object prop, object value, IntPtr parent)
    {
      m_pProp = prop;
      m_varValue = value;
      m_pParentWnd = parent;
      m_mode = 0;
    }

    /// <summary>
    /// Leaves Property and Value null, ParentWindow as IntPtr.Zero and OPMModeFlag as 0.
    /// </summary>
    public PropertyInspectorEventArgs()
    {
    }

    public object Property => m_pProp;

    public object Value => m_varValue;

    public IntPtr ParentWindow => m_pParentWnd;

    public int OPMModeFlag => m_mode;
  }

  public partial class PropertyInspectorEventManager
  {
    private static PropertyInspectorEventManager m_this;

    /// <summary>
    /// Starts null; while it is null, removeHandler returns every chain unchanged.
    /// </summary>
    private unsafe AcEdPropertyInspectorReactorImpl* m_reactorImpl;
    private PropertyInspectorEventHandler m_propertyWillChangeEvent;

    private PropertyInspectorEventHandler m_propertyChangedEvent;

    private PropertyInspectorEventHandler m_propertyDialogInvokedEvent;

    private PropertyInspectorEventHandler m_propertyDialogDismissedEvent;

    private unsafe PropertyInspectorEventManager()
    {
      m_reactorImpl = null;
    }

    internal unsafe void FirepropertyWillChange(IUnknown* pProp, tagVARIANT* pValue, IntPtr pParent)
    {
      object obj;
      // GetObjectForNativeVariant turns the VARIANT into its managed equivalent; a null pointer
      // gives a null Value instead.
      if (pValue != null)
      {
        IntPtr pSrcNativeVariant = new IntPtr(pValue);
        obj = Marshal.GetObjectForNativeVariant(pSrcNativeVariant);
      }
      else
      {
        obj = null;
      }
      object o;
      // The IUnknown pointer becomes a runtime-callable wrapper through GetObjectForIUnknown; a
      // null pointer stays null.
      if (pProp != null)
      {
        IntPtr pUnk = new IntPtr(pProp);
        o = Marshal.GetObjectForIUnknown(pUnk);
      }
      else
      {
        o = null;
      }
      PropertyInspectorEventArgs eventArgs = new PropertyInspectorEventArgs(o, obj, pParent);
      // With no subscribers, the null-conditional call skips the event, although the conversions
      // above have already run.
      m_propertyWillChangeEvent?.Invoke(this, eventArgs);
    }

    internal unsafe void FirepropertyChanged(IUnknown* pProp, tagVARIANT* pValue, IntPtr pParent)
    {
      object obj;
      if (pValue != null)
      {
        IntPtr pSrcNativeVariant = new IntPtr(pValue);
        obj = Marshal.GetObjectForNativeVariant(pSrcNativeVariant);
      }
      else
      {
        obj = null;
      }
      object o;
      if (pProp != null)
      {
        IntPtr pUnk = new IntPtr(pProp);
        o = Marshal.GetObjectForIUnknown(pUnk);
      }
      else
      {
        o = null;
      }
      PropertyInspectorEventArgs eventArgs = new PropertyInspectorEventArgs(o, obj, pParent);
      m_propertyChangedEvent?.Invoke(this, eventArgs);
    }

    /// <summary>
    /// Uses the same conversions as the change notifications, but forwards the mode so that
    /// OPMModeFlag carries it.
    /// </summary>
    internal unsafe void FirepropertyDialogInvoked(IUnknown* pProp, tagVARIANT* pValue, IntPtr pParent, int mode)
    {
      object obj;
      if (pValue != null)
      {
        IntPtr pSrcNativeVariant = new IntPtr(pValue);
        obj = Marshal.GetObjectForNativeVariant(pSrcNativeVariant);
      }
      else
      {
        obj = null;
      }
      object o;
      if (pProp != null)
      {
        IntPtr pUnk = new IntPtr(pProp);
        o = Marshal.GetObjectForIUnknown(pUnk);
      }
      else
      {
        o = null;
      }
      PropertyInspectorEventArgs eventArgs = new PropertyInspectorEventArgs(o, obj, pParent, mode);
      m_propertyDialogInvokedEvent?.Invoke(this, eventArgs);
    }

    internal unsafe void FirepropertyDialogDismissed(IUnknown* pProp, tagVARIANT* pValue, IntPtr pParent, int mode)
    {
      object obj;
      if (pValue != null)
      {
        IntPtr pSrcNativeVariant = new IntPtr(pValue);
        obj = Marshal.GetObjectForNativeVariant(pSrcNativeVariant);
      }
      else
      {
        obj = null;
      }
      object o;
      if (pProp != null)
      {
        IntPtr pUnk = new IntPtr(pProp);
        o = Marshal.GetObjectForIUnknown(pUnk);
      }
      else
      {
        o = null;
      }
      PropertyInspectorEventArgs eventArgs = new PropertyInspectorEventArgs(o, obj, pParent, mode);
      m_propertyDialogDismissedEvent?.Invoke(this, eventArgs);
    }

    internal unsafe PropertyInspectorEventHandler removeHandler(PropertyInspectorEventHandler internalhandler, PropertyInspectorEventHandler handler)
    {
      // Without a reactor, the chain is returned as it is, so the handler stays in it and the
      // native side is not touched.
      if (m_reactorImpl == null)
      {
        return internalhandler;
      }
      internalhandler = (PropertyInspectorEventHandler)global::System.Delegate.Remove(internalhandler, handler);
      // Delegate.Remove returns null once the last handler is gone, and only then is the reactor
      // passed to Module1.lbc.
      if (internalhandler == null)
      {
        Module1.lbc(m_reactorImpl);
      }
      global::System.GC.KeepAlive(this);
      return internalhandler;
    }

    /// <summary>
    /// Created on the first call; later calls return the same manager and its handler chains.
    /// </summary>
    public static PropertyInspectorEventManager Instance()
    {
      if (m_this == null)
      {
        m_this = new PropertyInspectorEventManager();
      }
      return m_this;
    }

    public event PropertyInspectorEventHandler propertyWillChange
    {
      add
      {
        m_propertyWillChangeEvent = addHandler(m_propertyWillChangeEvent, value);
      }
      // The stored chain is replaced by whatever removeHandler returns, which is unchanged when no
      // reactor exists.
      remove
      {
        m_propertyWillChangeEvent = removeHandler(m_propertyWillChangeEvent, value);
      }
    }

    public event PropertyInspectorEventHandler propertyChanged
    {
      add
      {
        m_propertyChangedEvent = addHandler(m_propertyChangedEvent, value);
      }
      remove
      {
        m_propertyChangedEvent = removeHandler(m_propertyChangedEvent, value);
      }
    }

    public event PropertyInspectorEventHandler propertyDialogInvoked
    {
      add
      {
        m_propertyDialogInvokedEvent = addHandler(m_propertyDialogInvokedEvent, value);
      }
      remove
      {
        m_propertyDialogInvokedEvent = removeHandler(m_propertyDialogInvokedEvent, value);
      }
    }

    public event PropertyInspectorEventHandler propertyDialogDismissed
    {
      add
      {
        m_propertyDialogDismissedEvent = addHandler(m_propertyDialogDismissedEvent, value);
      }
      remove
      {
        m_propertyDialogDismissedEvent = removeHandler(m_propertyDialogDismissedEvent, value);
      }
    }
  }
}
