using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.EditorInput
{
  /// <summary>
  /// Represents a transient graphics object.
  /// 
  /// Input from devices can be intercepted by registering
  /// event handlers for the DeviceInput, PointInput, 
  /// CaptureReleased and Captured events on a transient.
  /// The CaptureReleased event is raised when the capture
  /// is released from the transient. Captured is 
  /// raised when the transient gets the capture.
  /// 
  /// A concrete derivative of this class must implement 
  /// the Drawable logical drawing functions.
  /// </summary>
  public abstract class Transient : Drawable
  {
    /// <summary>
    /// Explicit backing delegates let the raise_ methods read a single snapshot of each list.
    /// </summary>
    private DeviceInputEventHandler m_DeviceInput;
    private PointInputEventHandler m_PointInput;
    private EventHandler m_CaptureReleased;
    private EventHandler m_Captured;

    internal int BaseSetAttributes(DrawableTraits traits)
    {
      return this.SubSetAttributes(traits);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal bool BaseWorldDraw(WorldDraw wd)
    {
      return this.SubWorldDraw(wd);
    }

    internal void BaseViewportDraw(ViewportDraw vd)
    {
      this.SubViewportDraw(vd);
    }

    internal unsafe AcGiDrawable* GetImpObj()
    {
      // Reinterprets the managed wrapper's native handle as the drawable pointer; it is only valid
      // while UnmanagedObject is.
      return (AcGiDrawable*) this.UnmanagedObject.ToPointer();
    }

    /// <summary>
    /// Raised when a new device input event is received.
    /// </summary>
    public event DeviceInputEventHandler DeviceInput
    {
      // Synchronized accessors lock on this instance, so adding and removing handlers from
      // different threads cannot lose one.
      [MethodImpl(MethodImplOptions.Synchronized)] add
      {
        this.m_DeviceInput = (DeviceInputEventHandler) System.Delegate.Combine((System.Delegate) this.m_DeviceInput, (System.Delegate) value);
      }
      [MethodImpl(MethodImplOptions.Synchronized)] remove
      {
        this.m_DeviceInput = (DeviceInputEventHandler) System.Delegate.Remove((System.Delegate) this.m_DeviceInput, (System.Delegate) value);
      }
    }

    [SpecialName]
    protected void raise_DeviceInput(object value0, DeviceInputEventArgs value1)
    {
      // Copied to a local so a handler removed during raising cannot null the delegate between the
      // check and the call.
      DeviceInputEventHandler inputEventHandler = this.m_DeviceInput;
      if (inputEventHandler == null)
        return;
      inputEventHandler(value0, value1);
    }

    /// <summary>
    /// Raised when a new point input event is received.
    /// </summary>
    public event PointInputEventHandler PointInput
    {
      [MethodImpl(MethodImplOptions.Synchronized)] add
      {
        this.m_PointInput = (PointInputEventHandler) System.Delegate.Combine((System.Delegate) this.m_PointInput, (System.Delegate) value);
      }
      [MethodImpl(MethodImplOptions.Synchronized)] remove
      {
        this.m_PointInput = (PointInputEventHandler) System.Delegate.Remove((System.Delegate) this.m_PointInput, (System.Delegate) value);
      }
    }

    [SpecialName]
    protected void raise_PointInput(object value0, PointInputEventArgs value1)
    {
      // Snapshot of the delegate, for the same reason as in raise_DeviceInput.
      PointInputEventHandler inputEventHandler = this.m_PointInput;
      if (inputEventHandler == null)
        return;
      inputEventHandler(value0, value1);
    }

    /// <summary>
    /// Raised when the capture is released.
    /// </summary>
    public event EventHandler CaptureReleased
    {
      [MethodImpl(MethodImplOptions.Synchronized)] add
      {
        this.m_CaptureReleased = (EventHandler) System.Delegate.Combine((System.Delegate) this.m_CaptureReleased, (System.Delegate) value);
      }
      [MethodImpl(MethodImplOptions.Synchronized)] remove
      {
        this.m_CaptureReleased = (EventHandler) System.Delegate.Remove((System.Delegate) this.m_CaptureReleased, (System.Delegate) value);
      }
    }

    [SpecialName]
    protected void raise_CaptureReleased(object value0, EventArgs value1)
    {
      // Snapshot of the delegate before invoking it.
      EventHandler eventHandler = this.m_CaptureReleased;
      if (eventHandler == null)
        return;
      eventHandler(value0, value1);
    }

    /// <summary>
    /// Raised when the transient gets the capture.
    /// </summary>
    public event EventHandler Captured
    {
      [MethodImpl(MethodImplOptions.Synchronized)] add
      {
        this.m_Captured = (EventHandler) System.Delegate.Combine((System.Delegate) this.m_Captured, (System.Delegate) value);
      }
      [MethodImpl(MethodImplOptions.Synchronized)] remove
      {
        this.m_Captured = (EventHandler) System.Delegate.Remove((System.Delegate) this.m_Captured, (System.Delegate) value);
      }
    }

    [SpecialName]
    protected void raise_Captured(object value0, EventArgs value1)
    {
      // Snapshot of the delegate before invoking it.
      EventHandler eventHandler = this.m_Captured;
      if (eventHandler == null)
        return;
      eventHandler(value0, value1);
    }

    /// <summary>
    /// Retrieves or releases the currently captured drawable.
    /// </summary>
    public static unsafe Drawable CapturedDrawable
    {
      get
      {
        AcGiDrawable* drawable = NativeMethods.GetCapturedDrawable();
        // No native capture is reported as null rather than as an empty wrapper.
        if (drawable == null)
          return null;
        // Wraps without ownership, so the captured native drawable is not deleted when the wrapper
        // is collected.
        return (Drawable) RXObject.Create((IntPtr) drawable, false);
      }
      set
      {
        // Setting null releases the capture; any other value takes it over for that drawable.
        if (value == (Drawable) null)
        {
          // Interop.Check turns a failing native status into an exception.
          Interop.Check(NativeMethods.ReleaseCapturedDrawable());
        }
        else
        {
          IntPtr unmanagedObject = value.UnmanagedObject;
          Interop.Check(NativeMethods.SetCapturedDrawable((AcGiDrawable*) unmanagedObject.ToPointer()));
        }
      }
    }

    /// <summary>
    /// Method that is called when a DeviceInput event happens
    /// on this transient. This method can be overriden by a deriving 
    /// class in lieu of registering handlers to DeviceInput.
    /// </summary>
    /// <param name="e">The event arguments to this method.</param>
    protected internal virtual void OnDeviceInput(DeviceInputEventArgs e)
    {
      // Overrides that do not call the base method keep registered DeviceInput handlers from
      // running.
      this.raise_DeviceInput((object) this, e);
    }

    /// <summary>
    /// Method that is called when a PointInput event happens
    /// on this transient. This method can be overriden by a deriving 
    /// class in lieu of registering handlers to PointInput.
    /// </summary>
    /// <param name="e">The event arguments to this method.</param>
    protected internal virtual void OnPointInput(PointInputEventArgs e)
    {
      // Overrides that skip the base call suppress PointInput handlers.
      this.raise_PointInput((object) this, e);
    }

    /// <summary>
    /// Method that is called when a CaptureReleased event happens
    /// on this transient. This method can be overriden by a deriving 
    /// class in lieu of registering handlers to CaptureReleased.
    /// </summary>
    /// <param name="e">The event arguments to this method.</param>
    protected internal virtual void OnCaptureReleased(EventArgs e)
    {
      // Overrides that skip the base call suppress CaptureReleased handlers.
      this.raise_CaptureReleased((object) this, e);
    }

    /// <summary>
    /// Method that is called when a Captured event happens
    /// on this transient. This method can be overriden by a deriving 
    /// class in lieu of registering handlers to Captured.
    /// </summary>
    /// <param name="e">The event arguments to this method.</param>
    protected internal virtual void OnCaptured(EventArgs e)
    {
      // Overrides that skip the base call suppress Captured handlers.
      this.raise_Captured((object) this, e);
    }

    protected sealed override int SubViewportDrawLogicalFlags(ViewportDraw vd)
    {
      // Sealed so derived transients cannot provide viewport logical flags; any call throws.
      throw new NotSupportedException();
    }
  }
}
