/*
 * Fixed 8-byte value type that mirrors a native C++ class; its one long field fills the whole
 * declared size.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace StringConversion
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct StringToAnsiChar
    {
        // Fields
        private long nativeData;
    }
}
