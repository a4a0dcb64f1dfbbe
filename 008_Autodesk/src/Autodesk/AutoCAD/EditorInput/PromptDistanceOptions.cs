namespace Autodesk.AutoCAD.EditorInput
{
  using System.Runtime.InteropServices;
  using Autodesk.AutoCAD.Runtime;
  using Autodesk.AutoCAD.Geometry;

  /// <summary>
  ///   This class encapsulates options for distance selection prompt.
  /// </summary>

  public sealed partial class PromptDistanceOptions : PromptNumericalOptions
  {
    /// <summary>
    /// UseBasePoint starts false and BasePoint starts at the origin until a caller sets them.
    /// </summary>
    private bool m_useBasePoint;
    private Point3d m_basePoint;

    /// <summary>
    ///   set the base point
    /// </summary>

    public Point3d BasePoint
    {
      get
      {
        return m_basePoint;
      }

      set
      {
        throwIfReadOnly();
        m_basePoint = value;
      }
    }

    /// <summary>
    ///   If set, the point selected by the user will be returned with
    ///   the X and Y coordinates relative to the base point, instead of
    ///   the UCS origin
    /// </summary>

    public bool UseBasePoint
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return m_useBasePoint;
      }

      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        // Unlike the BasePoint setter, this one does not check for read-only.
        m_useBasePoint = value;
      }
    }

    /// <summary>
    ///   draw a dashed line from the base point to the cursor
    /// </summary>

    public new bool UseDashedLine
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return base.UseDashedLine;
      }

      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        base.UseDashedLine = value;
      }
    }

    /// <summary>
    ///   If set, only the 2d distance between the points will be returned
    /// </summary>

    public new bool Only2d
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // When set, the returned distance is the 2D distance between the points, as the summary
        // states.
        return base.Only2d;
      }

      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        base.Only2d = value;
      }
    }

    /// <summary>
    ///   Set the default value to be used when just <Enter> is hit
    /// </summary>
    public double DefaultValue
    {
      set
      {
        // The value is stored in the base class's shared default slot and cannot be read back
        // through this class.
        DefaultValueWorker = value;
      }
    }
  }
}
