/*
 * Application-level transaction manager that wraps a native manager handle. Disposing it frees
 * nothing here, because DeleteUnmanagedObject is empty.
 */
namespace Autodesk.AutoCAD.ApplicationServices
{
  using System;
  using System.Windows;
  using System.Windows.Forms;
  using Autodesk.AutoCAD.Runtime;
  using Autodesk.AutoCAD.DatabaseServices;
  using Autodesk.AutoCAD.ApplicationServices;

  [Wrapper("AcTransactionManager")]
  public sealed partial class TransactionManager : Autodesk.AutoCAD.DatabaseServices.TransactionManager
  {
    /// <summary>
    /// Internal, so only this assembly creates these wrappers; bAutoDelete is passed unchanged to
    /// the base.
    /// </summary>
    internal TransactionManager(IntPtr unmanagedObject, bool bAutoDelete) : base(unmanagedObject, bAutoDelete)
    {
    }

    unsafe internal AcTransactionManager* GetImpObj()
    {
      return (AcTransactionManager*)UnmanagedObject.ToPointer();
    }

    protected override sealed void DeleteUnmanagedObject()
    {
    }
  }
}
