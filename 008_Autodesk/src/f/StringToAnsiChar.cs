/*
 * An 8-byte sequential struct marked as a native C++ class type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace f {
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct StringToAnsiChar
    {
        private long data;
    }
}
