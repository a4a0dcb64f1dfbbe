/*
 * Wraps native IPE state structures over DisposableWrapper by reading and writing raw memory at
 * the wrapped pointer. Each GetImpObj reinterprets UnmanagedObject as the matching struct pointer.
 * The property accessors treat the struct's first field as an int of flags, a 64-bit Dimension
 * pointer or a one-byte bool. The two CopyFromUnmanagedObject factories allocate a new native
 * block with OperatorNew, copy-construct the source into it and hand it to a wrapper created with
 * autoDelete true. The paragraph, dimension and state wrappers override DeleteUnmanagedObject to
 * free their block. IPEUpdateUIEventArgs carries a force-update flag.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal
{
  [Wrapper("IPECharState")]
  public sealed partial class IPECharStateWrapper : DisposableWrapper, ICloneable
  {
    /// <summary>
    /// Returns a null pointer when the wrapped handle is IntPtr.Zero, since ToPointer of a zero
    /// IntPtr is null.
    /// </summary>
    unsafe internal IPECharState* GetImpObj()
    {
      IPECharState* returnValue = (IPECharState*) UnmanagedObject.ToPointer();
      GC.KeepAlive(this);
      return returnValue;
    }

    internal IPECharStateWrapper(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete) : 
      base(unmanagedPointer, autoDelete)
    {
    }

    /// <summary>
    /// bOK is set on both branches once the copy constructor returns, so the finally frees the new
    /// block only when CopyConstructIPECharState throws. When OperatorNew returns null, no
    /// exception is raised, and the result is a wrapper around a null pointer.
    /// </summary>
    unsafe internal static IPECharStateWrapper CopyFromUnmanagedObject(IntPtr unmanagedPointer)
    {
      IPECharState* pNewObject = (IPECharState*)NativeMethods.OperatorNew((ulong)sizeof(IPECharState));
      bool bOK = false;
      IPECharState* pState;
      try
      {
        if (pNewObject != null)
        {
          pState = NativeMethods.CopyConstructIPECharState((IPECharState*)pNewObject,
                                   (IPECharState*)unmanagedPointer.ToPointer());
          bOK = true;
        }
        else
        {
          pState = null;
          bOK = true;
        }
      }
      finally
      {
        if (!bOK)
          NativeMethods.OperatorDelete((void*)pNewObject, (ulong)sizeof(IPECharState));
      }
      // Passing autoDelete true makes the new wrapper responsible for the copied native block.
      IntPtr addrOfNewObject = new IntPtr((void*)pState);
      IPECharStateWrapper newObject = new IPECharStateWrapper(addrOfNewObject, true);
      
      return newObject;
    }

    public unsafe IPECharFlags Flags
    {
      get
      {
        // The flags are the first int of the native struct. Enum.ToObject accepts any int, so bits
        // with no named IPECharFlags member pass through unchanged.
        int cf = *(int*)GetImpObj();
        IPECharFlags f = (IPECharFlags) Enum.ToObject(typeof(IPECharFlags), cf);
        GC.KeepAlive(this);
        return f;
      }
      set
      {
        // Writes the enum's underlying value over the whole first int, replacing every flag bit at
        // once.
        int* impValue = (int*)GetImpObj();
        *impValue = (int)value;
      }
    }
  }

  [Wrapper("IPEParaState")]
  public sealed partial class IPEParagraphStateWrapper : DisposableWrapper, ICloneable
  {
    /// <summary>
    /// Releases the block with OperatorDelete and the struct's size without running a native
    /// destructor first, unlike IPEStateWrapper.
    /// </summary>
    protected sealed override unsafe void DeleteUnmanagedObject()
    {
      NativeMethods.OperatorDelete((void*)GetImpObj(), (ulong)sizeof(IPEParaState));
      GC.KeepAlive(this);
    }

    unsafe internal IPEParaState* GetImpObj()
    {
      IPEParaState* returnValue = (IPEParaState*) UnmanagedObject.ToPointer();
      GC.KeepAlive(this);
      return returnValue;
    }

    internal IPEParagraphStateWrapper(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete) : 
      base(unmanagedPointer, autoDelete)
    {
    }

    public unsafe IPEParagraphFlags Flags
    {
      get
      {
        // Read the same way as the character flags, from the first int of IPEParaState.
        int cf = *(int*)GetImpObj();
        IPEParagraphFlags f = (IPEParagraphFlags) Enum.ToObject(typeof(IPEParagraphFlags), cf);
        GC.KeepAlive(this);
        return f;
      }
      set
      {
        int* impValue = (int*)GetImpObj();
        *impValue = (int)value;
      }
    }
  }

  [Wrapper("IPEDimState")]
  public sealed partial class IPEDimensionStateWrapper : DisposableWrapper, ICloneable
  {
    protected sealed override unsafe void DeleteUnmanagedObject()
    {
      NativeMethods.OperatorDelete((void*)GetImpObj(), (ulong)sizeof(IPEDimState));
      GC.KeepAlive(this);
    }

    unsafe internal IPEDimState* GetImpObj()
    {
      IPEDimState* returnValue = (IPEDimState*) UnmanagedObject.ToPointer();
      GC.KeepAlive(this);
      return returnValue;
    }

    internal IPEDimensionStateWrapper(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete) : 
      base(unmanagedPointer, autoDelete)
    {
    }
    /// <summary>
    /// The getter wraps the stored native pointer through RXObject.Create, passing true, and casts
    /// the result to Dimension; the cast throws InvalidCastException for any other wrapper type.
    /// </summary>
    public unsafe Dimension Dimension
    {
      get
      {
        IPEDimState* impValue;
        impValue = GetImpObj();
        // Reading a long ties this layout to 64-bit pointers in the first eight bytes of
        // IPEDimState.
        IntPtr unmanagedAddress = new IntPtr(*(long*)impValue);
        Dimension returnValue = (Dimension) RXObject.Create(unmanagedAddress, true);
        GC.KeepAlive(this);
        return returnValue;
      }
      // Stores the Dimension's native address in the struct; a null value throws
      // NullReferenceException before anything is written.
      set
      {
        void* pValue = value.UnmanagedObject.ToPointer();
        IPEDimState* pThis = GetImpObj();
        *(long*)pThis = (long)pValue;
        GC.KeepAlive(this);
      }
    }
  }

  [Wrapper("IPEState")]
  public sealed partial class IPEStateWrapper : DisposableWrapper, ICloneable
  {
    /// <summary>
    /// Runs DestructIPEState before releasing the block. The null check covers wrappers built
    /// around a null pointer, such as those CopyFromUnmanagedObject returns when allocation fails.
    /// </summary>
    protected sealed override unsafe void DeleteUnmanagedObject()
    {
      {
        IPEState* impValue = GetImpObj();
        if (impValue != null)
        {
          NativeMethods.DestructIPEState(impValue);
          NativeMethods.OperatorDelete((void*)impValue, (ulong)sizeof(IPEState));
        }
      }
      GC.KeepAlive(this);
    }

    unsafe internal IPEState* GetImpObj()
    {
      IPEState* returnValue = (IPEState*) UnmanagedObject.ToPointer();
      GC.KeepAlive(this);
      return returnValue;
    }

    internal IPEStateWrapper(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete) : 
      base(unmanagedPointer, autoDelete)
    {
    }

    /// <summary>
    /// Uses the same copy-into-a-new-block pattern as IPECharStateWrapper.CopyFromUnmanagedObject,
    /// here with CopyConstructIPEState; the resulting wrapper's DeleteUnmanagedObject later
    /// destroys and frees the copy.
    /// </summary>
    unsafe internal static IPEStateWrapper CopyFromUnmanagedObject(IntPtr unmanagedPointer)
    {
      IPEState* pNewObject = (IPEState*)NativeMethods.OperatorNew((ulong)sizeof(IPEState));
      bool bOK = false;
      IPEState* pState;
      try
      {
        if (pNewObject != null)
        {
          pState = NativeMethods.CopyConstructIPEState((IPEState*)pNewObject,
                                             (IPEState*)unmanagedPointer.ToPointer());
          bOK = true;
        }
        else
        {
          pState = null;
          bOK = true;
        }
      }
      finally
      {
        if (!bOK)
          NativeMethods.OperatorDelete((void*)pNewObject, (ulong)sizeof(IPEState));
      }
      IntPtr addrOfNewObject = new IntPtr((void*)pState);
      IPEStateWrapper newObject = new IPEStateWrapper(addrOfNewObject, true);
      
      return newObject;
    }

    public unsafe bool UndoAvailable
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // Treats any nonzero first byte as true. The setter writes a C# bool through a bool
        // pointer, which stores 1 or 0 into that same byte.
        byte u8Value = *(byte*)GetImpObj();
        bool mValue = u8Value != 0;
        GC.KeepAlive(this);
        return mValue;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        bool* pThis = (bool*)GetImpObj();
        *pThis = value;
      }
    }

    /// <summary>
    /// Reports false in every case and reads nothing from the native state.
    /// </summary>
    public bool QuickStartLinkAvailable
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
  }

  /// <summary>
  /// Carries one flag, ForceUpdate, which is fixed at construction and read-only afterward.
  /// </summary>
  public class IPEUpdateUIEventArgs : System.EventArgs
  {
    bool mForceUpdate;
    public IPEUpdateUIEventArgs([MarshalAs(UnmanagedType.U1)] bool forceUpdate)
    {
      mForceUpdate = forceUpdate;
    }
    public bool ForceUpdate
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return mForceUpdate; }
    }
  }
}
