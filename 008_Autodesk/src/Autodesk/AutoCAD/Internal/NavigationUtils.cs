using System;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Internal
{
  /// <summary>
  /// Tells whether a navigation tool (orbit, walk, fly, the wheels) is running in the active
  /// document.
  /// </summary>
  public sealed class NavigationUtils
  {
    private static readonly string[] mNavigationCommands = { "3DORBIT", "3DFORBIT", "3DCORBIT", "3DPAN", "3DZOOM", "3DSWIVEL", "3DWALK", "3DFLY", "3DDISTANCE", "NAVSWHEEL" };

    private NavigationUtils()
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsNavActive()
    {
      Autodesk.AutoCAD.ApplicationServices.Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
      string command = doc == null ? "" : doc.CommandInProgress;
      return Array.IndexOf(mNavigationCommands, command.ToUpperInvariant()) >= 0;
    }
  }
}
