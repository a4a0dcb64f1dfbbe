/*
 * Declares an opaque 8-byte native C++ class type, whose whole layout is one private long field.
 */
namespace n;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size=8)]
internal struct StringToAnsiChar
{
    private long storage;
}
