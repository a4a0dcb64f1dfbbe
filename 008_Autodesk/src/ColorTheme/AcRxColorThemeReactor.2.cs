/*
 * Reserves 16 bytes of sequential native storage, and only the first eight are named.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ColorTheme
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct AcRxColorThemeReactor
    {
        private long mStorage;
    }
}
