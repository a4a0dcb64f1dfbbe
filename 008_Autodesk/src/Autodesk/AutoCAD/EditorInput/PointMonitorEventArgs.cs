using System;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.EditorInput
{
  /// <summary>
  /// Provides parameters for the point monitor event being processed.
  /// </summary>
  public sealed class PointMonitorEventArgs : EventArgs, IDisposable
  {
    /// <summary>
    /// Borrowed native pointers, valid only while the monitor event is being raised.
    /// </summary>
    private unsafe AcEdInputPointMonitorResult* m_pResultParams;
    private unsafe AcEdInputPoint* m_pInputParams;
    private InputPointContext m_context;
    private unsafe AcMgPointMonitor* m_pMonitor;

    internal unsafe PointMonitorEventArgs(AcEdInputPoint* pInputParams, AcEdInputPointMonitorResult* pResultParams, AcMgPointMonitor* pMonitor)
    {
      this.m_pResultParams = pResultParams;
      this.m_pInputParams = pInputParams;
      this.m_context = null;
      this.m_pMonitor = pMonitor;
    }

    /// <summary>
    /// Clears the borrowed pointers and disposes the lazily created context, if any; nothing native
    /// is freed.
    /// </summary>
    private unsafe void ReleaseParams()
    {
      this.m_pInputParams = null;
      this.m_pResultParams = null;
      if (this.m_context != null)
        this.m_context.Dispose();
      this.m_pMonitor = null;
    }

    /// <summary>
    /// Returns a context object, which provides access to information
    /// unique to the current event.
    /// </summary>
    public unsafe InputPointContext Context
    {
      get
      {
        // Lazy, and the same instance is returned on each access.
        if (this.m_context == null)
          this.m_context = new InputPointContext(this.m_pInputParams);
        return this.m_context;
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
