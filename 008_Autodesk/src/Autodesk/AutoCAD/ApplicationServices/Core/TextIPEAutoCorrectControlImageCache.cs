/*
 * Reserves 16 bytes for a native C++ object, and the explicit Size pads past this single 8-byte
 * field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.ApplicationServices.Core {
  [NativeCppClass]
  [StructLayout(LayoutKind.Sequential, Size = 16)]
  internal struct TextIPEAutoCorrectControlImageCache {
    private long nativeData;
  }
}
