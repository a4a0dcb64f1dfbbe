namespace Autodesk.AutoCAD.EditorInput
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  ///   This class encapsulates options for a keyword selection prompt
  /// </summary>
  /// <remarks>
  ///   This differs from a PromptStringOptions object in that:
  ///   (1) A keyword list is specified with the current style mechanism;
  ///         i.e. keywords separated by a slash, e.g. "Radius_Diameter"
  ///   (2) Spaces may not be input
  ///   (3) the return value is an integer denoting which keyword with the 
  ///         keyword list was entered
  /// </remarks>

  public sealed partial class PromptKeywordOptions : PromptEditorOptions
  {
    /// <summary>
    ///   Construct a keyword prompt with message, keywords and global keywords
    /// </summary>
    /// <param name="messageAndKeywords">
    ///   prompt message and keywords in standard form with keywords separated
    ///   bye underscores
    /// </param>
    /// <param name="globalKeywords">
    ///   global keywords in standard form with keywords separated by underscores
    /// </param>

    public PromptKeywordOptions(
        String messageAndKeywords,
        String globalKeywords) :
      base(messageAndKeywords, globalKeywords)
    {
    }
    
    /// <summary>
    ///   Construct a keyword prompt with only a message
    /// </summary>
    /// <param name="message">prompt message</param>

    public PromptKeywordOptions(String message) :
      base(message)
    {
    }
    
    /// <param name="promptString">message to display</param>
    /// <param name="initGetFlags">options flags</param>
    /// <param name="pKeywords">keywords</param>

    internal unsafe PromptKeywordOptions(
        char* promptString,
        int initGetFlags,
        char* pKeywords) :
      base(promptString, initGetFlags, pKeywords)
    {
    }

    /// <summary>
    ///   allow no entity selection
    /// </summary>

    public new bool AllowNone
    {
      // Lets plain Enter be accepted in place of a keyword.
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
      // Lets the prompt accept typed text that matches no keyword.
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
  }
}
