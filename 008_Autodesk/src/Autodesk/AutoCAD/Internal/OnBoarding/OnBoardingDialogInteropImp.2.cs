/*
 * Reserves an 8-byte sequential block for a native C++ object and gives managed code no members.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Internal.OnBoarding
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct OnBoardingDialogInteropImp
    {
        private long mStorage;
    }
}
