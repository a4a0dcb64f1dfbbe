namespace Autodesk.AutoCAD.EditorInput
{
  using System;
  using System.Runtime.InteropServices;
  using Autodesk.AutoCAD.Geometry;
  using Autodesk.AutoCAD.Runtime;

  /// <summary>
  ///   options for an angle selection prompt
  /// </summary>

  public sealed partial class PromptAngleOptions : PromptEditorOptions
  {
    /// <summary>
    /// By default the angle is not measured from a base point.
    /// </summary>
    private bool m_useBasePoint = false;
    private Point3d m_basePoint;
    /// <summary>
    /// The angle base is used by default, unlike the other flags, which start false.
    /// </summary>
    private bool m_useAngleBase = true;

    /// <summary>
    ///   Construct an angle prompt with message, keywords and global keywords
    /// </summary>
    /// <param name="messageAndKeywords">
    ///   prompt message and keywords in standard form with keywords separated
    ///   by underscores
    /// </param>
    /// <param name="globalKeywords">
    ///   global keywords in standard form with keywords separated by underscores
    /// </param>

    public PromptAngleOptions(
        String messageAndKeywords,
        String globalKeywords) :
      base(messageAndKeywords, globalKeywords)
    {
    }

    /// <summary>
    ///   Construct an angle prompt with only a message
    /// </summary>
    /// <param name="message">prompt message</param>

    public PromptAngleOptions(String message) :
      base(message)
    {
    }

    /// <summary>
    ///   allow no entity selection
    /// </summary>

    public new bool AllowNone
    {
      // This and the flags below are stored in the base class and only made public here.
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
    ///   allow arbitrary input (i.e. strings that aren't angle coordinates)
    /// </summary>

    public new bool AllowArbitraryInput
    {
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
    ///   Allow a zero angle input
    /// </summary>

    public new bool AllowZero
    {
      // False rejects a zero angle at the prompt.
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return base.AllowZero;
      }

      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        base.AllowZero = value;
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
        // Throws once the options are read-only.
        throwIfReadOnly();
        m_basePoint = value;
      }
    }

    /// <summary>
    ///   if set, the selected angle will be relative to the base point set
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
        // This flag and BasePoint need to be set together for a relative angle.
        throwIfReadOnly();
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
    ///   Set the default value to be used when just <Enter> is hit
    /// </summary>
    public double DefaultValue
    {
      set
      {
        // The default is stored in the base class's untyped slot and cannot be read back through
        // this class.
        DefaultValueWorker = value;
      }
    }

    /// <summary>
    ///   If set, the default value will be used when the user enters <Enter>
    /// </summary>

    public new bool UseDefaultValue
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return base.UseDefaultValue;
      }

      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        // This has effect only once DefaultValue has been set.
        base.UseDefaultValue = value;
      }
    }

    /// <summary>
    ///   Whether the zero angle base is used as a base for the returned angle
    /// </summary>
    /// <remarks>
    ///   In otherwords, the route angle is added to the returned angle
    /// </remarks>

    public bool UseAngleBase
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return m_useAngleBase;
      }

      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        // Clearing this flag returns the angle without the angle base added.
        throwIfReadOnly();
        m_useAngleBase = value;
      }
    }
  }
}
