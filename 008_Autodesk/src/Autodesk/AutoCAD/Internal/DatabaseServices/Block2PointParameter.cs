/*
 * Exposes the native AcDbBlock2PtParameter as a managed BlockParameter subclass that
 * BlockFlipParameter builds on; it adds only a typed pointer accessor and a pass-through
 * constructor.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System;

using Autodesk.AutoCAD.Internal;
using BlkParameterConstraints;
using BlkParameterConstraints.BlockParameterType;
using BlkParameterConstraints.StringParameterType;
using BlkParameterConstraints.BoundaryType;
using BlkParameterConstraints.NumericType;
using BlkActionExecution;
using BlkParameterRsaFramework;
using BlkParameterAssocNetwork;
using BlkLookupParameterRsaFramework;

namespace Autodesk.AutoCAD.Internal.DatabaseServices
{
  /// <summary>
  /// .NET wrapper class for AcDbBlock2PtParameter.
  /// </summary>
  [Wrapper("AcDbBlock2PtParameter")] 
  public class Block2PointParameter : BlockParameter
  {
    /// <summary>
    /// Hides BlockParameter's accessor with 'new', returning the same native address typed as
    /// AcDbBlock2PtParameter.
    /// </summary>
    internal unsafe new AcDbBlock2PtParameter* GetImpObj() 
    { 
      IntPtr unmanagedObjPtr = UnmanagedObject;
      void* ret = unmanagedObjPtr.ToPointer();
      GC.KeepAlive(this);
      return (AcDbBlock2PtParameter*)ret;
    }

    /// <summary>
    /// Forwards the pointer and ownership flag to BlockParameter.
    /// </summary>
    protected internal Block2PointParameter(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) {}
  }
}
