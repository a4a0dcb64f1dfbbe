/*
 * Declares an opaque 16-byte native C++ class type, whose explicit Size reserves bytes beyond its
 * one long field.
 */
namespace ad;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size=16)]
internal struct AcRxColorThemeReactor
{
    private long storage;
}
