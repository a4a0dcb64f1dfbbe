/*
 * Wraps the native status bar for managed code. Panes and tray items are thin wrappers whose
 * properties read and write their native item. The two collections insert, find and remove items
 * in the one native status bar, and a flag picks the list: false for panes, true for tray items. A
 * new pane or tray item owns its native item until a collection takes it, while items read back
 * from the status bar are wrapped anew without ownership.
 */
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Windows
{
public partial class StatusBarItem
{
	/// <summary>
	/// Each accessor calls GC.KeepAlive after the native access, so the wrapper stays reachable,
	/// and can't be collected, until the call on its native item has returned. The other properties
	/// here follow the same pattern.
	/// </summary>
	public unsafe string ToolTipText
	{
		get { string ret_val = GetImpObj()->ToolTipText; GC.KeepAlive(this); return ret_val; }
		set { GetImpObj()->ToolTipText = value; GC.KeepAlive(this); }
	}

	public unsafe System.Drawing.Icon Icon
	{
		get { System.Drawing.Icon ret_val = GetImpObj()->Icon; GC.KeepAlive(this); return ret_val; }
		set { GetImpObj()->Icon = value; GC.KeepAlive(this); }
	}

	public unsafe bool Visible
	{
		get { bool ret_val = GetImpObj()->Visible; GC.KeepAlive(this); return ret_val; }
		set { GetImpObj()->Visible = value; GC.KeepAlive(this); }
	}

	public unsafe bool Enabled
	{
		get { bool ret_val = GetImpObj()->Enabled; GC.KeepAlive(this); return ret_val; }
		set { GetImpObj()->Enabled = value; GC.KeepAlive(this); }
	}
};

public sealed partial class Pane
{
	/// <summary>
	/// A new pane, owned by this wrapper until it is added to the status bar.
	/// </summary>
	public unsafe Pane()
	{
		// The false flag makes a pane rather than a tray item (TrayItem passes true), and the true
		// passed to Attach makes this wrapper the owner.
		Attach(new IntPtr(global::AcStatusBarItem.New(this, false)), true);
	}

	public unsafe string Text
	{
		get { string ret_val = base.GetImpObj()->Text; GC.KeepAlive(this); return ret_val; }
		set { base.GetImpObj()->Text = value; GC.KeepAlive(this); }
	}

	public unsafe PaneStyles Style
	{
		get { PaneStyles ret_val = base.GetImpObj()->Style; GC.KeepAlive(this); return ret_val; }
		set { base.GetImpObj()->Style = value; GC.KeepAlive(this); }
	}
};

public sealed partial class TrayItem
{
	public unsafe TrayItem()
	{
		Attach(new IntPtr(global::AcStatusBarItem.New(this, true)), true);
	}

	public unsafe void ShowBubbleWindow(TrayItemBubbleWindow bubble)
	{
		// Checked before the bubble's native pointer is read, so a null bubble fails here with
		// ArgumentNullException and not inside the native call.
		if (bubble == null)
		{
			throw new System.ArgumentNullException();
		}
		base.GetImpObj()->ShowBubble(bubble.GetImpObj());
		GC.KeepAlive(this);
	}
};

public sealed partial class TrayItemBubbleWindow
{
	public unsafe TrayItemBubbleWindow()
	{
		Attach(new IntPtr(global::AcTrayItemBubbleWindowControl.New(this)), true);
	}

	public unsafe string Title
	{
		get { string ret_val = GetImpObj()->Title; GC.KeepAlive(this); return ret_val; }
		set { GetImpObj()->Title = value; GC.KeepAlive(this); }
	}

	public unsafe string Text
	{
		get { string ret_val = GetImpObj()->Text; GC.KeepAlive(this); return ret_val; }
		set { GetImpObj()->Text = value; GC.KeepAlive(this); }
	}

	public unsafe string HyperText
	{
		get { string ret_val = GetImpObj()->HyperText; GC.KeepAlive(this); return ret_val; }
		set { GetImpObj()->HyperText = value; GC.KeepAlive(this); }
	}

	public unsafe string HyperLink
	{
		get { string ret_val = GetImpObj()->HyperLink; GC.KeepAlive(this); return ret_val; }
		set { GetImpObj()->HyperLink = value; GC.KeepAlive(this); }
	}
};

internal sealed partial class StatusBarEnumeratorImpl
{
	public unsafe object Current
	{
		get
		{
			// The count is read from the status bar on every access, so an index left behind by
			// items removed in the meantime is rejected rather than read.
			if (m_index < 0 || m_index >= getCount())
			{
				throw new System.InvalidOperationException();
			}
			IntPtr item = new IntPtr(m_statusbarImpl->GetItem(m_bTrayItem, m_index));
			// Each read wraps the native item anew with autoDelete false, because the status bar
			// owns it, not the wrapper.
			return m_bTrayItem ? (object)TrayItem.Create(item, false) : Pane.Create(item, false);
		}
	}

	private unsafe int getCount()
	{
		return m_statusbarImpl->GetCount(m_bTrayItem);
	}
};

/// <summary>
/// The status bar's panes. An added pane belongs to the status bar: its wrapper no longer deletes
/// it, and a removed one is deleted by the status bar.
/// </summary>
public sealed partial class PaneCollection
{
	public unsafe Pane this[int index]
	{
		get
		{
			if (index < 0 || index >= Count)
			{
				throw new System.ArgumentOutOfRangeException();
			}
			return Pane.Create(new IntPtr(m_statusbarImpl->GetItem(false, index)), false);
		}
		set
		{
			// The old pane is removed first and the new one is inserted at the same index, so the
			// count ends as it began: setting index 2 of five panes still leaves five.
			RemoveAt(index);
			Insert(index, value);
		}
	}

	public unsafe int Add(Pane value)
	{
		// Insert is given -1 as the position and returns the index the pane ended at. A negative
		// result is passed as false to Interop.CheckBoolean.
		int index = m_statusbarImpl->Insert(false, -1, (global::AcStatusBarItem*)value.GetImpObj());
		Interop.CheckBoolean(index >= 0);
		// Ownership is handed to the status bar only after the insert has been checked.
		Interop.SetAutoDelete(value, false);
		return index;
	}

	public unsafe void Insert(int index, Pane value)
	{
		Interop.CheckBoolean(m_statusbarImpl->Insert(false, index, (global::AcStatusBarItem*)value.GetImpObj()) >= 0);
		Interop.SetAutoDelete(value, false);
	}

	public unsafe int IndexOf(Pane value)
	{
		// A null pane gives -1 without reaching native code; otherwise panes are matched by their
		// native pointer.
		return value == null ? -1 : m_statusbarImpl->IndexOf(false, (global::AcStatusBarItem*)value.GetImpObj());
	}

	public bool Contains(Pane value)
	{
		return IndexOf(value) != -1;
	}

	public void Remove(Pane value)
	{
		RemoveAt(IndexOf(value));
	}

	public unsafe void RemoveAt(int index)
	{
		Interop.CheckBoolean(m_statusbarImpl->RemoveAt(false, index));
	}

	public unsafe void Clear()
	{
		// The false flag empties only the pane list; tray items stay.
		m_statusbarImpl->RemoveAll(false);
	}
};

public sealed partial class TrayItemCollection
{
	public unsafe TrayItem this[int index]
	{
		get
		{
			if (index < 0 || index >= Count)
			{
				throw new System.ArgumentOutOfRangeException();
			}
			return TrayItem.Create(new IntPtr(m_statusbarImpl->GetItem(true, index)), false);
		}
		set
		{
			RemoveAt(index);
			Insert(index, value);
		}
	}

	public unsafe int Add(TrayItem value)
	{
		// Same steps as PaneCollection.Add, with true selecting the tray list.
		int index = m_statusbarImpl->Insert(true, -1, (global::AcStatusBarItem*)value.GetImpObj());
		Interop.CheckBoolean(index >= 0);
		Interop.SetAutoDelete(value, false);
		return index;
	}

	public unsafe void Insert(int index, TrayItem value)
	{
		Interop.CheckBoolean(m_statusbarImpl->Insert(true, index, (global::AcStatusBarItem*)value.GetImpObj()) >= 0);
		Interop.SetAutoDelete(value, false);
	}

	public unsafe int IndexOf(TrayItem value)
	{
		return value == null ? -1 : m_statusbarImpl->IndexOf(true, (global::AcStatusBarItem*)value.GetImpObj());
	}

	public bool Contains(TrayItem value)
	{
		return IndexOf(value) != -1;
	}

	public void Remove(TrayItem value)
	{
		RemoveAt(IndexOf(value));
	}

	public unsafe void RemoveAt(int index)
	{
		Interop.CheckBoolean(m_statusbarImpl->RemoveAt(true, index));
	}

	public unsafe void Clear()
	{
		// Empties only the tray list; panes stay.
		m_statusbarImpl->RemoveAll(true);
	}
};
}

namespace Autodesk.AutoCAD.ApplicationServices
{
public sealed partial class Application
{
	/// <summary>
	/// The application's status bar; each read gives a new wrapper over it.
	/// </summary>
	public static unsafe Autodesk.AutoCAD.Windows.StatusBar StatusBar
	{
		get
		{
			return Autodesk.AutoCAD.Windows.StatusBar.Create(global::AcApStatusBar.Application);
		}
	}
};
}
