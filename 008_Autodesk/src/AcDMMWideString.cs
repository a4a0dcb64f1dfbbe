/*
 * Lays out a 24-byte sequential value type; its one copy operation passes both struct pointers to
 * NativeMethods.CopyWideString.
 */
using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct AcDMMWideString
{
  #pragma warning disable 169
  /// <summary>
  /// The only declared field fills 8 of the 24 bytes fixed by StructLayout.
  /// </summary>
  private long codPtr;
  #pragma warning restore 169

  [SpecialName]
  public unsafe static void CopyConstruct([In] AcDMMWideString* target, [In] AcDMMWideString* source)
  {
    NativeMethods.CopyWideString(target, source);
  }
}
