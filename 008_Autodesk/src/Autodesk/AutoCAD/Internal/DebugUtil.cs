using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Internal
{
  /// <summary>
  /// Checks of a condition that should hold: a failure is traced with its message, and Verify also
  /// gives the condition back so the caller can leave a path that cannot go on.
  /// </summary>
  public sealed class DebugUtil
  {
    private DebugUtil()
    {
    }

    public static void Assert([MarshalAs(UnmanagedType.U1)] bool condition)
    {
      Assert(condition, "");
    }

    public static void Assert([MarshalAs(UnmanagedType.U1)] bool condition, string message)
    {
      if (!condition)
        Trace.WriteLine("Assertion failed: " + message, "acmgd.dll");
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool Verify([MarshalAs(UnmanagedType.U1)] bool condition)
    {
      return Verify(condition, "");
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool Verify([MarshalAs(UnmanagedType.U1)] bool condition, string message)
    {
      Assert(condition, message);
      return condition;
    }
  }
}
