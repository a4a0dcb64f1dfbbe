/*
 * Implements Document on top of its host document. Properties read straight from Host, locking
 * pushes and pops modes on the host's lock stack, and command strings are queued on HostCore.
 * LockDocument takes a lock, and the returned DocumentLock gives it back by popping the top of the
 * stack once. Document events are subscribed lazily: reactorAddRef and reactorRelease keep a
 * shared count, the first reference attaches OnHostEvent, and the last release detaches it.
 * OnHostEvent turns each named host event into the matching Fire call. DocumentExtension and
 * DocumentCollectionExtension forward to the instance members.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using StandIn;

namespace Autodesk.AutoCAD.ApplicationServices
{
  public sealed partial class Document
  {
    /// <summary>
    /// Created on the first read of TransactionManager and kept, wrapping the host database's
    /// transaction manager.
    /// </summary>
    private TransactionManager m_transactionManager;
    /// <summary>
    /// Holds the exact delegate added to Host.Event, so that the same instance can be removed
    /// later.
    /// </summary>
    private Action<string, string> m_reactor;
    /// <summary>
    /// A reference count rather than a bit mask: each add increments it, whatever bit is passed.
    /// </summary>
    private int m_reactorBits;

    internal unsafe Document(AcApDocument* doc) : base(new IntPtr(doc), false)
    {
    }

    /// <summary>
    /// The stand-in native document behind this wrapper.
    /// </summary>
    internal unsafe HostDocument Host
    {
      get { return GetImpObj()->Host; }
    }

    public Database Database
    {
      get { return Host.Database; }
    }

    internal Database TryGetDatabase()
    {
      // Returns null once the wrapper is disposed, instead of reaching the host.
      return IsDisposed ? null : Host.Database;
    }

    public string Name
    {
      get { return Host.FileName; }
    }

    public bool IsReadOnly
    {
      get { return Host.IsReadOnly; }
    }

    public bool IsActive
    {
      get { return HostCore.Current == Host; }
    }

    public string CommandInProgress
    {
      get { return Host.CommandInProgress; }
    }

    public TransactionManager TransactionManager
    {
      get
      {
        if (m_transactionManager == null)
          m_transactionManager = new TransactionManager(Native.PointerOf(Host.Database.TransactionManager), false);
        return m_transactionManager;
      }
    }

    public DocumentLock LockDocument()
    {
      return LockDocument(DocumentLockMode.Write, null, null, true);
    }

    /// <summary>
    /// Takes a lock of the given mode until the returned lock is disposed; the document manager's
    /// DocumentLockModeChanged handlers may veto it.
    /// </summary>
    public DocumentLock LockDocument(DocumentLockMode lockMode, string globalCommandName, string localCommandName, bool promptIfFails)
    {
      // The current top lock is passed as both the current and the previous mode. For example,
      // with nothing locked and Write requested, handlers see NotLocked twice and Write as the new
      // mode.
      DocumentLockMode previous = LockMode(true);
      DocumentLockModeChangedEventArgs e = new DocumentLockModeChangedEventArgs(this, previous, lockMode, previous, globalCommandName ?? "");
      Application.DocumentManager.OnDocumentLockModeChanged(e);
      // A veto throws before anything is pushed, so a refused lock leaves the stack unchanged and
      // returns no DocumentLock to dispose.
      if (e.IsVetoed)
        throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.LockViolation);
      // Locks nest: each call pushes one entry, each DocumentLock disposal pops the top one, and
      // the newest mode is what LockMode reports.
      Host.Locks.Push((int)lockMode);
      return new DocumentLock(this);
    }

    internal void Unlock()
    {
      // An empty stack is tolerated, so an extra unlock does nothing instead of throwing.
      if (Host.Locks.Count > 0)
        Host.Locks.Pop();
    }

    /// <summary>
    /// The current lock; with bIncludeMyLocks false, locks taken by this program's own commands
    /// (all of them here) are not counted.
    /// </summary>
    public DocumentLockMode LockMode(bool bIncludeMyLocks)
    {
      // For example, LockMode(false) returns NotLocked even while a Write lock is on the stack.
      if (!bIncludeMyLocks || Host.Locks.Count == 0)
        return DocumentLockMode.NotLocked;
      return (DocumentLockMode)Host.Locks.Peek();
    }

    /// <summary>
    /// Queues the string as typed input: it runs when the command line next reads.
    /// </summary>
    public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
    {
      // When asked, the host document is activated first, then the string is queued on HostCore;
      // it does not run here.
      if (activate)
        HostCore.Activate(Host);
      HostCore.Queue(command);
    }

    internal void CloseInternal(bool discard, string fileName)
    {
      // Discard passes null as the name. Otherwise fileName is passed, falling back to the
      // document's current file name.
      HostCore.CloseDocument(Host, discard ? null : (fileName ?? Host.FileName));
    }

    /// <summary>
    /// Takes a reference on an event bit: while any bit is referenced, the native document's
    /// events reach the Fire methods.
    /// </summary>
    private void reactorAddRef(CefAndCommandEvents bit)
    {
      // Post-increment means only the change from 0 to 1 attaches the handler, so repeated adds
      // share one subscription.
      if (m_reactorBits++ == 0)
      {
        m_reactor = OnHostEvent;
        Host.Event += m_reactor;
      }
    }

    private void reactorRelease(CefAndCommandEvents bit)
    {
      // Guarded so the count never goes below zero, and only the change from 1 to 0 detaches. For
      // example, two adds followed by three releases detach once and leave the count at 0.
      if (m_reactorBits > 0 && --m_reactorBits == 0)
      {
        Host.Event -= m_reactor;
        m_reactor = null;
      }
    }

    private void OnHostEvent(string name, string argument)
    {
      // Events arrive here only while the count is above zero, and names not listed are ignored.
      switch (name)
      {
        case "CommandWillStart": FireCommandWillStart(new CommandEventArgs(argument)); break;
        case "CommandEnded": FireCommandEnded(new CommandEventArgs(argument)); break;
        case "CommandCancelled": FireCommandCancelled(new CommandEventArgs(argument)); break;
        case "CommandFailed": FireCommandFailed(new CommandEventArgs(argument)); break;
        case "UnknownCommand": FireUnknownCommand(new UnknownCommandEventArgs(argument)); break;
        case "LispWillStart": FireLispWillStart(new LispWillStartEventArgs(argument)); break;
        case "LispEnded": FireLispEnded(EventArgs.Empty); break;
        case "LispCancelled": FireLispCancelled(EventArgs.Empty); break;
        case "BeginDwgOpen": FireBeginDwgOpen(new DrawingOpenEventArgs(this, argument)); break;
        case "EndDwgOpen": FireEndDwgOpen(new DrawingOpenEventArgs(this, argument)); break;
        case "BeginDocumentClose":
          DocumentBeginCloseEventArgs e = new DocumentBeginCloseEventArgs();
          FireBeginDocumentClose(e);
          // A veto surfaces as a CancelledException thrown out of the host's event call.
          if (e.IsVetoed)
            throw new CancelledException();
          break;
        case "CloseAborted": FireCloseAborted(EventArgs.Empty); break;
        case "CloseWillStart": FireCloseWillStart(EventArgs.Empty); break;
        case "ImpliedSelectionChanged": FireImpliedSelectionChanged(EventArgs.Empty); break;
        case "ViewChanged": FireViewChanged(EventArgs.Empty); break;
      }
    }
  }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
  public sealed partial class DocumentLock
  {
    /// <summary>
    /// Gives the lock back once; a second Dispose does nothing.
    /// </summary>
    private void InternalUnlock()
    {
      // Clearing m_pDoc after the first call turns later calls into no-ops, so one DocumentLock
      // pops at most one stack entry.
      if (m_pDoc != null)
        m_pDoc.Unlock();
      m_pDoc = null;
    }
  }

  public static partial class DocumentExtension
  {
    private static void CloseInternal(Document doc, bool discard, string fileName)
    {
      doc.CloseInternal(discard, fileName);
    }
  }

  public static partial class DocumentCollectionExtension
  {
    public static Document Open(this DocumentCollection docCol, string fileName, bool forReadOnly, string password)
    {
      return docCol.Open(fileName, forReadOnly, password);
    }
  }
}
