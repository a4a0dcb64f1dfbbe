/*
 * Opaque 8-byte value type marked as a native C++ class, with one private long filling it.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Internal {
  [NativeCppClass]
  [StructLayout(LayoutKind.Sequential, Size = 8)]
  internal struct StringToAnsiChar {
    private long nativeData;
  }
}
