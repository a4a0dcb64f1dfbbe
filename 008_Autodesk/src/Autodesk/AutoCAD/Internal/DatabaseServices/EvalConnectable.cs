/*
 * Wraps the native AcDbEvalConnectable as an EvalExpr subclass, the layer between EvalExpr and
 * BlockElement in the wrapper hierarchy.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System;

using Autodesk.AutoCAD.Internal;
using BlkParameterConstraints;
using BlkParameterConstraints.BlockParameterType;
using BlkParameterConstraints.StringParameterType;
using BlkActionExecution;
using BlkParameterRsaFramework;
using BlkParameterAssocNetwork;
using BlkLookupParameterRsaFramework;

namespace Autodesk.AutoCAD.Internal.DatabaseServices
{
  /// <summary>
  /// .NET wrapper class for AcDbEvalConnectable.
  /// </summary>
  [Wrapper("AcDbEvalConnectable")] 
  public class EvalConnectable : EvalExpr
  {
    /// <summary>
    /// Hides EvalExpr's accessor, narrowing the pointer type to AcDbEvalConnectable; KeepAlive
    /// follows the read so the wrapper is not collected first.
    /// </summary>
    internal unsafe new AcDbEvalConnectable* GetImpObj() 
    { 
      IntPtr unmanagedObjPtr = UnmanagedObject;
      void* ret = unmanagedObjPtr.ToPointer();
      GC.KeepAlive(this);
      return (AcDbEvalConnectable*)ret;
    }

    /// <summary>
    /// Forwards to EvalExpr unchanged.
    /// </summary>
    protected internal EvalConnectable(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) {}
  }
}
