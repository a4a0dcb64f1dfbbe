/*
 * Exposes the native AcDbBlock1PtParameter to managed code as a BlockParameter subclass that adds
 * only a typed pointer accessor and a pass-through constructor.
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
  [Wrapper("AcDbBlock1PtParameter")] 
  public class Block1PointParameter : BlockParameter
  {
    internal unsafe new AcDbBlock1PtParameter* GetImpObj() 
    { 
      IntPtr unmanagedObjPtr = UnmanagedObject;
      void* ret = unmanagedObjPtr.ToPointer();
      // Keeps the wrapper reachable until the pointer has been read, so finalization cannot
      // release the native object mid-call.
      GC.KeepAlive(this);
      return (AcDbBlock1PtParameter*)ret;
    }

    /// <summary>
    /// Passes the native pointer and ownership flag unchanged to BlockParameter.
    /// </summary>
    protected internal Block1PointParameter(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) {}
  }
}
