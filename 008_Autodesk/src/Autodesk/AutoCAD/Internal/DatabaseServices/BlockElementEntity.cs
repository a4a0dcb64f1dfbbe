/*
 * Wraps the native AcDbBlockElementEntity as an Entity subclass; BlockActionEntity and
 * BlockLookupActionEntity derive from it.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System;

using BlkParameterRsaFramework;

namespace Autodesk.AutoCAD.Internal.DatabaseServices
{
  /// <summary>
  /// .NET wrapper class for AcDbBlockElementEntity.
  /// </summary>
  [Wrapper("AcDbBlockElementEntity")] 
  public class BlockElementEntity: Entity
  {
    internal unsafe new AcDbBlockElementEntity* GetImpObj() 
    { 
      IntPtr unmanagedObjPtr = UnmanagedObject;
      void* ret = unmanagedObjPtr.ToPointer();
      // Keeps the wrapper reachable until the pointer has been read from UnmanagedObject.
      GC.KeepAlive(this);
      return (AcDbBlockElementEntity*)ret;
    }

    /// <summary>
    /// Hands the pointer and ownership flag to Entity.
    /// </summary>
    protected internal BlockElementEntity(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) {}
  }
}
