/*
 * Fixed 16-byte native C++ class layout; the declared Size, not the single 8-byte long field, sets
 * its extent.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TextAutoCorrect
{
    [StructLayout(LayoutKind.Sequential, Size = 0x10)]
    [NativeCppClass]
    internal struct TextIPEAutoCorrectControlImageCache
    {
        // Fields
        private long nativeData;
    }
}
