/*
 * Static bridge from managed AutoCAD types to native layer functions: each member forwards to a
 * Module1 helper. Database objects are unwrapped to native pointers through UnmanagedObject, and
 * bools are marshaled as single bytes. The three filter flags are read and written directly in
 * native code, so the managed side keeps no copy of them. Dialog and focus calls pass the handle
 * returned by adsw_acadMainWnd.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Internal;

public static partial class LayerUtilities
{
	/// <summary>
	/// Delegates entirely to LayerNameComparer.Compare, so its result follows that comparer's
	/// rules.
	/// </summary>
	public static int CompareName(string string1, string string2)
	{
		return Autodesk.AutoCAD.Windows.Data.LayerNameComparer.Compare(string1, string2);
	}

	/// <summary>
	/// The managed LineWeight is cast to the native enum by value, so the two enums must keep
	/// matching numbers.
	/// </summary>
	public static int LineWeightToPixel(Autodesk.AutoCAD.DatabaseServices.LineWeight lineWeight)
	{
		return global::Module1.convertLWtoPixel((global::AcDb.LineWeight)lineWeight);
	}

	public static bool InvertLayerFilter
	{
		// U1 marshals the bool as a single byte across the native boundary, for both the getter
		// and the setter.
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return global::Module1.acedGetInvertLayerFilterFlag();
		}
		[param: MarshalAs(UnmanagedType.U1)]
		set
		{
			global::Module1.acedSetInvertLayerFilterFlag(value);
		}
	}

	public static bool ApplyLayerFilterToToolbar
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return global::Module1.acedGetApplyFilterToToolbarFlag();
		}
		[param: MarshalAs(UnmanagedType.U1)]
		set
		{
			global::Module1.acedSetApplyFilterToToolbarFlag(value);
		}
	}

	public static bool UseCurrentLayerFilter
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return global::Module1.acedGetUseCurrentFilterFlag();
		}
		[param: MarshalAs(UnmanagedType.U1)]
		set
		{
			global::Module1.acedSetUseCurrentFilterFlag(value);
		}
	}

	public unsafe static void ShowLayerStateManagerDialog()
	{
		global::Module1.acedLayerStateManagerDialog(global::Module1.adsw_acadMainWnd());
	}

	public unsafe static void ShowLayerStateSaveDialog()
	{
		global::Module1.acedLayerStateSaveDialog(global::Module1.adsw_acadMainWnd());
	}

	public unsafe static void SetAllLayersUsed(Autodesk.AutoCAD.DatabaseServices.LayerTable layerTable)
	{
		// The table's native pointer is read once and passed on, and the native status goes to
		// Interop.Check.
		IntPtr unmanagedObject = layerTable.UnmanagedObject;
		Autodesk.AutoCAD.Runtime.Interop.Check((int)global::Module1.aclySetAllLayersUsed(checked((AcDbLayerTable*)unmanagedObject.ToPointer())));
	}

	public unsafe static void SetLayerUsed(Autodesk.AutoCAD.DatabaseServices.LayerTableRecord layerTableRecord)
	{
		IntPtr unmanagedObject = layerTableRecord.UnmanagedObject;
		global::Module1.aclySetLayerUsed(checked((AcDbLayerTableRecord*)unmanagedObject.ToPointer()));
	}

	public unsafe static void FocusMainFrameIfPossible()
	{
		// The message is sent only when CanStealFocusFromForm allows it; otherwise the call does
		// nothing.
		if (CanStealFocusFromForm())
		{
			global::Module1.SendMessageW(global::Module1.adsw_acadMainWnd(), 7u, 0uL, 0L);
		}
	}

	public static void SetNotDefaultCommand([MarshalAs(UnmanagedType.U1)] bool bNotDefaultCommand)
	{
		global::Module1.acedSetNotDefaultCommand(bNotDefaultCommand);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static bool XrefOverridesFilterVisible(Autodesk.AutoCAD.DatabaseServices.Database dbHost)
	{
		IntPtr unmanagedObject = dbHost.UnmanagedObject;
		return global::Module1.nng((AcDbDatabase*)unmanagedObject.ToPointer());
	}

	/// <summary>
	/// This method and the next two call native helpers with no arguments, so the recording state
	/// lives only on the native side.
	/// </summary>
	public static void enableXRefLayerPropertyOverrideRecording()
	{
		global::Module1.nmt();
	}

	public static void disableXRefLayerPropertyOverrideRecording()
	{
		global::Module1.nms();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static bool isXRefLayerPropertyOverrideRecordingEnabled()
	{
		return global::Module1.nmr();
	}

	public static bool IsMultiDocumentActivationEnabled
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return global::Module1.IsMultiDocumentActivationEnabled();
		}
	}

	/// <summary>
	/// Explicit values pin each name to its number; None is 0, so a default Predefined is None.
	/// </summary>
	public enum Predefined
	{
		None = 0,
		Unreconciled = 1,
		VPOverrides = 2,
		XrefOverrides = 3
	}
}
