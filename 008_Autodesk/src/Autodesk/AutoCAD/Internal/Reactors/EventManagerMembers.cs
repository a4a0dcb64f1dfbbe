using System;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Internal.Reactors
{
  // The native reactor behind each manager is made (or attached again) when a handler is added,
  // and detached when the last handler of an event goes; it calls the manager's Fire methods.

  public partial class IPEEventManager
  {
    internal unsafe IPEEventHandler addHandler(IPEEventHandler internalhandler, IPEEventHandler handler)
    {
      m_reactorImpl = (AcEdIPEReactorImpl*)global::Module1.acedAddReactorImpl(m_reactorImpl, this);
      internalhandler += handler;
      GC.KeepAlive(this);
      return internalhandler;
    }
  }

  public partial class OPMObjectFilterEventManager
  {
    internal unsafe OPMObjectFilterEventHandler addHandler(OPMObjectFilterEventHandler internalhandler, OPMObjectFilterEventHandler handler)
    {
      m_reactorImpl = (AcEdOPMObjectFilterReactorImpl*)global::Module1.acedAddReactorImpl(m_reactorImpl, this);
      internalhandler += handler;
      GC.KeepAlive(this);
      return internalhandler;
    }
  }

  public partial class UcsEventManager
  {
    internal unsafe UcsEventHandler addHandler(UcsEventHandler internalhandler, UcsEventHandler handler)
    {
      m_pReactorImpl = (AcEdUcsReactorImpl*)global::Module1.acedAddReactorImpl(m_pReactorImpl, this);
      internalhandler += handler;
      GC.KeepAlive(this);
      return internalhandler;
    }

    /// <summary>
    /// The reactor is deleted once none of the three events has a handler.
    /// </summary>
    internal unsafe UcsEventHandler removeHandler(UcsEventHandler internalhandler, UcsEventHandler handler)
    {
      internalhandler -= handler;
      if (internalhandler == null && m_pReactorImpl != null)
      {
        int others = (m_ucsWillChangeEvent != null ? 1 : 0) + (m_ucsChangedEvent != null ? 1 : 0) + (m_ucsDynamicOriginEvent != null ? 1 : 0);
        // The field of the event being emptied still holds its last handler here.
        if (others <= 1)
        {
          global::Module1.acedRemoveReactorImpl(m_pReactorImpl);
          m_pReactorImpl = null;
        }
      }
      GC.KeepAlive(this);
      return internalhandler;
    }

    /// <summary>
    /// Called by the reactor when the current coordinate system has changed.
    /// </summary>
    internal void OnUcsChanged()
    {
      if (m_ucsChangedEvent != null)
        triggerUcsChanged();
    }
  }

  public partial class ViewFinalChangeEventManager
  {
    internal unsafe ViewFinalChangeEventHandler addHandler(ViewFinalChangeEventHandler internalhandler, ViewFinalChangeEventHandler handler)
    {
      m_reactorImpl = (AcEdViewFinalChangeReactorImpl*)global::Module1.acedAddReactorImpl(m_reactorImpl, this);
      internalhandler = (ViewFinalChangeEventHandler)Delegate.Combine(internalhandler, handler);
      GC.KeepAlive(this);
      return internalhandler;
    }

    internal unsafe ViewResizeEventHandler addHandler(ViewResizeEventHandler internalhandler, ViewResizeEventHandler handler)
    {
      m_reactorImpl = (AcEdViewFinalChangeReactorImpl*)global::Module1.acedAddReactorImpl(m_reactorImpl, this);
      internalhandler = (ViewResizeEventHandler)Delegate.Combine(internalhandler, handler);
      GC.KeepAlive(this);
      return internalhandler;
    }

    /// <summary>
    /// Called by the reactor when the view of the current viewport has settled.
    /// </summary>
    internal void OnViewChanged()
    {
      if (m_SendViewFinalChangeEvent != null)
        FireSendViewFinalChange();
    }
  }

  public partial class VisualStyleEventManager
  {
    private unsafe VisualStyleEventManager()
    {
      mpVSObjectReactor = (AcVsESWObjectReactor*)global::Module1.acedAddReactorImpl(null, this);
      mpVSDictionaryReactor = (AcVsESWDictionaryReactor*)global::Module1.acedAddReactorImpl(null, this, 1);
    }

    private unsafe void Cleanup()
    {
      global::Module1.acedRemoveReactorImpl(mpVSObjectReactor);
      global::Module1.acedRemoveReactorImpl(mpVSDictionaryReactor);
      mpVSObjectReactor = null;
      mpVSDictionaryReactor = null;
      if (mThis == this)
        mThis = null;
    }
  }

  public partial class DictionaryEventManager
  {
    private unsafe void ReleaseReactors()
    {
      global::Module1.acedRemoveReactorImpl(mpObjectReactor);
      global::Module1.acedRemoveReactorImpl(mpDictionaryReactor);
      mpObjectReactor = null;
      mpDictionaryReactor = null;
      mbEnabled = false;
    }
  }

  public partial class CuiEventManager
  {
    /// <summary>
    /// Frees the handle by which the native side handed over a customization section.
    /// </summary>
    private static void acedFreeCustomizationSectionHandle(IntPtr handle)
    {
      GCHandle gcHandle = GCHandle.FromIntPtr(handle);
      if (gcHandle.IsAllocated)
        gcHandle.Free();
    }
  }
}

namespace Autodesk.AutoCAD.Internal.PropertyInspector
{
  public partial class PropertyInspectorEventManager
  {
    internal unsafe PropertyInspectorEventHandler addHandler(PropertyInspectorEventHandler internalhandler, PropertyInspectorEventHandler handler)
    {
      m_reactorImpl = (AcEdPropertyInspectorReactorImpl*)global::Module1.acedAddReactorImpl(m_reactorImpl, this);
      internalhandler = (PropertyInspectorEventHandler)Delegate.Combine(internalhandler, handler);
      GC.KeepAlive(this);
      return internalhandler;
    }
  }
}
