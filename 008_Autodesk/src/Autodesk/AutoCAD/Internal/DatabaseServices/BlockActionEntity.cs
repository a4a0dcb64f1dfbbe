/*
 * Wraps the native AcDbBlockActionEntity as an entity-side subclass of BlockElementEntity and
 * serves as the base of BlockLookupActionEntity.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System;

using BlkParameterRsaFramework;

namespace Autodesk.AutoCAD.Internal.DatabaseServices
{
	/// <summary>
	/// .NET wrapper class for AcDbBlockActionEntity.
	/// </summary>
  [Wrapper("AcDbBlockActionEntity")] 
  public class BlockActionEntity : BlockElementEntity
  {
    /// <summary>
    /// Returns the native address typed as AcDbBlockElementEntity, the same pointer type the base
    /// class accessor yields.
    /// </summary>
    internal unsafe new AcDbBlockElementEntity* GetImpObj() 
    { 
      IntPtr unmanagedObjPtr = UnmanagedObject;
      void* ret = unmanagedObjPtr.ToPointer();
      GC.KeepAlive(this);
      return (AcDbBlockElementEntity*)ret;
    }

    protected internal BlockActionEntity(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) {}
  }
}
