/*
 * Reserves a 16-byte sequential block marked as a native C++ class.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct AcEditorReactor2
{
	private long recBlkName;
}
