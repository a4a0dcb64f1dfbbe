/*
 * Managed wrapper for a native AcDbCamera entity that adds nothing to Entity but typed access to
 * its native pointer.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsSystem;
using Autodesk.AutoCAD.ComponentModel;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.EditorInput {
  [Wrapper("AcDbCamera")]    
	[TypeDescriptionProvider(typeof(Autodesk.AutoCAD.ComponentModel.TypeDescriptionProvider<Camera>))]
	public class Camera : Entity {
		/// <summary>
		/// Reinterprets UnmanagedObject as AcDbCamera*; KeepAlive keeps this wrapper reachable
		/// until the pointer has been read.
		/// </summary>
		internal unsafe AcDbCamera* GetImpObj() {
			IntPtr p = UnmanagedObject;
			AcDbCamera* ptr = (AcDbCamera*)p.ToPointer();
			GC.KeepAlive(this);
			return ptr;
		}
		/// <summary>
		/// Passes the pointer and the autoDelete flag to Entity unchanged.
		/// </summary>
		internal Camera(IntPtr unmanagedPointer, bool autoDelete)
			: base(unmanagedPointer, autoDelete) {
		}
	}
}
