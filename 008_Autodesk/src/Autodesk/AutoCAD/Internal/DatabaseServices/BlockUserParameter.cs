/*
 * Wraps the native AcDbBlockUserParameter as a Block1PointParameter subclass, adding only a typed
 * pointer accessor and a forwarding constructor.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System;

using Autodesk.AutoCAD.Internal;
using BlkParameterConstraints;
using BlkParameterConstraints.BlockParameterType;
using BlkActionExecution;
using BlkParameterRsaFramework;
using BlkParameterAssocNetwork;
using BlkLookupParameterRsaFramework;using Autodesk.AutoCAD.Internal.PropertyInspector;

namespace Autodesk.AutoCAD.Internal.DatabaseServices
{
  /// <summary>
  /// .NET wrapper class for AcDbBlockUserParameter.
  /// </summary>
  [Wrapper("AcDbBlockUserParameter")]
  public class BlockUserParameter : Block1PointParameter
  {
    /// <summary>
    /// Hides the base accessor; the address is the same UnmanagedObject value, and only its pointer
    /// type changes to AcDbBlockUserParameter.
    /// </summary>
    internal unsafe new AcDbBlockUserParameter* GetImpObj() 
    { 
      IntPtr unmanagedObjPtr = UnmanagedObject;
      void* ret = unmanagedObjPtr.ToPointer();
      GC.KeepAlive(this);
      return (AcDbBlockUserParameter*)ret;
    }

    /// <summary>
    /// The pointer and ownership flag pass through to Block1PointParameter.
    /// </summary>
    protected internal BlockUserParameter(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) {}
  }
}
