/*
 * Wraps a native IAcSysvarMonitorIterator pointer with auto-delete set to true. The empty
 * DeleteUnmanagedObject override adds no native cleanup on disposal.
 */
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal {
	[Autodesk.AutoCAD.Runtime.Wrapper("IAcSysvarMonitorIterator")]    
    public class SysvarMonitorIteratorWrapper: DisposableWrapper {
		public SysvarMonitorIteratorWrapper(IntPtr p)
			: base(p, true) {
		}
		internal unsafe IAcSysvarMonitorIterator* GetImpObj() {
			IntPtr p = UnmanagedObject;
			IAcSysvarMonitorIterator* ptr = (IAcSysvarMonitorIterator*)p.ToPointer();
			GC.KeepAlive(this);
			return ptr;
		}
	    protected override void DeleteUnmanagedObject() {}
	}
}
