/*
 * Connects native, pointer-based frame code to managed WPF and InfoCenter objects. Native structs
 * refer to managed objects through GCHandle values stored as IntPtr in their first field; the Free
 * helpers release each handle and zero the field. Watcher relays file-change events from the
 * FileSystemWatcher thread to its dispatcher thread, keeping at most one notification queued and
 * retrying a failed handler. TimerMgr builds two dispatcher timers for a tooltip, and the initial
 * timer's interval comes from the delay that Module1 stores. The GDI+ wrappers call the flat API
 * and, on failure, write the status into the object's second 32-bit field.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.IO;
using System.Windows.Interop;
using System.Windows.Threading;
using Autodesk.Internal.InfoCenter;
using Autodesk.Private.Windows.ToolBars;
using Autodesk.WebServicesUI;
using Autodesk.Windows;

public unsafe partial class InfoCenterEventHandler
{
	private IAdApplicationFrameService *mpAppFrameService;
	/// <summary>
	/// True while InfoCenter_SizeChanged is attached to the toolbar, so repeated Add or Remove
	/// calls never attach twice or detach something that isn't attached.
	/// </summary>
	private bool mbActive;
	
	public InfoCenterEventHandler(IAdApplicationFrameService *pAppFrameService)
	{
		mpAppFrameService = pAppFrameService;
		mbActive = false;
	}

	/// <summary>
	/// If the toolbar doesn't exist yet, mbActive stays false, so a later call can still subscribe.
	/// </summary>
	public void AddSizeChangedEvent()
	{
		if (!mbActive)
		{
			ToolBarControl toolbar = ComponentManager.InfoCenterToolBar;
			if (toolbar != null)
			{
				toolbar.SizeChanged += new SizeChangedEventHandler(InfoCenter_SizeChanged);
				mbActive = true;
			}
		}
	}

	/// <summary>
	/// Removing with a new delegate works because delegate equality compares target and method, so
	/// this matches the instance added earlier.
	/// </summary>
	public void RemoveSizeChangedEvent()
	{
		if (mbActive)
		{
			ToolBarControl toolbar = ComponentManager.InfoCenterToolBar;
			if (toolbar != null)
			{
				toolbar.SizeChanged -= new SizeChangedEventHandler(InfoCenter_SizeChanged);
				mbActive = false;
			}
		}
	}
}

/// <summary>
/// Must be created on the thread whose dispatcher should run the change handling, since
/// PostNotification queues work on this object's Dispatcher.
/// </summary>
public unsafe class Watcher : DispatcherObject
{
	public delegate void EventFileChangedInternalDelegate(object source, FileSystemEventArgs e);

	private WebServicesWrapper *mpWrapper;
	private bool mbWatching;
	/// <summary>
	/// Set while a call to mDelegateInst is queued on the dispatcher; further change events are
	/// dropped until that call starts.
	/// </summary>
	private bool mbNotificationInQueue;
	/// <summary>
	/// Number of times the current change has been re-posted after Module1.azn returned false.
	/// </summary>
	private int mnRetries;
	private System.IO.FileSystemWatcher mFileSystemWatcher;
	/// <summary>
	/// Last write time already handled; used to skip events that report the same write again.
	/// </summary>
	private DateTime mFileModifiedTime;
	private EventFileChangedInternalDelegate mDelegateInst;
	
	public void StartWatching()
	{
		if (!mbWatching)
		{
			try
			{
				// The watched path comes from the wrapper; only its directory and file name are
				// used below.
				string sPath = Module1.azm(mpWrapper);

				string sDirectory = Path.GetDirectoryName(sPath);
				if (!string.IsNullOrEmpty(sDirectory))
				{
					if (!File.Exists(sDirectory))
					{
						Directory.CreateDirectory(sDirectory);
					}

					// Only Changed events are handled, and Filter limits them to the one file
					// named by sPath.
					mFileSystemWatcher = new System.IO.FileSystemWatcher();
					mFileSystemWatcher.Path = sDirectory;
					mFileSystemWatcher.Filter = Path.GetFileName(sPath);
					mFileSystemWatcher.Changed += new FileSystemEventHandler(EventFileChanged);
					mFileSystemWatcher.EnableRaisingEvents = true;

					// Set only after the watcher is running; any exception is swallowed and leaves
					// mbWatching false, so a later call tries again.
					mbWatching = true;
				}
			}
			catch (Exception)
			{
			}
		}
	}

	/// <summary>
	/// Disabling raising events before dropping the reference stops new callbacks; a notification
	/// already queued on the dispatcher can still run.
	/// </summary>
	public void StopWatching()
	{
		if (mFileSystemWatcher != null)
		{
			mFileSystemWatcher.EnableRaisingEvents = false;
			mFileSystemWatcher = null;
		}
		mbWatching = false;
	}

	/// <summary>
	/// FileSystemWatcher raises this on a thread-pool thread, so work is only queued here and a
	/// fresh change restarts the retry count.
	/// </summary>
	private void EventFileChanged(object source, FileSystemEventArgs e)
	{
		mnRetries = 0;
		PostNotification(source, e);
	}

	private void EventFileChangedInternal(object source, FileSystemEventArgs e)
	{
		// Cleared first so that a retry posted below is not blocked by the flag.
		mbNotificationInQueue = false;
		if (File.Exists(e.FullPath))
		{
			DateTime modifiedTime = File.GetLastWriteTime(e.FullPath);
			// Events less than 10 ms after the last handled write are ignored; for example, two
			// Changed events for one save with identical times give a difference of 0 and only the
			// first is handled.
			if ((modifiedTime - mFileModifiedTime).TotalMilliseconds >= 10)
			{
				mFileModifiedTime = modifiedTime;
				if (Module1.azn(mpWrapper))
				{
					mnRetries = 0;
				}
				else
				{
					// Post-increment lets counts 0 through 4 pass, giving five retries; the sixth
					// failure resets the count and gives up.
					if (mnRetries++ < 5)
					{
						// Reset so the 10 ms check above passes when the retry runs, even though
						// the file time hasn't changed.
						mFileModifiedTime = DateTime.MinValue;
						PostNotification(source, e);
					}
					else
					{
						mnRetries = 0;
					}
				}
			}
		}
	}

	/// <summary>
	/// Coalesces bursts of events into one queued call at Normal priority, passing source and event
	/// arguments through to mDelegateInst.
	/// </summary>
	private void PostNotification(object source, FileSystemEventArgs e)
	{
		if (!mbNotificationInQueue)
		{
			mbNotificationInQueue = true;
			object[] args = new object[] { source, e };
			Dispatcher.BeginInvoke(mDelegateInst, DispatcherPriority.Normal, args);
		}
	}
}

/// <summary>
/// Holds a native verification handler pointer so the managed task dialog interface can hand it
/// back to native code unchanged.
/// </summary>
internal unsafe class AdImpTaskDialogVerificationHandler : Autodesk.Internal.Windows.ITaskDialogVerificationHandler
{
	private AdTaskDialogVerificationHandler *mpVerificationHandler;

	public AdImpTaskDialogVerificationHandler(AdTaskDialogVerificationHandler *pVerification)
	{
		this.mpVerificationHandler = pVerification;
	}

	public AdTaskDialogVerificationHandler *GetVerificationHandler()
	{
		return this.mpVerificationHandler;
	}
}

internal unsafe partial class TimerMgr: System.IDisposable
{
	public AdImpToolTip* m_pTip;
	public System.Windows.Threading.DispatcherTimer m_pInitialTimer;
	public System.Windows.Threading.DispatcherTimer m_pCheckTimer;
	public tagRECT* m_rcToolRelativeToWnd;
	public Object m_content;

	public TimerMgr(AdImpToolTip *pTip)
	{
		// With a null tip no timers are created, which is why DisableAllTimer checks each timer
		// for null.
		if (pTip != null)
		{
			this.m_pTip = pTip;
			this.m_pInitialTimer = new System.Windows.Threading.DispatcherTimer();
			// The initial delay is Module1.td in milliseconds, read once here, so later
			// SetToolTipDelay calls don't change an existing TimerMgr.
			TimeSpan tSpan = new System.TimeSpan(0, 0, 0, 0, (int)Module1.td);
			this.m_pInitialTimer.Interval = tSpan;
			this.m_pInitialTimer.Tick += new System.EventHandler(this.OnInitialTick);
			this.m_pCheckTimer = new System.Windows.Threading.DispatcherTimer();
			// The check timer ticks every 50 ms once started.
			TimeSpan nTimeSpan = new System.TimeSpan(0, 0, 0, 0, 50);
			this.m_pCheckTimer.Interval = nTimeSpan;
			this.m_pCheckTimer.Tick += new System.EventHandler(this.OnCheckTick);
		}
	}

	/// <summary>
	/// Does the same cleanup as Dispose(true); nulling the pointer means a repeated call passes
	/// null instead of a freed pointer.
	/// </summary>
	private void Destroy()
	{
		this.DisableAllTimer();
		Module1.delete((void*)this.m_rcToolRelativeToWnd);
		this.m_rcToolRelativeToWnd = null;
	}

	public virtual void DisableAllTimer()
	{
		if (this.m_pCheckTimer != null)
			this.m_pCheckTimer.Stop();
		
		if (this.m_pInitialTimer != null)
			this.m_pInitialTimer.Stop();
	}

	/// <summary>
	/// With bDisposing false nothing is released, so the native rectangle is freed only through an
	/// explicit Dispose or Destroy.
	/// </summary>
	protected virtual void Dispose(bool bDisposing)
	{
		if (bDisposing)
		{
		  this.DisableAllTimer();
		  Module1.delete((void*)this.m_rcToolRelativeToWnd);
		  this.m_rcToolRelativeToWnd = null;
		}
	}

	public void Dispose()
	{
		this.Dispose(true);
		System.GC.SuppressFinalize(this);
	}
}

namespace std {
	/// <summary>
	/// The 53-byte size fixes the layout that ReleaseTipEntry reads by byte offsets.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 53)]
	internal struct NativeTipMapValue
	{
	public static unsafe void ReleaseTipEntry(NativeTipMapValue* pThis)
	{
		// The TIP_MAP_VALUE starts 8 bytes into the entry, and the NativeString passed to
		// Module1.bax starts 16 bytes into that value.
		TIP_MAP_VALUE *pTmpValue = (TIP_MAP_VALUE*)((byte*)pThis + 8);
		Module1.bax((NativeString*)((byte*)pTmpValue + 16));
	}
}
}

/// <summary>
/// Four bytes hold the handle value, as read and written through IntPtr below.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct NativeHandle
{
	public static unsafe void CopyHandle(NativeHandle* pThis, NativeHandle* other)
	{
		System.IntPtr ptr = *(System.IntPtr*)other;
		System.Runtime.InteropServices.GCHandle pFound = System.Runtime.InteropServices.GCHandle.FromIntPtr(ptr);
		// A new GCHandle to the same target is allocated, so source and copy each own a handle and
		// must each be released once.
		System.IntPtr tmpPtr = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(pFound.Target));
		*(System.IntPtr*)pThis = tmpPtr;
	}

	public static unsafe void ReleaseHandle(NativeHandle* pThis)
	{
		System.IntPtr ptr = *(System.IntPtr*)pThis;
		System.Runtime.InteropServices.GCHandle pFound = System.Runtime.InteropServices.GCHandle.FromIntPtr(ptr);
		// After Free the field is zeroed; calling GCHandle.FromIntPtr on a zero value throws, so
		// each handle can be released only once.
		pFound.Free();
		*(System.IntPtr*)pThis = System.IntPtr.Zero;
	}
}

namespace std {
	internal struct NativeCopyHolderA
	{
	public static unsafe void CopyAssign(NativeCopyHolderA* pThis, NativeCopyHolderA* other)
	{
	}
}
}

namespace std {
	internal struct NativeCopyHolderB
	{
	public static unsafe void CopyAssign(NativeCopyHolderB* pThis, NativeCopyHolderB* other)
	{
	}
}
}

namespace std {
	internal struct NativeCopyHolderC
	{
	public static unsafe void CopyAssign(NativeCopyHolderC* pThis, NativeCopyHolderC* other)
	{
	}
}
}

internal delegate void UpdateApplicationTitleDelegate();

internal unsafe partial class Module1
{
	/// <summary>
	/// te and td are plain statics with no locking; td is read by TimerMgr as a millisecond delay.
	/// </summary>
	internal static int GetToolTipFlag()
	{
		return te;
	}

	internal static void SetToolTipFlag(int bToolTipsFlag)
	{
		te = bToolTipsFlag;
	}

	internal static uint GetToolTipDelay()
	{
		return td;
	}

	internal static void SetToolTipDelay(uint nDelay)
	{
		td = nDelay;
	}

	internal static Gdiplus.Color* InitOpaqueBlackColor(Gdiplus.Color* _this)
	{
		*(uint*)_this = 0xFF000000u;
		return _this;
	}

	/// <summary>
	/// The handle is nulled before the call so it stays null if creation fails, and the returned
	/// status is stored at byte 4.
	/// </summary>
	internal static Gdiplus.ImageAttributes* CreateImageAttributes(Gdiplus.ImageAttributes* _this)
	{
		*(Gdiplus.GpImageAttributes**)_this = null;
		*(Gdiplus.Status*)((byte*)_this + 4) = GdipCreateImageAttributes((Gdiplus.GpImageAttributes**)_this);
		return _this;
	}

	internal static void DisposeImageAttributes(Gdiplus.ImageAttributes* _this)
	{
		GdipDisposeImageAttributes(*(Gdiplus.GpImageAttributes**)_this);
	}

	/// <summary>
	/// Each wrapper follows the same rule: on failure the status is written at byte 4 of the object
	/// and also returned, and on success byte 4 is left alone.
	/// </summary>
	internal static Gdiplus.Status SetImageAttributesColorKeys(Gdiplus.ImageAttributes* _this, Gdiplus.Color* colorLow, Gdiplus.Color* colorHigh, Gdiplus.ColorAdjustType type)
	{
		uint nColorHigh = *(uint*)colorHigh;
		uint nColorLow = *(uint*)colorLow;
		// The 1 enables color keying for the given adjust type; pixels whose colors fall between
		// low and high are drawn transparent.
		Gdiplus.Status status = GdipSetImageAttributesColorKeys(*(Gdiplus.GpImageAttributes**)_this, type, 1, nColorLow, nColorHigh);

		if (status != Gdiplus.Status.Ok)
		{
			*(Gdiplus.Status*)((byte*)_this + 4) = status;
			return status;
		}

		return Gdiplus.Status.Ok;
	}

	internal static Gdiplus.Status SetImageAttributesRemapTable(Gdiplus.ImageAttributes* _this, uint mapSize, Gdiplus.ColorMap* map, Gdiplus.ColorAdjustType type)
	{
		// map must point to mapSize entries; each entry's old color is drawn as its new color.
		Gdiplus.Status status = GdipSetImageAttributesRemapTable(*(Gdiplus.GpImageAttributes**)_this, type, 1, mapSize, map);

		if (status != Gdiplus.Status.Ok)
		{
			*(Gdiplus.Status*)((byte*)_this + 4) = status;
			return status;
		}

		return Gdiplus.Status.Ok;
	}

	internal static Gdiplus.Status SetImageAttributesWrapMode(Gdiplus.ImageAttributes* _this, Gdiplus.WrapMode wrap, Gdiplus.Color* color, int clamp)
	{
		uint col = *(uint*)color;
		// color is the border color GDI+ uses outside the image, and clamp is passed through
		// unchanged.
		Gdiplus.Status status = GdipSetImageAttributesWrapMode(*(Gdiplus.GpImageAttributes**)_this, wrap, col, clamp);

		if (status != Gdiplus.Status.Ok)
		{
			*(Gdiplus.Status*)((byte*)_this + 4) = status;
			return status;
		}

		return Gdiplus.Status.Ok;
	}

	internal static Gdiplus.Status RestoreGraphicsState(Gdiplus.Graphics* _this, uint gstate)
	{
		Gdiplus.Status status = GdipRestoreGraphics(*(Gdiplus.GpGraphics**)_this, gstate);
		
		if (status != Gdiplus.Status.Ok)
		{
			*(Gdiplus.Status*)((byte*)_this + 4) = status;
			return status;
		}
		return Gdiplus.Status.Ok;
	}

	/// <summary>
	/// Copies the two 32-bit fields at bytes 4 and 8 and leaves the first four bytes of _this
	/// unchanged.
	/// </summary>
	internal static AdWthToolTip* CopyToolTipInfo(AdWthToolTip* _this, AdWthToolTip* pTip)
	{
		*(int*)((byte*)_this + 4) = *(int*)((byte*)pTip + 4);
		*(int*)((byte*)_this + 8) = *(int*)((byte*)pTip + 8);
		return _this;
	}

	internal static uint GetContextHelpId(uint dwContextId, std.NativeString* contextHelpPrefix)
	{
		uint result;
		// For low-word ids 1 to 9 the high word is dropped and the top bit set, so 0x00120003
		// gives 0x80000003 and the prefix is ignored.
		switch (dwContextId & 0xFFFF)
		{
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
				result = (dwContextId & 0xFFFF) | 0x80000000u;
				break;
			default:
				result = dwContextId;
				// When bbv returns true, the id is returned as given.
				if (!bbv(contextHelpPrefix))
				{
					uint part0 = *bgf(contextHelpPrefix, 0u);
					uint part1 = *bgf(contextHelpPrefix, 1u);
					// The shifts pack elements 0 to 3 high to low, c0<<24 | c1<<16 | c2<<8 | c3;
					// element values 1, 2, 3, 4 give 0x01020304, and XOR with id 0x00010064 gives
					// 0x01030360.
					uint _tmp0 = (part1 | (part0 << 8)) << 8;
					uint part2 = *bgf(contextHelpPrefix, 2u);
					part1 = (part2 | _tmp0) << 8;
					uint part3 = *bgf(contextHelpPrefix, 3u);
					result = (part3 | part1) ^ dwContextId;
				}
				break;
		}
		return result;
	}

	/// <summary>
	/// Unless lhs's first word equals 0xFFFFFFFC, a zero first word or one that differs from rhs's
	/// raises the CRT invalid-parameter handler; if that returns, the ints at byte 4 are compared.
	/// </summary>
	internal static bool NativeEquals(std.NativeComparableValue* lhs, std.NativeComparableValue* rhs)
	{
		uint nLhs = *(uint*)lhs;
		if (nLhs != 0xFFFFFFFCu
			&& (nLhs == 0
			|| nLhs != *(uint*)rhs))
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((byte*)lhs + 4) == *(int*)((byte*)rhs + 4);
	}

	internal static bool NativeNotEquals(std.NativeComparableValue* lhs, std.NativeComparableValue* rhs)
	{
		uint nLhs = *(uint*)lhs;
		if (nLhs != 0xFFFFFFFCu
			&& (nLhs == 0
			|| nLhs != *(uint*)rhs))
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((byte*)lhs + 4) != *(int*)((byte*)rhs + 4);
	}

	internal static void ShowInfoBalloon(WebServicesWrapper* pWrapper)
	{
		// Both balloon helpers call ayv first; the warning variant also calls ayw, and each then
		// shows its balloon type with 0.
		ayv(pWrapper);
		ayz(pWrapper, WebServicesWrapper.BalloonType.Busy, 0);
	}

	internal static void ShowWarningBalloon(WebServicesWrapper* pWrapper)
	{
		ayv(pWrapper);
		ayw(pWrapper);
		ayz(pWrapper, WebServicesWrapper.BalloonType.Start, 0);
	}

	internal static void PlayLoginAnimation(WebServicesWrapper* pWrapper)
	{
		// The login button is referenced by a GCHandle at byte 4 of the wrapper; nothing plays
		// when its target is null.
		GCHandle hButton = GCHandle.FromIntPtr(*(System.IntPtr*)((byte*)pWrapper + 4));
		if (hButton.Target != null)
		{
			((WebServicesLoginButton)hButton.Target).PlayAnimation(WebServicesAnimationType.OpenConnection);
		}
	}

	internal static void NoOp(WebServicesWrapper* pWrapper)
	{

	}

	internal static void OnRuntimeCheck(object sender, EventArgs args)
	{
		// Runs only when the static wrapper zz is set; bgh is called only if bgj returns null, and
		// ayw runs in either case.
		if (zz != null)
		{
			IWebServicesRuntime* runtime = bgj();
			if (zz != null && runtime == null)
				bgh(zz);
			ayw(zz);
		}
	}

	internal static int ReadWrapperPath(WebServicesWrapper* _this, char* path, int size)
	{
		// The wrapper's path is the NativeString 24 bytes into it; bfg copies it into a buffer of
		// size characters and its result is returned unchanged.
		return bfg((std.NativeString*)((byte*)_this + 24), path, size);
	}

	/// <summary>
	/// Each Free helper releases the GCHandle in the struct's first field and zeroes it, so a
	/// second call throws in GCHandle.FromIntPtr instead of freeing twice.
	/// </summary>
	[DebuggerStepThrough]
	internal static void FreeNativeHandleA(NativeHandleA* _this)
	{
		GCHandle pContext = GCHandle.FromIntPtr(*(System.IntPtr*)_this);
		pContext.Free();
		*(System.IntPtr*)_this = System.IntPtr.Zero;
	}

	[DebuggerStepThrough]
	internal static void FreeNativeHandleB(NativeHandleB* _this)
	{
		GCHandle pMethod = GCHandle.FromIntPtr(*(System.IntPtr*)_this);
		pMethod.Free();
		*(System.IntPtr*)_this = System.IntPtr.Zero;
	}

	[DebuggerStepThrough]
	internal static void FreeNativeHandleC(NativeHandleC* _this)
	{
		GCHandle pMethod = GCHandle.FromIntPtr(*(System.IntPtr*)_this);
		pMethod.Free();
		*(System.IntPtr*)_this = System.IntPtr.Zero;
	}

	[DebuggerStepThrough]
	internal static void FreeNativeHandleD(NativeHandle* _this)
	{
		GCHandle pMethod = GCHandle.FromIntPtr(*(System.IntPtr*)_this);
		pMethod.Free();
		*(System.IntPtr*)_this = System.IntPtr.Zero;
	}

	[DebuggerStepThrough]
	internal static void FreeNativeHandleE(NativeHandleD* _this)
	{
		GCHandle pMethod = GCHandle.FromIntPtr(*(System.IntPtr*)_this);
		pMethod.Free();
		*(System.IntPtr*)_this = System.IntPtr.Zero;
	}

	[DebuggerStepThrough]
	internal static void FreeNativeHandleF(NativeHandleE* _this)
	{
		GCHandle pMethod = GCHandle.FromIntPtr(*(System.IntPtr*)_this);
		pMethod.Free();
		*(System.IntPtr*)_this = System.IntPtr.Zero;
	}

	[DebuggerStepThrough]
	internal static void FreeNativeRibbonHandle(NativeRibbonHandle* _this)
	{
		GCHandle pMethod = GCHandle.FromIntPtr(*(System.IntPtr*)_this);
		pMethod.Free();
		*(System.IntPtr*)_this = System.IntPtr.Zero;
	}

	/// <summary>
	/// Reads the target without freeing the handle; the cast throws if the target is not a
	/// RibbonMenuItem.
	/// </summary>
	internal static RibbonMenuItem GetRibbonMenuItem(NativeRibbonHandle* _this)
	{
		GCHandle pMethod = GCHandle.FromIntPtr(*(System.IntPtr*)_this);
		return (RibbonMenuItem)pMethod.Target;
	}

	[DebuggerStepThrough]
	internal static void FreeNativeHandleG(NativeHandleG* _this)
	{
		GCHandle pMethod = GCHandle.FromIntPtr(*(System.IntPtr*)_this);
		pMethod.Free();
		*(System.IntPtr*)_this = System.IntPtr.Zero;
	}
}
