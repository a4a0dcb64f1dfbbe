/*
 * Managed wrapper over a native CCollectableObject, whose lifetime is handled by
 * DisposableWrapper.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal.PropertyInspector;

[Wrapper("CCollectableObject")]
public class CollectableObject : Autodesk.AutoCAD.Runtime.DisposableWrapper
{
	/// <summary>
	/// Casts UnmanagedObject to the native type. KeepAlive stops the wrapper from being collected
	/// before the pointer has been read.
	/// </summary>
	internal unsafe global::CCollectableObject* GetImpObj()
	{
		var result = (global::CCollectableObject*)(void*)UnmanagedObject;
		GC.KeepAlive(this);
		return result;
	}

	internal CollectableObject(nint unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete)
		: base(unmanagedPointer, autoDelete)
	{
	}
}
