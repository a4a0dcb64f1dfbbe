/*
 * Static ribbon support. A shared list of MenuGroupData is disposed and emptied by InvalidateData,
 * and a loader reads an image part out of a menu package.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal.Windows;

[Wrapper("")]
public partial class RibbonData
{
	private static List<MenuGroupData> mMenuGroupDataItems;

	internal static void InvalidateData()
	{
		if (mMenuGroupDataItems != null)
		{
			// Each cached item is disposed before the list is cleared, so no entry is dropped
			// while still holding native data.
			List<MenuGroupData>.Enumerator enumerator = mMenuGroupDataItems.GetEnumerator();
			if (enumerator.MoveNext())
			{
				do
				{
					enumerator.Current?.Dispose();
				}
				while (enumerator.MoveNext());
			}
			mMenuGroupDataItems.Clear();
		}
	}

	private unsafe static BitmapSource LoadImageFromMenuPackage(string sCompoundName, AdUiIconSize size)
	{
		// The name splits at its last backslash into a package path and a part name: a\b\c.png
		// gives package a\b and part c.png. With no backslash, Remove(-1) throws
		// ArgumentOutOfRangeException.
		string text = sCompoundName.Substring(sCompoundName.LastIndexOf('\\') + 1);
		var text2 = sCompoundName.Remove(sCompoundName.LastIndexOf('\\'));
		Autodesk.AutoCAD.Customization.MenuPackage menuPackage = new Autodesk.AutoCAD.Customization.MenuPackage();
		BitmapSource bitmapSource = null;
		// Returns null when the package won't open or lacks the part. A present part whose stream
		// is null also gives null.
		if (!menuPackage.OpenPackageForRead(text2))
		{
			return null;
		}
		if (!menuPackage.HasPart(text))
		{
			if (menuPackage != null)
			{
				menuPackage.Dispose();
			}
			return null;
		}
		Stream partStreamForRead = menuPackage.GetPartStreamForRead(text);
		if (partStreamForRead != null)
		{
			bitmapSource = new Autodesk.Windows.Media.AdaptiveBitmap(partStreamForRead);
		}
		if (menuPackage != null)
		{
			menuPackage.Dispose();
		}
		return bitmapSource;
	}
}
