namespace Autodesk.AutoCAD.EditorInput
{
  using System;
  using System.Runtime.InteropServices;
  using Autodesk.AutoCAD.Geometry;

  /// <summary>
  ///   options for a corner point selection prompt
  /// </summary>

  public partial class PromptCornerOptions : PromptEditorOptions
  {
    /// <summary>
    /// The corner is measured from this point, which is given at construction and can be changed
    /// until the options become read-only.
    /// </summary>
    private Point3d m_basePoint;

    /// <summary>
    ///   construct new corner point selection prompt options
    /// </summary>
    /// <param name="messageAndKeywords">prompt message and keywords</param>
    /// <param name="globalKeywords">global keywords</param>
    /// <param name="basePoint">base point</param>

    public PromptCornerOptions(
        String messageAndKeywords,
        String globalKeywords,
        Point3d basePoint) :
        base(messageAndKeywords, globalKeywords)
    {
      m_basePoint = basePoint;
    }

    /// <summary>
    ///   construct new corner point selection prompt options
    /// </summary>
    /// <param name="message">prompt message</param>
    /// <param name="basePoint">base point</param>
    public PromptCornerOptions(
        String message,
        Point3d basePoint) :
        base(message)
    {
      m_basePoint = basePoint;
    }

    /// <summary>
    ///   allow no entity selection
    /// </summary>

    public new bool AllowNone
    {
      // These 'new' properties re-expose base-class flags as public on this prompt type, and the
      // values are still stored in the base.
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return base.AllowNone;
      }

      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        base.AllowNone = value;
      }
    }

    /// <summary>
    ///   allow arbitrary input (i.e. strings that aren't point coordinates)
    /// </summary>

    public new bool AllowArbitraryInput
    {
      // Lets the prompt accept typed text that is not a point, in addition to point input.
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return base.AllowArbitraryInput;
      }

      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        base.AllowArbitraryInput = value;
      }
    }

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
        // Throws once the options are read-only, so the base point cannot move during a prompt.
        throwIfReadOnly();
        m_basePoint = value;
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
    ///   if set, only return points within the current viewport limits
    /// </summary>

    public new bool LimitsChecked
    {
      // The value is stored in the base class, and these accessors only make it public here.
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return base.LimitsChecked;
      }

      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        base.LimitsChecked = value;
      }
    }
  }
}
