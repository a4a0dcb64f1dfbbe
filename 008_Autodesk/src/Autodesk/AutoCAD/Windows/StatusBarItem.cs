/*
 * Wraps native status bar objects for managed code. StatusBarItem holds a pointer to a native item
 * and raises MouseDown and Deleted when its internal Fire methods are called. Pane and TrayItem
 * reuse that pointer under their own native types. PaneCollection and TrayItemCollection present a
 * native status bar's panes and tray items as IList and read counts from the native side on every
 * call, so they keep no copy of the items. Their object-typed IList members check and cast the
 * argument, then pass it to the typed overloads, and StatusBarEnumeratorImpl walks either list by
 * index.
 */
using System;
using Autodesk.AutoCAD.Runtime;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Windows
{
[Autodesk.AutoCAD.Runtime.WrapperAttribute("AcStatusBarItem")]
public partial class StatusBarItem : DisposableWrapper
{
	protected StatusBarItem(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
	{
	}
	protected StatusBarItem() : base()
	{
	}
	/// <summary>
	/// Always builds a plain StatusBarItem, so Pane and TrayItem hide it with their own Create to
	/// get the derived wrapper.
	/// </summary>
	internal static StatusBarItem Create(IntPtr unmanagedPointer, bool autoDelete)
	{
		return new StatusBarItem(unmanagedPointer, autoDelete);
	}
	/// <summary>
	/// Reinterprets the UnmanagedObject handle as a typed native pointer, with no null check.
	/// GC.KeepAlive keeps the wrapper reachable until the pointer has been read, so finalization
	/// cannot release the native object during the call.
	/// </summary>
	internal unsafe global::AcStatusBarItem* GetImpObj()
	{ 
	    IntPtr unmanaged = this.UnmanagedObject; 
	    global::AcStatusBarItem* ret_val = (global::AcStatusBarItem*)unmanaged.ToPointer();
		GC.KeepAlive(this);
        return ret_val;
	}
	/// <summary>
	/// Handlers are chained into the field that FireMouseDown invokes. Removing a handler that was
	/// never added leaves the chain unchanged, and a handler added twice runs twice.
	/// </summary>
	public event StatusBarMouseDownEventHandler MouseDown
	{
		add
		{
			m_pMouseDownEvent = (StatusBarMouseDownEventHandler)System.Delegate.Combine(m_pMouseDownEvent, value);
			GC.KeepAlive(this);
		}
		remove
		{
			m_pMouseDownEvent = (StatusBarMouseDownEventHandler)System.Delegate.Remove(m_pMouseDownEvent, value);
			GC.KeepAlive(this);
		}

	}

	public event System.EventHandler Deleted
	{
		add
		{
			m_pDeletedEvent = (System.EventHandler)System.Delegate.Combine(m_pDeletedEvent, value);
			GC.KeepAlive(this);
		}
		remove
		{
			m_pDeletedEvent = (System.EventHandler)System.Delegate.Remove(m_pDeletedEvent, value);
			GC.KeepAlive(this);
		}

	}
	/// <summary>
	/// Runs each handler synchronously with this item as sender, and does nothing when none are
	/// subscribed. An exception from a handler reaches the caller and skips the handlers after it.
	/// </summary>
	internal void FireMouseDown(StatusBarMouseDownEventArgs e)
	{
		if (m_pMouseDownEvent != null)
		{
		    m_pMouseDownEvent(this, e);
		}
	}

	internal void FireDeleted(System.EventArgs e)
	{
		if (m_pDeletedEvent != null)
		{
		    m_pDeletedEvent((object)this, e);
		}
	}

	private StatusBarMouseDownEventHandler m_pMouseDownEvent;

	private System.EventHandler m_pDeletedEvent;

    /// <summary>
    /// Reads the non-public instance property MenuID by reflection. A missing property makes
    /// GetProperty return null. That failure, a value that does not unbox to int, or a throwing
    /// getter is caught and yields 0, the same result as a real id of 0.
    /// </summary>
    private int GetMenuID(ToolStripMenuItem menuItem)
    {
      try
      {
        return (int)menuItem.GetType().GetProperty("MenuID", 
            System.Reflection.BindingFlags.NonPublic | 
            System.Reflection.BindingFlags.Instance).GetValue(menuItem, null);
      }
      catch (System.Exception ex)
      {
        return 0;
      }
    }
};


[Autodesk.AutoCAD.Runtime.WrapperAttribute("AcPane")]
public sealed partial class Pane: StatusBarItem
{
	protected Pane(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
	{
	}
	/// <summary>
	/// Hides the base factory so that wrapping through Pane yields a Pane; calling Create through
	/// StatusBarItem still gives the base type.
	/// </summary>
	internal static new Pane Create(IntPtr unmanagedPointer, bool autoDelete)
	{
		return new Pane(unmanagedPointer, autoDelete);
	}
	/// <summary>
	/// The cast does not check the native type; it relies on the wrapper having been built over a
	/// pane.
	/// </summary>
	internal new unsafe global::AcPane* GetImpObj()
	{
		return (global::AcPane*)base.GetImpObj(); 
	}
};

internal sealed partial class StatusBarEnumeratorImpl: System.Collections.IEnumerator
{
	/// <summary>
	/// PaneCollection passes false for trayItem and TrayItemCollection passes true. The index -1
	/// sits before the first element.
	/// </summary>
	protected internal unsafe StatusBarEnumeratorImpl(global::AcApStatusBar* impl, bool trayItem)
	{
		m_statusbarImpl = impl;
		m_bTrayItem = trayItem;
   		m_index = -1;
	}

	/// <summary>
	/// Advances only while the next index is below getCount(), which is read again on each call.
	/// Example: with 3 items the index goes 0, 1, 2, and the fourth call returns false with the
	/// index left at 2.
	/// </summary>
	public bool MoveNext()
	{
		int newIndex = m_index + 1;
		if (newIndex < getCount())
		{
			m_index = newIndex;
			return true;
		}
		return false;
	}
	public void Reset()
	{
   		m_index = -1;
	}

	private unsafe global::AcApStatusBar* m_statusbarImpl;
	private bool m_bTrayItem;
	private int m_index;
};

public sealed partial class PaneCollection: System.Collections.IList
{
	internal unsafe PaneCollection(global::AcApStatusBar* impl)
	{
       	m_statusbarImpl = impl;
	}
	public unsafe System.Collections.IEnumerator GetEnumerator()
	{
		return new StatusBarEnumeratorImpl(m_statusbarImpl, false);
	}

	/// <summary>
	/// Count is re-read from the native status bar on each pass, and the loop runs only when Count
	/// is above 0. Example: Count 2 and index 5 fill array[5] and array[6]. An array that is too
	/// short makes SetValue throw partway, after the earlier slots are written.
	/// </summary>
	void System.Collections.ICollection.CopyTo(System.Array array, int index)
	{
		int i = 0;
		if (0 < this.Count)
		{
			do
			{
				array.SetValue((object)this[i], i + index);
				++i;
			}while (i < this.Count);
		}
		GC.KeepAlive(this);
    }
	public void CopyTo(Pane[] array, int index)
	{
		int i = 0;
		if (0 < this.Count)
		{
			do
			{
				Pane item = this[i];
				array[i + index] = item;
				++i;
			}while (i < this.Count);
		}
	}
    /// <summary>
    /// A non-null value that is not a Pane fails at the cast with InvalidCastException.
    /// </summary>
    void System.Collections.IList.Insert(int index, object value)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException();
		}
		Pane tmp_Value = (Pane)value;
		if (tmp_Value == null)
		{
			throw new System.InvalidCastException();
		}
		Insert(index, tmp_Value);
	}
    /// <summary>
    /// A pane not in the collection throws InvalidOperationException, which is checked through the
    /// typed Contains before anything is removed.
    /// </summary>
    void System.Collections.IList.Remove(object value)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException();
        }
		if (!Contains((Pane)value))
		{
			throw new System.InvalidOperationException();
		}
		Pane tmp_Value = (Pane)value;
		if (tmp_Value == null)
		{
			throw new System.InvalidCastException();
		}
		Remove(tmp_Value);
	}
	/// <summary>
	/// There is no null check: null is cast to a null Pane and handed to the typed IndexOf, and any
	/// index other than -1 counts as found.
	/// </summary>
	bool System.Collections.IList.Contains(object value)
	{
		return (IndexOf((Pane)value) != -1) ? true : false;
	}
	int System.Collections.IList.IndexOf(object value)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException();
		}
		Pane tmp_Value = (Pane)value;
		if (tmp_Value == null)
		{
			throw new System.InvalidCastException();
		}
		return IndexOf(tmp_Value);
	}
	int System.Collections.IList.Add(object value)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException();
		}
		Pane tmp_Value = (Pane)value;
		if (tmp_Value == null)
		{
			throw new System.InvalidCastException();
		}
		return Add(tmp_Value);
	}
    object System.Collections.IList.this[int index]
	{
        get
        {
            return this[index];
        }
        set
		{
		    if (value == null)
		    {
			    throw new System.ArgumentNullException();
		    }
		    Pane tmp_Value = (Pane)value;
		    if (tmp_Value == null)
		    {
			    throw new System.InvalidCastException();
		    }
            this[index] = tmp_Value;
        }
	}
	/// <summary>
	/// Asks the native status bar on every read, so the count follows panes added or removed
	/// natively. The setter only throws InvalidOperationException.
	/// </summary>
	public unsafe int Count
	{
        get
        {
			return m_statusbarImpl->GetPaneCount();
        }
        set
        {
			throw new System.InvalidOperationException();
        }
	}
	/// <summary>
	/// SyncRoot is null and IsSynchronized is false, so the collection offers no object to lock on.
	/// </summary>
	object System.Collections.ICollection.SyncRoot
	{
        get
        {
			return null;
        }
	}
	bool System.Collections.ICollection.IsSynchronized
	{
        get
        {
			return false;
        }
	}
	public bool IsFixedSize
	{
        get
        {
			return false;
        }
	}
	public bool IsReadOnly
	{
        get
        {
			return false;
        }
	}

	private unsafe global::AcApStatusBar* m_statusbarImpl;
};

