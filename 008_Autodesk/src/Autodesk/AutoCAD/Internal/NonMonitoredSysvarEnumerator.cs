/*
 * Wraps a native IAcSysvarMonitorIteratorExtend pointer with auto-delete set to true. Its
 * DeleteUnmanagedObject is empty, so disposal here does nothing to the native object.
 */
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal {
	[Autodesk.AutoCAD.Runtime.Wrapper("IAcSysvarMonitorIteratorExtend")]    
	public class NonMonitoredSysvarEnumerator: DisposableWrapper {
		public NonMonitoredSysvarEnumerator(IntPtr p)
			: base(p, true) {
		}
		internal unsafe IAcSysvarMonitorIteratorExtend* GetImpObj() {
			IntPtr p = UnmanagedObject;
			IAcSysvarMonitorIteratorExtend* ptr = (IAcSysvarMonitorIteratorExtend*)p.ToPointer();
			GC.KeepAlive(this);
			return ptr;
		}
	    protected override void DeleteUnmanagedObject() {}
	}
}
