/*
 * A 16-byte sequential struct marked as a native C++ class, holding one 8-byte field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace g {
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct TextIPEAutoCorrectControlImageCache
    {
    	private long polScale3D;
    }
}
