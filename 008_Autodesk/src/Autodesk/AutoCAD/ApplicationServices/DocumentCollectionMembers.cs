/*
 * Presents the host's open documents as Document wrappers and turns the host's named document
 * events into .NET events. Wrap turns each host document into a wrapper through Document.Create.
 * m_documents maps a native document pointer to a wrapper for LookupDocument and AddDocument, and
 * the DocumentDestroyed event removes and disposes that wrapper before handlers are told. The
 * constructor subscribes to HostCore.DocumentEvent and Dispose unsubscribes, so events keep
 * arriving until the collection is disposed. Enumeration walks a snapshot of the host list and
 * maps each entry back to a wrapper through GetDocument.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using StandIn;

namespace Autodesk.AutoCAD.ApplicationServices
{
  public sealed partial class DocumentCollection
  {
    /// <summary>
    /// Keyed by the native document pointer. AddDocument overwrites any entry already stored for
    /// the same pointer, and the DocumentDestroyed case removes and disposes the entry.
    /// </summary>
    private readonly Dictionary<IntPtr, Document> m_documents = new Dictionary<IntPtr, Document>();

    /// <summary>
    /// Wraps the native document manager; its events reach this collection through the manager's
    /// reactor.
    /// </summary>
    internal DocumentCollection() : base(Native.PointerOf(typeof(HostCore)), false)
    {
      HostCore.DocumentEvent += OnHostDocumentEvent;
    }

    protected override void Dispose(bool disposing)
    {
      // Without this removal, the host event would keep this collection reachable and keep calling
      // it after disposal.
      HostCore.DocumentEvent -= OnHostDocumentEvent;
      base.Dispose(disposing);
    }

    internal unsafe Document LookupDocument(AcApDocument* doc)
    {
      Document document;
      return m_documents.TryGetValue(new IntPtr(doc), out document) ? document : null;
    }

    internal unsafe void AddDocument(AcApDocument* doc, Document document)
    {
      m_documents[new IntPtr(doc)] = document;
    }

    private unsafe Document Wrap(HostDocument doc)
    {
      // A null host document, such as when there is no current document, yields null rather than a
      // wrapper.
      return doc == null ? null : Document.Create(AcApDocument.Of(doc));
    }

    public Document MdiActiveDocument
    {
      get { return Wrap(HostCore.Current); }
      set
      {
        // A null value is refused with ArgumentNullException. Otherwise the host document behind
        // the wrapper is activated.
        if (value == null)
          throw new ArgumentNullException();
        HostCore.Activate(value.Host);
      }
    }

    public Document CurrentDocument
    {
      get { return Wrap(HostCore.Current); }
    }

    public int Count
    {
      get { return HostCore.Documents.Count; }
    }

    /// <summary>
    /// True outside any command: the command line is waiting at its prompt.
    /// </summary>
    public bool IsApplicationContext
    {
      // No current document also counts as application context. Otherwise an empty
      // CommandInProgress name means no command is running.
      get { return HostCore.Current == null || HostCore.Current.CommandInProgress.Length == 0; }
    }

    public bool DocumentActivationEnabled
    {
      get { return HostCore.DocumentActivationEnabled; }
      set { HostCore.DocumentActivationEnabled = value; }
    }

    public IEnumerator GetEnumerator()
    {
      // The host list is copied first, so documents opened or closed during enumeration do not
      // disturb it. The enumerator is registered as a native object, and DocumentIterator releases
      // it when deleted.
      return new DocumentIterator(Native.PointerOf(new List<HostDocument>(HostCore.Documents).GetEnumerator()));
    }

    public Document GetDocument(Database db)
    {
      // Returns the first host document whose Database compares equal to db, or null when none
      // does.
      foreach (HostDocument doc in HostCore.Documents)
        if (doc.Database == db)
          return Wrap(doc);
      return null;
    }

    public Document Add(string templateFileName)
    {
      return Wrap(HostCore.OpenDocument(null));
    }

    public Document Open(string fileName, bool forReadOnly, string password)
    {
      // The path is made absolute against the current directory first; for example, "a.dwg" opened
      // from folder work becomes work\a.dwg. forReadOnly is set on the host document after it
      // opens.
      HostDocument doc = HostCore.OpenDocument(System.IO.Path.GetFullPath(fileName));
      doc.IsReadOnly = forReadOnly;
      return Wrap(doc);
    }

    public void CloseAll()
    {
      // Iterates over a copy, because closing a document can change HostCore.Documents while the
      // loop runs.
      foreach (HostDocument doc in new List<HostDocument>(HostCore.Documents))
        HostCore.CloseDocument(doc, null);
    }

    public event DocumentCollectionEventHandler DocumentCreated;
    public event DocumentCollectionEventHandler DocumentToBeActivated;
    public event DocumentCollectionEventHandler DocumentActivated;
    public event DocumentCollectionEventHandler DocumentBecameCurrent;
    public event DocumentCollectionEventHandler DocumentToBeDeactivated;
    public event DocumentCollectionEventHandler DocumentToBeDestroyed;
    public event DocumentDestroyedEventHandler DocumentDestroyed;
    public event DocumentLockModeChangedEventHandler DocumentLockModeChanged;
    public event DocumentActivationChangedEventHandler DocumentActivationChanged;

    internal void OnDocumentLockModeChanged(DocumentLockModeChangedEventArgs e)
    {
      // Called by Document.LockDocument before the lock is pushed, so any handler can veto it
      // through the args.
      DocumentLockModeChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Each case wraps the host document afresh through Wrap, and names not listed are ignored.
    /// </summary>
    private void OnHostDocumentEvent(string name, HostDocument doc)
    {
      switch (name)
      {
        case "DocumentCreated": DocumentCreated?.Invoke(this, new DocumentCollectionEventArgs(Wrap(doc))); break;
        case "DocumentToBeActivated": DocumentToBeActivated?.Invoke(this, new DocumentCollectionEventArgs(Wrap(doc))); break;
        case "DocumentActivated": DocumentActivated?.Invoke(this, new DocumentCollectionEventArgs(Wrap(doc))); break;
        case "DocumentBecameCurrent": DocumentBecameCurrent?.Invoke(this, new DocumentCollectionEventArgs(Wrap(doc))); break;
        case "DocumentToBeDeactivated": DocumentToBeDeactivated?.Invoke(this, new DocumentCollectionEventArgs(Wrap(doc))); break;
        case "DocumentToBeDestroyed": DocumentToBeDestroyed?.Invoke(this, new DocumentCollectionEventArgs(Wrap(doc))); break;
        // The flag is read back from HostCore at the time of the event.
        case "DocumentActivationChanged": DocumentActivationChanged?.Invoke(this, new DocumentActivationChangedEventArgs(HostCore.DocumentActivationEnabled)); break;
        case "DocumentDestroyed":
          // The wrapper is removed and disposed before handlers run, so DocumentDestroyed handlers
          // receive only the file name, not a Document.
          IntPtr key = Native.PointerOf(doc);
          Document document;
          if (m_documents.TryGetValue(key, out document))
          {
            m_documents.Remove(key);
            document.Dispose();
          }
          DocumentDestroyed?.Invoke(this, new DocumentDestroyedEventArgs(doc.FileName));
          break;
      }
    }
  }

  partial class DocumentIterator
  {
    internal DocumentIterator(IntPtr unmanagedPointer) : base(unmanagedPointer, true)
    {
      // Marks the iterator as not started, so reading Current before MoveNext throws
      // InvalidOperationException.
      m_bBeforeFirst = true;
    }

    private IEnumerator<HostDocument> Documents
    {
      get { return (IEnumerator<HostDocument>)Native.Get(UnmanagedObject); }
    }

    public bool MoveNext()
    {
      m_bBeforeFirst = false;
      return Documents.MoveNext();
    }

    public object Current
    {
      get
      {
        if (m_bBeforeFirst)
          throw new InvalidOperationException();
        // Looks the document up by its database through the manager. Because the iterator walks a
        // snapshot, this returns null for a document that has since closed.
        return Application.DocumentManager.GetDocument(Documents.Current.Database);
      }
    }

    protected override void DeleteUnmanagedObject()
    {
      // Releases the enumerator registered in DocumentCollection.GetEnumerator.
      Native.Release(UnmanagedObject);
    }
  }
}
