/*
 * Declares an 8-byte sequential struct marked as a native class. Its single long field fills that
 * size.
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[DebugInfoInPDB, MiscellaneousBits(0x40), StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
internal struct AcStdCallThunk
{
	private long m_Null;
}
