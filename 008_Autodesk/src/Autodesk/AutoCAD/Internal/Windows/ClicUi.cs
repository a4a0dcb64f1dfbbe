/*
 * Read-only data classes describe a temporal and a fixed UI element: their text, styles, colors
 * and byte-array actions. ClicUi queues pairs of these elements for display. setClicUi appends a
 * ClicUiEventArgs to a list under a lock. FireDisplayClicUi, under the same lock, passes the
 * oldest entry to the ClicUiDisplay handlers and only then removes it. Entries therefore arrive
 * first in, first out, one per fire call, and wait in the list while nobody is subscribed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Internal.Windows;

public class ClicUiElementColors
{
	/// <summary>
	/// Colors are held as raw byte arrays; nothing here gives them a layout.
	/// </summary>
	private byte[] fontColor;

	private byte[] borderColor;

	private byte[] backgroundColor;

	public byte[] FontColor => fontColor;

	public byte[] BorderColor => borderColor;

	public byte[] BackgroundColor => backgroundColor;
}
public class ClicUiStyle
{
	private string fontfamily;

	private uint fontsize;

	private bool fontbold;

	private bool fontitalic;

	private ClicUiElementColors normal;

	private ClicUiElementColors hover;

	public string FontFamily => fontfamily;

	public uint FontSize => fontsize;

	public bool FontBold
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get => fontbold;
	}

	public bool FontItalic
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get => fontitalic;
	}

	public ClicUiElementColors Normal => normal;

	public ClicUiElementColors Hover => hover;
}

public class ClicMenuUi
{
	private string text;

	private bool enabled;

	private byte[] action;

	public string Text => text;

	public bool Enabled
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get => enabled;
	}

	public byte[] Action => action;
}

public class ClicTemporalUi
{
	private bool display;

	private bool enabled;

	private string badge;

	private string text;

	private ClicUiStyle style;

	private byte[] action;

	public bool Display
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get => display;
	}

	public bool Enabled
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get => enabled;
	}

	public string Badge => badge;

	public string Text => text;

	public ClicUiStyle Style => style;

	public byte[] Action => action;
}

public class ClicFixedUi
{
	private bool display;

	private bool enabled;

	private string avatar;

	private string text;

	private ClicUiStyle style;

	private ClicUiStyle menustyle;

	/// <summary>
	/// Stored separately from menuitems; nothing shown ties this count to MenuItems.Count.
	/// </summary>
	private uint itemcount;

	private List<ClicMenuUi> menuitems;

	public bool Display
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get => display;
	}

	public bool Enabled
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get => enabled;
	}

	public string Avatar => avatar;

	public string Text => text;

	public ClicUiStyle Style => style;

	public ClicUiStyle MenuStyle => menustyle;

	public uint ItemCount => itemcount;

	public List<ClicMenuUi> MenuItems => menuitems;
}

public sealed class ClicUiEventArgs : EventArgs
{
	private ClicTemporalUi temporalUi;

	private ClicFixedUi fixedUi;

	internal ClicUiEventArgs(ClicTemporalUi clictemporalUi, ClicFixedUi clicFixedUi)
	{
		temporalUi = clictemporalUi;
		fixedUi = clicFixedUi;
	}

	/// <summary>
	/// Leaves both parts null; only the internal constructor fills them.
	/// </summary>
	private ClicUiEventArgs()
	{
	}

	public ClicTemporalUi TemporalUi => temporalUi;

	public ClicFixedUi FixedUi => fixedUi;
}
public class ClicUi
{
	private static ClicUi m_this;

	private ClicUiDisplayEventHandler clicUiDisplayEvent;

	private List<ClicUiEventArgs> clicUiEventArgsList;

	/// <summary>
	/// Creates the instance on the first call and returns that same object afterwards. The
	/// constructor is private, so this method is the only way to get one.
	/// </summary>
	public static ClicUi Instance()
	{
		if (m_this == null)
		{
			m_this = new ClicUi();
		}
		return m_this;
	}

	public event ClicUiDisplayEventHandler ClicUiDisplay
	{
		add
		{
			// Combine and Remove each build a new delegate. Removing a handler that was never
			// added leaves the invocation list unchanged.
			clicUiDisplayEvent = (ClicUiDisplayEventHandler)Delegate.Combine(clicUiDisplayEvent, value);
			GC.KeepAlive(this);
		}
		remove
		{
			clicUiDisplayEvent = (ClicUiDisplayEventHandler)Delegate.Remove(clicUiDisplayEvent, value);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// Handlers run while the list lock is held, and the head entry is removed only after they
	/// return. If a handler throws, the entry stays at the front and is sent again on the next
	/// call. Example: three setClicUi calls with no subscriber leave three entries. After one
	/// handler subscribes, three fire calls deliver them in the order they were added, and a fourth
	/// call does nothing.
	/// </summary>
	internal void FireDisplayClicUi()
	{
		lock (clicUiEventArgsList)
		{
			if (clicUiDisplayEvent != null && clicUiEventArgsList.Count > 0)
			{
				ClicUiEventArgs e = clicUiEventArgsList[0];
				clicUiDisplayEvent(this, e);
				clicUiEventArgsList.RemoveAt(0);
			}
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Only enqueues; handlers see the entry only when FireDisplayClicUi is called.
	/// </summary>
	internal void setClicUi(ClicTemporalUi clictemporalUi, ClicFixedUi clicFixedUi)
	{
		lock (clicUiEventArgsList)
		{
			ClicUiEventArgs item = new ClicUiEventArgs(clictemporalUi, clicFixedUi);
			clicUiEventArgsList.Add(item);
		}
		GC.KeepAlive(this);
	}

	private ClicUi()
	{
		// The list is created here and never replaced, so it can serve as the lock object for both
		// queue methods.
		clicUiEventArgsList = new List<ClicUiEventArgs>();
	}
}
