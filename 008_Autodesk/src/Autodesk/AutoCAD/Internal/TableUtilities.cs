/*
 * Static helpers that ask native code whether the field and data-link commands are permitted, plus
 * a GetCellStyles shorthand. The shorthand forwards to the four-argument overload with both
 * trailing boolean options set to true.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal
{
  public sealed partial class TableUtilities
  {
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsFieldCommandAllowed()
    {
      return NativeMethods.pIsFieldCommandAllowed();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsDataLinkCommandAllowed()
    {
      return NativeMethods.pIsDataLinkCommandAllowed();
    }

    public static String[] GetCellStyles(TableStyle tableStyle, out int count)
    {
      return TableUtilities.GetCellStyles(tableStyle, out count, true, true);
    }
  }
}
