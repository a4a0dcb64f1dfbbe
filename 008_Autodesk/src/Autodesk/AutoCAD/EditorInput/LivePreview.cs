/*
 * Wraps a native live-preview object and exposes static events for the preview and recording
 * lifecycle. Native callbacks enter through the internal On* methods. Each builds a
 * LivePreviewEventArgs from the document pointer and fires the matching static handler list
 * through raise_* and RaiseEventHandler. The two "will start" callbacks report eOperationCanceled
 * back when a handler has set AbortPreview. Instance methods call the native object obtained from
 * GetImpObj, pass the returned status to Interop.Check, and call GC.KeepAlive so the wrapper stays
 * reachable until the native call has returned. Handler lists are static, so every instance and
 * every document share them.
 */
using Anonymous.Microsoft.AutoCAD.NativeApi;
using global::Autodesk.AutoCAD.ApplicationServices;
using global::Autodesk.AutoCAD.Geometry;
using global::Autodesk.AutoCAD.Runtime;
using global::System;
using global::System.Runtime.CompilerServices;
using global::System.Runtime.InteropServices;
using ErrorStatus = global::Acad.ErrorStatus;
using NativeApi = global::Anonymous.Microsoft.AutoCAD.NativeApi.NativeApi;

namespace Autodesk.AutoCAD.EditorInput;

[Wrapper("AcEdLivePreview")]
public sealed partial class LivePreview : DisposableWrapper
{
	private static unsafe AcMgdLivePreviewReactor* mpReactor;

	/// <summary>
	/// Static event: a handler added here runs for every document the native side reports, and
	/// setting AbortPreview on the args makes OnPreviewWillStart return eOperationCanceled instead
	/// of eOk.
	/// </summary>
	public static event EventHandler<LivePreviewEventArgs> PreviewWillStart
	{
		add
		{
			AddEventHandler(ref mHandlerPreviewWillStart, value);
		}
		remove
		{
			RemoveEventHandler(ref mHandlerPreviewWillStart, value);
		}
	}

	/// <summary>
	/// Multicast list invoked by raise_PreviewWillStart; it is null while no handler is registered,
	/// which RaiseEventHandler checks before calling.
	/// </summary>
	private static EventHandler<LivePreviewEventArgs> mHandlerPreviewWillStart;

	public static event EventHandler<LivePreviewEventArgs> PreviewStarted
	{
		add
		{
			AddEventHandler(ref mHandlerPreviewStarted, value);
		}
		remove
		{
			RemoveEventHandler(ref mHandlerPreviewStarted, value);
		}
	}

	private static EventHandler<LivePreviewEventArgs> mHandlerPreviewStarted;

	public static event EventHandler<LivePreviewEventArgs> PreviewWillEnd
	{
		add
		{
			AddEventHandler(ref mHandlerPreviewWillEnd, value);
		}
		remove
		{
			RemoveEventHandler(ref mHandlerPreviewWillEnd, value);
		}
	}

	private static EventHandler<LivePreviewEventArgs> mHandlerPreviewWillEnd;

	public static event EventHandler<LivePreviewEventArgs> PreviewEnded
	{
		add
		{
			AddEventHandler(ref mHandlerPreviewEnded, value);
		}
		remove
		{
			RemoveEventHandler(ref mHandlerPreviewEnded, value);
		}
	}

	private static EventHandler<LivePreviewEventArgs> mHandlerPreviewEnded;

	/// <summary>
	/// As with PreviewWillStart, a handler that leaves AbortPreview set makes OnRecordingWillStart
	/// return eOperationCanceled.
	/// </summary>
	public static event EventHandler<LivePreviewEventArgs> RecordingWillStart
	{
		add
		{
			AddEventHandler(ref mHandlerRecordingWillStart, value);
		}
		remove
		{
			RemoveEventHandler(ref mHandlerRecordingWillStart, value);
		}
	}

	private static EventHandler<LivePreviewEventArgs> mHandlerRecordingWillStart;

	public static event EventHandler<LivePreviewEventArgs> RecordingStarted
	{
		add
		{
			AddEventHandler(ref mHandlerRecordingStarted, value);
		}
		remove
		{
			RemoveEventHandler(ref mHandlerRecordingStarted, value);
		}
	}

