/*
 * Opaque 16-byte value type marked as a native C++ class, whose only field is private.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Colors {
  [NativeCppClass]
  [StructLayout(LayoutKind.Sequential, Size = 16)]
  internal struct AcRxColorThemeReactor {
    private long nativeData;
  }
}
