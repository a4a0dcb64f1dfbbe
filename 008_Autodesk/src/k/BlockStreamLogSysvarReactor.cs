/*
 * Declares an opaque 8-byte native C++ class type, held entirely in one private long field.
 */
namespace k;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size=8)]
internal struct BlockStreamLogSysvarReactor
{
    private long storage;
}
