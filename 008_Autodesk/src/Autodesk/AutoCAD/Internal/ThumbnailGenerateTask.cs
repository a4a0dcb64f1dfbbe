/*
 * Wraps a TaskDescriber as a queued thumbnail job. It tracks an executed flag and reports how long
 * the job has waited. Valid and DataHost both read through TaskDesc, so they throw if it is null.
 * Dispose(true) calls releaseResources; Dispose(false) does nothing.
 */
using System.Runtime.InteropServices;
using System;

namespace Autodesk.AutoCAD.Internal;

public partial class ThumbnailGenerateTask : IDisposable
{
	protected unsafe AcBlockPreviewGenerationlState* m_pResumePreviewState;

	private TaskDescriber mTaskDesc;

	private bool mbExecuted = false;

	private long mCreateTime;

	public TaskDescriber TaskDesc
	{
		get
		{
			return mTaskDesc;
		}
		set
		{
			mTaskDesc = value;
		}
	}

	public virtual void onTaskDiscarded()
	{
	}

	public bool Valid
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return mTaskDesc.DisplayItem.IsValid;
		}
	}

	public bool Executed
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return mbExecuted;
		}
		[param: MarshalAs(UnmanagedType.U1)]
		set
		{
			mbExecuted = value;
		}
	}

	public long WaitTime
	{
		get
		{
			// Seconds between now and mCreateTime, read as Unix seconds; created at 1000 and read
			// at 1030 gives 30.
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds() - mCreateTime;
		}
	}

	public BlockDisplayItem DataHost
	{
		get
		{
			return mTaskDesc.DisplayItem;
		}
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
