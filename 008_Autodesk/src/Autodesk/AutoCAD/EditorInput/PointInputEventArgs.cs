using System;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.EditorInput
{
  /// <summary>
  /// Provides parameters for a point input event.
  /// </summary>
  public sealed class PointInputEventArgs : EventArgs
  {
    private bool handled;
    private IntPtr m_gsMarker;
    private InputPointContext m_context;
    private PointFilterResult m_result;

    /// <summary>
    /// Both wrappers are built up front around borrowed pointers; the result has no filter pointer.
    /// </summary>
    internal unsafe PointInputEventArgs(long gsMarker, AcEdInputPoint* pt, AcEdInputPointFilterResult* result)
    {
      IntPtr num = new IntPtr(gsMarker);
      this.m_gsMarker = num;
      this.m_context = new InputPointContext(pt);
      this.m_result = new PointFilterResult(result, null);
    }

    internal PointInputEventArgs(IntPtr gsMarker, InputPointContext context, PointFilterResult result)
    {
      this.m_gsMarker = gsMarker;
      this.m_context = context;
      this.m_result = result;
    }

    /// <summary>
    /// Leaves the marker zero and Context and Result null, so handlers must check for null.
    /// </summary>
    internal PointInputEventArgs()
    {
      this.m_gsMarker = IntPtr.Zero;
      this.m_context = null;
      this.m_result = null;
    }

    /// <summary>
    /// Returns the graphics system marker for this event
    /// </summary>
    public IntPtr GraphicsSystemMarker
    {
      get
      {
        return this.m_gsMarker;
      }
    }

    /// <summary>
    /// Returns a context object, which provides access to information
    /// unique to the current event.
    /// </summary>
    public InputPointContext Context
    {
      get
      {
        return this.m_context;
      }
    }

    /// <summary>
    /// Returns a result object, which provides access to the result of 
    /// the processing the current event.
    /// </summary>
    public PointFilterResult Result
    {
      get
      {
        return this.m_result;
      }
    }

    /// <summary>
    /// True if event is handled
    /// </summary>
    public bool Handled
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return this.handled;
      }
      [param: MarshalAs(UnmanagedType.U1)] set
      {
        this.handled = value;
      }
    }
  }
}
