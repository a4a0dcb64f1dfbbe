/*
 * Exposes the native AcDbBlockAction as a managed BlockElement subclass, the base that
 * BlockLookupAction extends with its table counts.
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
  /// .NET wrapper class for AcDbBlockAction.
  /// </summary>
  [Wrapper("AcDbBlockAction")] 
  public class BlockAction : BlockElement
  {
    internal unsafe new AcDbBlockAction* GetImpObj() 
    { 
      IntPtr unmanagedObjPtr = UnmanagedObject;
      void* ret = unmanagedObjPtr.ToPointer();
      // Holds the wrapper alive until after ToPointer, so the native object is not released while
      // its address is being handed out.
      GC.KeepAlive(this);
      return (AcDbBlockAction*)ret;
    }

    /// <summary>
    /// autoDelete is passed on to BlockElement unchanged.
    /// </summary>
    protected internal BlockAction(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) {}
  }
}
