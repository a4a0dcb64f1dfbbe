using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.EditorInput
{
  /// <summary>
  /// This class provides information about the point input context.
  /// </summary>
  public sealed partial class InputPointContext : IDisposable
  {
    /// <summary>
    /// Borrowed pointer valid only for the current input event; this class does not own it.
    /// </summary>
    private unsafe AcEdInputPoint* m_pImp;
    /// <summary>
    /// Lazily filled caches; each is loaded once from native data and then reused until the object
    /// is discarded.
    /// </summary>
    private Curve3d[] m_alignmentPaths;
    private CustomObjectSnapMode[] m_customOsnapModes;
    private CustomObjectSnapMode[] m_customOsnapModeOverrides;
    private FullSubentityPath[] m_pickedEntities;
    private FullSubentityPath[] m_keyEntities;

    /// <summary>
    /// Indicates if all custom object snap mode information is desired.
    /// </summary>
    /// <returns>An array of custom object snap modes.</returns>
    public unsafe CustomObjectSnapMode[] GetCustomObjectSnapModes()
    {
      // Reads from native code only on the first call; later calls return the same array, so
      // changes by a caller are kept.
      if (this.m_customOsnapModes == null)
        this.m_customOsnapModes = GetCustomObjectSnapModes(NativeMethods.GetInputPointCustomOsnapModes(this.m_pImp));
      return this.m_customOsnapModes;
    }

    /// <summary>
    /// Clears the borrowed pointer without freeing it; cached arrays are kept.
    /// </summary>
    private unsafe void ReleaseImp()
    {
      this.m_pImp = null;
    }

    internal unsafe InputPointContext(AcEdInputPoint* @params)
    {
      this.m_pImp = @params;
    }

    /// <summary>
    /// Gets the document on which the point input is being performed.
    /// Always returns null.
    /// </summary>
    public Document Document
    {
      get
      {
        // Always null regardless of input; callers must find the document some other way.
        return (Document) null;
      }
    }

    /// <summary>
    /// Gets the viewport draw context associated with the point filter and monitor command.
    /// </summary>
    public unsafe ViewportDraw DrawContext
    {
      get
      {
        IntPtr nativeObject = new IntPtr(NativeMethods.GetInputPointDrawContext(this.m_pImp));
        // Wraps the native draw context without taking ownership, because it belongs to the
        // current event.
        return (ViewportDraw) RXObject.Create(nativeObject, false);
      }
    }

    /// <summary>
    /// Details whether point processing has been completed.
    /// </summary>
    public unsafe bool PointComputed
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return NativeMethods.GetInputPointComputed(this.m_pImp);
      }
    }

    /// <summary>
    /// Provides access to the input history.
    /// </summary>
    public unsafe PointHistoryBits History
    {
      get
      {
        // The native bits are cast directly, so the enum values must match the native flags.
        return (PointHistoryBits) NativeMethods.GetInputPointHistory(this.m_pImp);
      }
    }

    /// <summary>
    /// Gets a mask of the object snap modes used to calculate the current point.
    /// </summary>
    public unsafe ObjectSnapMasks ObjectSnapMask
    {
      get
      {
        // A cast from native flags that relies on the same bit layout as ObjectSnapMasks.
        return (ObjectSnapMasks) NativeMethods.GetInputPointOsnapMask(this.m_pImp);
      }
    }

    /// <summary>
    /// Gets a mask of the object snap overrides.
    /// </summary>
    public unsafe ObjectSnapMasks ObjectSnapOverrides
    {
      get
      {
        return (ObjectSnapMasks) NativeMethods.GetInputPointOsnapOverrides(this.m_pImp);
      }
    }

    /// <summary>
    /// Gets the tooltip text.
    /// </summary>
    public unsafe string ToolTipText
    {
      get
      {
        return new string(NativeMethods.GetInputPointToolTipText(this.m_pImp));
      }
    }

    /// <summary>
    /// Does query for object snap overrides
    /// </summary>
    /// <returns>An array of custom object snap modes.</returns>
    public unsafe CustomObjectSnapMode[] GetCustomObjectSnapOverrides()
    {
      if (this.m_customOsnapModeOverrides == null)
        this.m_customOsnapModeOverrides = GetCustomObjectSnapModes(NativeMethods.GetInputPointCustomOsnapOverrides(this.m_pImp));
      return this.m_customOsnapModeOverrides;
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
