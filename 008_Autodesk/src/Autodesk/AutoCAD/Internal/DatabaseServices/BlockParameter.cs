/*
 * Wraps the native AcDbBlockParameter as a BlockElement subclass and is the common base of the
 * one-point and two-point parameter wrappers.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System;

using Autodesk.AutoCAD.Internal;
using BlkParameterConstraints;
using BlkParameterConstraints.BlockParameterType;
using BlkParameterConstraints.NumericType;
using BlkParameterConstraints.StringParameterType;
using BlkActionExecution;
using BlkParameterRsaFramework;
using BlkLookupParameterRsaFramework;
using BlkParameterAssocNetwork;using Autodesk.AutoCAD.Internal.PropertyInspector;

namespace Autodesk.AutoCAD.Internal.DatabaseServices
{
  /// <summary>
  /// .NET wrapper class for AcDbBlockParameter.
  /// </summary>
  [Wrapper("AcDbBlockParameter")] 
  public class BlockParameter : BlockElement
  {
    /// <summary>
    /// Reinterprets UnmanagedObject as an AcDbBlockParameter pointer; KeepAlive after ToPointer
    /// keeps the wrapper alive until the address is read.
    /// </summary>
    internal unsafe new AcDbBlockParameter* GetImpObj() 
    { 
      IntPtr unmanagedObjPtr = UnmanagedObject;
      void* ret = unmanagedObjPtr.ToPointer();
      GC.KeepAlive(this);
      return (AcDbBlockParameter*)ret;
    }

    /// <summary>
    /// Forwards the pointer and ownership flag to BlockElement.
    /// </summary>
    protected internal BlockParameter(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) {}
  }
}
