using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NativeTextEditing {
    /// <summary>
    /// Declares an opaque 16-byte native C++ value type whose Size setting extends past its one
    /// 8-byte field.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct TextIPEAutoCorrectControlImageCache {
        private Int64 data;
    }
}
