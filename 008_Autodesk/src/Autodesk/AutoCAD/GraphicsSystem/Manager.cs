/*
 * Graphics-system manager wrapper, plus the event-argument type for its view events. The viewport
 * methods forward to native calls and pass each result to Interop.CheckBoolean. They turn a
 * managed View into its native pointer, with null View sent as a null pointer. The getters wrap
 * any native view or model pointer returned in a new managed object, or return null when the
 * native call returns null. The four events use the subscribe pattern: the first handler calls
 * reactorAddRef with the event's bit value, the removal that empties the list calls
 * reactorRelease, and internal Fire methods invoke the handlers.
 */
namespace Autodesk.AutoCAD.GraphicsSystem
{
  using System;
  using System.IO;
  using System.Windows;
  using System.Windows.Forms;
  using System.Collections.Generic;
  using Autodesk.AutoCAD.Runtime;
  using Autodesk.AutoCAD.DatabaseServices;
  using Autodesk.AutoCAD.ApplicationServices;
 
  public sealed class ViewEventArgs : EventArgs
  {
    /// <summary>
    /// Stays null unless the internal constructor supplied a view.
    /// </summary>
    private View m_view = null;

    internal ViewEventArgs(View view)
    {
      m_view = view;
    }

    /// <summary>
    /// The public constructor leaves View null, so handlers must allow for a null View.
    /// </summary>
    public ViewEventArgs()
    {
    }

    public View View
    {
      get { return m_view; }
    }
  }

  [Wrapper("AcGsManager")]
  public partial class Manager : DisposableWrapper
  {
    internal ViewWasCreatedEventHandler m_viewWasCreatedEvent = null;
    internal ViewToBeDestroyedEventHandler m_viewToBeDestroyedEvent = null;
    internal GsToBeUnloadedEventHandler m_gsToBeUnloadedEvent = null;
    internal ConfigWasModifiedEventHandler m_configWasModifiedEvent = null;
    unsafe internal CGsReactorImpl* m_gsReactor = null;

    unsafe internal AcGsManager* GetImpObj()
    {
      return (AcGsManager*)UnmanagedObject.ToPointer();
    }

    /// <summary>
    /// Passes false to the base as the auto-delete flag. Together with the empty
    /// DeleteUnmanagedObject, this wrapper does not free the native manager itself.
    /// </summary>
    protected internal Manager(IntPtr unmanagedPointer) : base(unmanagedPointer, false)
    {
    }

    protected override void DeleteUnmanagedObject()
    {
    }

    /// <summary>
    /// A null view is sent as a null native pointer rather than rejected. Example:
    /// SetViewportFromView(2, null, true, false, false) passes viewport 2 and a null pointer to the
    /// native call.
    /// </summary>
    unsafe public void SetViewportFromView(int viewportNumber, View view, bool regenRequired, bool rescaleRequired, bool syncRequired)
    {
      Interop.CheckBoolean(Module1.acgsSetViewParameters(viewportNumber, (view != null) ? (AcGsView*)view.UnmanagedObject.ToPointer() : null, regenRequired, rescaleRequired, syncRequired));
    }

    /// <summary>
    /// Convenience overload with the regen, rescale and sync flags all false.
    /// </summary>
    public void SetViewportFromView(int viewportNumber, View view)
    {
      SetViewportFromView(viewportNumber, view, false, false, false);
    }

    /// <summary>
    /// Calls the native get counterpart with the same viewport number and view pointer, with the
    /// same null handling and CheckBoolean check.
    /// </summary>
    unsafe public void SetViewFromViewport(View view, int viewportNumber)
    {
      Interop.CheckBoolean(Module1.acgsGetViewParameters(viewportNumber, (view != null) ? (AcGsView*)view.UnmanagedObject.ToPointer() : null));
    }

    /// <summary>
    /// When createIfNone is false and the viewport has no view, the native call can return null,
    /// and this method then returns null. A non-null pointer is wrapped by View.Create with false
    /// and true.
    /// </summary>
    unsafe public View GetGsView(int viewportNumber, bool createIfNone)
    {
      AcGsView* viewPtr = Module1.acgsGetGsView(viewportNumber, createIfNone);
      return (viewPtr != null) ? View.Create(new IntPtr(viewPtr), false, true) : null;
    }

