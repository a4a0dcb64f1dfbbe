/*
 * Wraps a native data-sync error so its setting id can be read. The base always gets false for
 * auto-delete, and the wrapper never frees the native object.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal
{
  [Wrapper("AcDataSyncError")]
  unsafe public class DataSyncError : DisposableWrapper
  {
    unsafe public string GetSettingId()
    {
      IntPtr chArrPtr = AcDataSyncError.getSettingId(GetImpObj());
      // Copies the null-terminated 8-bit string into a new managed string.
      return new string((sbyte*)chArrPtr.ToPointer());
    }

    unsafe internal AcDataSyncError* GetImpObj()
    {
      return (AcDataSyncError*)UnmanagedObject.ToPointer();
    }

    internal DataSyncError(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete)
      : base(unmanagedPointer, false)
    {
    }

    protected override void DeleteUnmanagedObject()
    {
    }
  }
}
