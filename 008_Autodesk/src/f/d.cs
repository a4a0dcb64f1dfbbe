/*
 * Declares opaque value types that each mirror a native C++ class. Each holds a single long, while
 * StructLayout Size fixes the full byte size, so managed code can hold and pass them without their
 * members.
 */
using System.Runtime.InteropServices;

[global::System.Runtime.CompilerServices.NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size=16)]
internal struct AcDbReuseableDatabasePtr
{
    private long data;
}

namespace f
{
    [global::System.Runtime.CompilerServices.NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size=56)]
    internal struct ProcessBusyEstimater
    {
        /// <summary>
        /// Size 56 reserves 48 bytes beyond this field.
        /// </summary>
        private long data;
    }
}

namespace g
{
    [global::System.Runtime.CompilerServices.NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size=16)]
    internal struct TextIPEAutoCorrectControlImageCache
    {
        private long data;
    }
}

namespace k
{
    [global::System.Runtime.CompilerServices.NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size=8)]
    internal struct StringToAnsiChar
    {
        private long data;
    }
}
