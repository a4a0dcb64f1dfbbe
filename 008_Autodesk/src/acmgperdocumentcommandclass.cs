/*
 * Declares a 104-byte sequential struct, size 0x68, marked as a native class, with one private
 * long field.
 */
using Autodesk.AutoCAD.DatabaseServices;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;
using Microsoft.VisualC;

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size=0x68), DebugInfoInPDB, MiscellaneousBits(0x40)]
internal struct AcMgPerDocumentCommandClass
{
	private long m_Null;
}
