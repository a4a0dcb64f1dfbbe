/*
 * Owns one native menu group record and a list of child MenuGroupData for its partial menus, along
 * with a name, file name and type. Disposing first disposes each child and clears the list. It
 * then releases the native record through lja and delete and nulls the pointer, so a second
 * Dispose finds nothing left to free.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal.Windows;

[Wrapper("")]
public partial class MenuGroupData : IDisposable
{
	private MenuGroupTypeEnum mnMenuGroupType;

	private string msName;

	private string msFileName;

	private Dictionary<string, RibbonMenuMacro> mMenuMacros;

	private List<MenuGroupData> mPartialMenus;

	private unsafe AcMenuGroupData* mpMenuGroupData;

	public unsafe MenuGroupData(MenuGroupTypeEnum nMenuGroupType, string sName, string sFileName, AcMenuGroupData* pMenuGroupData)
	{
		mnMenuGroupType = nMenuGroupType;
		msName = sName;
		msFileName = sFileName;
		// Ownership of the native pointer passes to this object, because ReleaseResources deletes
		// it; the caller must not free it too.
		mpMenuGroupData = pMenuGroupData;
		mPartialMenus = new List<MenuGroupData>();
	}

	private unsafe void ReleaseResources()
	{
		List<MenuGroupData> list = mPartialMenus;
		if (list != null)
		{
			List<MenuGroupData>.Enumerator enumerator = list.GetEnumerator();
			if (enumerator.MoveNext())
			{
				do
				{
					// Null entries are skipped. Each child releases its own partial menus the same
					// way, so a whole tree is freed depth first.
					enumerator.Current?.Dispose();
				}
				while (enumerator.MoveNext());
			}
			mPartialMenus.Clear();
		}
		AcMenuGroupData* ptr = mpMenuGroupData;
		if (ptr != null)
		{
			AcMenuGroupData* ptr2 = ptr;
			global::Module1.lja(ptr2);
			global::Module1.delete(ptr2, 72uL);
			mpMenuGroupData = null;
		}
	}

	private void DisposeResources()
	{
		ReleaseResources();
	}

	public string Name => msName;

	public string FileName => msFileName;

	public MenuGroupTypeEnum MenuGroupType => mnMenuGroupType;

	public List<MenuGroupData> PartialMenus => mPartialMenus;

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// Both branches end in ReleaseResources, so disposal does the same work either way.
		if (disposing)
		{
			DisposeResources();
		}
		else
		{
			ReleaseResources();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}
}
