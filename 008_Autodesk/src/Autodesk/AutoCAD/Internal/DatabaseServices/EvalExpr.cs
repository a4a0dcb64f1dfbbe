/*
 * Wraps the native AcDbEvalExpr as a DBObject subclass and is the root of the evaluation wrappers
 * that EvalConnectable, BlockElement and the block parameter and action classes extend.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System;
using Autodesk.AutoCAD.Internal;
using EvalExprFramework;
using BlkParameterConstraints;
using BlkParameterConstraints.NumericType;
using BlkParameterConstraints.BlockParameterType;
using BlkParameterConstraints.StringParameterType;

using BlkActionExecution;
using BlkParameterRsaFramework;
using BlkParameterAssocNetwork;
using BlkLookupParameterRsaFramework;

namespace Autodesk.AutoCAD.Internal.DatabaseServices
{
  /// <summary>
  /// .NET wrapper class for AcDbEvalExpr.
  /// </summary>
  [Wrapper("AcDbEvalExpr")] 
  public class EvalExpr : DBObject
  {
    /// <summary>
    /// Hides DBObject's accessor with a pointer typed as AcDbEvalExpr, taken from UnmanagedObject.
    /// </summary>
    internal unsafe new AcDbEvalExpr* GetImpObj() 
    { 
      IntPtr unmanagedObjPtr = UnmanagedObject;
      void* ret = unmanagedObjPtr.ToPointer();
      GC.KeepAlive(this);
      return (AcDbEvalExpr*)ret;
    }

    /// <summary>
    /// The pointer and ownership flag are handed to DBObject.
    /// </summary>
    protected internal EvalExpr(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) {}
  }
}