[Autodesk.AutoCAD.Runtime.WrapperAttribute("AcTrayItem")]
public sealed partial class TrayItem: StatusBarItem
{		
	protected TrayItem(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
	{
	}
	/// <summary>
	/// Mirrors Pane.Create so that wrapping through TrayItem yields a TrayItem.
	/// </summary>
	internal static new TrayItem Create(IntPtr unmanagedPointer, bool autoDelete)
	{
		return new TrayItem(unmanagedPointer, autoDelete);
	}
	internal new unsafe global::AcTrayItem* GetImpObj()
	{
		return (global::AcTrayItem*)base.GetImpObj();
	}
};

public sealed partial class TrayItemCollection: System.Collections.IList
{
	internal unsafe TrayItemCollection(global::AcApStatusBar* impl)
	{
       	m_statusbarImpl = impl;
	}
	public unsafe System.Collections.IEnumerator GetEnumerator()
	{
		return new StatusBarEnumeratorImpl(m_statusbarImpl, true);
	}

	void System.Collections.ICollection.CopyTo(System.Array array, int index)
	{
		int i = 0;
		if (0 < this.Count)
		{
			do
			{
				array.SetValue((object)this[i], i + index);
				++i;
			}while (i < this.Count);
		}
		GC.KeepAlive(this);
    }
	public void CopyTo(TrayItem[] array, int index)
	{
		int i = 0;
		if (0 < this.Count)
		{
			do
			{
				TrayItem item = this[i];
				array[i + index] = item;
				++i;
			}while (i < this.Count);
		}
	}
    void System.Collections.IList.Insert(int index, object value)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException();
		}
		TrayItem tmp_Value = (TrayItem)value;
		if (tmp_Value == null)
		{
			throw new System.InvalidCastException();
		}
		Insert(index, tmp_Value);
	}
    void System.Collections.IList.Remove(object value)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException();
        }
		if (!Contains((TrayItem)value))
		{
			throw new System.InvalidOperationException();
		}
		TrayItem tmp_Value = (TrayItem)value;
		if (tmp_Value == null)
		{
			throw new System.InvalidCastException();
		}
		Remove(tmp_Value);
	}
	bool System.Collections.IList.Contains(object value)
	{
		return (IndexOf((TrayItem)value) != -1) ? true : false;
	}
	int System.Collections.IList.IndexOf(object value)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException();
		}
		TrayItem tmp_Value = (TrayItem)value;
		if (tmp_Value == null)
		{
			throw new System.InvalidCastException();
		}
		return IndexOf(tmp_Value);
	}
	int System.Collections.IList.Add(object value)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException();
		}
		TrayItem tmp_Value = (TrayItem)value;
		if (tmp_Value == null)
		{
			throw new System.InvalidCastException();
		}
		return Add(tmp_Value);
	}
    object System.Collections.IList.this[int index]
	{
        get
        {
            return this[index];
        }
        set
		{
		    if (value == null)
		    {
			    throw new System.ArgumentNullException();
		    }
		    TrayItem tmp_Value = (TrayItem)value;
		    if (tmp_Value == null)
		    {
			    throw new System.InvalidCastException();
		    }
            this[index] = tmp_Value;
        }
	}
	/// <summary>
	/// Reads the native tray item count, which is kept apart from the pane count. Assigning it
	/// throws InvalidOperationException.
	/// </summary>
	public unsafe int Count
	{
        get
        {
			return m_statusbarImpl->GetTrayItemCount();
        }
        set
        {
			throw new System.InvalidOperationException();
        }
	}
	object System.Collections.ICollection.SyncRoot
	{
        get
        {
			return null;
        }
	}
	bool System.Collections.ICollection.IsSynchronized
	{
        get
        {
			return false;
        }
	}
	public bool IsFixedSize
	{
        get
        {
			return false;
        }
	}
	public bool IsReadOnly
	{
        get
        {
			return false;
        }
	}

	private unsafe global::AcApStatusBar* m_statusbarImpl;
};
}
