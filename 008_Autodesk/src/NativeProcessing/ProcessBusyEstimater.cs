using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NativeProcessing {
  /// <summary>
  /// Declares an opaque 56-byte native C++ value type whose Size setting extends past its single
  /// 8-byte field.
  /// </summary>
  [NativeCppClass]
  [StructLayout(LayoutKind.Sequential, Size = 56)]
  internal struct ProcessBusyEstimater {
      private Int64 data;
    }
}
