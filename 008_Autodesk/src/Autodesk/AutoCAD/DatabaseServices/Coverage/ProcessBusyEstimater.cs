/*
 * Reserves 56 bytes for a native C++ object, and Size pads well past the single 8-byte field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.DatabaseServices.Coverage {
  [NativeCppClass]
  [StructLayout(LayoutKind.Sequential, Size = 56)]
  internal struct ProcessBusyEstimater {
    private long nativeData;
  }
}
