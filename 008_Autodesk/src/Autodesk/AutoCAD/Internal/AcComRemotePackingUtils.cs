/*
 * Declares a parameterless callback that native code can call as a Cdecl function pointer.
 */
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Internal
{
  [UnmanagedFunctionPointer (CallingConvention.Cdecl)]
  public delegate void AcDownloadCallback();

}
