/*
 * Asks a native function to activate the start page and returns its boolean result.
 */
namespace Autodesk.AutoCAD.Internal
{
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  public class NewTabPageUtil
  {
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool SwitchToStartPage() => global::Module1.ActivateStartPage();
  }
}
