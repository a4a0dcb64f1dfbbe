/*
 * Declares an opaque 8-byte value type marked as a native C++ class, whose only content is a
 * private 64-bit field.
 */
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Runtime.Cpp;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.Internal.OnBoarding
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct OnBoardingDialogInteropImp
    {
        private long nativeHandle;
    }
}
