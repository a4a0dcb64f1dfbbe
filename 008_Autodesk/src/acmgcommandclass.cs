/*
 * Declares a sequential struct marked as a native class, with a nested CommandThunk, each exposing
 * one private long field.
 */
using Autodesk.AutoCAD.DatabaseServices;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;
using Microsoft.VisualC;

/// <summary>
/// Size 0x40 fixes the struct at 64 bytes, although its only field takes 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=0x40), DebugInfoInPDB, NativeCppClass, MiscellaneousBits(0x40)]
internal struct AcMgCommandClass
{
	private long m_Null;

	[StructLayout(LayoutKind.Sequential, Size=0x30), DebugInfoInPDB, NativeCppClass, MiscellaneousBits(0x40)]
	internal struct CommandThunk
	{
		private long m_Null;
	}
}
