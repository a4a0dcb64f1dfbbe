/*
 * Forwards document-window requests to native functions by passing each window's native pointer. A
 * null window counts as not closable, so CanClose returns false without a native call, and
 * SetNextActiveWindow does nothing.
 */
namespace Autodesk.AutoCAD.Internal
{
  using Autodesk.AutoCAD.Windows;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  public class DocumentWindowUtil
  {
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool CanClose(DocumentWindow docWindow)
    {
      return !(docWindow == null) && global::Module1.acedDocWindowCanClose(docWindow.GetImpObj());
    }

    public static unsafe void SetNextActiveWindow(DocumentWindow docWindow)
    {
      if (docWindow == null)
        return;
      global::Module1.acedSetNextActiveWindow(docWindow.GetImpObj());
    }
  }
}
