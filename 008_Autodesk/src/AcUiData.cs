/*
 * Declares opaque value types for native C++ classes so that managed code can hold and pass them
 * by their declared byte size without reading their contents. Each struct has one private long
 * field, and the StructLayout size sets how many bytes the runtime reserves.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

[NativeCppClass]
[MiscellaneousBits(65)]
[StructLayout(LayoutKind.Sequential, Size = 24)]
[DebugInfoInPDB]
internal struct AcUiDataItem
{
	private long data;
}

[NativeCppClass]
[MiscellaneousBits(64)]
[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
internal struct AcUiDataItemCollectionReactor
{
	private long data;
}

[DebugInfoInPDB]
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[MiscellaneousBits(64)]
internal struct AcUiDataItemCollection
{
	private long data;
}

[DebugInfoInPDB]
[MiscellaneousBits(64)]
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AcUiDataValueReactor
{
	private long data;
}

[DebugInfoInPDB]
[MiscellaneousBits(64)]
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AcUiObjectReactor
{
	private long data;
}

[DebugInfoInPDB]
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
internal struct AcUiSysVar
{
	private long data;
}

[DebugInfoInPDB]
[MiscellaneousBits(64)]
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AcUiViewport
{
	private long data;
}
