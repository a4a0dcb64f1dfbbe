/*
 * Wraps a native IAcMonitoredSysvarValue pointer. The two-argument constructor lets the caller
 * choose the base's auto-delete flag, and the single-argument constructor fixes that flag to
 * false.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal {
	[Autodesk.AutoCAD.Runtime.Wrapper("IAcMonitoredSysvarValue")]    
	public class MonitoredSysvarValueWrapper: DisposableWrapper {
		/// <summary>
		/// MarshalAs U1 marshals the flag as a one-byte boolean.
		/// </summary>
		public MonitoredSysvarValueWrapper(IntPtr p, [MarshalAs(UnmanagedType.U1)] bool _auto_delete)
			: base(p, _auto_delete) {
		}
		public MonitoredSysvarValueWrapper(IntPtr p)
			: base(p, false) {
		}
		internal unsafe IAcMonitoredSysvarValue* GetImpObj() {
			IntPtr p = UnmanagedObject;
			IAcMonitoredSysvarValue* ptr = (IAcMonitoredSysvarValue*)p.ToPointer();
			GC.KeepAlive(this);
			return ptr;
		}
	}
}
