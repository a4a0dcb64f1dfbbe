/*
 * Declares six opaque value types, one per namespace, that represent native C++ classes in managed
 * code. None has members usable from C#. The StructLayout Size sets each type's full byte
 * footprint, so managed code can hold or pass a block of the right size without seeing its
 * contents.
 */
namespace Theming
{
    [System.Runtime.InteropServices.StructLayout(
        System.Runtime.InteropServices.LayoutKind.Sequential,
        Size = 16)
    ]
    [System.Runtime.CompilerServices.NativeCppClassAttribute()]
    internal struct AcRxColorThemeReactor
    {
        /// <summary>
        /// The lone long sets 8-byte alignment. The other 8 bytes up to Size 16 come only from the
        /// layout attribute.
        /// </summary>
        private long _Alignment;
    }
}


namespace Processing
{
    /// <summary>
    /// Size 56 reserves 48 bytes beyond this field, so changing Size changes the length of every
    /// instance.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(
        System.Runtime.InteropServices.LayoutKind.Sequential,
        Size = 56)
    ]
    [System.Runtime.CompilerServices.NativeCppClassAttribute()]
    internal struct ProcessBusyEstimater
    {
        private long _Alignment;
    }
}


namespace TextConversion
{
    [System.Runtime.InteropServices.StructLayout(
        System.Runtime.InteropServices.LayoutKind.Sequential,
        Size = 8)
    ]
    [System.Runtime.CompilerServices.NativeCppClassAttribute()]
    internal struct StringToAnsiChar
    {
        /// <summary>
        /// Here Size equals the long's 8 bytes, so this field fills the struct.
        /// </summary>
        private long _Alignment;
    }
}


namespace BlockStreaming
{
    [System.Runtime.InteropServices.StructLayout(
        System.Runtime.InteropServices.LayoutKind.Sequential,
        Size = 8)
    ]
    [System.Runtime.CompilerServices.NativeCppClassAttribute()]
    internal struct BlockStreamLogSysvarReactor
    {
        private long _Alignment;
    }
}


namespace TextEditing
{
    [System.Runtime.InteropServices.StructLayout(
        System.Runtime.InteropServices.LayoutKind.Sequential,
        Size = 16)
    ]
    [System.Runtime.CompilerServices.NativeCppClassAttribute()]
    internal struct TextIPEAutoCorrectControlImageCache
    {
        private long _Alignment;
    }
}


namespace Autodesk.AutoCAD.Internal.Onboarding
{
    [System.Runtime.InteropServices.StructLayout(
        System.Runtime.InteropServices.LayoutKind.Sequential,
        Size = 8)
    ]
    [System.Runtime.CompilerServices.NativeCppClassAttribute()]
    internal struct OnBoardingDialogInteropImp
    {
        private long _Alignment;
    }
}
