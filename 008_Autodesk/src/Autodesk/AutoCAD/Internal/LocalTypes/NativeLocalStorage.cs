/*
 * Declares an opaque 8-byte value type marked as a native C++ class, whose only content is a
 * private 64-bit field.
 */
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Runtime.Cpp;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Internal.Windows;

namespace Autodesk.AutoCAD.Internal.LocalTypes
{
	/// <summary>
	/// Size = 8 matches the single long field, so the layout has no padding.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[System.Runtime.CompilerServices.NativeCppClass]
	internal struct NativeLocalStorage
	{
		private long nativeHandle;
	}
}
