using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NativeBlockStream {
  /// <summary>
  /// Declares an opaque 8-byte value type that the runtime treats as a native C++ class.
  /// </summary>
  [NativeCppClass]
  [StructLayout(LayoutKind.Sequential, Size = 8)]
  internal struct BlockStreamLogSysvarReactor {
      private Int64 data;
    }
}
