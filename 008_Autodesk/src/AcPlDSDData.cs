/*
 * Lays out a 16-byte sequential value type whose copying and destruction are both done in native
 * code through NativeMethods.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct AcPlDSDData
{
  #pragma warning disable 169
  private long codPtr;
  #pragma warning restore 169

  /// <summary>
  /// Both pointers go straight to native code without checks, so each must point at a valid struct.
  /// </summary>
  [SpecialName]
  public unsafe static void CopyConstruct([In] AcPlDSDData* target, [In] AcPlDSDData* source)
  {
    NativeMethods.CopyPlotDsdData(target, source);
  }

  [SpecialName]
  public unsafe static void Destroy([In, Out] AcPlDSDData* data)
  {
    NativeMethods.DestroyPlotDsdData(data);
  }
}