	private static EventHandler<LivePreviewEventArgs> mHandlerRecordingStarted;

	public static event EventHandler<LivePreviewEventArgs> RecordingWillEnd
	{
		add
		{
			AddEventHandler(ref mHandlerRecordingWillEnd, value);
		}
		remove
		{
			RemoveEventHandler(ref mHandlerRecordingWillEnd, value);
		}
	}

	private static EventHandler<LivePreviewEventArgs> mHandlerRecordingWillEnd;

	public static event EventHandler<LivePreviewEventArgs> RecordingEnded
	{
		add
		{
			AddEventHandler(ref mHandlerRecordingEnded, value);
		}
		remove
		{
			RemoveEventHandler(ref mHandlerRecordingEnded, value);
		}
	}

	private static EventHandler<LivePreviewEventArgs> mHandlerRecordingEnded;

	/// <summary>
	/// Reads the native pointer held by the base wrapper; the KeepAlive keeps this object reachable
	/// until the pointer has been read, so it cannot be finalized in the middle of the read.
	/// </summary>
	internal unsafe AcEdLivePreview* GetImpObj()
	{
		IntPtr unmanagedObject = base.UnmanagedObject;
		void* ptr = unmanagedObject.ToPointer();
		GC.KeepAlive(this);
		return (AcEdLivePreview*)ptr;
	}

