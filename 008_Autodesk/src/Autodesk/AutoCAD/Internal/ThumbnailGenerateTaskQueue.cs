/*
 * Single shared FIFO of thumbnail tasks, reached through queue(); both constructors are private.
 * push enqueues a task and may also log a request with BlockStreamLocalServer. The discard and
 * remove methods rebuild the queue through a temporary queue, so surviving tasks keep their order.
 * Discarded tasks get onTaskDiscarded and a kRaw state. remove and pop do neither.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System;

namespace Autodesk.AutoCAD.Internal;

public class ThumbnailGenerateTaskQueue : IDisposable
{
	private readonly Queue<ThumbnailGenerateTask> mQueue = new Queue<ThumbnailGenerateTask>();

	/// <summary>
	/// The one instance handed out by queue().
	/// </summary>
	private static readonly ThumbnailGenerateTaskQueue mThis = new ThumbnailGenerateTaskQueue();

	public static ThumbnailGenerateTaskQueue queue()
	{
		return mThis;
	}

	/// <summary>
	/// Returns the oldest task and removes it, or null when empty.
	/// </summary>
	public ThumbnailGenerateTask pop()
	{
		if (mQueue.Count > 0)
		{
			ThumbnailGenerateTask thumbnailGenerateTask = mQueue.Dequeue();
			_ = "Will run task [" + thumbnailGenerateTask.DataHost.URL + ":" + thumbnailGenerateTask.DataHost.Name + "]";
			return thumbnailGenerateTask;
		}
		return null;
	}

	public ThumbnailGenerateTask top()
	{
		if (mQueue.Count > 0)
		{
			ThumbnailGenerateTask result = mQueue.Peek();
			// Keeps the queue object reachable until after Peek returns.
			GC.KeepAlive(this);
			return result;
		}
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public bool isEmpty()
	{
		return mQueue.Count <= 0;
	}

	private ThumbnailGenerateTaskQueue(ThumbnailGenerateTaskQueue A_0)
	{
	}

	private ThumbnailGenerateTaskQueue()
	{
	}

	private ThumbnailGenerateTaskQueue op_Assign(ThumbnailGenerateTaskQueue A_0)
	{
		return this;
	}

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
	{
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	public void push(ThumbnailGenerateTask A_0)
	{
		_ = "New Task Logged [" + A_0.DataHost.URL + ":" + A_0.DataHost.Name + "]";
		mQueue.Enqueue(A_0);
		// For local-server items, the describer is flagged and a request is pushed; a
		// TooltipTaskDescriber makes it a tooltip request.
		if (BlockStreamLocalServer.useLocalServerForBlock(A_0.DataHost))
		{
			A_0.TaskDesc.UseLocalServer = true;
			BlockStreamLocalServer.pushBlockPreviewGenerationRequest(A_0.DataHost, A_0.TaskDesc is TooltipTaskDescriber);
		}
	}

	/// <summary>
	/// Each queued task whose item is in the set has its describer state reset to kRaw. For a
	/// tooltip task that is the tooltip state.
	/// </summary>
	public void discard(HashSet<BlockDisplayItem> data)
	{
		_ = "Items to discard: " + data.Count;
		_ = "Queue Size (Before discard): " + mQueue.Count;
		Queue<ThumbnailGenerateTask> queue = new Queue<ThumbnailGenerateTask>();
		while (mQueue.Count > 0)
		{
			ThumbnailGenerateTask task = mQueue.Dequeue();
			if (data.Contains(task.DataHost))
			{
				task.TaskDesc.ThumbnailState = ThumbnailGenerateState.kRaw;
				task.onTaskDiscarded();
			}
			else
			{
				queue.Enqueue(task);
			}
		}
		while (queue.Count > 0)
		{
			mQueue.Enqueue(queue.Dequeue());
		}
		_ = "Queue Size: " + mQueue.Count;
	}

	/// <summary>
	/// Matches with ==, drops every matching task, and afterwards resets both the thumbnail and
	/// tooltip states of the item, even if no task matched.
	/// </summary>
	public void discard(BlockDisplayItem data)
	{
		_ = "Discarding the legacy task[" + data.URL + ":" + data.Name + "]";
		Queue<ThumbnailGenerateTask> queue = new Queue<ThumbnailGenerateTask>();
		if (mQueue.Count > 0)
		{
			do
			{
				ThumbnailGenerateTask thumbnailGenerateTask = mQueue.Dequeue();
				if (thumbnailGenerateTask.DataHost == data)
				{
					thumbnailGenerateTask.onTaskDiscarded();
				}
				else
				{
					queue.Enqueue(thumbnailGenerateTask);
				}
			}
			while (mQueue.Count > 0);
		}
		if (queue.Count > 0)
		{
			do
			{
				ThumbnailGenerateTask item = queue.Dequeue();
				mQueue.Enqueue(item);
			}
			while (queue.Count > 0);
		}
		data.ThumbnailState = ThumbnailGenerateState.kRaw;
		data.ToolTipImageState = ThumbnailGenerateState.kRaw;
	}

	/// <summary>
	/// Drops every occurrence of the task without calling onTaskDiscarded or resetting any state.
	/// </summary>
	public void remove(ThumbnailGenerateTask task)
	{
		Queue<ThumbnailGenerateTask> queue = new Queue<ThumbnailGenerateTask>();
		while (mQueue.Count > 0)
		{
			ThumbnailGenerateTask current = mQueue.Dequeue();
			if (current != task)
			{
				queue.Enqueue(current);
			}
		}
		while (queue.Count > 0)
		{
			mQueue.Enqueue(queue.Dequeue());
		}
	}

	/// <summary>
	/// States are reset before the queue is emptied so that no item is left marked by a task that
	/// no longer exists.
	/// </summary>
	public void clear()
	{
		foreach (ThumbnailGenerateTask task in mQueue)
		{
			task.TaskDesc.ThumbnailState = ThumbnailGenerateState.kRaw;
		}
		mQueue.Clear();
	}

	/// <summary>
	/// Returns the live internal queue, so callers' changes bypass push and discard.
	/// </summary>
	public Queue<ThumbnailGenerateTask> queueData()
	{
		return mQueue;
	}
}