    /// <summary>
    /// Returns null when the native lookup yields no model; otherwise it wraps the pointer, passing
    /// false to Model.Create.
    /// </summary>
    unsafe public Model GetGsModel(Autodesk.AutoCAD.GraphicsInterface.TransientDrawingMode mode, int subDrawingMode, int viewportNumber)
    {
      AcGsModel* modelPtr = Module1.acgsGetGsModel(mode, subDrawingMode, viewportNumber);
      return (modelPtr != null) ? Model.Create(new IntPtr(modelPtr), false) : null;
    }

    /// <summary>
    /// Bit values are ViewWasCreated 1, ViewToBeDestroyed 2, GsToBeUnloaded 4 and ConfigWasModified
    /// 8.
    /// </summary>
    public event ViewWasCreatedEventHandler ViewWasCreated
    {
      add
      {
        // Only the change from no handlers to one calls reactorAddRef.
        if (m_viewWasCreatedEvent == null)
        {
          reactorAddRef(1);
        }
        m_viewWasCreatedEvent = (ViewWasCreatedEventHandler)MulticastDelegate.Combine(m_viewWasCreatedEvent, value);
      }

      remove
      {
        // The handler is removed first, so reactorRelease runs only when the list is null
        // afterwards.
        m_viewWasCreatedEvent = (ViewWasCreatedEventHandler)MulticastDelegate.Remove(m_viewWasCreatedEvent, value);
        if (m_viewWasCreatedEvent == null)
        {
          reactorRelease(1);
        }
      }
    }

    public event ViewToBeDestroyedEventHandler ViewToBeDestroyed
    {
      add
      {
        if (m_viewToBeDestroyedEvent == null)
        {
          reactorAddRef(2);
        }
        m_viewToBeDestroyedEvent = (ViewToBeDestroyedEventHandler)MulticastDelegate.Combine(m_viewToBeDestroyedEvent, value);
      }

      remove
      {
        m_viewToBeDestroyedEvent = (ViewToBeDestroyedEventHandler)MulticastDelegate.Remove(m_viewToBeDestroyedEvent, value);
        if (m_viewToBeDestroyedEvent == null)
        {
          reactorRelease(2);
        }
      }
    }

    public event GsToBeUnloadedEventHandler GsToBeUnloaded
    {
      add
      {
        if (m_gsToBeUnloadedEvent == null)
        {
          reactorAddRef(4);
        }
        m_gsToBeUnloadedEvent = (GsToBeUnloadedEventHandler)MulticastDelegate.Combine(m_gsToBeUnloadedEvent, value);
      }

      remove
      {
        m_gsToBeUnloadedEvent = (GsToBeUnloadedEventHandler)MulticastDelegate.Remove(m_gsToBeUnloadedEvent, value);
        if (m_gsToBeUnloadedEvent == null)
        {
          reactorRelease(4);
        }
      }
    }

    public event ConfigWasModifiedEventHandler ConfigWasModified
    {
      add
      {
        if (m_configWasModifiedEvent == null)
        {
          reactorAddRef(8);
        }
        m_configWasModifiedEvent = (ConfigWasModifiedEventHandler)MulticastDelegate.Combine(m_configWasModifiedEvent, value);
      }

      remove
      {
        m_configWasModifiedEvent = (ConfigWasModifiedEventHandler)MulticastDelegate.Remove(m_configWasModifiedEvent, value);
        if (m_configWasModifiedEvent == null)
        {
          reactorRelease(8);
        }
      }
    }

    /// <summary>
    /// Raises the event synchronously with this manager as sender. An exception from a handler
    /// skips the remaining handlers and reaches the caller.
    /// </summary>
    internal void FireViewWasCreated(ViewEventArgs e)
    {
      if (m_viewWasCreatedEvent != null)
      {
        m_viewWasCreatedEvent(this, e);
      }
    }

    internal void FireViewToBeDestroyed(ViewEventArgs e)
    {
      if (m_viewToBeDestroyedEvent != null)
      {
        m_viewToBeDestroyedEvent(this, e);
      }
    }

    /// <summary>
    /// GsToBeUnloaded and ConfigWasModified carry plain EventArgs with no view.
    /// </summary>
    internal void FireGsToBeUnloaded(EventArgs e)
    {
      if (m_gsToBeUnloadedEvent != null)
      {
        m_gsToBeUnloadedEvent(this, e);
      }
    }

    internal void FireConfigWasModified(EventArgs e)
    {
      if (m_configWasModifiedEvent != null)
      {
        m_configWasModifiedEvent(this, e);
      }
    }
  }
}
