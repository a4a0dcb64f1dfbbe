namespace Autodesk.AutoCAD.EditorInput
{
  using System;
  using System.Runtime.InteropServices;
  using Autodesk.AutoCAD.Internal;
  using Autodesk.AutoCAD.Geometry;
  using Autodesk.AutoCAD.Runtime;

  /// <summary>
  ///   options for an point selection prompt which is a result of a 
  ///   drag operation.
  ///   This class is for private use only.  It may be changed or
  ///   removed in future releases.
  /// </summary>

  public sealed partial class PromptDragOptions : PromptEditorOptions
  {
    private SelectionSet m_selection;
    /// <summary>
    /// The constructors reject a null callback, but the Callback setter below can still set it to
    /// null.
    /// </summary>
    private DragCallback m_callback;
    /// <summary>
    /// This starts at the enum's default value until a caller sets it.
    /// </summary>
    private DragCursor m_cursor;

    /// <summary>
    /// Both arguments are required, so a drag never starts without a selection or a callback.
    /// </summary>
    private void CommonInit(SelectionSet selection, DragCallback callback)
    {
      if (null == selection)
      {
        throw new ArgumentNullException("selection");
      }

      if (null == callback)
      {
        throw new ArgumentNullException("callback");
      }

      m_selection = selection;
      m_callback = callback;
    }

    /// <summary>
    ///   construct new drag prompt options
    /// </summary>
    /// <param name="selection">entity selection for drag operation</param>
    /// <param name="messageAndKeywords">prompt message and keywords</param>
    /// <param name="globalKeywords">global keywords</param>
    /// <param name="callback">
    ///   function called during drag operation to return sampling, image and
    ///   command option cooidinates
    /// </param>

    public PromptDragOptions(
        SelectionSet selection,
        String messageAndKeywords,
        String globalKeywords,
        DragCallback callback) :
        base(messageAndKeywords, globalKeywords)
    {
      // Checks the arguments only after the base constructor has already run.
      CommonInit(selection, callback);
    }

    /// <summary>
    ///   construct new drag prompt options
    /// </summary>
    /// <param name="selection">entity selection for drag operation</param>
    /// <param name="message">prompt message</param>
    /// <param name="callback">
    ///   function called during drag operation to return sampling, and
    ///   image coordinates
    /// </param>
    public PromptDragOptions(
        SelectionSet selection,
        String message,
        DragCallback callback) :
        base(message)
    {
      CommonInit(selection, callback);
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
        base.AllowNone = value;
      }
    }

    /// <summary>
    ///   allow arbitrary input (i.e. strings that aren't point coordinates)
    ///   Note: although this method appears to allow for arbitrary input,
    ///   it does not work as might be expected since the selection prompt
    ///   does not return and try to evaluate the input for the prompt as
    ///   other prompt functions do.
    ///   However, a default value can be supplied for the prompt.  If 
    ///   this is the case and the user entered input directly as typed
    ///   for the prompt will be return with a Result status of 
    ///   PromptResult.Value.  However, it is very important to note that
    ///   the input is not evaluated for a valid point or distance result.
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
        // As the summary notes, typed text is returned without being checked.
        base.AllowArbitraryInput = value;
      }
    }

    /// <summary>
    ///   Selection set for drag operation
    /// </summary>

    public SelectionSet Selection
    {
      // There is no setter, so the selection is fixed once the object is constructed.
      get
      {
        return m_selection;
      }
    }

    /// <summary>
    ///   Callback to obtain sampler, image coordinates from UI view callback
    /// </summary>

    public DragCallback Callback
    {
      get
      {
        return m_callback;
      }
      set
      {
        // Unlike the constructors, this setter does not check for null.
        m_callback = value;
      }
    }

    /// <summary>
    ///   Pre-built cursor appearance of a "Drag Add"
    /// </summary>

    public DragCursor Cursor
    {
      get
      {
        return m_cursor;
      }
      set
      {
        m_cursor = value;
      }
    }


    /// <summary>
    /// Cdecl is given so the delegate matches the native caller's calling convention.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    unsafe
    private delegate int DragSamplerType(
      Point3d* pt,
      [In, Out] Matrix3d* mat
    );
  }
}
