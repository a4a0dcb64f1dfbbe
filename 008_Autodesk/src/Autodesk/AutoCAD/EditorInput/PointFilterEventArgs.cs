using System;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.EditorInput
{
  /// <summary>
  /// Provides parameters for the point filter event being processed.
  /// </summary>
  public sealed class PointFilterEventArgs : EventArgs, IDisposable
  {
    /// <summary>
    /// Defaults to true, so later filters run unless a handler sets this to false.
    /// </summary>
    private bool m_callNext = true;
    private unsafe AcEdInputPointFilterResult* m_pResultParams;
    private unsafe AcEdInputPoint* m_pInputParams;
    private InputPointContext m_context;
    private PointFilterResult m_result;
    private unsafe AcMgPointFilter* m_pFilter;

    /// <summary>
    /// The pointers are borrowed from the native filter call and are valid only while the event is
    /// being raised.
    /// </summary>
    internal unsafe PointFilterEventArgs(AcEdInputPoint* pInputParams, AcEdInputPointFilterResult* pResultParams, AcMgPointFilter* pFilter)
    {
      this.m_pResultParams = pResultParams;
      this.m_pInputParams = pInputParams;
      this.m_context = null;
      this.m_result = null;
      this.m_pFilter = pFilter;
    }

    /// <summary>
    /// Disposes only wrappers that were actually created; both only clear their own borrowed
    /// pointers.
    /// </summary>
    private unsafe void ReleaseParams()
    {
      this.m_pInputParams = null;
      this.m_pResultParams = null;
      if (this.m_context != null)
        this.m_context.Dispose();
      if (this.m_result != null)
        this.m_result.Dispose();
      this.m_pFilter = null;
    }

    /// <summary>
    /// Returns a context object, which provides access to information
    /// unique to the current event.
    /// </summary>
    public unsafe InputPointContext Context
    {
      get
      {
        // Created on first use, so handlers that never read Context allocate nothing.
        if (this.m_context == null)
          this.m_context = new InputPointContext(this.m_pInputParams);
        return this.m_context;
      }
    }

    /// <summary>
    /// Returns a result object, which provides access to the result of 
    /// the processing the current event.
    /// </summary>
    public unsafe PointFilterResult Result
    {
      get
      {
        if (this.m_result == null)
          this.m_result = new PointFilterResult(this.m_pResultParams, this.m_pFilter);
        return this.m_result;
      }
    }

    /// <summary>
    /// True to call any next filter registered.
    /// 
    /// False to stop on this filter.
    /// </summary>
    public bool CallNext
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return this.m_callNext;
      }
      [param: MarshalAs(UnmanagedType.U1)] set
      {
        this.m_callNext = value;
      }
    }

    /// <summary>
    /// Implements the IDisposable pattern
    /// </summary>
    protected void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
    {
      if (bDisposing)
        this.ReleaseParams();
    }

    /// <summary>
    /// Implements the IDisposable pattern
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize((object) this);
    }
  }
}
