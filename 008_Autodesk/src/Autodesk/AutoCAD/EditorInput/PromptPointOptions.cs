namespace Autodesk.AutoCAD.EditorInput
{
  using System.Runtime.InteropServices;
  using Autodesk.AutoCAD.Geometry;

  /// <summary>
  ///   options for a point selection prompt
  /// </summary>

  public partial class PromptPointOptions : PromptCornerOptions
  {
    /// <summary>
    /// Defaults to false, so returned points stay in their usual coordinates unless a caller opts
    /// in.
    /// </summary>
    private bool m_useBasePoint;

    /// <summary>
    ///   If set, the point selected by the user will be returned with
    ///   the X and Y coordinates relative to the base point, instead of
    ///   the UCS origin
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
        // Like the other setters, it throws once the options are read-only.
        throwIfReadOnly();
        this.m_useBasePoint = value;
      }
    }
  }
}
