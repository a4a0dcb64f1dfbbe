using System;
using Autodesk.AutoCAD.ApplicationServices;

namespace Autodesk.AutoCAD.Internal
{
  /// <summary>
  /// The application's windows as the task dialogs pick their owner.
  /// </summary>
  internal static class AcadInterop
  {
    internal static bool IsMultiDocumentActivationEnabled() => LayerUtilities.IsMultiDocumentActivationEnabled;

    /// <summary>
    /// The window of the active document, or zero when none is open.
    /// </summary>
    internal static IntPtr GetActiveWindow()
    {
      Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
      return doc == null || doc.Window == null ? IntPtr.Zero : doc.Window.Handle;
    }

    internal static Autodesk.AutoCAD.Windows.Window MainWindow => Autodesk.AutoCAD.ApplicationServices.Application.MainWindow;
  }
}
