/*
 * Defining TRACE keeps the Trace.WriteLine calls below in the build, since Trace methods are
 * conditional on that symbol. The code connects native structures to managed objects through
 * 64-bit slots that each hold a GCHandle value. An allocate method writes a new handle into a
 * slot, getters cast its target to one managed type, setters swap the target, and free methods
 * release the handle and zero the slot. The same code also supplies empty native reactor
 * callbacks, bounds-checked copies of pointer arrays, and dialog entry points that load
 * AcAeNet.dll and call delegates obtained from AcAeNetServices. Failures in those entry points are
 * written to the trace log.
 */
#define TRACE

using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.AutoCAD.Windows.Data;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Internal.Calculator;
using Autodesk.AutoCAD.Internal.Reactors;
using Autodesk.AutoCAD.Internal.PreviousInput;
using Acmgd;
using Trace = System.Diagnostics.Trace;

internal partial class Module1
{
	/// <summary>
	/// Reads the 64-bit handle value stored at root, rebuilds the GCHandle and casts its target. A
	/// null target yields null, and a target of another type throws InvalidCastException. The slot
	/// must hold a handle that was allocated and not yet freed. Every getter below follows this
	/// pattern for its own type.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static EffectivePropertySource kdy(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (EffectivePropertySource)gCHandle.Target;
	}

	/// <summary>
	/// Frees the handle before zeroing the slot, so the nonzero guards in kfq, kfr and kha later
	/// skip it. A second call on a zeroed slot fails, because a zero value cannot be turned back
	/// into a GCHandle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void kdz(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)root = 0L;
	}

	[SecuritySafeCritical]
	internal unsafe static EnumItemCollection kee(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (EnumItemCollection)gCHandle.Target;
	}

	/// <summary>
	/// Replaces the target in place. The handle value stored at root stays the same, so other
	/// holders of that slot see the new object, and root is returned to allow chained calls.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void* kef(void* root, EnumItemCollection value)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = value;
		return root;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void keg(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)root = 0L;
	}

	/// <summary>
	/// Allocates a normal handle whose target is null and stores it at root, overwriting whatever
	/// value was there without freeing it. Each slot set up this way needs exactly one matching
	/// free.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static void* keh(void* root)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(long*)root = (long)((ulong)intPtr);
		return root;
	}

	/// <summary>
	/// Passes the slot straight to kev and does nothing else.
	/// </summary>
	internal unsafe static void ker(void* root)
	{
		kev(root);
	}

	[SecuritySafeCritical]
	internal unsafe static IsoDraft kfm(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (IsoDraft)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void* kfn(void* root, IsoDraft value)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = value;
		return root;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void kfo(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)root = 0L;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static void* kfp(void* root)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(long*)root = (long)((ulong)intPtr);
		return root;
	}

	/// <summary>
	/// Calls kfv only when the slot holds a nonzero handle value, so a slot that was never filled
	/// or was already freed is left alone.
	/// </summary>
	internal unsafe static void kfq(void* root)
	{
		if (*(long*)root != 0L)
		{
			kfv(root);
		}
	}

	/// <summary>
	/// Uses the same nonzero guard as kfq, but calls kfw.
	/// </summary>
	internal unsafe static void kfr(void* root)
	{
		if (*(long*)root != 0L)
		{
			kfw(root);
		}
	}

	[SecuritySafeCritical]
	internal unsafe static NewDataItem kgh(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (NewDataItem)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void* kgi(void* root, NewDataItem value)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = value;
		return root;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void kgj(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)root = 0L;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static void* kgk(void* root)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(long*)root = (long)((ulong)intPtr);
		return root;
	}

	/// <summary>
	/// Puts the fixed prefix in front of the id's own text, so the result always starts with IBLBG_
	/// followed by whatever id.ToString returns.
	/// </summary>
	internal static string kgz(ObjectId id)
	{
		string text = id.ToString();
		return text.Insert(0, "IBLBG_");
	}

	/// <summary>
	/// Calls khg only for a nonzero slot.
	/// </summary>
	internal unsafe static void kha(void* root)
	{
		if (*(long*)root != 0L)
		{
			khg(root);
		}
	}

	[SecuritySafeCritical]
	internal unsafe static Autodesk.AutoCAD.Windows.Data.Render.RapidRT.RenderData khb(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (Autodesk.AutoCAD.Windows.Data.Render.RapidRT.RenderData)gCHandle.Target;
	}

	/// <summary>
	/// Reads the slot exactly as khb does and returns the same target.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static Autodesk.AutoCAD.Windows.Data.Render.RapidRT.RenderData khc(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (Autodesk.AutoCAD.Windows.Data.Render.RapidRT.RenderData)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void* khd(void* root, Autodesk.AutoCAD.Windows.Data.Render.RapidRT.RenderData value)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = value;
		return root;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void khe(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)root = 0L;
	}

	/// <summary>
	/// Builds a new slot from an existing one by allocating a second handle to the same target.
	/// Both slots then own separate handles, and each must be freed on its own. Freeing one leaves
	/// the other valid.
	/// </summary>
	[SpecialName]
	internal unsafe static void* khf(void* root, void* source)
	{
		IntPtr intPtr = new IntPtr(*(long*)source);
		GCHandle gCHandle = (GCHandle)intPtr;
		IntPtr intPtr2 = (IntPtr)GCHandle.Alloc(gCHandle.Target);
		*(long*)root = (long)((ulong)intPtr2);
		return root;
	}

	/// <summary>
	/// Overload that fills the slot with a fresh handle whose target is null.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static void* khf(void* root)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(long*)root = (long)((ulong)intPtr);
		return root;
	}

	[SecuritySafeCritical]
	internal unsafe static SystemVariable kho(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (SystemVariable)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void* khp(void* root, SystemVariable value)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = value;
		return root;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void khq(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)root = 0L;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static void* khr(void* root)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(long*)root = (long)((ulong)intPtr);
		return root;
	}

	/// <summary>
	/// Profile reactor callbacks that accept the native reactor and profile name and ignore both.
	/// This holds through kib.
	/// </summary>
	internal unsafe static void khs(AcApProfileManagerReactor* reactor, char* profileName)
	{
	}

	internal unsafe static void kht(AcApProfileManagerReactor* reactor, char* profileName)
	{
	}

	internal unsafe static void khu(AcApProfileManagerReactor* reactor, char* profileName)
	{
	}

	internal unsafe static void khv(AcApProfileManagerReactor* reactor, char* profileName)
	{
	}

	internal unsafe static void khw(AcApProfileManagerReactor* reactor, char* profileName)
	{
	}

	internal unsafe static void khx(AcApProfileManagerReactor* reactor, char* profileName)
	{
	}

	internal unsafe static void khy(AcApProfileManagerReactor* reactor, char* profileName)
	{
	}

	internal unsafe static void khz(AcApProfileManagerReactor* reactor, char* profileName)
	{
	}

	internal unsafe static void kia(AcApProfileManagerReactor* reactor, char* profileName)
	{
	}

	internal unsafe static void kib(AcApProfileManagerReactor* reactor, char* profileName)
	{
	}

	[SecuritySafeCritical]
	internal unsafe static UIFontInfoCollection kio(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (UIFontInfoCollection)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void kip(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)root = 0L;
	}

	/// <summary>
	/// Copies nCount pointers into a buffer that holds nBufLen pointers, counting 8 bytes per
	/// pointer. A count of zero or less copies nothing. bSameBuffer selects kjj, which uses memmove
	/// and so allows overlapping ranges, or kjk otherwise.
	/// </summary>
	internal unsafe static void kit(AcDbTextEditorParagraph** pDest, int nBufLen, AcDbTextEditorParagraph** pSource, int nCount, [MarshalAs(UnmanagedType.U1)] bool bSameBuffer)
	{
		if (nCount > 0)
		{
			if (bSameBuffer)
			{
				// Example: nBufLen 4 and nCount 3 pass 32 destination bytes and 24 source bytes,
				// which fits. nCount 5 would pass 40 source bytes, and kjj would refuse the copy.
				kjj((void*)pDest, (ulong)((long)nBufLen * 8L), (void*)pSource, (ulong)((long)nCount * 8L));
			}
			else
			{
				kjk((void*)pDest, (ulong)((long)nBufLen * 8L), (void*)pSource, (ulong)((long)nCount * 8L));
			}
		}
	}

	/// <summary>
	/// Document manager reactor callbacks that do nothing. The lock mode and name arguments in kjb
	/// and kjd are ignored as well.
	/// </summary>
	internal unsafe static void kiw(AcApDocManagerReactor* reactor, AcApDocument* document)
	{
	}

	internal unsafe static void kix(AcApDocManagerReactor* reactor, [MarshalAs(UnmanagedType.U1)] bool value)
	{
	}

	internal unsafe static void kiy(AcApDocManagerReactor* reactor, AcApDocument* document)
	{
	}

	internal unsafe static void kiz(AcApDocManagerReactor* reactor, AcApDocument* document)
	{
	}

	internal unsafe static void kja(AcApDocManagerReactor* reactor, AcApDocument* document)
	{
	}

	internal unsafe static void kjb(AcApDocManagerReactor* reactor, AcApDocument* document, AcAp.DocLockMode currentMode, AcAp.DocLockMode newMode, AcAp.DocLockMode globalMode, char* name)
	{
	}

	internal unsafe static void kjc(AcApDocManagerReactor* reactor, AcApDocument* document, char* name)
	{
	}

	internal unsafe static void kjd(AcApDocManagerReactor* reactor, AcApDocument* document, AcAp.DocLockMode currentMode, AcAp.DocLockMode newMode, AcAp.DocLockMode globalMode, char* name)
	{
	}

	internal unsafe static void kje(AcApDocManagerReactor* reactor, AcApDocument* document)
	{
	}

	internal unsafe static void kjf(AcApDocManagerReactor* reactor, char* name)
	{
	}

	internal unsafe static void kjg(AcApDocManagerReactor* reactor, AcApDocument* document)
	{
	}

	internal unsafe static void kjh(AcApDocManagerReactor* reactor, AcApDocument* document)
	{
	}

	internal unsafe static void kji(AcApDocManagerReactor* reactor, AcApDocument* document)
	{
	}

	/// <summary>
	/// Bounds-checked move that returns 0 on success or a C errno code on failure, and also stores
	/// that code in errno.
	/// </summary>
	internal unsafe static int kjj(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
	{
		// A zero-length copy succeeds before any pointer check, so null pointers are accepted when
		// there is nothing to copy.
		if (_SourceSize == 0L)
		{
			return 0;
		}
		// Null destination or source gives EINVAL (22) after the invalid-parameter handler runs.
		if (_Destination == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_Source == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		// A destination smaller than the source gives ERANGE (34) and copies nothing. For example,
		// a 16-byte destination and a 24-byte source return 34.
		if (_DestinationSize < _SourceSize)
		{
			*_errno() = 34;
			_invalid_parameter_noinfo();
			return 34;
		}
		// memmove stays correct when the two ranges overlap, which is why the same-buffer path of
		// kit comes here.
		memmove(_Destination, _Source, _SourceSize);
		return 0;
	}

	/// <summary>
	/// Casts the untyped pointer to CPtrArray* and passes it to mqq.
	/// </summary>
	internal unsafe static void kjl(void* array)
	{
		mqq((CPtrArray*)array);
	}

	/// <summary>
	/// Same copy rule as kit, for arrays of lookup column pointers. kmt handles the same-buffer
	/// case, and kmu handles the other.
	/// </summary>
	internal unsafe static void kms(AcDbLookupColumnDesc** pDest, int nBufLen, AcDbLookupColumnDesc** pSource, int nCount, [MarshalAs(UnmanagedType.U1)] bool bSameBuffer)
	{
		if (nCount > 0)
		{
			if (bSameBuffer)
			{
				kmt((void*)pDest, (ulong)((long)nBufLen * 8L), (void*)pSource, (ulong)((long)nCount * 8L));
			}
			else
			{
				kmu((void*)pDest, (ulong)((long)nBufLen * 8L), (void*)pSource, (ulong)((long)nCount * 8L));
			}
		}
	}

	/// <summary>
	/// Same checks and return codes as kjj: 0 on success, 22 for a null pointer, 34 when the
	/// destination is too small.
	/// </summary>
	internal unsafe static int kmt(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
	{
		if (_SourceSize == 0L)
		{
			return 0;
		}
		if (_Destination == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_Source == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_DestinationSize < _SourceSize)
		{
			*_errno() = 34;
			_invalid_parameter_noinfo();
			return 34;
		}
		memmove(_Destination, _Source, _SourceSize);
		return 0;
	}

	/// <summary>
	/// Returns whatever neu returns.
	/// </summary>
	internal unsafe static CRuntimeClass* kmw()
	{
		return neu();
	}

	/// <summary>
	/// Ignores control and returns the result of kmz.
	/// </summary>
	internal unsafe static AFX_MSGMAP* kmy(void* control)
	{
		return kmz();
	}

	[SecuritySafeCritical]
	internal unsafe static GroupControl knl(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (GroupControl)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void knm(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)root = 0L;
	}

	/// <summary>
	/// Returns false if the delegate is unavailable or anything throws. Otherwise it returns the
	/// delegate's answer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool InvokeLookupDialog(AcDbObjectId* lookupActionId)
	{
		bool result = false;
		try
		{
			// The assembly is loaded from the host's base directory on every call, before the
			// delegate is looked up.
			string text = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AcAeNet.dll");
			Assembly.LoadFrom(text);
			if (AcAeNetServices.GetInvokeLookupDialogProc() != null)
			{
				InvokeLookupDialog invokeLookupDialogProc = AcAeNetServices.GetInvokeLookupDialogProc();
				// Reads the raw 64-bit value of the native id and wraps it in a managed ObjectId
				// for the delegate.
				long num = *(long*)lookupActionId;
				IntPtr intPtr = new IntPtr(num);
				ObjectId actionId = new ObjectId(intPtr);
				result = invokeLookupDialogProc(actionId);
			}
		}
		catch (Exception ex)
		{
			// The exception text goes to the trace log under the acmgd.dll category and is not
			// rethrown.
			string category = "acmgd.dll";
			string text2 = ex.ToString();
			Trace.WriteLine(string.Format("InvokeLookupDialog, LoadManagedDll: {0}", text2), category);
		}
		return result;
	}

	/// <summary>
	/// Same load, lookup and log flow as InvokeLookupDialog, but it calls the block table dialog
	/// delegate with the table id.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool InvokeBTableDialog(AcDbObjectId* tableId)
	{
		bool result = false;
		try
		{
			string text = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AcAeNet.dll");
			Assembly.LoadFrom(text);
			if (AcAeNetServices.GetInvokeBTableDialogProc() != null)
			{
				InvokeBTableDialog invokeBTableDialogProc = AcAeNetServices.GetInvokeBTableDialogProc();
				long num = *(long*)tableId;
				IntPtr intPtr = new IntPtr(num);
				ObjectId objectId = new ObjectId(intPtr);
				result = invokeBTableDialogProc(objectId);
			}
		}
		catch (Exception ex)
		{
			string category = "acmgd.dll";
			string text2 = ex.ToString();
			Trace.WriteLine(string.Format("InvokeBTableDialog, LoadManagedDll: {0}", text2), category);
		}
		return result;
	}

	/// <summary>
	/// Same flow as InvokeBTableDialog, with bNew passed through to the delegate unchanged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool InvokeBTableDialog3(AcDbObjectId* tableId, [MarshalAs(UnmanagedType.U1)] bool bNew)
	{
		bool result = false;
		try
		{
			string text = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AcAeNet.dll");
			Assembly.LoadFrom(text);
			if (AcAeNetServices.GetInvokeBTableDialog3Proc() != null)
			{
				InvokeBTableDialog3 invokeBTableDialog3Proc = AcAeNetServices.GetInvokeBTableDialog3Proc();
				long num = *(long*)tableId;
				IntPtr intPtr = new IntPtr(num);
				ObjectId objectId = new ObjectId(intPtr);
				ObjectId objectId2 = objectId;
				result = invokeBTableDialog3Proc(objectId2, bNew);
			}
		}
		catch (Exception ex)
		{
			string category = "acmgd.dll";
			string text2 = ex.ToString();
			Trace.WriteLine(string.Format("InvokeBTableDialog3, LoadManagedDll: {0}", text2), category);
		}
		return result;
	}

	/// <summary>
	/// Host callback that returns an error status instead of a bool.
	/// </summary>
	internal unsafe static Acad.ErrorStatus knp(AcApHostDialogBlockPropertyTableHost* host, AcApHostDialogParams* pParams)
	{
		AcApBlockPropertyTableDialogParams* ptr = kno((AcRxObject*)pParams);
		// A parameter object that kno cannot convert is rejected before anything is loaded.
		if (ptr == null)
		{
			return Acad.ErrorStatus.eInvalidInput;
		}
		AcDbBlockPropertiesTable* blockPropertyTable = nfm(ptr);
		short property = nfl(ptr);
		try
		{
			string text = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AcAeNet.dll");
			Assembly.LoadFrom(text);
			// This return happens inside the try block, so a missing delegate is reported as
			// eNotImplementedYet and not logged.
			if (AcAeNetServices.GetInvokeBTableDialog2Proc() == null)
			{
				return Acad.ErrorStatus.eNotImplementedYet;
			}
			IntPtr intPtr = new IntPtr((void*)blockPropertyTable);
			// Wraps the native table pointer in a managed BlockPropertiesTable, passing false as
			// the second argument.
			BlockPropertiesTable blockPropertiesTable = new BlockPropertiesTable(intPtr, false);
			int num = AcAeNetServices.GetInvokeBTableDialog2Proc().Invoke(blockPropertiesTable, property);
			// The int result is narrowed to short before it is written back. For example, 70000
			// would become 4464.
			nfk(ptr, (short)num);
		}
		catch (Exception ex)
		{
			string category = "acmgd.dll";
			string text2 = ex.ToString();
			Trace.WriteLine(string.Format("InvokeBTableDialog2, LoadManagedDll: {0}", text2), category);
			// Any exception after conversion, including one thrown while loading the assembly,
			// gives eInvalidInput.
			return Acad.ErrorStatus.eInvalidInput;
		}
		return Acad.ErrorStatus.eOk;
	}

	/// <summary>
	/// Has no result, so a missing delegate or a failure only shows up in the trace log.
	/// </summary>
	internal static void InvokeBESettings()
	{
		try
		{
			string text = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AcAeNet.dll");
			Assembly.LoadFrom(text);
			if (AcAeNetServices.GetInvokeBESettingsProc() != null)
			{
				AcAeNetServices.GetInvokeBESettingsProc().Invoke();
			}
		}
		catch (Exception ex)
		{
			// Logs under acmgdinternal.dll, unlike the other dialog entry points.
			string category = "acmgdinternal.dll";
			string text2 = ex.ToString();
			Trace.WriteLine(string.Format("InvokeBESettings, LoadManagedDll: {0}", text2), category);
		}
	}

	internal unsafe static void terminateAcAeDialogs()
	{
		// Passes the result of nfn, cast to AcApHostDialog*, to nfo together with 0.
		nfo((AcApHostDialog*)nfn(), 0L);
	}

	internal unsafe static void kol(void* hostServices, [MarshalAs(UnmanagedType.U1)] bool bState)
	{
		// Ignores hostServices and passes the flag on as 1 or 0.
		QCSetState(bState ? 1 : 0);
	}

	[SecuritySafeCritical]
	internal unsafe static CalcHostServices kom(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (CalcHostServices)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void kon(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)root = 0L;
	}

	/// <summary>
	/// Copies a slot the same way as the two-argument khf: a new handle to the same target that
	/// must be freed separately.
	/// </summary>
	[SpecialName]
	internal unsafe static void* koo(void* root, void* source)
	{
		IntPtr intPtr = new IntPtr(*(long*)source);
		GCHandle gCHandle = (GCHandle)intPtr;
		IntPtr intPtr2 = (IntPtr)GCHandle.Alloc(gCHandle.Target);
		*(long*)root = (long)((ulong)intPtr2);
		return root;
	}

	[SecuritySafeCritical]
	internal unsafe static CalcGlobalVariableServices kop(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (CalcGlobalVariableServices)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void koq(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)root = 0L;
	}

	/// <summary>
	/// Same slot copy as koo.
	/// </summary>
	[SpecialName]
	internal unsafe static void* kor(void* root, void* source)
	{
		IntPtr intPtr = new IntPtr(*(long*)source);
		GCHandle gCHandle = (GCHandle)intPtr;
		IntPtr intPtr2 = (IntPtr)GCHandle.Alloc(gCHandle.Target);
		*(long*)root = (long)((ulong)intPtr2);
		return root;
	}

	/// <summary>
	/// Reads the slot the same way as kom.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static CalcHostServices kos(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (CalcHostServices)gCHandle.Target;
	}

	/// <summary>
	/// Reads the slot the same way as kop.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static CalcGlobalVariableServices kot(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (CalcGlobalVariableServices)gCHandle.Target;
	}

	[SecuritySafeCritical]
	internal unsafe static DictionaryEventManager kps(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (DictionaryEventManager)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void kpt(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)root = 0L;
	}

	[SecuritySafeCritical]
	internal unsafe static UcsEventManager kql(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (UcsEventManager)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void kqm(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)root = 0L;
	}

	/// <summary>
	/// UCS reactor callbacks that ignore their arguments.
	/// </summary>
	internal unsafe static void kqp(AcEdUcsReactor* reactor, AcGeMatrix3d* newUcs)
	{
	}

	internal unsafe static void kqq(AcEdUcsReactor* reactor)
	{
	}

	internal unsafe static void kqr(AcEdUcsReactor* reactor)
	{
	}

	/// <summary>
	/// Always answers true, whatever entity, subentity or plane is passed.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool kqs(AcEdUcsReactor* reactor, AcDbObjectId entId, AcDbSubentId* subentId, AcGePlane* plane)
	{
		return true;
	}

	internal unsafe static void kqt(AcEdUcsReactor* reactor)
	{
	}

	internal unsafe static void kqu(AcEdUcsReactor* reactor, AcDbObjectId entId, AcDbSubentId* subentId, AcDbUcsPlane* plane, double ucsGridWidth, double ucsGridHeight)
	{
	}

	[SecuritySafeCritical]
	internal unsafe static IPEEventManager krb(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (IPEEventManager)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void krc(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)root = 0L;
	}

	[SecuritySafeCritical]
	internal unsafe static OPMObjectFilterEventManager krj(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (OPMObjectFilterEventManager)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void krk(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)root = 0L;
	}

	/// <summary>
	/// Getter with the same handle-slot precondition as the others.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static CommandLineMonitor ktx(void* root)
	{
		IntPtr intPtr = new IntPtr(*(long*)root);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (CommandLineMonitor)gCHandle.Target;
	}
}
