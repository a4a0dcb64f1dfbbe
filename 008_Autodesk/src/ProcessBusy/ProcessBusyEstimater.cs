/*
 * Fixed 56-byte (0x38) native C++ class layout; managed code sees one long, and the Size attribute
 * sets the rest.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ProcessBusy
{
    [StructLayout(LayoutKind.Sequential, Size = 0x38)]
    [NativeCppClass]
    internal struct ProcessBusyEstimater
    {
        // Fields
        private long nativeData;
    }
}
