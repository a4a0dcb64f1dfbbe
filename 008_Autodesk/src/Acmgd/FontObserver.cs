/*
 * Opaque 32-byte sequential struct, of which only the first 8 bytes are named.
 */
using System.Runtime.InteropServices;

namespace Acmgd;

[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct FontObserver
{
    private long pvw;
}
