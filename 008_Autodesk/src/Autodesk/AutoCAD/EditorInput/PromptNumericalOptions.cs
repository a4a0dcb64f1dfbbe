namespace Autodesk.AutoCAD.EditorInput
{
  using System.Runtime.InteropServices;

  /// <summary>
  ///   This class is the base class for numerical prompt options.
  /// </summary>
  /// <remarks>
  ///   This class is not to be used directly.  It only contains properties
  ///   common to both integer and double precision prompt options.
  /// </remarks>

  public class PromptNumericalOptions : PromptEditorOptions
  {
    /// <summary>
    /// These constructors are private protected, so only subclasses in this assembly can build
    /// numeric options from native prompt data.
    /// </summary>
    private protected unsafe PromptNumericalOptions(
      char* promptString,
      int initGetFlags,
      char* pKeywords,
      object defVal) :
      base(promptString, initGetFlags, pKeywords, defVal)
    {
    }

    private protected unsafe PromptNumericalOptions(
      char* promptString,
      int initGetFlags,
      char* pKeywords) :
      base(promptString, initGetFlags, pKeywords)
    {
    }

    /// <summary>
    /// Public subclasses are expected to call the message-based constructors.
    /// </summary>
    private protected PromptNumericalOptions(
      string messageAndKeywords,
      string globalKeywords) :
      base(messageAndKeywords, globalKeywords)
    {
    }

    private protected PromptNumericalOptions(
      string message) :
      base(message)
    {
    }

    /// <summary>
    ///   Whether to allow entry of just the <Enter> key
    /// </summary>

    public new bool AllowNone
    {
      // The numeric flags below are all stored in the base class, and this class only makes them
      // public.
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
    ///   prohibits arbitrary input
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
    ///   prohibits negative input
    /// </summary>

    public new bool AllowNegative
    {
      // True lets negative numbers through, and false rejects them at the prompt.
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return base.AllowNegative;
      }

      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        base.AllowNegative = value;
      }
    }
    
    /// <summary>
    ///   prohibits zero input
    /// </summary>

    public new bool AllowZero
    {
      // True lets zero through, and false rejects it at the prompt.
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
    ///   If set, the default value will be used when the user enters <Enter>
    /// </summary>
    public new bool UseDefaultValue
    {
      // This has effect only after a default value has been set on the concrete subclass.
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return base.UseDefaultValue;
      }

      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        base.UseDefaultValue = value;
      }
    }
  };

}
