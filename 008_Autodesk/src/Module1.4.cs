/*
 * Connects native callbacks and native memory to managed code for the application's UI layer.
 * Several groups keep a managed object reachable from native memory by storing a GCHandle as a
 * 64-bit integer in the first 8 bytes of a holder. One method fills the holder with an empty
 * handle, another sets the handle's target, others read the target, and a last one frees the
 * handle and zeroes the slot, so allocation must come first and freeing last. Other methods pass
 * native notifications to managed event-manager singletons. Some load helper assemblies from the
 * application folder by reflection and log failures instead of throwing. The rest wrap native
 * container, COM and VARIANT operations that read or write the start of a structure.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Internal.Windows;
using Autodesk.AutoCAD.Internal.Reactors;
using Autodesk.AutoCAD.Internal.PropertyInspector;
using Autodesk.AutoCAD.Internal.PreviousInput;
using Autodesk.AutoCAD.Windows.ToolPalette;
using Autodesk.Windows.Media;

internal unsafe partial class Module1
{
	#region CommandLineMonitor
	/// <summary>
	/// Reads the handle stored as a 64-bit integer in holder and casts its target. A handle still
	/// holding null yields null, and a target of another type throws InvalidCastException.
	/// </summary>
	[SecuritySafeCritical]
	internal static CommandLineMonitor kty(afb* holder)
	{
		return (CommandLineMonitor)GCHandle.FromIntPtr(new IntPtr(*(long*)holder)).Target;
	}
	/// <summary>
	/// Replaces the target of the handle already in holder without allocating a new one, so kub
	/// must have filled the slot first. Holder is returned so calls can be chained.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static afb* ktz(afb* holder, CommandLineMonitor target)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)holder));
		handle.Target = target;
		return holder;
	}
	/// <summary>
	/// Frees the handle and zeroes the slot. The other accessors for this holder must not run again
	/// until kub allocates a new handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void kua(afb* holder)
	{
		GCHandle.FromIntPtr(new IntPtr(*(long*)holder)).Free();
		*(long*)holder = 0L;
	}
	/// <summary>
	/// Allocates a handle with a null target and stores its integer form in holder. ktz later gives
	/// it a real target.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static afb* kub(afb* holder)
	{
		*(long*)holder = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt64();
		return holder;
	}
	#endregion

	/// <summary>
	/// Each of these passes the same pointer, reinterpreted as another native type, to the matching
	/// release routine. None of them checks for null.
	/// </summary>
	internal static void kud(std.afd* self)
	{
		kuz((std.afj*)self);
	}
	internal static void kug(std.afe* self)
	{
		kvh((std.afu*)self);
	}
	internal static void kuh(std.aff* self)
	{
		lta((ATL.bg*)self);
	}
	internal static void kuj(std.afh* self)
	{
		kux((std.afm*)self);
	}
	internal static void kul(std.afi* self)
	{
		kuv((std.afn*)self);
	}

	/// <summary>
	/// Stores the 64-bit value that kvj finds for _Keyval in the first 8 bytes of result and
	/// returns result. kuw and kuy follow the same shape with kvl and kvn.
	/// </summary>
	internal static std.aeo* kuu(std.afn* self, std.aeo* result, AcPiPrompts** _Keyval)
	{
		*(long*)result = kvj(self, _Keyval);
		return result;
	}
	/// <summary>
	/// Hands the same object to kvk twice, viewed as two different types.
	/// </summary>
	internal static void kuv(std.afn* self)
	{
		kvk((std.aga*)self, (std.agd*)self);
	}
	internal static std.aen* kuw(std.afm* self, std.aen* result, AcPiValues** _Keyval)
	{
		*(long*)result = kvl(self, _Keyval);
		return result;
	}
	internal static void kux(std.afm* self)
	{
		kvm((std.afy*)self, (std.age*)self);
	}
	internal static std.aem* kuy(std.afj* self, std.aem* result, AcPiValue** _Keyval)
	{
		*(long*)result = kvn(self, _Keyval);
		return result;
	}
	internal static void kuz(std.afj* self)
	{
		kvo((std.afw*)self, (std.agf*)self);
	}

	internal static void kvb(std.afr* self)
	{
		kwh(self);
	}
	internal static void kvd(std.afs* self)
	{
		kwi(self);
	}
	internal static void kvf(std.aft* self)
	{
		kwj(self);
	}

	internal static void kvh(std.afu* self)
	{
		kwa((std.agc*)self, (std.agp*)self);
	}
	/// <summary>
	/// Overwrites the first 8 bytes of self with a value computed from the same object viewed as
	/// another type. kxx and kyb do the same with kyu and kyv.
	/// </summary>
	internal static void kxt(std.afn* self)
	{
		*(long*)self = kyt((std.agd*)self);
	}
	internal static void kxx(std.afm* self)
	{
		*(long*)self = kyu((std.age*)self);
	}
	internal static void kyb(std.afj* self)
	{
		*(long*)self = kyv((std.agf*)self);
	}

	/// <summary>
	/// This helper and the similar ones below copy one 8-byte pointer value from source into _Obj.
	/// The object pointed to is not copied.
	/// </summary>
	internal static void kyh(std.afz** _Obj, std.afz** source)
	{
		*(long*)_Obj = *(long*)source;
	}
	internal static void kyk(AcPiPrompts** _Obj, AcPiPrompts** source)
	{
		*(long*)_Obj = *(long*)source;
	}
	internal static void kyl(std.afx** _Obj, std.afx** source)
	{
		*(long*)_Obj = *(long*)source;
	}
	internal static void kyo(AcPiValues** _Obj, AcPiValues** source)
	{
		*(long*)_Obj = *(long*)source;
	}
	internal static void kyp(std.afv** _Obj, std.afv** source)
	{
		*(long*)_Obj = *(long*)source;
	}
	internal static void kys(AcPiValue** _Obj, AcPiValue** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	/// <summary>
	/// Returns a fixed bound that does not depend on self. kzf and kzi return the same value.
	/// </summary>
	internal static ulong kzc(std.afn* self)
	{
		return 288230376151711743ul;
	}
	internal static ulong kzf(std.afm* self)
	{
		return 288230376151711743ul;
	}
	internal static ulong kzi(std.afj* self)
	{
		return 288230376151711743ul;
	}

	/// <summary>
	/// kzn, kzs and kzx return one shared fixed bound, ignoring self.
	/// </summary>
	internal static ulong kzn(std.afr* self)
	{
		return 2305843009213693951ul;
	}
	internal static ulong kzs(std.afs* self)
	{
		return 2305843009213693951ul;
	}
	internal static ulong kzx(std.aft* self)
	{
		return 2305843009213693951ul;
	}
	/// <summary>
	/// Same pattern as kxt: the first 8 bytes of self are replaced with lal's result.
	/// </summary>
	internal static void kzz(std.afu* self)
	{
		*(long*)self = lal((std.agp*)self);
	}

	internal static void lab(std.agb** _Obj, std.agb** source)
	{
		*(long*)_Obj = *(long*)source;
	}
	internal static void lai(std.afz** _Obj, std.afz** source)
	{
		*(long*)_Obj = *(long*)source;
	}
	internal static void laj(std.afx** _Obj, std.afx** source)
	{
		*(long*)_Obj = *(long*)source;
	}
	internal static void lak(std.afv** _Obj, std.afv** source)
	{
		*(long*)_Obj = *(long*)source;
	}
	/// <summary>
	/// Returns a fixed bound for this container type, ignoring self.
	/// </summary>
	internal static ulong las(std.afu* self)
	{
		return 384307168202282325ul;
	}

	internal static void law(std.agb** _Obj, std.agb** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	#region PropertyInspectorEventManager
	/// <summary>
	/// Reads the handle target as in kty. A null target yields null.
	/// </summary>
	[SecuritySafeCritical]
	internal static PropertyInspectorEventManager lbh(ahp* holder)
	{
		return (PropertyInspectorEventManager)GCHandle.FromIntPtr(new IntPtr(*(long*)holder)).Target;
	}
	/// <summary>
	/// Frees the handle and zeroes the slot so no later call sees a stale handle value.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void lbi(ahp* holder)
	{
		GCHandle.FromIntPtr(new IntPtr(*(long*)holder)).Free();
		*(long*)holder = 0L;
	}
	#endregion

	#region AcViewportMonitorReactor
	/// <summary>
	/// The body is empty, so this notification has no effect here.
	/// </summary>
	internal static void lbz(AcViewportMonitorReactor* self, AcDbObject* A_0)
	{
	}
	#endregion

	#region Autodesk.AutoCAD.Internal.Reactors.SunViewportMonitorEventManager
	/// <summary>
	/// Reader and freer for SunViewportMonitorEventManager follow the same holder layout as the
	/// groups above.
	/// </summary>
	[SecuritySafeCritical]
	internal static SunViewportMonitorEventManager lcj(aie* holder)
	{
		return (SunViewportMonitorEventManager)GCHandle.FromIntPtr(new IntPtr(*(long*)holder)).Target;
	}
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void lck(aie* holder)
	{
		GCHandle.FromIntPtr(new IntPtr(*(long*)holder)).Free();
		*(long*)holder = 0L;
	}
	#endregion

	#region Autodesk.AutoCAD.Windows.ToolPalette.ToolReactorManager
	/// <summary>
	/// This group has the full cycle: lcu allocates, lcs sets the target, lcr reads it and lct
	/// frees it.
	/// </summary>
	[SecuritySafeCritical]
	internal static ToolReactorManager lcr(aif* holder)
	{
		return (ToolReactorManager)GCHandle.FromIntPtr(new IntPtr(*(long*)holder)).Target;
	}
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static aif* lcs(aif* holder, ToolReactorManager target)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)holder));
		handle.Target = target;
		return holder;
	}
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void lct(aif* holder)
	{
		GCHandle.FromIntPtr(new IntPtr(*(long*)holder)).Free();
		*(long*)holder = 0L;
	}
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static aif* lcu(aif* holder)
	{
		*(long*)holder = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt64();
		return holder;
	}
	#endregion

	/// <summary>
	/// Passes the theme change to the singleton, which raises the managed event.
	/// </summary>
	internal static void acmgdColorThemeChangedEvent()
	{
		ActiveThemeColor.Instance().FireColorThemeChanged();
	}

	#region InvokeUnderlayImageAttach
	/// <summary>
	/// Loads AcUnderlay.dll from the application base directory on each call and invokes the
	/// static, parameterless ImageAttach. A missing type or method yields null and then a
	/// NullReferenceException. Exceptions raised inside ImageAttach arrive wrapped in
	/// TargetInvocationException. All of these are caught, written to Trace under the source
	/// acmgd.dll and dropped, so the caller gets no exception.
	/// </summary>
	internal static void InvokeUnderlayImageAttach()
	{
		try
		{
			String szAssemblyName = "AcUnderlay.dll";
			Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, szAssemblyName)).GetType("Autodesk.AutoCAD.Underlay.Commands").GetMethod("ImageAttach").Invoke(null, null);
		}
		catch (Exception e)
		{
			String szSource = "acmgd.dll";
			String szMessage = e.ToString();
			Trace.WriteLine(String.Format("InvokeUnderlayImageAttach, LoadManagedDll: {0}", szMessage), szSource);
			return;
		}
	}
	#endregion

	#region InvokeUnderlayXrefAttach
	/// <summary>
	/// Same load, lookup and logging path as the image variant, but it invokes XrefAttach.
	/// </summary>
	internal static void InvokeUnderlayXrefAttach()
	{
		try
		{
			String szAssemblyName = "AcUnderlay.dll";
			Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, szAssemblyName)).GetType("Autodesk.AutoCAD.Underlay.Commands").GetMethod("XrefAttach").Invoke(null, null);
		}
		catch (Exception e)
		{
			String szSource = "acmgd.dll";
			String szMessage = e.ToString();
			Trace.WriteLine(String.Format("InvokeUnderlayXrefAttach, LoadManagedDll: {0}", szMessage), szSource);
			return;
		}
	}
	#endregion

	#region Autodesk.AutoCAD.Internal.Reactors.ViewFinalChangeEventManager
	/// <summary>
	/// ldd reads and lde frees the ViewFinalChangeEventManager handle, with the same layout as the
	/// other holders.
	/// </summary>
	[SecuritySafeCritical]
	internal static ViewFinalChangeEventManager ldd(aii* holder)
	{
		return (ViewFinalChangeEventManager)GCHandle.FromIntPtr(new IntPtr(*(long*)holder)).Target;
	}
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void lde(aii* holder)
	{
		GCHandle.FromIntPtr(new IntPtr(*(long*)holder)).Free();
		*(long*)holder = 0L;
	}
	#endregion

	#region AcEdViewFinalChangeReactor
	/// <summary>
	/// These three reactor callbacks have empty bodies.
	/// </summary>
	internal static void ldf(AcEdViewFinalChangeReactor* self)
	{
	}
	internal static void ldg(AcEdViewFinalChangeReactor* self)
	{
	}
	internal static void ldh(AcEdViewFinalChangeReactor* self)
	{
	}
	#endregion

	#region Autodesk.AutoCAD.Internal.Reactors.VisualStyleEventManager
	/// <summary>
	/// VisualStyleEventManager reader and freer, same holder layout.
	/// </summary>
	[SecuritySafeCritical]
	internal static VisualStyleEventManager ldw(aij* holder)
	{
		return (VisualStyleEventManager)GCHandle.FromIntPtr(new IntPtr(*(long*)holder)).Target;
	}
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ldx(aij* holder)
	{
		GCHandle.FromIntPtr(new IntPtr(*(long*)holder)).Free();
		*(long*)holder = 0L;
	}
	#endregion

	/// <summary>
	/// The x and y coordinates are not passed on; handlers receive no position.
	/// </summary>
	internal static void acmgdFireApplicationMainWindowMovedEvent(int x, int y)
	{
		ApplicationEventManager.Instance().FireApplicationMainWindowMoved();
	}
	/// <summary>
	/// The uint type is cast to int, so values above int.MaxValue wrap to negative; for example
	/// 4294967295 becomes -1.
	/// </summary>
	internal static void acmgdFireApplicationMainWindowSizedEvent(uint type, int x, int y)
	{
		ApplicationEventManager.Instance().FireApplicationMainWindowSized((int)type, x, y);
	}
	/// <summary>
	/// bShow is not passed on, so handlers must query visibility themselves.
	/// </summary>
	internal static void acmgdFireApplicationMainWindowVisibleChangedEvent([MarshalAs(UnmanagedType.U1)] bool bShow)
	{
		ApplicationEventManager.Instance().FireApplicationMainWindowVisibleChanged();
	}
	internal static void acmgdFireApplicationDockLayoutChangedEvent()
	{
		ApplicationEventManager.Instance().FireApplicationDockLayoutChanged();
	}
	/// <summary>
	/// nType, cx and cy are not passed to the fired event.
	/// </summary>
	internal static void acmgdFireApplicationDocumentFrameChanged(uint nType, int cx, int cy)
	{
		ApplicationEventManager.Instance().FireApplicationDocumentFrameChanged();
	}

	#region CAdUiComboBox
	/// <summary>
	/// Each of these combo box helpers passes self, reinterpreted as the native control type, to
	/// its routine.
	/// </summary>
	internal static void lep(aio* self)
	{
		nlr((CAdUiComboBox*)self);
	}
	#endregion
	#region CAcUiLineWeightComboBox
	internal static void les(aip* self)
	{
		nlp((CAcUiLineWeightComboBox*)self);
	}
	#endregion
	#region CAcUiTrueColorComboBoxEx
	internal static void lew(aiq* self)
	{
		nln((CAcUiTrueColorComboBoxEx*)self);
	}
	#endregion

	#region Autodesk.AutoCAD.Internal.COwnerDrawComboBoxWrapper
	/// <summary>
	/// lfa and lfb have identical bodies; both return the handle target or null.
	/// </summary>
	[SecuritySafeCritical]
	internal static COwnerDrawComboBoxWrapper lfa(air* holder)
	{
		return (COwnerDrawComboBoxWrapper)GCHandle.FromIntPtr(new IntPtr(*(long*)holder)).Target;
	}
	[SecuritySafeCritical]
	internal static COwnerDrawComboBoxWrapper lfb(air* holder)
	{
		return (COwnerDrawComboBoxWrapper)GCHandle.FromIntPtr(new IntPtr(*(long*)holder)).Target;
	}
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void lfc(air* holder)
	{
		GCHandle.FromIntPtr(new IntPtr(*(long*)holder)).Free();
		*(long*)holder = 0L;
	}
	#endregion
	#region Autodesk.AutoCAD.Internal.ComboBoxWrapper
	/// <summary>
	/// Frees the ComboBoxWrapper handle and zeroes the slot; lfi and lfj must not run on the slot
	/// after this.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void lfd(ais* holder)
	{
		GCHandle.FromIntPtr(new IntPtr(*(long*)holder)).Free();
		*(long*)holder = 0L;
	}
	/// <summary>
	/// lfi and lfj have identical bodies reading the ComboBoxWrapper handle target.
	/// </summary>
	[SecuritySafeCritical]
	internal static ComboBoxWrapper lfi(ais* holder)
	{
		return (ComboBoxWrapper)GCHandle.FromIntPtr(new IntPtr(*(long*)holder)).Target;
	}
	[SecuritySafeCritical]
	internal static ComboBoxWrapper lfj(ais* holder)
	{
		return (ComboBoxWrapper)GCHandle.FromIntPtr(new IntPtr(*(long*)holder)).Target;
	}
	#endregion

	/// <summary>
	/// new string(char*) copies characters up to the terminating null, so both pointers must be
	/// non-null and null-terminated.
	/// </summary>
	internal static void acmgdFireWorkspaceRestoreEvent(char* pszName, char* pszID)
	{
		CuiEventManager.Instance().FireWorkspaceRestore(new string(pszName), new string(pszID));
	}
	/// <summary>
	/// The 64-bit handle is passed through unchanged alongside the copied name.
	/// </summary>
	internal static void acmgdFireWorkspaceSaveEvent(long handle, char* pszName)
	{
		CuiEventManager.Instance().FireWorkspaceRibbonSave(handle, new string(pszName));
	}
	/// <summary>
	/// Ribbon data is invalidated before LoadRibbon handlers run.
	/// </summary>
	internal static void acmgdFireLoadRibbonEvent(char* pszName, char* pszID)
	{
		invalidateRibbonData();

		CuiEventManager.Instance().FireLoadRibbon(new string(pszName), new string(pszID));
	}
	internal static void acmgdFireWorkspaceSettingSavedEvent()
	{
		CuiEventManager.Instance().FireWorkspaceSettingSaved();
	}

	#region AcMgGroupControl
	internal static void lfs(aiz* self)
	{
		nek((AcMgGroupControl*)self);
	}
	#endregion
	#region Autodesk.AutoCAD.Internal.GroupControl
	/// <summary>
	/// Sets the target on a handle already stored in holder. The slot must already contain an
	/// allocated handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static adv* lfu(adv* holder, GroupControl target)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)holder));
		handle.Target = target;
		return holder;
	}
	#endregion

	internal static void lgk(ajh* self)
	{
		lgo(self);
	}
	internal static void lgl(aji* self)
	{
		lgq(self);
	}

	internal static void lgn(std.ajf* self)
	{
	}

	/// <summary>
	/// Returns null whatever type is requested.
	/// </summary>
	internal static void* lgs(std._Ref_count_base* self, type_info* A_0)
	{
		return null;
	}
	internal static void lgt(std._Ref_count_base* self)
	{
	}

	/// <summary>
	/// Bitmap holder: lgv reads the target and lgw frees the handle and zeroes the slot.
	/// </summary>
	[SecuritySafeCritical]
	internal static System.Drawing.Bitmap lgv(ajk* holder)
	{
		return (System.Drawing.Bitmap)GCHandle.FromIntPtr(new IntPtr(*(long*)holder)).Target;
	}
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void lgw(ajk* holder)
	{
		GCHandle.FromIntPtr(new IntPtr(*(long*)holder)).Free();
		*(long*)holder = 0L;
	}

	internal static void lhj(ajq* self)
	{
		now((CMapPtrToPtr*)self);
	}

	/// <summary>
	/// The release routine runs only when the stored pointer is non-zero; zero means there is
	/// nothing to release. lhu follows the same rule.
	/// </summary>
	internal static void lht(ajz* self)
	{
		if (*(long*)self != 0L)
		{
			lif((akd*)self);
		}
	}
	internal static void lhu(aka* self)
	{
		if (*(long*)self != 0L)
		{
			jtw((zl*)self);
		}
	}

	/// <summary>
	/// Treats the start of the object as a VARIANT and clears it with VariantClear.
	/// </summary>
	internal static void lih(COleSafeArray* self)
	{
		VariantClear((tagVARIANT*)self);
	}

	#region CAdUiQuickStartLink
	internal static void lij(akg* self)
	{
		nqj((CAdUiQuickStartLink*)self);
	}
	#endregion

	#region Atil.Size
	internal static void lil(Atil.Size* self)
	{
	}
	#endregion

	internal static CRuntimeClass* lio()
	{
		return nrp();
	}

	#region CPtrArray
	internal static void lix(act* self)
	{
		mqq((CPtrArray*)self);
	}
	#endregion

	#region CCmdThroatReactor
	/// <summary>
	/// Empty handler; the document notification is ignored.
	/// </summary>
	internal static void liz(CCmdThroatReactor* self, AcApDocument* sender)
	{
	}
	#endregion

	internal static void invalidateRibbonData()
	{
		Autodesk.AutoCAD.Internal.Windows.RibbonData.InvalidateData();
	}
	internal static void sendClickUiEvent(void* pUnknown)
	{
		Autodesk.AutoCAD.Internal.Windows.ClicUi.Instance().FireDisplayClicUi();
	}

	/// <summary>
	/// Converts the AcString to characters with gsv and copies them into a managed string. It then
	/// invokes the static HomePageJS.syncIfFileInDocDrives from AppHomeInterop.dll. The argument
	/// array order, path then forceSync, must match that method's parameters. Failures are logged
	/// to Trace and dropped.
	/// </summary>
	internal static void acmgdSyncIfFileInDocDrives(AcString* filePath, [MarshalAs(UnmanagedType.U1)] bool forceSync)
	{
		try
		{
			String szAssemblyName = "AppHomeInterop.dll";
			Type type_HomePageJS = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, szAssemblyName)).GetType("CollaborationJavaScript.HomePageJS");
			object[] _args = new object[2];

			char* filePathChars = gsv(filePath);
			String szFilePath = new String(filePathChars);
			_args[0] = szFilePath;
			_args[1] = forceSync;
			type_HomePageJS.GetMethod("syncIfFileInDocDrives").Invoke(null, _args);
		}
		catch (Exception e)
		{
			String szSource = "acmgd.dll";
			String szMessage = e.ToString();
			Trace.WriteLine(String.Format("syncIfFileInDocDrives, LoadManagedDll: {0}", szMessage), szSource);
			return;
		}
	}

	internal static void ljb(std.akm* self)
	{
		lju((std.akn*)self);
	}

	/// <summary>
	/// Scales the image to a square whose sides equal the enum's numeric value; a size of 32 gives
	/// 32×32. Null input returns null. If Scale throws, Debug.Fail reports it in DEBUG builds and
	/// null is returned.
	/// </summary>
	internal static BitmapSource ljc(BitmapSource image, AdUiIconSize size)
	{
		if (image == null)
		{
			return null;
		}
		try
		{
			System.Windows.Size IconSize = new System.Windows.Size((int)size, (int)size);
			return image.Scale(IconSize);
		}
		catch (Exception e)
		{
			String szMessage = e.ToString();
			System.Diagnostics.Debug.Fail(e.Message, szMessage);
		}
		return null;
	}

	/// <summary>
	/// Only Bgr32 images are rewritten. Pixels exactly matching either of the two RGB keys become
	/// transparent through ColorReplacedBitmap. Images in other formats are returned as the same
	/// instance, unchanged.
	/// </summary>
	internal static BitmapSource ljd(BitmapSource image)
	{
		if (image == null)
		{
			return null;
		}

		if (image.Format == PixelFormats.Bgr32)
		{
			Dictionary<Color, Color> ReplacementTable = new Dictionary<Color, Color>();
			ReplacementTable[Color.FromRgb(0xc0, 0xc0, 0xc0)] = System.Windows.Media.Colors.Transparent;
			ReplacementTable[Color.FromRgb(0xec, 0xe9, 0xd8)] = System.Windows.Media.Colors.Transparent;

			return new ColorReplacedBitmap(image, ReplacementTable);
		}
		else
		{
			return image;
		}
	}

	/// <summary>
	/// Returns ljf's message map without using self.
	/// </summary>
	internal static AFX_MSGMAP* lje(HwndControlHostWnd* self)
	{
		return ljf();
	}
	internal static void ljh(HwndControlHostWnd* self)
	{
		mte((CWnd*)self);
	}
	/// <summary>
	/// Wraps the native document pointer in a managed Document through Document.Create, then raises
	/// the static InputCharactersQueued event with the queued characters.
	/// </summary>
	internal static void ljo(MyCmdThroatReactor* self, AcApDocument* sender, char* str)
	{
		InputCharactersQueuedEventArgs e = new InputCharactersQueuedEventArgs(str);
		IntPtr PTR = new IntPtr(sender);
		CommandThroat.raise_InputCharactersQueued(Autodesk.AutoCAD.ApplicationServices.Document.Create(PTR), e);
	}

	/// <summary>
	/// Self is zeroed before lkc runs so it starts as an empty pointer. A negative HRESULT means
	/// failure and goes to _com_issue_error, except the one code compared here, which is accepted
	/// with self left as lkc set it.
	/// </summary>
	internal static lu* ljq(lu* self, IUnknown* unknown)
	{
		*(long*)self = 0L;
		int hr = lkc(self, unknown);
		if (hr < 0 && hr != -2147467262)
		{
			_com_issue_error(hr);
		}
		return self;
	}
	internal static void lju(std.akn* self)
	{
		lkh((std.akr*)self, (std.aku*)self);
	}
	/// <summary>
	/// Returns the stored interface pointer. When it is zero, a fixed HRESULT goes to
	/// _com_issue_error, and null is returned if that call comes back.
	/// </summary>
	internal static MSXML.IXMLDOMDocument2* ljw(akl* self)
	{
		ulong pointer = (ulong)(*(long*)self);
		if (pointer != 0ul)
		{
			return (MSXML.IXMLDOMDocument2*)pointer;
		}
		_com_issue_error(-2147467261);
		return null;
	}
	/// <summary>
	/// The int argument must be 0; any other value goes to _com_issue_error. The result says
	/// whether a pointer is stored. ljz works the same way.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ljy(lo* self, int @null)
	{
		if (@null != 0)
		{
			_com_issue_error(-2147467261);
		}
		return *(long*)self != 0L;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ljz(lt* self, int @null)
	{
		if (@null != 0)
		{
			_com_issue_error(-2147467261);
		}
		return *(long*)self != 0L;
	}
	/// <summary>
	/// Clears self first, then rejects a non-zero argument through _com_issue_error.
	/// </summary>
	internal static lu* lka(lu* self, int @null)
	{
		*(long*)self = 0L;
		if (@null != 0)
		{
			_com_issue_error(-2147467261);
		}
		return self;
	}
	internal static void lkb(akj* self)
	{
	}
	internal static void lkn(std.akn* self)
	{
		*(long*)self = lkr((std.aku*)self);
	}
	internal static void lkp(std.akq** _Obj, std.akq** source)
	{
		*(long*)_Obj = *(long*)source;
	}
	/// <summary>
	/// Releases a 40-byte block through hah; _Al is not used.
	/// </summary>
	internal static void lkq(std.aku* _Al, std.akq* _Ptr)
	{
		hah((void*)_Ptr, 40ul);
	}
	/// <summary>
	/// Returns a fixed bound, ignoring self.
	/// </summary>
	internal static ulong lkv(std.akn* self)
	{
		return 461168601842738790ul;
	}
	internal static void lkw(std.akq** _Obj, std.akq** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	/// <summary>
	/// With fCopy, self is initialized and VariantCopy duplicates the source, leaving it untouched.
	/// A negative HRESULT goes to _com_issue_error.
	/// </summary>
	internal static _variant_t* jkv(_variant_t* self, tagVARIANT* varSrc, [MarshalAs(UnmanagedType.U1)] bool fCopy)
	{
		if (fCopy)
		{
			// initialize empty VARIANT
			VariantInit((tagVARIANT*)self);
			// copy data from existing VARIANT
			int hr = VariantCopy((tagVARIANT*)self, varSrc);
			if (hr >= 0)
			{
				return self;
			}
			_com_issue_error(hr);
		}
		// steal data from existing VARIANT
		llh((void*)self, 24ul, (void*)varSrc, 24ul);
		*(short*)varSrc = 0;
		// Without fCopy, all 24 bytes of the source are moved into self. The source's leading
		// 16-bit type tag is then set to 0 (VT_EMPTY), so clearing the source later cannot release
		// data self now owns.
		return self;
	}

	#region Autodesk.AutoCAD.Internal.Reactors.TableSubSelectFilter
	/// <summary>
	/// The 64-bit value inside the native object id becomes an IntPtr, from which the managed
	/// ObjectId is built.
	/// </summary>
	internal static void acmgdFireCellSelectedEvent(AcDbObjectId* tableId, [MarshalAs(UnmanagedType.U1)] bool selected, [MarshalAs(UnmanagedType.U1)] bool reposition)
	{
		IntPtr PTR = new IntPtr(*(long*)tableId);
		Autodesk.AutoCAD.DatabaseServices.ObjectId id = new Autodesk.AutoCAD.DatabaseServices.ObjectId(PTR);
		Autodesk.AutoCAD.Internal.Reactors.TableSubSelectFilter.Instance().FireCellSelected(id, selected, reposition);
	}
	#endregion

	#region CAdUiSearchBox
	internal static void lll(alc* self)
	{
		ntp((CAdUiSearchBox*)self);
	}
	#endregion

	/// <summary>
	/// Passes bForceUpdate straight to the static IPE event manager.
	/// </summary>
	internal static void acmgdFireIPEUpdateUIEvent([MarshalAs(UnmanagedType.U1)] bool bForceUpdate)
	{
		Autodesk.AutoCAD.Internal.IPEWrapper.IPEEventManager.FireUpdateUIEvent(bForceUpdate);
	}

	internal static void lls(void* pData)
	{
		IPETestingWrapper test = IPETestingWrapper.IPETestingManager;
		if (pData == null)
		{
			test.FireIPETestingHandler();
		}
		else
		{
			test.FireIPETestingHandler();
		}
	}

	/// <summary>
	/// For a non-zero IPEState, kif runs before the 576-byte delete, because the state's memory is
	/// gone afterwards. A zero pointer does nothing.
	/// </summary>
	internal static void lly(std.alh* self)
	{
		ulong pointer = (ulong)(*(long*)self);
		if (pointer != 0ul)
		{
			IPEState* state = (IPEState*)pointer;
			kif(state);
			delete((void*)state, 576ul);
		}
	}
	/// <summary>
	/// llz and lma free the stored block with sizes 40 and 72 only when it is non-zero.
	/// </summary>
	internal static void llz(std.alg* self)
	{
		ulong pointer = (ulong)(*(long*)self);
		if (pointer != 0ul)
		{
			delete((void*)pointer, 40ul);
		}
	}
	internal static void lma(std.alf* self)
	{
		ulong pointer = (ulong)(*(long*)self);
		if (pointer != 0ul)
		{
			delete((void*)pointer, 72ul);
		}
	}
	/// <summary>
	/// lmb and lmc pass the non-zero stored pointer to lmd or lme, viewing self as another type.
	/// </summary>
	internal static void lmb(std.ale* self)
	{
		ulong pointer = (ulong)(*(long*)self);
		if (pointer != 0ul)
		{
			lmd((std.ali*)self, pointer);
		}
	}
	internal static void lmc(std.ald* self)
	{
		ulong pointer = (ulong)(*(long*)self);
		if (pointer != 0ul)
		{
			lme((std.alj*)self, pointer);
		}
	}

	#region Gdiplus.Graphics
	/// <summary>
	/// Deletes the GDI+ graphics object whose native handle is held in the first 8 bytes.
	/// </summary>
	internal static void lmg(Gdiplus.Graphics* self)
	{
		GdipDeleteGraphics(*(long*)self);
	}
	#endregion

	#region SharedRecentFilesHandlersImp
	/// <summary>
	/// The callback runs only when one is registered; the path is copied into a managed string
	/// first.
	/// </summary>
	internal static void lmi(SharedRecentFilesHandlersImp* self, char* path, int nAccessTime)
	{
		if (SharedRecentFiles.RecentFileCallback != null)
		{
			SharedRecentFiles.RecentFileCallback(new string(path), nAccessTime);
		}
	}
	#endregion
	#region CAcLayoutTabCtrlImp
	internal static void lmm(CAcLayoutTabCtrlImp* self)
	{
		nxj((CAcLayoutTabCtrl*)self);
	}
	#endregion

	/// <summary>
	/// Registers lmu with _atexit_m so it runs at exit.
	/// </summary>
	internal static void lmt()
	{
		_atexit_m(&lmu);
	}

	/// <summary>
	/// lny runs only when the stored pointer is non-zero.
	/// </summary>
	internal static void lmy(ame* self)
	{
		if (*(long*)self != 0L)
		{
			lny((amh*)self);
		}
	}
	/// <summary>
	/// Frees a 16-byte block only when the stored pointer is non-zero.
	/// </summary>
	internal static void lnm(std.ama* self)
	{
		ulong pointer = (ulong)(*(long*)self);
		if (pointer != 0ul)
		{
			delete((void*)pointer, 16ul);
		}
	}
	internal static void lnn(std.ami* self)
	{
		lob(self);
	}
	internal static void lno(std.amk* self)
	{
		lod(self);
	}
	internal static void lnp(std.amf* self)
	{
		loh(self);
	}
	internal static void lnz(amo* self)
	{
		los(self);
	}
	/// <summary>
	/// Sets the leading float of self to 0 and returns self.
	/// </summary>
	internal static std.amq* lof(std.amq* self)
	{
		*(float*)self = 0f;
		return self;
	}

	/// <summary>
	/// Counts are in handles of 8 bytes each. For example, nBufLen 10 and nCount 3 give an 80-byte
	/// destination capacity and 24 bytes copied. An nCount of zero or below copies nothing, and
	/// bSameBuffer chooses lqi over lqj.
	/// </summary>
	internal static void lox(HBITMAP__** pDest, int nBufLen, HBITMAP__** pSource, int nCount, [MarshalAs(UnmanagedType.U1)] bool bSameBuffer)
	{
		if (nCount > 0)
		{
			if (bSameBuffer)
			{
				lqi((void*)pDest, (ulong)nBufLen * 8ul, (void*)pSource, (ulong)nCount * 8ul);
			}
			else
			{
				lqj((void*)pDest, (ulong)nBufLen * 8ul, (void*)pSource, (ulong)nCount * 8ul);
			}
		}
	}
}
