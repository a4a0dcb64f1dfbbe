/*
 * Wraps the native AcDbBlockLookupAction and exposes three read-only counts of its lookup table:
 * input columns, output columns and rows. Each getter passes this object's pointer to a native
 * getter on AcDbBlockLookupAction.ObjectCSharp and converts the unsigned result to int.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System;

using Autodesk.AutoCAD.Internal;
using BlkParameterConstraints;
using BlkParameterConstraints.BlockParameterType;
using BlkParameterConstraints.NumericType;
using BlkParameterConstraints.BoundaryType;
using BlkActionExecution;
using BlkParameterRsaFramework;
using BlkParameterAssocNetwork;
using BlkLookupParameterRsaFramework;

namespace Autodesk.AutoCAD.Internal.DatabaseServices
{
	/// <summary>
	/// .NET wrapper class for AcDbBlockLookupAction.
	/// </summary>
  [Wrapper("AcDbBlockLookupAction")] 
  public class BlockLookupAction : BlockAction
  {
    internal unsafe new AcDbBlockLookupAction* GetImpObj() 
    { 
      IntPtr unmanagedObjPtr = UnmanagedObject;
      void* ret = unmanagedObjPtr.ToPointer();
      GC.KeepAlive(this);
       return (AcDbBlockLookupAction*)ret;
    }

    protected internal BlockLookupAction(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) {}
    
    /// <summary>
    /// CheckItem - Number of input columns
    /// </summary>  
    public unsafe int NumberOfInputColumns
    {
      get 
      { 
        // The pointer from GetImpObj goes to the native getter as void*; KeepAlive after the call
        // keeps the wrapper, and the native object it may own, alive until the read completes.
        uint ret = AcDbBlockLookupAction.ObjectCSharp.get_m_nI((void*)GetImpObj());
        GC.KeepAlive(this);
        return (int)ret; 
      }
    }  
    
    /// <summary>
    /// CheckItem - Number of output columns
    /// </summary>
    public unsafe int NumberOfOutputColumns
    {
      get 
      { 
        // Same pattern as NumberOfInputColumns, reading the output column count.
        uint ret = AcDbBlockLookupAction.ObjectCSharp.get_m_nO((void*)GetImpObj());
        GC.KeepAlive(this);
        return (int)ret; 
      }
    }
    
    /// <summary>
    /// CheckItem - Number of rows in the table
    /// </summary>
    public unsafe int NumberOfRows
    {
      get 
      { 
        // Row count is read the same way; every value comes straight from native state, and
        // nothing is cached on the managed side.
        uint ret = AcDbBlockLookupAction.ObjectCSharp.get_m_nR((void*)GetImpObj());
        GC.KeepAlive(this);
        return (int)ret; 
      }
    }            
  }
}
