/*
 * Supplies the base class with the property iterator of a native dynamic data object.
 * GetPropertyIterator returns null when no native item is attached and otherwise returns the
 * native property enumeration.
 */
using global::Autodesk.AutoCAD.Runtime;
using global::System;
using NativeApi = global::Anonymous.Microsoft.AutoCAD.NativeApi.NativeApi;

namespace Autodesk.AutoCAD.Windows.Data;

internal partial class DynamicObject : DynamicObjectBase
{
	public unsafe DynamicObject(AcDiDynamicObject* pDataItem)
		: base((AcRxObject*)pDataItem)
	{
	}

	protected override unsafe AcRxMemberIterator* GetPropertyIterator()
	{
		AcDiDynamicObject* dataItem = GetDataItem();
		if (dataItem == null)
		{
			return null;
		}
		AcRxMemberIterator* result = NativeApi.AcDiDynamicObject_enumProperties(dataItem);
		GC.KeepAlive(this);
		return result;
	}
}
