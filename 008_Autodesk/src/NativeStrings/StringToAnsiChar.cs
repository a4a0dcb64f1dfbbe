using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NativeStrings {
  /// <summary>
  /// Declares an opaque 8-byte native C++ value type with one private 64-bit field.
  /// </summary>
  [NativeCppClass]
  [StructLayout(LayoutKind.Sequential, Size = 8)]
  internal struct StringToAnsiChar {
      private Int64 data;
    }
}
