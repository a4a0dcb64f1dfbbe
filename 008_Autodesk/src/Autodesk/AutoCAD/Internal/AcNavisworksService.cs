/*
 * Empty implementation of the Navisworks service interface; Dispose(true) ignores its flag, so
 * disposal releases nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Internal;

public partial class AcNavisworksService : INavisworksService, IDisposable
{
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
	{
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
