namespace Autodesk.AutoCAD.EditorInput
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  ///   options for a string selection prompt
  /// </summary>

  public sealed partial class PromptStringOptions : PromptEditorOptions
  {
    /// <summary>
    /// Defaults to false, so spaces are not accepted unless a caller opts in.
    /// </summary>
    private bool m_allowSpaces = false;

    /// <summary>
    ///   Construct a string prompt with only a message
    /// </summary>
    /// <param name="message">prompt message</param>

    public PromptStringOptions(
        String message) :
        base(message)
    {
    }

    /// <param name="promptString">message to display</param>
    /// <param name="initGetFlags">options flags</param>

    internal unsafe PromptStringOptions(
        char* promptString,
        int initGetFlags) :
        base(promptString, initGetFlags, null)
    {
    }

    /// <summary>
    ///   flag indicating whether spaces are allowed as string input
    /// </summary>

    public bool AllowSpaces
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return m_allowSpaces;
      }

      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        throwIfReadOnly();
        m_allowSpaces = value;
      }
    }

    /// <summary>
    ///   Set the default value to be used when just <Enter> is hit
    /// </summary>

    public String DefaultValue
    {
      get
      {
        // The cast is valid only while the shared default slot holds a string or null.
        return (String)DefaultValueWorker;
      }

      set
      {
        // Stores the string in the same base slot that the numeric prompts use.
        DefaultValueWorker = value;
      }
    }

    /// <summary>
    ///   if set, the default value will be used when the user enters <Enter>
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
  }
}
