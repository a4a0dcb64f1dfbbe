namespace Autodesk.AutoCAD.EditorInput
{
  /// <summary>
  ///   This class encapsulates options for a double precision 
  ///   numerical selection prompt.
  /// </summary>

  public sealed partial class PromptDoubleOptions : PromptNumericalOptions
  {
    /// <summary>
    ///   set the default value to be used when just <Enter> is hit
    /// </summary>
    public double DefaultValue
    {
      set
      {
        // The double is stored in the shared, untyped default slot in the base class.
        DefaultValueWorker = value;
      }
    }
  }
}
