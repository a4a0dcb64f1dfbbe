/*
 * Wraps the native AcDbBlockLookupParameter as a Block1PointParameter subclass; apart from
 * construction it offers only a pointer accessor typed to the native class.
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
  /// .NET wrapper class for AcDbBlockLookupParameter.
  /// </summary>
  [Wrapper("AcDbBlockLookupParameter")] 
  public class BlockLookupParameter : Block1PointParameter
  {
    /// <summary>
    /// Hides Block1PointParameter's accessor with 'new', so which accessor runs depends on the
    /// static type of the reference it is called through.
    /// </summary>
    internal unsafe new AcDbBlockLookupParameter* GetImpObj() 
    { 
      IntPtr unmanagedObjPtr = UnmanagedObject;
      void* ret = unmanagedObjPtr.ToPointer();
      GC.KeepAlive(this);
      return (AcDbBlockLookupParameter*)ret;
    }

    /// <summary>
    /// Forwards both arguments unchanged to Block1PointParameter.
    /// </summary>
    protected internal BlockLookupParameter(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) {}
  }
}
