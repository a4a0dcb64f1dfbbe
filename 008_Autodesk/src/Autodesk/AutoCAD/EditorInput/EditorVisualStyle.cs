using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.EditorInput
{
  /// <summary>
  /// Defines the Visual Style types allowed in AutoCAD.
  /// </summary>
  public sealed class EditorVisualStyle
  {
    /// <summary>
    /// The native query reports a match by returning this status code, so both properties compare
    /// against it instead of treating the result as a plain flag.
    /// </summary>
    private const ErrorStatus VisualStyleTypeMatches = (ErrorStatus) 20066;

    /// <summary>
    /// Returns true if Visual Style is a 2D Wireframe type.
    /// Returns false otherwise.
    /// </summary>
    public static bool IsVS2dType
    {
      // Marshalled as a one-byte bool to match the native boolean width.
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        // Any status other than the match code, including an error, reads as false.
        return VisualStyleTypeMatches == NativeMethods.IsCvpVS2dType();
      }
    }

    /// <summary>
    /// Returns true if Visual Style is a 3D Wireframe type.
    /// Returns false otherwise.
    /// </summary>
    public static bool IsVS3dType
    {
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        return VisualStyleTypeMatches == NativeMethods.IsCvpVS3dType();
      }
    }

    /// <summary>
    /// Sets the current viewport to the 2D Wireframe Visual Style type.
    /// </summary>
    public static void setCvpVS2d()
    {
      NativeMethods.SetCvpVS2d();
    }
  }
}
