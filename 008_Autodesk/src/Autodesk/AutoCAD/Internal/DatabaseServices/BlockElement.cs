/*
 * Declares two wrappers: EvalGraph, a DBObject over the native AcDbEvalGraph, and BlockElement,
 * over AcDbBlockElement, which sits between EvalConnectable and both BlockParameter and
 * BlockAction. Each one only narrows the native pointer type and forwards construction to its
 * base.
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
  /// .NET wrapper class for AcDbEvalGraph.
  /// </summary>
  [Wrapper("AcDbEvalGraph")] 
  public class EvalGraph : DBObject
  {
    /// <summary>
    /// Typed pointer accessor for the graph; it hides the DBObject version.
    /// </summary>
    internal unsafe new AcDbEvalGraph* GetImpObj() 
    { 
      IntPtr unmanagedObjPtr = UnmanagedObject;
      void* ret = unmanagedObjPtr.ToPointer();
      GC.KeepAlive(this);
      return (AcDbEvalGraph*)ret;
    }

    /// <summary>
    /// Forwards the pointer and ownership flag to DBObject.
    /// </summary>
    protected internal EvalGraph(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) {}
  }

  /// <summary>
  /// .NET wrapper class for AcDbBlockElement.
  /// </summary>
  [Wrapper("AcDbBlockElement")] 
  public class BlockElement : EvalConnectable
  {
    /// <summary>
    /// Same accessor pattern, typed as AcDbBlockElement; subclasses hide it again with their own
    /// narrower pointer types.
    /// </summary>
    internal unsafe new AcDbBlockElement* GetImpObj() 
    { 
      IntPtr unmanagedObjPtr = UnmanagedObject;
      void* ret = unmanagedObjPtr.ToPointer();
      GC.KeepAlive(this);
      return (AcDbBlockElement*)ret;
    }

    protected internal BlockElement(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) {}
  }
}
