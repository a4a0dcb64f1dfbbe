/*
 * Declares an opaque 8-byte value type marked as a native C++ class, with one private long filling
 * all of its storage.
 */
namespace Autodesk.AutoCAD.Internal.ah;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size=8)]
internal struct OnBoardingDialogInteropImp
{
    private long storage;
}
