namespace Autodesk.AutoCAD.EditorInput
{
  using System;
  using Autodesk.AutoCAD.DatabaseServices;
  using Autodesk.AutoCAD.Internal;

  /// <summary>
  ///   EventArgs for selection text input
  /// </summary>

  public sealed partial class SelectionTextInputEventArgs : EventArgs
  {
    private String m_msg;
    private ObjectId[] m_ids;
    private String m_input;

    /// <summary>
    /// Copies the native null-terminated string, so the argument does not need to outlive the
    /// constructor.
    /// </summary>
    internal unsafe SelectionTextInputEventArgs(char* input)
    {
      m_input = new string(input);
    }

    /// <summary>
    ///   Set an error message to display and continue
    /// </summary>
    /// <param name="errorMessage">String to display</param>

    public void SetErrorMessage(String errorMessage)
    {
      // An error message and result objects cannot both be set; whichever is set first stops the
      // other.
      if (null != m_ids)
      {
        throw new InvalidOperationException();
      }
      m_msg = errorMessage;
    }

    /// <summary>
    ///   Set the objects that the text refers to
    /// </summary>
    /// <param name="ids">Array of resulting ObjectIds</param>

    public void AddObjects(ObjectId[] ids)
    {
      // Passing null leaves m_ids null, so SetErrorMessage is still allowed afterwards.
      if (null != m_msg)
      {
        throw new InvalidOperationException();
      }

      m_ids = ids;
    }

    /// <summary>
    ///   the text string 
    /// </summary>

    public string Input
    {
      get
      {
        return m_input;
      }
    }
  }
}
