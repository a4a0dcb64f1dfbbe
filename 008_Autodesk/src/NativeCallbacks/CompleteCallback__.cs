/*
 * Declares two opaque 80-byte native C++ value types, both marked UnsafeValueType, in a nested
 * LocalTypes namespace.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NativeCallbacks {
  namespace LocalTypes {

  [NativeCppClass]
  [StructLayout(LayoutKind.Sequential, Size=80)]
  [System.Runtime.CompilerServices.UnsafeValueType]
  internal struct ErrorCallback__ {
      private Int64 data;
    }
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 80)]
    [System.Runtime.CompilerServices.UnsafeValueType]
  internal struct CompleteCallback__ {
      private Int64 data;
    }

  }
}
