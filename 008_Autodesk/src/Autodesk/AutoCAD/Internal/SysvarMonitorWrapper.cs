/*
 * Wraps a native sysvar monitor pointer. Code outside this assembly can create it only through the
 * static createSysvarMonitorWrapper, because the constructor is internal. GetImpObj casts the
 * pointer to IAcSysvarMonitorExtend, and DeleteUnmanagedObject is empty.
 */
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal {
	[Autodesk.AutoCAD.Runtime.Wrapper("IAcSysvarMonitor")]    
    public class SysvarMonitorWrapper: DisposableWrapper {
		public static SysvarMonitorWrapper createSysvarMonitorWrapper(IntPtr p)
		{
    		return new SysvarMonitorWrapper(p);
		}
		internal unsafe IAcSysvarMonitorExtend* GetImpObj() {
			IntPtr p = UnmanagedObject;
			IAcSysvarMonitorExtend* ptr = (IAcSysvarMonitorExtend*)p.ToPointer();
			GC.KeepAlive(this);
			return ptr;
		}
		internal SysvarMonitorWrapper(IntPtr p)
			: base(p, true) {
		}
	    protected override void DeleteUnmanagedObject() {}
	}
}
