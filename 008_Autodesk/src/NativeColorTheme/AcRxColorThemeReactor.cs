using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NativeColorTheme {
  /// <summary>
  /// Declares an opaque 16-byte native C++ value type whose Size setting extends past its 8-byte
  /// field.
  /// </summary>
  [NativeCppClass]
  [StructLayout(LayoutKind.Sequential, Size = 16)]
  internal struct AcRxColorThemeReactor {
      private Int64 data;
    }
}
