/*
 * An opaque sixteen-byte native C++ value type; its declared layout size exceeds its single long
 * field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TextEditorImages
{
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	[NativeCppClass]
	internal struct TextIPEAutoCorrectControlImageCache
	{
		private long storage;
	}
}
