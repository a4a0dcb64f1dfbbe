/*
 * Reserves 56 bytes of sequential native storage, and only the first eight are named.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace BatchProtect
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 56)]
    internal struct ProcessBusyEstimater
    {
        private long mStorage;
    }
}
