/*
 * Fixed 16-byte native C++ class layout; the Size attribute pads the struct past its 8-byte long
 * field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ColorTheme
{
    [StructLayout(LayoutKind.Sequential, Size = 0x10)]
    [NativeCppClass]
    internal struct AcRxColorThemeReactor
    {
        // Fields
        private long nativeData;
    }
}
