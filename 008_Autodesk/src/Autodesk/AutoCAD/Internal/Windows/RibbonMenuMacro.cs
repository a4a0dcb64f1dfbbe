/*
 * Wraps a native menu macro pointer and builds its small image on demand by converting a native
 * bitmap at small icon size.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal.Windows;

[Wrapper("")]
public class RibbonMenuMacro
{
	private unsafe AcMenuMacroData* mpAcMenuMacroData;

	private ImageSource mCacheImage;

	private CommandToolTipData mpToolTipData;

	public unsafe RibbonMenuMacro(AcMenuMacroData* pAcMenuMacroData)
	{
		mpAcMenuMacroData = pAcMenuMacroData;
		mCacheImage = null;
		mpToolTipData = null;
	}

	public unsafe ImageSource SmallImage
	{
		get
		{
			AcMenuMacroData* ptr = mpAcMenuMacroData;
			BitmapSource result;
			if (ptr == null)
			{
				result = null;
			}
			else
			{
				// Each read converts the bitmap again; this getter doesn't store the result in
				// mCacheImage. KeepAlive keeps this object reachable until the native calls
				// return.
				var bitmapSource = global::Module1.ConvertBitmap((Gdiplus.Bitmap*)global::Module1.nsw(ptr, 0L), AdUiIconSize.kSmall);
				GC.KeepAlive(this);
				result = bitmapSource;
			}
			return result;
		}
	}

	protected unsafe AcMenuMacroData* GetAcMenuMacroData()
	{
		return mpAcMenuMacroData;
	}
}
