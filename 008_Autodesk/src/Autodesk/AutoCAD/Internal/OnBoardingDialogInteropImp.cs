/*
 * Opaque 8-byte value type marked as a native C++ class, exactly the size of its one field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Internal {
  [NativeCppClass]
  [StructLayout(LayoutKind.Sequential, Size = 8)]
  internal struct OnBoardingDialogInteropImp {
    private long nativeData;
  }
}
