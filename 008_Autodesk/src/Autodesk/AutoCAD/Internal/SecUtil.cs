/*
 * Exposes four static queries. Each one forwards straight to a native function and returns its
 * result unchanged, and the three boolean results are marshaled as one-byte values.
 */
namespace Autodesk.AutoCAD.Internal
{
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  public class SecUtil
  {
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool HasCADManagerSubsetCmds() => global::Module1.acediHasCADManagerSubsetCmds();

    /// <summary>
    /// Returns a 64-bit settings value rather than a yes-or-no flag.
    /// </summary>
    public static long GetSecureSettingsValue() => global::Module1.acediGetSecureSettingsValue();

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsInternetConnectionAllowed() => global::Module1.acediIsInternetConnectionAllowed();

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsDownloadOnlyEnabled() => global::Module1.acediIsDownloadOnlyEnabled();
  }
}
