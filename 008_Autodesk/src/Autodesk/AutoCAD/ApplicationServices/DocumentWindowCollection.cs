/*
 * Exposes the host application's document windows as a managed collection and relays the host's
 * window notifications as .NET events. Count, ActiveDocumentWindow, MoveDocumentWindow and
 * AddDocumentWindow each call into NativeMethods with the pointer from acDocWindowManagerPtr(), so
 * nothing is cached on the managed side. The internal OnDocumentWindow… methods receive native
 * window pointers and turn each one into a DocumentWindow through LookupDocumentWindow. Created,
 * destroyed, moved and replaced windows are reported through CollectionChanged, while activated,
 * floated, docked and to-be-docked windows go to their own events. Dispose(true) tears the
 * collection down through DestructCollection, and GC.KeepAlive keeps the instance reachable until
 * each native call has returned.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ApplicationServices
{
  #region DocumentWindowCollection

  public sealed partial class DocumentWindowCollection : ICollection, System.Collections.Specialized.INotifyCollectionChanged, IDisposable
  {
    /// <summary>
    /// Both accessors are marked Synchronized, so for this instance event they lock on the
    /// collection object while the delegate chain is rebuilt. The other events in this class
    /// replace their delegate fields without that lock.
    /// </summary>
    public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add
      {
        m_collectionChangedEvent = (System.Collections.Specialized.NotifyCollectionChangedEventHandler)Delegate.Combine(m_collectionChangedEvent, value);
        GC.KeepAlive(this);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove
      {
        m_collectionChangedEvent = (System.Collections.Specialized.NotifyCollectionChangedEventHandler)Delegate.Remove(m_collectionChangedEvent, value);
        GC.KeepAlive(this);
      }
    }

    private void RaiseCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
    {
      // The handler is copied to a local first, so a remove that clears the field between the null
      // check and the call cannot cause a call through null.
      System.Collections.Specialized.NotifyCollectionChangedEventHandler handler = m_collectionChangedEvent;
      if (handler != null)
      {
        handler(sender, args);
      }
    }

    #region Public Api

    #region ICollection Members

    // ICollection Implementation
    public IEnumerator GetEnumerator()
    {
      // Each call returns a new DocumentWindowIterator that is not given this collection, so the
      // iteration state lives in the iterator; CopyTo depends on this enumeration.
      return new DocumentWindowIterator();
    }


    public unsafe Int32 Count
    {
      get
      {
        // The count is read from the native window manager on every access.
        Int32 retValue = NativeMethods.DocumentWindowCollection_GetCount(NativeMethods.acDocWindowManagerPtr());
        GC.KeepAlive(this);
        return retValue;
      }
    }

    public DocumentWindow ActiveDocumentWindow
    {
      get
      {
        unsafe
        {
          DocumentWindow dw = LookupDocumentWindow(NativeMethods.DocumentWindowCollection_GetActiveDocumentWindow(NativeMethods.acDocWindowManagerPtr()));
          GC.KeepAlive(this);
          return dw;
        }
      }
    }

    public Boolean MoveDocumentWindow(DocumentWindow documentWindow, Int32 newIndex)
    {
      // The accepted range is 0 to Count - 1. For example, with Count 4, indexes 0 to 3 pass and 4
      // throws; with Count 0, every index throws because the upper bound is -1.
      if (newIndex < 0 || newIndex > (Count - 1))
      {
        throw new IndexOutOfRangeException();
      }
      unsafe
      {
        // The native move result is returned to the caller unchanged.
        Boolean retValue = NativeMethods.DocumentWindowCollection_MoveDocumentWindowTo(NativeMethods.acDocWindowManagerPtr(), documentWindow.GetImpObj(), newIndex);
        GC.KeepAlive(this);
        return retValue;
      }
    }

    // Public method to add a new document window
    public Boolean AddDocumentWindow(DocumentWindow documentWindow)
    {
      unsafe
      {
        // The window's native object is handed to the manager, and the native success flag is
        // returned.
        Boolean retValue = NativeMethods.DocumentWindowCollection_AddDocumentWindow(NativeMethods.acDocWindowManagerPtr(), documentWindow.GetImpObj());
        GC.KeepAlive(this);
        return retValue;
      }
    }

    #endregion

    /// <summary>
    /// The handlers stored here are read only by OnDocumentWindowActivated, which returns early
    /// when none are attached.
    /// </summary>
    public event DocumentWindowActivatedEventHandler DocumentWindowActivated
    {
      add
      {
        m_documentWindowActivatedEvent = (DocumentWindowActivatedEventHandler)Delegate.Combine(m_documentWindowActivatedEvent, value);
        GC.KeepAlive(this);
      }
      remove
      {
        m_documentWindowActivatedEvent = (DocumentWindowActivatedEventHandler)Delegate.Remove(m_documentWindowActivatedEvent, value);
        GC.KeepAlive(this);
      }
    }

    public event DocumentWindowFloatedEventHandler DocumentWindowFloated
    {
      add
      {
        m_documentWindowFloatedEvent = (DocumentWindowFloatedEventHandler)Delegate.Combine(m_documentWindowFloatedEvent, value);
        GC.KeepAlive(this);
      }
      remove
      {
        m_documentWindowFloatedEvent = (DocumentWindowFloatedEventHandler)Delegate.Remove(m_documentWindowFloatedEvent, value);
        GC.KeepAlive(this);
      }
    }

    public event DocumentWindowDockedEventHandler DocumentWindowDocked
    {
      add
      {
        m_documentWindowDockedEvent = (DocumentWindowDockedEventHandler)Delegate.Combine(m_documentWindowDockedEvent, value);
        GC.KeepAlive(this);
      }
      remove
      {
        m_documentWindowDockedEvent = (DocumentWindowDockedEventHandler)Delegate.Remove(m_documentWindowDockedEvent, value);
        GC.KeepAlive(this);
      }
    }

    public event DocumentWindowToBeDockedEventHandler DocumentWindowToBeDocked
    {
      add
      {
        m_documentWindowToBeDockedEvent = (DocumentWindowToBeDockedEventHandler)Delegate.Combine(m_documentWindowToBeDockedEvent, value);
        GC.KeepAlive(this);
      }
      remove
      {
        m_documentWindowToBeDockedEvent = (DocumentWindowToBeDockedEventHandler)Delegate.Remove(m_documentWindowToBeDockedEvent, value);
        GC.KeepAlive(this);
      }
    }

    #region ICollection implementation

    public void CopyTo(Array array, Int32 index)
    {
      // The array needs room for Count items starting at index. For example, Count 3 with index 2
      // needs an array Length of at least 5, otherwise the method throws.
      Int32 count = Count + index;
      if (array.Length < count)
      {
        throw new ArgumentOutOfRangeException("index");
      }
      IEnumerator enumerator = GetEnumerator();
      // Items are written to consecutive slots from index onward; an empty enumeration writes
      // nothing.
      if (enumerator.MoveNext())
      {
        do
        {
          array.SetValue(enumerator.Current, index++);
        }
        while (enumerator.MoveNext());
      }
      GC.KeepAlive(this);
    }

    public object SyncRoot
    {
      get
      {
        // No lock object is offered, and IsSynchronized reports false, so callers get no
        // synchronization support from the collection itself.
        return null;
      }
    }

    public Boolean IsSynchronized
    {
      get
      {
        return false;
      }
    }

    #endregion

    #endregion

    /// <summary>
    /// A null pointer, or one for which LookupDocumentWindow finds no managed window, raises
    /// nothing; otherwise an Add notification carries the window.
    /// </summary>
    internal unsafe void OnDocumentWindowCreated(AcApDocWindow* docWindow)
    {
      if (docWindow == null)
      {
        return;
      }
      DocumentWindow dw = LookupDocumentWindow(docWindow);
      if (dw == null)
      {
        GC.KeepAlive(this);
        return;
      }
      System.Collections.Specialized.NotifyCollectionChangedEventArgs args = new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Add, dw);
      RaiseCollectionChanged(this, args);
    }

    internal unsafe void OnDocumentWindowActivated(AcApDocWindow* docWindow)
    {
      // Subscribers are checked before the lookup, so no DocumentWindow is resolved when nobody
      // listens. The collection-change paths always perform the lookup.
      if (docWindow == null || m_documentWindowActivatedEvent == null)
      {
        GC.KeepAlive(this);
        return;
      }

      DocumentWindow dw = LookupDocumentWindow(docWindow);
      if (dw == null)
      {
        GC.KeepAlive(this);
        return;
      }

      DocumentWindowActivatedEventArgs eventArgs = new DocumentWindowActivatedEventArgs(dw);
      m_documentWindowActivatedEvent(this, eventArgs);
    }

    internal unsafe void OnDocumentWindowDestroyed(AcApDocWindow* docWindow)
    {
      if (docWindow == null)
      {
        return;
      }
      DocumentWindow dw = LookupDocumentWindow(docWindow);
      if (dw == null)
      {
        GC.KeepAlive(this);
        return;
      }
      // The Remove notification is raised before RemoveDocumentWindow is called for the pointer.
      System.Collections.Specialized.NotifyCollectionChangedEventArgs args = new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Remove, dw);
      RaiseCollectionChanged(this, args);

      RemoveDocumentWindow(docWindow);
    }

    internal unsafe void OnDocumentWindowMoved(AcApDocWindow* docWindow, Int32 newIndex, Int32 oldIndex)
    {
      if (docWindow == null)
      {
        return;
      }
      DocumentWindow dw = LookupDocumentWindow(docWindow);
      if (dw == null)
      {
        GC.KeepAlive(this);
        return;
      }
      // The arguments are passed in the order new index, then old index, which matches the
      // NotifyCollectionChangedEventArgs Move constructor.
      System.Collections.Specialized.NotifyCollectionChangedEventArgs args = new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Move, dw, newIndex, oldIndex);
      RaiseCollectionChanged(this, args);
    }

    internal unsafe void OnDocumentWindowReplaced(AcApDocWindow* newDocWindow, AcApDocWindow* oldDocWindow)
    {
      if (newDocWindow == null || oldDocWindow == null)
      {
        return;
      }

      // Both pointers must resolve to managed windows; if either one fails, no Replace
      // notification is sent.
      DocumentWindow newDw = LookupDocumentWindow(newDocWindow);
      DocumentWindow oldDw = LookupDocumentWindow(oldDocWindow);

      if (newDw == null || oldDw == null)
      {
        GC.KeepAlive(this);
        return;
      }
      System.Collections.Specialized.NotifyCollectionChangedEventArgs args = new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Replace, newDw, oldDw);
      RaiseCollectionChanged(this, args);
    }


    /// <summary>
    /// This follows the same pattern as the Activated path: return when the pointer is null or
    /// there are no subscribers, resolve the window, then raise with event args that wrap it.
    /// </summary>
    internal unsafe void OnDocumentWindowFloated(AcApDocWindow* docWindow)
    {
      if (docWindow == null || m_documentWindowFloatedEvent == null)
      {
        GC.KeepAlive(this);
        return;
      }

      DocumentWindow dw = LookupDocumentWindow(docWindow);
      if (dw == null)
      {
        GC.KeepAlive(this);
        return;
      }

      DocumentWindowFloatedEventArgs eventArgs = new DocumentWindowFloatedEventArgs(dw);
      m_documentWindowFloatedEvent(this, eventArgs);
    }


    internal unsafe void OnDocumentWindowDocked(AcApDocWindow* docWindow)
    {
      if (docWindow == null || m_documentWindowDockedEvent == null)
      {
        GC.KeepAlive(this);
        return;
      }

      DocumentWindow dw = LookupDocumentWindow(docWindow);
      if (dw == null)
      {
        GC.KeepAlive(this);
        return;
      }

      DocumentWindowDockedEventArgs eventArgs = new DocumentWindowDockedEventArgs(dw);
      m_documentWindowDockedEvent(this, eventArgs);
    }

    /// <summary>
    /// This is raised for the ToBeDocked notification with the same early returns as the Docked
    /// path.
    /// </summary>
    internal unsafe void OnDocumentWindowToBeDocked(AcApDocWindow* docWindow)
    {
      if (docWindow == null || m_documentWindowToBeDockedEvent == null)
      {
        GC.KeepAlive(this);
        return;
      }

      DocumentWindow dw = LookupDocumentWindow(docWindow);
      if (dw == null)
      {
        GC.KeepAlive(this);
        return;
      }

      DocumentWindowToBeDockedEventArgs eventArgs = new DocumentWindowToBeDockedEventArgs(dw);
      m_documentWindowToBeDockedEvent(this, eventArgs);
    }


    #region Members

    private System.Collections.Specialized.NotifyCollectionChangedEventHandler m_collectionChangedEvent;

    private unsafe DocWindowManagerReactor* m_pDocWindowManagerReactor;
    private unsafe std.DocumentWindowMap* m_pMap;

    private DocumentWindowActivatedEventHandler m_documentWindowActivatedEvent;
    private DocumentWindowFloatedEventHandler   m_documentWindowFloatedEvent;
    private DocumentWindowDockedEventHandler    m_documentWindowDockedEvent;
    private DocumentWindowToBeDockedEventHandler m_documentWindowToBeDockedEvent;

    #endregion


    /// <summary>
    /// Teardown runs only when disposing is true.
    /// </summary>
    protected void Dispose(Boolean disposing)
    {
      if (disposing)
      {
        DestructCollection();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      // Finalization is suppressed after the explicit teardown.
      System.GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }

  #endregion
}
