using System;
using System.Collections;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal.DatabaseServices
{
  /// <summary>
  /// One property that a block parameter offers (its name and kind of value), as the native
  /// parameter describes it.
  /// </summary>
  [Wrapper("AcDbBlkParamPropertyDescriptor")]
  public class BlockParameterPropertyDescriptor : DisposableWrapper
  {
    internal BlockParameterPropertyDescriptor(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) {}
  }

  public partial class BlockParameterPropertyDescriptorCollection
  {
    internal BlockParameterPropertyDescriptorCollection(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) {}

    public virtual unsafe int Count
    {
      get
      {
        int count = global::Module1.acdbBlkParamPropDescArrayLength(GetImpObj());
        GC.KeepAlive(this);
        return count;
      }
    }

    /// <summary>
    /// Each read wraps the native descriptor without owning it.
    /// </summary>
    public unsafe BlockParameterPropertyDescriptor this[int index]
    {
      get
      {
        if (index < 0 || index >= Count)
          throw new ArgumentOutOfRangeException();
        IntPtr item = global::Module1.acdbBlkParamPropDescArrayAt(GetImpObj(), index);
        GC.KeepAlive(this);
        return new BlockParameterPropertyDescriptor(item, false);
      }
    }
  }

  /// <summary>
  /// One column of a lookup table.
  /// </summary>
  public class LookupColumnDescriptor
  {
  }

  public partial class LookupColumnDescriptorCollection
  {
    internal LookupColumnDescriptorCollection(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete)
    {
      mpItems = new ArrayList();
    }
  }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
  /// <summary>
  /// .NET wrapper class for AcDbBlockPropertiesTable: the table of property values of a dynamic
  /// block, which its dialog edits.
  /// </summary>
  [Wrapper("AcDbBlockPropertiesTable")]
  public class BlockPropertiesTable : Autodesk.AutoCAD.Internal.DatabaseServices.BlockParameter
  {
    public BlockPropertiesTable(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) {}
  }
}
