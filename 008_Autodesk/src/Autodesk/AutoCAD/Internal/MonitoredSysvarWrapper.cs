/*
 * Wraps a native IAcMonitoredSysvar pointer with auto-delete set to true, but the empty
 * DeleteUnmanagedObject override means this class adds no native cleanup when it is disposed.
 */
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal {
	[Autodesk.AutoCAD.Runtime.Wrapper("IAcMonitoredSysvar")]    
	public class MonitoredSysvarWrapper: DisposableWrapper {
		public MonitoredSysvarWrapper(IntPtr p)
			: base(p, true) {
		}
		internal unsafe IAcMonitoredSysvar* GetImpObj() {
			IntPtr p = UnmanagedObject;
			IAcMonitoredSysvar* ptr = (IAcMonitoredSysvar*)p.ToPointer();
			GC.KeepAlive(this);
			return ptr;
		}
	    protected override void DeleteUnmanagedObject() {}
	}
}
