/*
 * Wraps the native AcDbBlockFlipParameter as a Block2PointParameter subclass and declares the
 * FlipState enum, whose numbering is meant to line up with the native flip states.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System;

using Autodesk.AutoCAD.Internal;
using BlkParameterConstraints;
using BlkParameterConstraints.BlockParameterType;
using BlkParameterConstraints.StringParameterType;
using BlkParameterConstraints.EnumType;
using BlkParameterConstraints.BoundaryType;
using BlkActionExecution;
using BlkParameterRsaFramework;
using BlkParameterAssocNetwork;
using BlkLookupParameterRsaFramework;using Autodesk.AutoCAD.Internal.PropertyInspector;

namespace Autodesk.AutoCAD.Internal.DatabaseServices
{
  /// <summary>
  /// .NET wrapper class for AcDbBlockFlipParameter.
  /// </summary>
  [Wrapper("AcDbBlockFlipParameter")] 
  public class BlockFlipParameter : Block2PointParameter
  {
    /// <summary>
    /// Hides Block2PointParameter's accessor, returning the pointer typed as
    /// AcDbBlockFlipParameter.
    /// </summary>
    internal unsafe new AcDbBlockFlipParameter* GetImpObj() 
    { 
      IntPtr unmanagedObjPtr = UnmanagedObject;
      void* ret = unmanagedObjPtr.ToPointer();
      GC.KeepAlive(this);
      return (AcDbBlockFlipParameter*)ret;
    }

    protected internal BlockFlipParameter(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) {}
    
    /// <summary>
    /// .NET enum to make sure that index of flip state match with non-.NET enumeration index
    /// </summary>
    public enum FlipState
    {
      /// <summary>
      /// With no explicit values, NotFlipped is 0 and Flipped is 1; inserting or reordering members
      /// shifts these numbers and breaks the match with the native indices.
      /// </summary>
      NotFlipped,
      Flipped
    }
    
  }
}
