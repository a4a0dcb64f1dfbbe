using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Autodesk.AutoCAD.EditorInput
{
  /// <summary>
  /// A class to allow for the disabling and re-enabling of
  /// the AutoCAD user interface. When an instance of this 
  /// class is created the AutoCAD user interface will be
  /// disabled. When End() or Dispose() is called, the AutoCAD
  /// user interface will be re-enabled.
  /// 
  /// Do not create an instance of EditorUserInteraction directly.
  /// Instances of this class should only be created by calling the
  /// DisableUserInput() method of the Editor.
  /// </summary>
  public sealed class EditorUserInteraction: IDisposable
  {
    /// <summary>
    /// Owns a native block from NativeMethods.Allocate; it is null after release or if allocation
    /// returned null.
    /// </summary>
    private unsafe AcMgUserInteraction* m_pUI;

    /// <summary>
    /// Used to require that the window passed in is the one currently active.
    /// </summary>
    [DllImport("user32.dll")]
    private static extern IntPtr GetActiveWindow();

    /// <summary>
    /// Do not create an instance of EditorUserInteraction directly.
    /// Instances of this class should only be created by calling the
    /// DisableUserInput() method of the Editor.
    /// </summary>
    internal unsafe EditorUserInteraction(Editor editor, Window window)
    {
      if ((object) window == null)
        throw new ArgumentException("Invalid window");
      WindowInteropHelper helper = new WindowInteropHelper(window);
      if ((object) helper == null)
        throw new ArgumentException("Invalid window");
      IntPtr handle = helper.Handle;
      // Input can only be blocked from the active window; any other handle is rejected before
      // native memory is allocated.
      if (handle != GetActiveWindow())
        throw new ArgumentException("Window is not active");
      // 56 bytes is the size reserved for the native object that ConstructUserInteraction builds
      // in place.
      AcMgUserInteraction* memory = (AcMgUserInteraction*) NativeMethods.Allocate(56UL);
      // Stays false if construction throws, so the finally block frees the raw memory instead of
      // leaking it.
      bool constructed = false;
      AcMgUserInteraction* local1;
      try
      {
        // A null allocation leaves m_pUI null, and later release then does nothing.
        if (memory != null)
          local1 = NativeMethods.ConstructUserInteraction(memory, editor.Document.GetImpObj(), true);
        else
          local1 = null;
        constructed = true;
      }
      finally
      {
        if (!constructed)
        {
          NativeMethods.Free(memory);
        }
      }
      this.m_pUI = local1;
    }

    /// <summary>
    /// Do not create an instance of EditorUserInteraction directly.
    /// Instances of this class should only be created by calling the
    /// DisableUserInput() method of the Editor.
    /// </summary>
    internal unsafe EditorUserInteraction(Editor editor, System.Windows.Forms.Control modalForm)
    {
      // Reading Handle creates the form's window handle if it does not exist yet.
      IntPtr handle = modalForm.Handle;
      // Same active-window rule as the WPF constructor.
      if (handle != GetActiveWindow())
        throw new ArgumentException("Form is not active");
      AcMgUserInteraction* memory = (AcMgUserInteraction*) NativeMethods.Allocate(56UL);
      bool constructed = false;
      AcMgUserInteraction* local1;
      try
      {
        if (memory != null)
          local1 = NativeMethods.ConstructUserInteraction(memory, editor.Document.GetImpObj(), true);
        else
          local1 = null;
        constructed = true;
      }
      finally
      {
        if (!constructed)
        {
          NativeMethods.Free(memory);
        }
      }
      this.m_pUI = local1;
    }

    /// <summary>
    /// This method can be used to stop user interaction, 
    /// other than having the instance of this class 
    /// destroyed. If not called, the user interaction will
    /// be stopped when the instance is destroyed (i.e. Dispose is called).
    /// </summary>
    public void End()
    {
      if (this == null)
        return;
      this.Dispose();
    }

    /// <summary>
    /// Destroys the native object before freeing its memory, then clears the field so a second End
    /// or Dispose is a no-op.
    /// </summary>
    private unsafe void ReleaseUserInteraction()
    {
      AcMgUserInteraction* ptr1 = this.m_pUI;
      if (ptr1 == null)
        return;
      AcMgUserInteraction* ptr2 = ptr1;
      NativeMethods.DestroyUserInteraction(ptr2);
      NativeMethods.Free(ptr2);
      this.m_pUI = null;
    }

    /// <summary>
    /// Implements the IDisposable pattern
    /// </summary>
    protected void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
    {
      // There is no finalizer, so the native object is released only through an explicit Dispose
      // or End.
      if (bDisposing)
        this.ReleaseUserInteraction();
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
