using System;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.EditorInput
{
  /// <summary>
  /// Provides parameters for the point filter event being processed.
  /// </summary>
  public sealed class PointFilterResult : IDisposable
  {
    /// <summary>
    /// Borrowed from the native event; this class never frees it and only clears the field on
    /// dispose.
    /// </summary>
    private unsafe AcEdInputPointFilterResult* m_pImp;
    private unsafe AcMgPointFilter* m_pFilter;

    /// <summary>
    /// Clears the pointer only; the native result belongs to the caller that raised the event.
    /// </summary>
    private unsafe void ReleaseImp()
    {
      this.m_pImp = null;
    }

    internal unsafe PointFilterResult(AcEdInputPointFilterResult* @params, AcMgPointFilter* pFilter)
    {
      this.m_pImp = @params;
      this.m_pFilter = pFilter;
    }

    /// <summary>
    /// Gets or sets the retry property.
    /// </summary>
    public unsafe bool Retry
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // Reads through m_pImp, so any accessor called after Dispose uses a null pointer.
        return NativeMethods.GetFilterResultRetry(this.m_pImp);
      }
      [param: MarshalAs(UnmanagedType.U1)] set
      {
        // Writes straight into the native result, so the change is visible to the native caller
        // once the handler returns.
        NativeMethods.SetFilterResultRetry(this.m_pImp, value);
      }
    }

    /// <summary>
    /// Get or set the DisplayObjectSnapGlyph property
    /// </summary>
    public unsafe bool DisplayObjectSnapGlyph
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return NativeMethods.GetFilterResultDisplayOsnapGlyph(this.m_pImp);
      }
      [param: MarshalAs(UnmanagedType.U1)] set
      {
        NativeMethods.SetFilterResultDisplayOsnapGlyph(this.m_pImp, value);
      }
    }

    /// <summary>
    /// Gets the tooltip string
    /// </summary>
    public unsafe string ToolTipText
    {
      get
      {
        // Copies the native characters into a managed string, so the value stays valid after the
        // event ends.
        return new string(NativeMethods.GetFilterResultToolTipText(this.m_pImp));
      }
    }

    /// <summary>
    /// Implements the IDisposable pattern
    /// </summary>
    protected void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
    {
      if (bDisposing)
        this.ReleaseImp();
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
