/*
 * Declares an opaque 16-byte native C++ class type, where Size reserves eight more bytes beyond
 * its long field.
 */
namespace q;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size=16)]
internal struct TextIPEAutoCorrectControlImageCache
{
    private long storage;
}
