/*
 * Wraps the native AcDbBlockLookupActionEntity as a BlockActionEntity subclass, adding only a
 * typed pointer accessor and a forwarding constructor.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System;

using BlkLookupParameterRsaFramework;

namespace Autodesk.AutoCAD.Internal.DatabaseServices
{
	/// <summary>
	/// .NET wrapper class for AcDbBlockLookupActionEntity.
	/// </summary>
  [Wrapper("AcDbBlockLookupActionEntity")]
  public class BlockLookupActionEntity: BlockActionEntity
  {
    /// <summary>
    /// Hides BlockActionEntity's accessor, returning the same address typed as
    /// AcDbBlockLookupActionEntity.
    /// </summary>
    internal unsafe new AcDbBlockLookupActionEntity* GetImpObj() 
    { 
      IntPtr unmanagedObjPtr = UnmanagedObject;
      void* ret = unmanagedObjPtr.ToPointer();
      GC.KeepAlive(this);
      return (AcDbBlockLookupActionEntity*)ret;
    }

    /// <summary>
    /// The pointer and ownership flag go to BlockActionEntity.
    /// </summary>
    protected internal BlockLookupActionEntity(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) { }
  }
}
