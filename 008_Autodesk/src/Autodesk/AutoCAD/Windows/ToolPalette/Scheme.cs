/*
 * Defines three managed views over native tool palette objects. Scheme wraps one native scheme: it
 * loads, unloads or saves its catalogs, optionally filtered by catalog type and load or save
 * flags, and hands out a CatalogSet for a flag combination. SchemeCollection lists the schemes
 * held by a native manager and looks each one up by index on demand. CatalogSet wraps a native
 * catalog set, returns its Scheme and exposes its items as a CatalogItemCollection in catalog-set
 * mode. Related objects are returned as new wrappers created with autoDelete false.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Windows.ToolPalette
{
/// <summary>
  /// Summary description for Scheme
  /// </summary>
  [Autodesk.AutoCAD.Runtime.Wrapper("AcTcScheme")]
  public sealed class Scheme : DisposableWrapper
  {
    #region Wrapper methods
    unsafe internal AcTcScheme* GetImpObj()
    {
      IntPtr hPtr = this.UnmanagedObject;
      return (AcTcScheme*)hPtr.ToPointer();
    }

    static internal Scheme Create(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool bAutoDelete)
    {
			return new Scheme(unmanagedPointer, bAutoDelete);
		}
    
    // Constructor
		protected Scheme(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete ) : base( unmanagedPointer, autoDelete )
      {
      }
    // Methods
    ///////////////////////////////////////////////////////////////////////////////////
    // because the unmanaged object has been deleted directly is sptel so we can't do it here
    protected override sealed void DeleteUnmanagedObject() {}
    #endregion

    public unsafe CatalogSet GetCatalogSet(CatalogTypeFlags flags)
    {
      // The flag enum is passed to native code as uint, and the resulting pointer is wrapped with
      // autoDelete false.
      IntPtr ptr = new IntPtr((void*) Module1.dnp(GetImpObj(), (uint) flags));
      return CatalogSet.Create(ptr, false);
    }

    /// <summary>
    /// This method and the no-argument UnloadCatalogs and SaveCatalogs call the native overload
    /// without flags; the flagged overloads pass each flag enum as uint.
    /// </summary>
    public unsafe void LoadCatalogs()
    {
      Interop.CheckBoolean(Module1.dnn(GetImpObj()));
    }

    public unsafe void LoadCatalogs(CatalogTypeFlags flags, LoadFlags loadFlags)
    {
      Interop.CheckBoolean(Module1.dnn(GetImpObj(), (uint) flags, (uint) loadFlags));
    }

    public unsafe void UnloadCatalogs()
    {
      Interop.CheckBoolean(Module1.dnm(GetImpObj()));
    }

    public unsafe void UnloadCatalogs(CatalogTypeFlags flags)
    {
      Interop.CheckBoolean(Module1.dnm(GetImpObj(), (uint) flags));
    }

    public unsafe void SaveCatalogs()
    {
      Interop.CheckBoolean(Module1.dnl(GetImpObj()));
    }
    
    public unsafe void SaveCatalogs(CatalogTypeFlags flags, SaveFlags saveFlags)
    {
      Interop.CheckBoolean(Module1.dnl(GetImpObj(), (uint) flags, (uint) saveFlags));
    }
  }

  /// <summary>
  /// Summary description for SchemeCollection
  /// </summary>
  public sealed partial class SchemeCollection : ICollection
  {
    /// <summary>
    /// The native manager pointer; it is non-null after construction, since the constructor throws
    /// ArgumentNullException on null.
    /// </summary>
    private unsafe AcTcManager* m_mgr;
    #region Wrapper methods
    internal unsafe SchemeCollection(AcTcManager* mgr)
    {
      this.m_mgr = mgr;
      if (mgr == null)
        throw new ArgumentNullException();
      }
    #region Methods and Properties

    public unsafe int Count
    { 
      get { return(int) Module1.dnk(m_mgr); }
      // Count is read-only in effect: setting it always throws InvalidOperationException.
      set { throw new InvalidOperationException(); }
    }
    
    public unsafe Scheme this[int index]
    { get {
        // Valid indexes are 0 to Count - 1, checked against a fresh native count on each call.
        if (((index >= 0) && ((long) (uint) index) < Module1.dnk(m_mgr))){
          IntPtr ptr = new IntPtr((void*) Module1.dnh(m_mgr, index));
          return Scheme.Create(ptr, false);
        }
        throw new ArgumentOutOfRangeException();
        }
      }
    
    public unsafe IEnumerator GetEnumerator()
    {
      return new SchemeEnumeratorImpl(m_mgr);
    }    

    void System.Collections.ICollection.CopyTo(Array array, int index)
    {
      for (int i = 0;i < Count; i++)
        array.SetValue(this[i], i + index);
    }    

    /// <summary>
    /// array must have room for Count elements starting at index; each element comes from the
    /// indexer, so every copy creates new Scheme wrappers.
    /// </summary>
    public void CopyTo(Scheme[] array, int index)
    {
      for (int i = 0;i < Count; i++)
        array[i + index] = this[i];
    }
    
    public unsafe void Remove(Scheme scheme)
    {
      if (scheme == (Scheme) null)
        throw new ArgumentNullException();
      // Removes by native pointer, and the outcome goes to Interop.CheckBoolean.
      Interop.CheckBoolean(Module1.dni(m_mgr, scheme.GetImpObj()));
    }
    
    public unsafe void Remove(string name)
    {
      // If Find does not resolve the name it returns null, which is reported as ArgumentException
      // before any native removal.
      Scheme scheme = this.Find(name);
      if (scheme == (Scheme) null)
        throw new ArgumentException();
      if (scheme == (Scheme) null)
        throw new ArgumentNullException();
      Interop.CheckBoolean(Module1.dni(m_mgr, scheme.GetImpObj()));
    }
    
    object System.Collections.ICollection.SyncRoot
    { get { return null; } }
    
    bool System.Collections.ICollection.IsSynchronized
    { 
      [return:MarshalAs(UnmanagedType.U1)]
      get { return false; }
      }

    #endregion
    #endregion
  }

  /// <summary>
  /// Summary description for CatalogSet
  /// </summary>
  [Autodesk.AutoCAD.Runtime.Wrapper("AcTcCatalogSet")]
  public class CatalogSet : DisposableWrapper
  {
    #region Wrapper methods
    unsafe internal AcTcCatalogSet* GetImpObj()
    {
      IntPtr hPtr = this.UnmanagedObject;
      return (AcTcCatalogSet*)hPtr.ToPointer();
    }

    static internal CatalogSet Create(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool bAutoDelete)
    {
			return new CatalogSet(unmanagedPointer, bAutoDelete);
		}
    
    // Constructor
		protected CatalogSet(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete ) : base( unmanagedPointer, autoDelete )
      {
      }

    // Methods
    protected override void DeleteUnmanagedObject()
    {
    }
    #endregion

    public unsafe Scheme Scheme
    { 
			get	{
        // Returns the set's scheme as a new wrapper with autoDelete false.
        IntPtr ptr = new IntPtr((void*) Module1.dgp(GetImpObj()));
				return Scheme.Create(ptr, false);
      	}
    }

    /// <summary>
    /// Builds a new CatalogItemCollection on each read through the catalog-set constructor, so its
    /// Count, indexer and Add act on this set's native items.
    /// </summary>
    public unsafe CatalogItemCollection Catalogs
    { get { return new CatalogItemCollection(this.GetImpObj()); } }
    
    public unsafe void LoadCatalogs()
    {
      Interop.CheckBoolean(Module1.dgm(GetImpObj()));
      }

    /// <summary>
    /// options are passed as uint to the flagged overload of the same native call.
    /// </summary>
    public unsafe void LoadCatalogs(LoadFlags options)
    {
      Interop.CheckBoolean(Module1.dgm(GetImpObj(), (uint) options));
      }

    public unsafe void UnloadCatalogs()
    {
      Interop.CheckBoolean(Module1.dgl(GetImpObj()));
    }
    
    public unsafe void SaveCatalogs()
    {
      Interop.CheckBoolean(Module1.dgk(GetImpObj()));
    }

    public unsafe void SaveCatalogs(SaveFlags flags)
    {
      Interop.CheckBoolean(Module1.dgk(GetImpObj(), (uint) flags));
    }
	}
}
