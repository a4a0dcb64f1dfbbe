/*
 * Reserves 8 bytes of opaque sequential storage for a native C++ object.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace BlockStream
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct BlockStreamLogSysvarReactor
    {
        private long mStorage;
    }
}
