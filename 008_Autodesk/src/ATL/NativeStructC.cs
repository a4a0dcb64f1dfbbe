/*
 * Declares an opaque 8-byte value type that the runtime treats as a native C++ class.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL {
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size=8)]
  internal struct NativeStructC {
      private Int64 data;
    }
}
