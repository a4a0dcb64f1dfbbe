/*
 * Wraps a native catalog item as a managed object and exposes its tree structure, flags and images
 * through thin calls into Module1. Each member first turns the wrapper's UnmanagedObject handle
 * back into a typed pointer with GetImpObj, then passes that pointer to a native function. Related
 * objects such as Root, Parent, Scheme, ImageList and OverlayImage come back as wrappers created
 * with autoDelete false. Child access by GetChild is checked against ChildCount. Void members hand
 * the native result to Interop.CheckBoolean instead of returning it.
 */
using System;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Windows.ToolPalette
{
/// <summary>
  /// Summary description for CatalogItem
  /// </summary>
  [Autodesk.AutoCAD.Runtime.Wrapper("AcTcCatalogItem")]
  public partial class CatalogItem : DisposableWrapper
  {
    #region Wrapper methods
    /// <summary>
    /// Reinterprets the stored UnmanagedObject handle as the native item pointer; every member
    /// below goes through this, and StockTool casts its result further.
    /// </summary>
    unsafe internal AcTcCatalogItem* GetImpObj()
    {
      IntPtr hPtr = this.UnmanagedObject;
      return (AcTcCatalogItem*)hPtr.ToPointer();
    }

    // Constructor
    #region constructor

    protected CatalogItem () { }    

    // Constructor
    protected CatalogItem(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete ) : base( unmanagedPointer, autoDelete )
      {
      }

    // Methods
    protected override void DeleteUnmanagedObject()
    {
    }
    #endregion
    #endregion
    
    public unsafe bool HasChildren
    { 
      // The getter maps any nonzero native result to true and zero to false: for example, 5
      // becomes byte 1, and 1 != 0 gives true. The other bool getters in this class use the same
      // pattern.
      [return:MarshalAs(UnmanagedType.U1)]
      get { return(byte) ((Module1.dkf(GetImpObj()) == 0) ? 0 : 1) != (byte) 0; }
    }

    public unsafe AccessRight AccessRight
    {
      get { return (AccessRight)Module1.dkc(GetImpObj()); }
   		// The managed value is cast by number to the native enum, with no mapping in between;
   		// ItemOptions below does the same.
   		set { Interop.CheckBoolean(Module1.dkb(GetImpObj(), (AcTc.AccessRight) value)); }
        }
    
    public unsafe bool IsReadOnly
    { 
      [return:MarshalAs(UnmanagedType.U1)]
      get { 
        return(byte) (( Module1.dka(GetImpObj()) == 0) ? 0 : 1) != (byte) 0; 
        }
    }

    public unsafe CatalogItem Root
    { 
			get	{
        // Each read hands the native root pointer to CatalogItem.Create with autoDelete false;
        // Parent does the same with its own native call.
        IntPtr ptr = new IntPtr((void*) Module1.dis(GetImpObj()));
				return CatalogItem.Create(ptr, false);
      	}
      }

    public unsafe Scheme Scheme
    { 
			get	{
        IntPtr ptr = new IntPtr((void*) Module1.dir(GetImpObj()));
				return Scheme.Create(ptr, false);
        	}
   	}
    
    public unsafe CatalogItem Parent
    { 
			get	{
        IntPtr ptr = new IntPtr((void*) Module1.diq(GetImpObj()));
				return CatalogItem.Create(ptr, false);
      	}
      // value must be non-null, since its GetImpObj is called to get the new parent's native
      // pointer.
      set { Module1.dip(GetImpObj(), value.GetImpObj()); }
    }
    
    public unsafe bool IsRoot
    { 
      [return:MarshalAs(UnmanagedType.U1)]
      get { return(byte) (( Module1.dio(GetImpObj()) == 0) ? 0 : 1) != (byte) 0; }
    }

    public unsafe bool IsLink
    { 
      [return:MarshalAs(UnmanagedType.U1)]
      get { return(byte) ((Module1.din(GetImpObj()) == 0) ? 0 : 1) != (byte) 0; }
    }

    public unsafe bool IsLinkLoaded
    { 
      [return:MarshalAs(UnmanagedType.U1)]
      get { 
        return(byte) ((Module1.dim(GetImpObj()) == 0) ? 0 : 1) != (byte) 0;
        }
    }

    public unsafe ImageList ImageList
    {
			get	{
        IntPtr ptr = new IntPtr((void*) Module1.dil(GetImpObj()));
				return ImageList.Create(ptr, false);
        	}
   	}

    public unsafe bool Refresh
    { 
      [return:MarshalAs(UnmanagedType.U1)]
      get { 
        return(byte) ((Module1.dif(GetImpObj()) == 0) ? 0 : 1) != (byte) 0;
        }
      // The setter sends 1 for true and 0 for false to the native call; AutoRefresh uses the same
      // conversion.
      [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes")]
      [param:MarshalAs(UnmanagedType.U1)]
      set { Module1.die(GetImpObj(), value ? 1 : 0); }
    }
    
    public unsafe bool CanRefresh
    { 
      [return:MarshalAs(UnmanagedType.U1)]
      get { return(byte) (( Module1.did(GetImpObj()) == 0) ? 0 : 1) != (byte) 0; }
    }

    public unsafe bool AutoRefresh
    { 
      [return:MarshalAs(UnmanagedType.U1)]
      get { return(byte) ((Module1.dic(GetImpObj()) == 0) ? 0 : 1) != (byte) 0; }
      [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes")]
      [param:MarshalAs(UnmanagedType.U1)]
      set { Module1.dib(GetImpObj(), value ? 1 : 0); }
    }

    public unsafe Image OverlayImage
    { 
      get { 
        IntPtr ptr = new IntPtr((void*) Module1.dhr(GetImpObj()));
        return Image.Create(ptr , false);
        }

      // value must be non-null because its native pointer is read; the native result goes to
      // Interop.CheckBoolean.
      set { Interop.CheckBoolean(Module1.dhq(GetImpObj(), value.GetImpObj())); }
    }
    
    public unsafe int TargetProductCount
    { get { return(int) Module1.dhl(GetImpObj()); } }
    
    /// <summary>
    /// Counts all children; GetChildCountFor narrows the count to one CatalogItemType through an
    /// overload of the same native function.
    /// </summary>
    public unsafe int ChildCount
    { get { return(int) Module1.dkj(GetImpObj()); } }

    public unsafe ItemOptionFlags ItemOptions
    {
      get { return (ItemOptionFlags)Module1.dhg(GetImpObj()); }
      set { Interop.CheckBoolean(Module1.dhf(GetImpObj(), (AcTc.ItemOption) value)); }
    }

    public unsafe void LoadLink()
    {
      Interop.CheckBoolean(Module1.dkp(GetImpObj()));
    }
   
    public unsafe int AddChild(CatalogItem newItem)
    {
      return(int) Module1.dkn(GetImpObj(), newItem.GetImpObj());
    }    

    /// <summary>
    /// index is passed straight through to native code without the range check that GetChild makes.
    /// </summary>
    public unsafe int InsertChild(int index, CatalogItem newItem)
    {
      return(int) Module1.dkm(GetImpObj(), index, newItem.GetImpObj());
    }
    
    public unsafe void DeleteChild(CatalogItem item)
    {
      Interop.CheckBoolean(Module1.dkl(GetImpObj(), item.GetImpObj()));
    }  

    public unsafe void DetachChild(CatalogItem item)
    {
      Interop.CheckBoolean(Module1.dkk(GetImpObj(), item.GetImpObj()));
    }
    
    public unsafe int GetChildCountFor(CatalogItemType type)
    {
      return(int) Module1.dkj(GetImpObj(), (AcTc.CatalogItemType) type);
    }  

    public unsafe CatalogItem GetChild(int index)
    {
      // Valid indexes run from 0 to ChildCount - 1. With three children, index 3 or -1 throws
      // ArgumentOutOfRangeException before any native lookup, and ChildCount is re-read from
      // native code on each call.
      if ((index >= 0) && (index < ChildCount)){
        IntPtr ptr = new IntPtr((void*) Module1.dki(GetImpObj(), index));
        return Create(ptr, false);
      }
      throw new ArgumentOutOfRangeException();
    }

    public unsafe CatalogItem GetNextChild(int index, CatalogItemType type)
    {
      // A null native pointer is turned into ArgumentOutOfRangeException rather than being
      // wrapped.
      AcTcCatalogItem* ptr2 = Module1.dkh(GetImpObj(), index, (AcTc.CatalogItemType) type);
      if (ptr2 == null)
        throw new ArgumentOutOfRangeException();
      IntPtr ptr = new IntPtr((void*) ptr2);
      return Create(ptr, false);
    }
    
    public unsafe void DeleteAllChildren()
    {
      Interop.CheckBoolean(Module1.dkg(GetImpObj()));
    }
    
    /// <summary>
    /// recursive is sent as 1 or 0; the three Delete...File methods below use the same conversion.
    /// </summary>
    public unsafe void AssignNewId([MarshalAs(UnmanagedType.U1)] bool recursive)
    {
      Interop.CheckBoolean(Module1.dhx(GetImpObj(), recursive ? 1 : 0));
    }
    
    public unsafe void DeleteImageFile([MarshalAs(UnmanagedType.U1)] bool recursive)
    {
      Interop.CheckBoolean(Module1.dhw(GetImpObj(), recursive ? 1 : 0));
    }
    
    public unsafe void DeleteLinkFile([MarshalAs(UnmanagedType.U1)] bool recursive)
    {
      Interop.CheckBoolean(Module1.dhu(GetImpObj(), recursive ? 1 : 0));
    }

    public unsafe void DeleteOverlayImageFile([MarshalAs(UnmanagedType.U1)] bool recursive)
    {
      Interop.CheckBoolean(Module1.dhm(GetImpObj(), recursive ? 1 : 0));
    }
    
    /// <summary>
    /// index is passed unchecked; TargetProductCount gives the number of entries.
    /// </summary>
    public unsafe void DeleteTargetProduct(int index)    
    {
      Interop.CheckBoolean(Module1.dhi(GetImpObj(), index));
    }
	}
}
