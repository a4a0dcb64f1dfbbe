/*
 * Abstract managed owner of a native layout tab control pointer. Subclasses supply Create and
 * Invoke. ExecuteMenu forwards a Menu value as its integer command id to the native control, and
 * disposal destroys and frees that native object. Only explicit disposal clears the static
 * _instance, while both disposal paths release the native pointer.
 */
using System;
using System.Runtime.InteropServices;
namespace Autodesk.AutoCAD.Internal
{
	public abstract class LayoutTabCtrl : IDisposable
	{
		/// <summary>
		/// Each value is passed unchanged, as an integer, to the native menu handler.
		/// </summary>
		public enum Menu
		{
			NONE = 0,
			NEW = 32866,
			FROM_TEMPLATE = 32867,
			DELETE = 32868,
			RENAME = 32869,
			MOVE = 32870,
			SELECT_ALL = 32871,
			ACTIVATE_LAST = 19,
			ACTIVATE_MODEL = 20,
			PAGE_SETUP = 32872,
			PLOT = 32892,
			PUBLISH = 32896,
			SYNERGY = 56820,
			IMPORT_AS_SHEET = 33877,
			EXPORT_TO_MODEL = 32898,
			DOCK_ABOVE_STATUSBAR = 41426,
			DOCK_INLINE_STATUSBAR = 48774
		}

		public enum Method
		{
			None,
			LayoutFromTemplate,
			LayoutNew,
			LayoutDelete,
			LayoutRename,
			LayoutMove,
			TabSelChange,
			DragCopy,
			DragMove,
			Publish,
			Get,
			Deselect,
			Previous,
			Next
		}

		private unsafe CAcLayoutTabCtrlImp* _imp;

		protected internal static LayoutTabCtrl _instance;

		private void DisposeManaged()
		{
			_instance = null;
			ReleaseImp();
		}

		private unsafe void ReleaseImp()
		{
			CAcLayoutTabCtrlImp* imp = _imp;
			if (imp != null)
			{
				NativeMethods.DestroyLayoutTabCtrl((CAcLayoutTabCtrl*)imp);
				// The native control is destroyed before its memory is freed. Nulling the field
				// afterwards makes a second call do nothing.
				NativeMethods.delete(imp, 56uL);
			}
			_imp = null;
		}

		protected internal abstract void Invoke(Method method);

		protected internal abstract (IntPtr, int) Create(IntPtr parent, IntPtr frame);

		public unsafe void ExecuteMenu(Menu menu)
		{
			CAcLayoutTabCtrlImp* imp = _imp;
			// If the native control was released or never set, the menu request is silently
			// ignored.
			if (imp != null)
			{
				NativeMethods.LayoutTabCtrlExecuteMenu((CAcLayoutTabCtrl*)imp, (int)menu);
			}
			// Keeps this object reachable until the native call has returned.
			GC.KeepAlive(this);
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				_instance = null;
				ReleaseImp();
				return;
			}
			ReleaseImp();
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			// Finalization is suppressed because the native object has already been released.
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
