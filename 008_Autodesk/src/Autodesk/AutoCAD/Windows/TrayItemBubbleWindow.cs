/*
 * Wraps a native tray item bubble window. The wrapper raises Closed when FireClosed is given a
 * TrayItemBubbleWindowClosedEventArgs that carries the close reason. It reads and writes IconType
 * directly in the native object's memory and frees the native object when DisposableWrapper asks
 * for deletion.
 */
using Autodesk.AutoCAD.Runtime;
using System;

namespace Autodesk.AutoCAD.Windows
{
public sealed class TrayItemBubbleWindowClosedEventArgs : EventArgs
{
    /// <summary>
    /// The close reason is fixed here and can only be read afterwards.
    /// </summary>
    internal TrayItemBubbleWindowClosedEventArgs(TrayItemBubbleWindowCloseReason closereason)
    {
        m_closereason = closereason;
    }
    public TrayItemBubbleWindowCloseReason CloseReason
    {
        get
        {
            return m_closereason;
        }
    }

    private TrayItemBubbleWindowCloseReason m_closereason;
};

[Autodesk.AutoCAD.Runtime.WrapperAttribute("AcTrayItemBubbleWindowControl")]
public sealed partial class TrayItemBubbleWindow : DisposableWrapper
{
	public event TrayItemBubbleWindowClosedEventHandler Closed
	{
    add
    {
      m_pClosedEvent = (TrayItemBubbleWindowClosedEventHandler)System.Delegate.Combine(m_pClosedEvent, value);
      GC.KeepAlive(this);
    }
    remove
    {
      m_pClosedEvent = (TrayItemBubbleWindowClosedEventHandler)System.Delegate.Remove(m_pClosedEvent, value);
      GC.KeepAlive(this);
    }
	}
    public unsafe IconType IconType
    {
        get 
        {
            // Treats the first four bytes of the native object as an int and casts it to IconType;
            // the setter writes the same location.
            IconType ret_val = (IconType)(*(int*)this.GetImpObj());
            GC.KeepAlive(this);
            return ret_val;
        }
        set
        {
            *(int*)this.GetImpObj() = (int)value;
            GC.KeepAlive(this);
        }
    }
	internal void FireClosed(TrayItemBubbleWindowClosedEventArgs e)
	{
		if (m_pClosedEvent != null)
		{
		    m_pClosedEvent(this, e);
		}
	}
	internal unsafe global::AcTrayItemBubbleWindowControl* GetImpObj()
	{ 
	    IntPtr unmanaged = this.UnmanagedObject; 
	    global::AcTrayItemBubbleWindowControl* ret_val = (global::AcTrayItemBubbleWindowControl*)unmanaged.ToPointer();
		GC.KeepAlive(this);
        return ret_val;
	}

	protected sealed override unsafe void DeleteUnmanagedObject()
	{
	    // A null pointer skips the release; otherwise Module1.mrk is called on the object before
	    // Module1.delete frees it.
	    global::AcTrayItemBubbleWindowControl* p = this.GetImpObj();
		if (p != null)
		{
		    global::Module1.mrk(p);
		    global::Module1.delete((void*)p, 80ul);
		}
		GC.KeepAlive(this);
	}

	private TrayItemBubbleWindowClosedEventHandler m_pClosedEvent;
};
}