	/// <summary>
	/// Releases the native object in two steps: the explicit destructor call, then a sized delete
	/// of the 24-byte block; both are skipped when the pointer is already null.
	/// </summary>
	protected sealed override unsafe void DeleteUnmanagedObject()
	{
		AcEdLivePreview* impObj = GetImpObj();
		if (impObj != null)
		{
			NativeApi.AcEdLivePreview_dtor(impObj);
			NativeApi.delete((void*)impObj, 24uL);
		}
		GC.KeepAlive(this);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static bool IsPreviewStarted()
	{
		// Uses the active MDI document; if there is none, the overload below receives null and
		// returns false.
		return IsPreviewStarted(ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool IsPreviewStarted(Document doc)
	{
		// A null document short-circuits to false without reaching native code.
		if (doc == null)
		{
			return false;
		}
		// SmartPointerToNative yields the native document pointer that the query expects.
		return NativeApi.acedIsLivePreviewStarted(NativeApi.SmartPointerToNative(doc));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static bool IsPreviewRecording()
	{
		// Same active-document shortcut as IsPreviewStarted, returning false when no document is
		// active.
		return IsPreviewRecording(ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool IsPreviewRecording(Document doc)
	{
		if (doc == null)
		{
			return false;
		}
		return NativeApi.acedIsLivePreviewRecording(NativeApi.SmartPointerToNative(doc));
	}

	public unsafe void StartRecording()
	{
		// eOperationCanceled (also what OnRecordingWillStart returns when a handler aborts) and
		// ePreviewStarted return quietly like eOk; only other statuses reach Interop.Check.
		ErrorStatus errorStatus = NativeApi.AcEdLivePreview_startRecording(GetImpObj());
		switch (errorStatus)
		{
		case ErrorStatus.eOk:
		case ErrorStatus.eOperationCanceled:
		case ErrorStatus.ePreviewStarted:
			break;
		default:
			Interop.Check((int)errorStatus);
			break;
		}
		GC.KeepAlive(this);
	}

	public unsafe void EndRecording()
	{
		Interop.Check((int)NativeApi.AcEdLivePreview_endRecording(GetImpObj()));
		GC.KeepAlive(this);
	}

	public unsafe void AbortAll()
	{
		Interop.Check((int)NativeApi.AcEdLivePreview_abortAll(GetImpObj()));
		GC.KeepAlive(this);
	}

	public unsafe void EndPreview(int delayTime, [MarshalAs(UnmanagedType.U1)] bool bRegen)
	{
		// delayTime is cast to ulong, so a negative value wraps to a huge delay: -1 becomes
		// 18446744073709551615.
		Interop.Check((int)NativeApi.AcEdLivePreview_endPreview(GetImpObj(), (ulong)delayTime, bRegen));
		GC.KeepAlive(this);
	}

	public unsafe void EndPreview([MarshalAs(UnmanagedType.U1)] bool bRegen)
	{
		// The three shorter overloads pass only the arguments they take and leave the rest to the
		// matching native overload.
		Interop.Check((int)NativeApi.AcEdLivePreview_endPreview(GetImpObj(), bRegen));
		GC.KeepAlive(this);
	}

	public unsafe void EndPreview(int delayTime)
	{
		Interop.Check((int)NativeApi.AcEdLivePreview_endPreview(GetImpObj(), (ulong)delayTime));
		GC.KeepAlive(this);
	}

	public unsafe void EndPreview()
	{
		Interop.Check((int)NativeApi.AcEdLivePreview_endPreview(GetImpObj()));
		GC.KeepAlive(this);
	}

	public unsafe void QueueAction(LivePreviewActionBase action, int delayTime)
	{
		// A null action is ignored with no error and nothing is queued.
		if (action != null)
		{
			AcMgdLivePreviewAction* pPreviewAction;
			AcEdLivePreview* impObj = GetImpObj();
			ulong delayMSec = (ulong)delayTime;
			// Allocates a 16-byte native block for the adapter that lets native code call back
			// into the managed action.
			AcMgdLivePreviewAction* ptr = (AcMgdLivePreviewAction*)NativeApi.@new(16uL);
			bool flag = default(bool);
			try
			{
				if (ptr != null)
				{
					pPreviewAction = NativeApi.AcMgdLivePreviewAction_ctor(ptr, action);
				}
				else
				{
					// When allocation returned null, the null pointer is passed on and the native
					// status decides the outcome.
					pPreviewAction = null;
				}
				// Set only once construction has finished; if the constructor throws, flag stays
				// false.
				flag = true;
			}
			finally
			{
				if (!flag)
				{
					// Frees the raw block when construction failed, so an exception does not leak
					// it.
					NativeApi.delete((void*)ptr, 16uL);
				}
			}
			// The delay is converted to ulong before the call, with the same wrap for negative
			// values as in EndPreview.
			Interop.Check((int)NativeApi.AcEdLivePreview_queueAction(impObj, (AcEdLivePreviewAction*)pPreviewAction, delayMSec));
		}
		GC.KeepAlive(this);
	}

	public unsafe void QueueAction(LivePreviewActionBase action)
	{
		if (action != null)
		{
			AcMgdLivePreviewAction* pPreviewAction;
			AcEdLivePreview* impObj = GetImpObj();
			AcMgdLivePreviewAction* ptr = (AcMgdLivePreviewAction*)NativeApi.@new(16uL);
			bool flag = default(bool);
			try
			{
				if (ptr != null)
				{
					pPreviewAction = NativeApi.AcMgdLivePreviewAction_ctor(ptr, action);
				}
				else
				{
					pPreviewAction = null;
				}
				flag = true;
			}
			finally
			{
				if (!flag)
				{
					NativeApi.delete((void*)ptr, 16uL);
				}
			}
			Interop.Check((int)NativeApi.AcEdLivePreview_queueAction(impObj, (AcEdLivePreviewAction*)pPreviewAction));
		}
		GC.KeepAlive(this);
	}

	public event EventHandler<LivePreviewEventArgs> Previewing
	{
		add
		{
			// Adding a handler does not store it: the handler is wrapped in a LivePreviewAction
			// with the arguments (null, new LivePreviewEventArgs()) and queued on this instance
			// through QueueAction.
			QueueAction(new LivePreviewAction(value, new object[] { null, new LivePreviewEventArgs() }));
		}
		remove
		{
		}
	}

	internal static void Initialize()
	{
	}

	/// <summary>
	/// A fresh args object per callback; after the handlers run, AbortPreview decides between eOk
	/// and eOperationCanceled.
	/// </summary>
	internal static unsafe ErrorStatus OnPreviewWillStart(AcApDocument* pDoc)
	{
		LivePreviewEventArgs livePreviewEventArgs = new LivePreviewEventArgs(pDoc);
		raise_PreviewWillStart(null, livePreviewEventArgs);
		if (!livePreviewEventArgs.AbortPreview)
		{
			return ErrorStatus.eOk;
		}
		return ErrorStatus.eOperationCanceled;
	}

	/// <summary>
	/// The notification-only callbacks here and below raise their event with a null sender and
	/// return nothing to native code.
	/// </summary>
	internal static unsafe void OnPreviewStarted(AcApDocument* pDoc)
	{
		LivePreviewEventArgs args = new LivePreviewEventArgs(pDoc);
		raise_PreviewStarted(null, args);
	}

	internal static unsafe void OnPreviewWillEnd(AcApDocument* pDoc)
	{
		LivePreviewEventArgs args = new LivePreviewEventArgs(pDoc);
		raise_PreviewWillEnd(null, args);
	}

	internal static unsafe void OnPreviewEnded(AcApDocument* pDoc)
	{
		LivePreviewEventArgs args = new LivePreviewEventArgs(pDoc);
		raise_PreviewEnded(null, args);
	}

	internal static unsafe ErrorStatus OnRecordingWillStart(AcApDocument* pDoc)
	{
		LivePreviewEventArgs livePreviewEventArgs = new LivePreviewEventArgs(pDoc);
		raise_RecordingWillStart(null, livePreviewEventArgs);
		if (!livePreviewEventArgs.AbortPreview)
		{
			return ErrorStatus.eOk;
		}
		return ErrorStatus.eOperationCanceled;
	}

	internal static unsafe void OnRecordingStarted(AcApDocument* pDoc)
	{
		LivePreviewEventArgs args = new LivePreviewEventArgs(pDoc);
		raise_RecordingStarted(null, args);
	}

	internal static unsafe void OnRecordingWillEnd(AcApDocument* pDoc)
	{
		LivePreviewEventArgs args = new LivePreviewEventArgs(pDoc);
		raise_RecordingWillEnd(null, args);
	}

	internal static unsafe void OnRecordingEnded(AcApDocument* pDoc)
	{
		LivePreviewEventArgs args = new LivePreviewEventArgs(pDoc);
		raise_RecordingEnded(null, args);
	}

	/// <summary>
	/// These raise_* methods are public, so code outside the native callback path can also fire the
	/// static handlers.
	/// </summary>
	[SpecialName]
	public static void raise_PreviewWillStart(object sender, LivePreviewEventArgs args)
	{
		RaiseEventHandler(ref mHandlerPreviewWillStart, sender, args);
	}

	[SpecialName]
	public static void raise_PreviewStarted(object sender, LivePreviewEventArgs args)
	{
		RaiseEventHandler(ref mHandlerPreviewStarted, sender, args);
	}

	[SpecialName]
	public static void raise_PreviewWillEnd(object sender, LivePreviewEventArgs args)
	{
		RaiseEventHandler(ref mHandlerPreviewWillEnd, sender, args);
	}

	[SpecialName]
	public static void raise_PreviewEnded(object sender, LivePreviewEventArgs args)
	{
		RaiseEventHandler(ref mHandlerPreviewEnded, sender, args);
	}

	[SpecialName]
	public static void raise_RecordingWillStart(object sender, LivePreviewEventArgs args)
	{
		RaiseEventHandler(ref mHandlerRecordingWillStart, sender, args);
	}

	[SpecialName]
	public static void raise_RecordingStarted(object sender, LivePreviewEventArgs args)
	{
		RaiseEventHandler(ref mHandlerRecordingStarted, sender, args);
	}

	[SpecialName]
	public static void raise_RecordingWillEnd(object sender, LivePreviewEventArgs args)
	{
		RaiseEventHandler(ref mHandlerRecordingWillEnd, sender, args);
	}

	[SpecialName]
	public static void raise_RecordingEnded(object sender, LivePreviewEventArgs args)
	{
		RaiseEventHandler(ref mHandlerRecordingEnded, sender, args);
	}

	private static void RemoveEventHandler(ref EventHandler<LivePreviewEventArgs> source, EventHandler<LivePreviewEventArgs> target)
	{
		// Delegate.Remove drops the last occurrence of target; an absent target leaves the list
		// unchanged, and removing the only handler sets the field to null.
		source = (EventHandler<LivePreviewEventArgs>)Delegate.Remove(source, target);
	}

	private static void RaiseEventHandler(ref EventHandler<LivePreviewEventArgs> source, object sender, LivePreviewEventArgs args)
	{
		// An exception from one handler propagates to the caller, and later handlers in the list
		// do not run.
		if (source != null)
		{
			source(sender, args);
		}
	}
}
