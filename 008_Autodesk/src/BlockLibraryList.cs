/*
 * Observable collection of block libraries with a native list pointer that starts null.
 * Dispose(true) calls releaseResources; Dispose(false) does nothing.
 */
using System.Collections.ObjectModel;
using System;
using System.Runtime.InteropServices;

[System.Reflection.DefaultMember("Item")]
public partial class BlockLibraryList : ObservableCollection<BlockLibrary>, IDisposable
{
	private unsafe AcBlockLibraryList* m_pBlockLibraryList;

	public unsafe BlockLibraryList()
	{
		m_pBlockLibraryList = null;
	}

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
	{
		if (A_0)
		{
			releaseResources();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
