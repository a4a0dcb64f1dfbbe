/*
 * Exposes the native application's resource instance as an IntPtr, fetched again on each read.
 */
using System;
namespace Autodesk.AutoCAD.Internal
{
	public class UnmanagedResource
	{
		public static unsafe IntPtr AcadResourceHandle
		{
			get
			{
				IntPtr result = new IntPtr(NativeMethods.acedGetAcadResourceInstance());
				return result;
			}
		}
	}
}
