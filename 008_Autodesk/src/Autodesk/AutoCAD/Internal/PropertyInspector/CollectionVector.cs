/*
 * Wraps a native CCollectionVector through DisposableWrapper and forwards each operation to a
 * NativeMethods entry point, using the native pointer from GetImpObj. Elements cross the boundary
 * as native pointers taken from a CollectableObject or another CollectionVector. Item wraps the
 * pointer the native side returns in a new CollectableObject. The parameterless Cleanup,
 * DestroyControls and NestCategories overloads pass false for zeroBased. Where GC.KeepAlive
 * follows a native call, it keeps the wrapper reachable until that call has returned.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal.PropertyInspector
{
  [Wrapper("CCollectionVector")]
  public class CollectionVector : DisposableWrapper
  {
    /// <summary>
    /// Reinterprets the wrapped UnmanagedObject handle as a CCollectionVector pointer; KeepAlive
    /// keeps the wrapper from being finalized before the pointer has been read.
    /// </summary>
    unsafe internal CCollectionVector* GetImpObj()
    {
      CCollectionVector* returnValue =
        (CCollectionVector*)UnmanagedObject.ToPointer();
      GC.KeepAlive(this);
      return returnValue;
    }
    internal CollectionVector(System.IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete) :
      base(unmanagedPointer, autoDelete)
    {
    }
    public unsafe int Count()
    {
      int returnValue = NativeMethods.CollectionVectorCount(this.GetImpObj());
      GC.KeepAlive(this);
      return returnValue;
    }
    /// <summary>
    /// Both Add overloads read the argument's native pointer, so a null argument throws
    /// NullReferenceException before any native call is made.
    /// </summary>
    public unsafe void Add(CollectionVector vector) { NativeMethods.CollectionVectorAdd(this.GetImpObj(), vector.GetImpObj()); }
    public unsafe void Add(CollectableObject value){NativeMethods.CollectionVectorAdd(this.GetImpObj(), value.GetImpObj());}
    /// <summary>
    /// The index goes to native code unchanged, and NativeMethods.WrapCollectableObject turns the
    /// returned pointer into a managed CollectableObject.
    /// </summary>
    public unsafe CollectableObject Item(int index)
    {
      CollectableObject returnValue =
        NativeMethods.WrapCollectableObject(NativeMethods.CollectionVectorItem(this.GetImpObj(), index));
      GC.KeepAlive(this);
      return returnValue;
    }
    public unsafe void RemoveAt(int index) { NativeMethods.CollectionVectorRemoveAt(this.GetImpObj(), index); }
    public unsafe void RemoveDynamicCollectables() { NativeMethods.CollectionVectorRemoveDynamicCollectables(this.GetImpObj()); }
    public unsafe void SetAt(int index, CollectableObject value) { NativeMethods.CollectionVectorSetAt(this.GetImpObj(), index, value.GetImpObj()); }
    public unsafe void InsertAt(int index, CollectableObject value) { NativeMethods.CollectionVectorInsertAt(this.GetImpObj(), index, value.GetImpObj()); }
    /// <summary>
    /// begin and finish go to native code unchanged, so the native sort's range rules apply;
    /// SortVectorByWeights takes the same pair.
    /// </summary>
    public unsafe void Sort(int begin, int finish) { NativeMethods.CollectionVectorSort(this.GetImpObj(), begin, finish); }
    public unsafe void SortVectorByWeights(int begin, int finish) { NativeMethods.CollectionVectorSortByWeights(this.GetImpObj(), begin, finish); }
    public unsafe void Cleanup([MarshalAs(UnmanagedType.U1)] bool zeroBased) { NativeMethods.CollectionVectorCleanup(this.GetImpObj(), zeroBased); }
    public unsafe void Cleanup() { NativeMethods.CollectionVectorCleanup(this.GetImpObj(), false); }
    public unsafe void RemoveAll() { NativeMethods.CollectionVectorRemoveAll(this.GetImpObj()); }
    public unsafe void DestroyControls([MarshalAs(UnmanagedType.U1)] bool zeroBased)
    {
      NativeMethods.CollectionVectorDestroyControls(this.GetImpObj(), zeroBased);
      GC.KeepAlive(this);
    }
    public unsafe void DestroyControls()
    {
      NativeMethods.CollectionVectorDestroyControls(this.GetImpObj(), false);
      GC.KeepAlive(this);
    }
    public unsafe void NestCategories([MarshalAs(UnmanagedType.U1)] bool zeroBased)
    {
      NativeMethods.CollectionVectorNestCategories(this.GetImpObj(), zeroBased);
      GC.KeepAlive(this);
    }
    public unsafe void NestCategories()
    {
      NativeMethods.CollectionVectorNestCategories(this.GetImpObj(), false);
      GC.KeepAlive(this);
    }
  }
}
