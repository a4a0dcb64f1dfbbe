/*
 * Wraps a native transaction pointer and keeps the application-level TransactionManager given at
 * construction, so Commit can flush that manager's graphics after the base commit returns.
 */
using System;
using System.Runtime.CompilerServices;

namespace Autodesk.AutoCAD.ApplicationServices
{
	internal sealed class Transaction : Autodesk.AutoCAD.DatabaseServices.Transaction
	{
		protected internal Transaction(IntPtr unmanagedPointer, bool autoDelete, TransactionManager mgr) : base(unmanagedPointer, autoDelete)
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
  
		public override void Commit()
		{
			// The manager is read before the base commit, and the cast back is valid because m_mgr
			// always holds the application-level type.
			Autodesk.AutoCAD.DatabaseServices.TransactionManager transactionManager = this.TransactionManager;
			base.Commit();
			((TransactionManager)transactionManager).FlushGraphics();
		}

		private TransactionManager m_mgr;
	}
}
