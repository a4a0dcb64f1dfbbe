/*
 * An opaque 392-byte native C++ value type, flagged as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 392)]
[UnsafeValueType]
[NativeCppClass]
internal struct CAdUiBitmapButton
{
	private long storage;
}
