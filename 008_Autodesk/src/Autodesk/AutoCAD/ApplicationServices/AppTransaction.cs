/*
 * Transaction that remembers the application transaction manager it was created with, and has that
 * manager flush graphics after every commit.
 */
namespace Autodesk.AutoCAD.ApplicationServices
{
  using System;
  using System.Windows;

  using System.Windows.Forms;

  using Autodesk.AutoCAD.Runtime;
  using Autodesk.AutoCAD.DatabaseServices;
  using Autodesk.AutoCAD.ApplicationServices;
  
  sealed class AppTransaction : Transaction
  {
      private TransactionManager m_mgr;

      protected internal AppTransaction( IntPtr unmanagedPointer, bool autoDelete, TransactionManager mgr ) : base( unmanagedPointer, autoDelete )
      {
          m_mgr = mgr;
      }

      public override Autodesk.AutoCAD.DatabaseServices.TransactionManager TransactionManager
      {
          get
          {
              return m_mgr;
          }
      }
      /// <summary>
      /// FlushGraphics runs only after base.Commit returns, so a commit that throws skips the
      /// flush.
      /// </summary>
      public sealed override void Commit()
      {
          TransactionManager mgr = (TransactionManager)TransactionManager;
          base.Commit();
          mgr.FlushGraphics();
      }
  }
}
