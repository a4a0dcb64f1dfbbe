namespace Autodesk.AutoCAD.EditorInput
{
  /// <summary>
  ///   This class encapsulates options for a integer selection prompt.
  /// </summary>

  public sealed partial class PromptIntegerOptions : PromptNumericalOptions
  {
    /// <summary>
    /// Both limits start at 0, and nothing here checks that LowerLimit is not greater than
    /// UpperLimit.
    /// </summary>
    private int m_lowerLimit = 0;
    private int m_upperLimit = 0;

    /// <summary>
    ///   Set the default value to be used when just <Enter> is hit
    /// </summary>

    public int DefaultValue
    {
      set
      {
        // DefaultValue is write-only; the value is boxed into the shared base slot.
        DefaultValueWorker = value;
      }
    }

    /// <summary>
    ///   Set the lowest number allowed as an integer select value
    /// </summary>

    public int LowerLimit
    {
      get
      {
        return m_lowerLimit;
      }

      // Unlike other setters, this one does not check for read-only.
      set
      {
        m_lowerLimit = value;
      }
    }

    /// <summary>
    ///   Set the largest number allowed as an integer select value
    /// </summary>

    public int UpperLimit
    {
      get
      {
        return m_upperLimit;
      }

      set
      {
        m_upperLimit = value;
      }
    }
  }
}
