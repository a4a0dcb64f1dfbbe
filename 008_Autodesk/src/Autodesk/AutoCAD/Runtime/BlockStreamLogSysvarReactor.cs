/*
 * Opaque 8-byte value type marked as a native C++ class, laid out sequentially around one long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Runtime {
  [NativeCppClass]
  [StructLayout(LayoutKind.Sequential, Size = 8)]
  internal struct BlockStreamLogSysvarReactor {
    private long nativeData;
  }
}
