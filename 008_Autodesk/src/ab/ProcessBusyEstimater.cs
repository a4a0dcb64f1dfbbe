/*
 * Declares an opaque 56-byte native C++ class type, where the explicit Size pads well past its
 * single 8-byte field.
 */
namespace ab;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size=56)]
internal struct ProcessBusyEstimater
{
    private long storage;
}
