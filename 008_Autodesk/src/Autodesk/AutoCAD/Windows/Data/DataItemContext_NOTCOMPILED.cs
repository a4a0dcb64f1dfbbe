/*
 * Wraps a native context and registers a native reactor, constructed around this object, with the
 * context manager. Disposal runs internalDispose before the base dispose, on both the explicit
 * path and the finalizer path.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Windows.Data
{
  internal partial class DataItemContext : DynamicObject
  {
    private unsafe DataItemContextReactor* mpReactor;

    /// <summary>
    /// A null context creates and registers no reactor. The reactor is constructed in a 16-byte
    /// block from OperatorNew, and the inner finally frees that block if construction throws. If
    /// anything else throws, the outer finally releases the base wrapper with base.Dispose(true).
    /// </summary>
    public unsafe DataItemContext(AcDiContext* pContext) : base((AcDiDynamicObject*)pContext)
    {
      bool flag = false;
      try
      {
        if (pContext != null)
        {
          DataItemContextReactor* ptr1 = (DataItemContextReactor*)NativeMethods.OperatorNew(16UL);
          bool flag1 = false;
          DataItemContextReactor* ptr2;
          try
          {
            if (ptr1 != null)
            {
              ptr2 = NativeMethods.ConstructDataItemContextReactor(ptr1, this);
              flag1 = true;
            }
            else
            {
              ptr2 = null;
              flag1 = true;
            }
          }
          finally
          {
            if (!flag1 && ptr1 != null)
              NativeMethods.OperatorDelete((void*)ptr1, 16UL);
          }
          this.mpReactor = ptr2;
          AcDiContextManager* contextManager = NativeMethods.GetContextManager();
          DataItemContextReactor* mpReactor = this.mpReactor;
          NativeMethods.AddContextReactor(contextManager, (AcDiContextReactor*)mpReactor);
        }
        GC.KeepAlive(this);
        flag = true;
      }
      finally
      {
        if (!flag)
          base.Dispose(true);
      }
    }

    private void DisposeManaged()
    {
      this.internalDispose();
    }

    /// <summary>
    /// The finally blocks make sure the base object is disposed even if internalDispose throws.
    /// True is passed to the base only on the explicit path.
    /// </summary>
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
    {
      if (A_0)
      {
        try
        {
          this.DisposeManaged();
        }
        finally
        {
          base.Dispose(true);
        }
      }
      else
      {
        try
        {
          this.internalDispose();
        }
        finally
        {
          base.Dispose(false);
        }
      }
    }
  }
}
