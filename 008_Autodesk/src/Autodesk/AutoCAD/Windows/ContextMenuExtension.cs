/*
 * Exposes a Menu's item list through both a typed and a non-generic list interface, and defines a
 * context-menu extension built on Menu. MenuItemCollection stores only its owning Menu and
 * forwards its list operations to that menu's m_menuItems, so it acts as a live view rather than a
 * copy. ContextMenuExtension adds a title and a Popup event raised through FirePopup. Its menu ids
 * come from one counter shared by all instances. Disposing an extension throws while its m_imp
 * pointer is still set, so that pointer must be cleared before Dispose is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Windows {
    unsafe public sealed class MenuItemCollection :
                                              IList,
                                              IEnumerable<IMenuItem> {
    /// <summary>
    /// The wrapper's only state, and it is read at each call, so items added or removed directly on
    /// the owner show up here at once.
    /// </summary>
    private protected Menu m_owner;
    public MenuItemCollection (Menu owner) {
      m_owner = owner;
    }

    public int Count {
      get {
        var ret = m_owner.m_menuItems.Count;
        // GC.KeepAlive keeps this wrapper reachable until the read has finished; most members
        // below end with the same call.
        GC.KeepAlive (this);
        return ret;
      }
    }
    public bool IsFixedSize {
      get {
        return false;
      }
    }
    public bool IsReadOnly {
      get {
        var ret = m_owner.m_menuItems.IsReadOnly;
        GC.KeepAlive (this);
        return ret;
      }
    }
    public MenuItem this[int index] {
      get {
        // The cast throws InvalidCastException if the slot holds an IMenuItem that is not a
        // MenuItem; the IList indexer below returns the item uncast.
        var ret = (MenuItem)m_owner.m_menuItems[index];
        GC.KeepAlive (this);
        return ret;
      }
      set {
        m_owner.m_menuItems[index] = value;
        GC.KeepAlive (this);
      }
    }
    public IEnumerator<IMenuItem> GetEnumerator () {
      var ret = m_owner.m_menuItems.GetEnumerator ();
      GC.KeepAlive (this);
      return ret;
    }
    public void RemoveAt (int index) {
      m_owner.m_menuItems.RemoveAt (index);
      GC.KeepAlive (this);
    }
    public void Clear () {
      m_owner.m_menuItems.Clear ();
      GC.KeepAlive (this);
    }
    void ICollection.CopyTo (Array array, int index) {
    }
    /// <summary>
    /// Copies items into array starting at index, re-reading Count on each pass; for example, 2
    /// items with index 5 fill array[5] and array[6], and an array that is too short throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void CopyTo (MenuItem[] array, int index) {
      int i = 0;
      if (i < Count)
        do {
          var value = this[i];
          array[i + index] = value;
          i += 1;
        } while (i < Count);
    }
    void IList.Insert (int index, object value) {
      m_owner.m_menuItems.Insert (index, (IMenuItem)value);
    }
    public void Insert (int index, MenuItem value) {
      m_owner.m_menuItems.Insert (index, value);
      GC.KeepAlive (this);
    }
    void IList.Remove (object value) {
      m_owner.m_menuItems.Remove ((IMenuItem)value);
      GC.KeepAlive (this);
    }
    public void Remove (MenuItem value) {
      m_owner.m_menuItems.Remove (value);
      GC.KeepAlive (this);
    }
    bool IList.Contains (object value) {
      var ret = m_owner.m_menuItems.Contains ((IMenuItem)value);
      GC.KeepAlive (this);
      return ret;
    }
    public bool Contains (MenuItem value) {
      var ret = m_owner.m_menuItems.Contains (value);
      GC.KeepAlive (this);
      return ret;
    }
    int IList.IndexOf (object value) {
      var ret = m_owner.m_menuItems.IndexOf ((IMenuItem)value);
      GC.KeepAlive (this);
      return ret;
    }
    public int IndexOf (MenuItem value) {
      var ret = m_owner.m_menuItems.IndexOf (value);
      GC.KeepAlive (this);
      return ret;
    }
    int IList.Add (object value) {
      m_owner.m_menuItems.Add ((IMenuItem)value);
      // The new item's index is taken as Count - 1, which holds when Add appends; for example, 3
      // items before the call give Count 4 and a return of 3.
      var ret = m_owner.m_menuItems.Count - 1;
      GC.KeepAlive (this);
      return ret;
    }
    public int Add (MenuItem value) {
      // Goes through the IList version so both overloads compute the returned index the same way.
      return ((IList)this).Add (value);
    }
    object IList.this[int index] {
      get {
        var ret = m_owner.m_menuItems[index];
        GC.KeepAlive (this);
        return ret;
      }
      set {
        m_owner.m_menuItems[index] = (IMenuItem)value;
      }
    }
    object ICollection.SyncRoot {
      get {
        return null;
      }
    }
    bool ICollection.IsSynchronized {
      get {
        return false;
      }
    }
    IEnumerator IEnumerable.GetEnumerator () {
      return GetEnumerator ();
    }
  }

  unsafe public partial class ContextMenuExtension :
                               Menu,
                               IDisposable {
    private System.EventHandler m_pPopupEvent;
    /// <summary>
    /// Static, so ids keep rising across all extensions: the first IssueMenuId call returns 1000,
    /// the next 1001, and so on.
    /// </summary>
    private static uint m_menuID = 1000;
    private string m_title;
    private ContextMenuExtImpl *m_imp;
    public ContextMenuExtension () {
      m_title = "";
      m_imp = null;
    }
    /// <summary>
    /// Throws while m_imp is non-null; the constructor leaves it null, so a fresh extension
    /// disposes without error.
    /// </summary>
    void EnsureUnregistered () {
      if (m_imp != null)
        throw new System.InvalidOperationException ("Menu extension was not unregistered");
    }
    protected virtual void Dispose (bool disposing) {
      if (disposing)
        EnsureUnregistered ();
    }
    public void Dispose () {
      Dispose (true);
      System.GC.SuppressFinalize (this);
      System.GC.KeepAlive (this);
    }
    public string Title {
      get { return m_title; }
      set { m_title = value; }
    }
    public event System.EventHandler Popup {
      add {
        m_pPopupEvent = (EventHandler)Delegate.Combine (m_pPopupEvent, value);
        GC.KeepAlive (this);
      }
      remove {
        m_pPopupEvent = (EventHandler)Delegate.Remove (m_pPopupEvent, value);
        GC.KeepAlive (this);
      }
    }
    internal void FirePopup (System.EventArgs e) {
      // With no subscribers the field is null and nothing happens; handlers receive this extension
      // as the sender.
      if (m_pPopupEvent != null)
        m_pPopupEvent (this, e);
    }
    internal override uint IssueMenuId () {
      var ret = m_menuID;
      m_menuID += 1U;
      return ret;
    }
    internal IList<IMenuItem> getMenuItems () {
      // Returns the inherited list itself, so callers' edits change this menu's items directly.
      return m_menuItems;
    }
  }
}
