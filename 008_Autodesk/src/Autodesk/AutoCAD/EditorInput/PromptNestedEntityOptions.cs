namespace Autodesk.AutoCAD.EditorInput
{
  using System;
  using System.Runtime.InteropServices;
  using Autodesk.AutoCAD.Geometry;

  /// <summary>
  ///   options for nested entity selection
  /// </summary>

  public sealed partial class PromptNestedEntityOptions : PromptEditorOptions
  {
    /// <summary>
    /// This point is used only when UseNonInteractivePickPoint is true; otherwise the user is
    /// prompted for the pick.
    /// </summary>
    private Point3d m_nonInteractivePickPoint;
    /// <summary>
    /// Defaults to false, so the user is prompted interactively unless a caller opts in.
    /// </summary>
    private bool m_useNonInteractivePickPoint = false;

    /// <summary>
    ///   construct new nested prompt options
    /// </summary>
    /// <param name="messageAndKeywords">prompt message and keywords</param>
    /// <param name="globalKeywords">global keywords</param>

    public PromptNestedEntityOptions(
        String messageAndKeywords,
        String globalKeywords) :
      base(messageAndKeywords, globalKeywords)
    {
    }

    /// <summary>
    ///   construct new nested prompt options
    /// </summary>
    /// <param name="message">prompt message</param>

    public PromptNestedEntityOptions(String message) :
      base(message)
    {
    }

    /// <summary>
    ///   allow no entity selection
    /// </summary>

    public new bool AllowNone
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return base.AllowNone;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        // The value is stored in the base class; this property only makes it public here.
        base.AllowNone = value;
      }
    }

    /// <summary>
    ///   non-interactive pick point in 2D viewport selection coordinates
    /// </summary>

    public Point3d NonInteractivePickPoint
    {
      get
      {
        return m_nonInteractivePickPoint;
      }

      set
      {
        // Both the point and its flag throw once the options are read-only.
        throwIfReadOnly();
        m_nonInteractivePickPoint = value;
      }
    }

    /// <summary>
    ///   if set, the NonInteractivePickPoint property will be used as
    ///   the pick point for the selection, rather than prompting for it
    /// </summary>

    public bool UseNonInteractivePickPoint
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return m_useNonInteractivePickPoint;
      }

      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        throwIfReadOnly();
        // Setting this without also setting NonInteractivePickPoint uses the default point value.
        m_useNonInteractivePickPoint = value;
      }
    }
  }
}
