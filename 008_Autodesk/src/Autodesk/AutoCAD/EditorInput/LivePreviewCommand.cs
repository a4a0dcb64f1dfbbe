/*
 * Defines live preview callback delegates, a two-value context type enum and a sealed command
 * class that holds only a private command string.
 */
using System.Windows.Controls;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.EditorInput
{
  public delegate void LivePreviewCallback();

  [Wrapper("AcEdLivePreviewCommand")]
  public sealed class LivePreviewCommand : LivePreviewActionBase
  {
    private string mCmd;
  }


  /// <summary>
  /// Receives a context name together with an untyped context value.
  /// </summary>
  public delegate void LivePreviewContextCallback(string contextName, object contextVal);

  public enum LivePreviewContextType
  {
    EndPreview,
    UpdatePreview
  }
}
