/*
 * Wraps a native AcApDocument pointer in a managed object that closes the document, changes its
 * lock mode, pushes and pops dbmod, captures a preview bitmap and hands out a per-document
 * user-data table and Editor, both created lazily. Create maps each native pointer to a single
 * wrapper through the DocumentManager, so repeated calls for the same pointer return the same
 * instance. Each event's add accessor calls reactorAddRef with that event's bit only when the
 * first handler arrives. Its remove accessor calls reactorRelease once the last handler is gone.
 * The internal Fire methods invoke the subscribed handlers with this document as sender, and do
 * nothing when none are attached.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.GraphicsSystem;
using System.Collections;


namespace Autodesk.AutoCAD.ApplicationServices
{
  /// <summary>
  /// The Document class is a wrapper to a live document.
  /// </summary>
  [Wrapper("AcApDocument")]
  public sealed partial class Document : DisposableWrapper
  {
    /// <summary>
    /// Built on the first read of the Editor property and reused afterwards, so every caller gets
    /// the same Editor bound to this document.
    /// </summary>
    private Editor m_editor;
    private Manager m_gsManager;
    /// <summary>
    /// Stays null until UserData is first read.
    /// </summary>
    private Hashtable m_userData;

    /// <summary>
    /// Combined delegates behind the public events below; null means no subscriber, and both the
    /// add/remove accessors and the Fire methods test for exactly that.
    /// </summary>
    internal CommandEventHandler m_pCommandFailedEvent;
    internal CommandEventHandler m_pCommandCancelledEvent;
    internal CommandEventHandler m_pCommandEndedEvent;

    internal DrawingOpenEventHandler m_pBeginDwgOpenEvent;
    internal DrawingOpenEventHandler m_pEndDwgOpenEvent;
    internal EventHandler m_pCloseAbortedEvent;
    internal EventHandler m_pLispCancelledEvent;
    internal DocumentBeginCloseEventHandler m_pBeginDocumentCloseEvent;
    internal EventHandler m_pCloseWillStartEvent;
    internal EventHandler m_pLispEndedEvent;
    internal UnknownCommandEventHandler m_pUnknownCommandEvent;
    internal LispWillStartEventHandler m_pLispWillStartEvent;
    internal CommandEventHandler m_pCommandWillStartEvent;
    internal EventHandler m_pImpliedSelectionChangedEvent;
    internal EventHandler m_pViewChangedEvent;
    internal unsafe CEditorReactorImpl* m_editorReactor;
    
    /// <summary>
    /// Returns the wrapper the DocumentManager already holds for this pointer, or builds a new one
    /// and registers it. Registering is what lets the next lookup for the same pointer return this
    /// instance instead of creating a second wrapper.
    /// </summary>
    internal static unsafe Document Create(AcApDocument* doc)
    {
      // Look up or create the AcApDocument wrapper
      DocumentCollection docs = Application.DocumentManager;
      Document document;
      document = docs.LookupDocument(doc);
      if (document == null)
      {
        document = new Document(doc);
        docs.AddDocument(doc, document);
      }

      return document;
    }
    
    /// <summary>
    /// Creates a Document from an unmanaged AcApDocument pointer.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static unsafe Document Create(IntPtr unmanagedPointer)
    {
      // Reinterprets the raw handle as an AcApDocument pointer and goes through the same
      // lookup-or-create path as the internal overload.
      return Create((AcApDocument*) unmanagedPointer.ToPointer());
    }
  
    /// <summary>
    /// Saves the document file with the new name.
    /// </summary>
    /// <param name="fileName"></param>
    public void CloseAndSave(string fileName)
    {
      // The two close methods differ only in the arguments they pass to CloseInternal: false plus
      // the new name here, true and no name in CloseAndDiscard.
      this.CloseInternal(false, fileName);
    }
    
    /// <summary>
    /// Closes and discards any unsaved data.
    /// </summary>
    public void CloseAndDiscard()
    {
      this.CloseInternal(true, null);
    }
    
    public unsafe void PushDbmod()
    {
      // Forwards straight to the native document; unlike the lock-mode methods, no error status is
      // checked here.
      GetImpObj()->pushDbmod();
    }
    
    public unsafe void PopDbmod()
    {
      GetImpObj()->popDbmod();
    }
    
    /// <summary>
    /// Get the DocumentLockMode.
    /// </summary>
    public DocumentLockMode LockMode()
    {
      // Delegates to the overload that takes a flag, always passing true.
      return LockMode(true);
    }
    
    /// <summary>
    /// Change the lock mode to LockedForRead or LockedForWrite.
    /// </summary>
    public unsafe void UpgradeDocOpen()
    {
      // A non-OK status from the native call becomes a managed exception through Interop, so a
      // normal return means the upgrade succeeded.
      Acad.ErrorStatus es = GetImpObj()->upgradeDocOpen();
      if (es != Acad.ErrorStatus.OK)
        Interop.ThrowExceptionForErrorStatus((int)es);
    }
    
    /// <summary>
    /// Downgrade the Document to Read access.
    /// </summary>
    public unsafe void DowngradeDocOpen(bool bPromptForSave)
    {
      // The prompt flag is passed through unchanged; the error-status handling matches
      // UpgradeDocOpen.
      Acad.ErrorStatus es = GetImpObj()->downgradeDocOpen(bPromptForSave);
      if (es != Acad.ErrorStatus.OK)
        Interop.ThrowExceptionForErrorStatus((int)es);
    }
    
    public unsafe System.Drawing.Bitmap CapturePreviewImage(uint width, uint height)
    {
      // captureActiveLayout returns a native BITMAPINFO buffer that this method must free. It is
      // converted to a Bitmap first and deleted only afterwards, because deleting it first would
      // give the marshaler a freed pointer.
      tagBITMAPINFO *p = captureActiveLayout(GetImpObj(), width, height);
      IntPtr unmanagedPointer = new IntPtr(p);
      System.Drawing.Bitmap result = Runtime.Marshaler.BitmapInfoToBitmap(unmanagedPointer);
      delete(p);
      return result;
    }
    
    /// <summary>
    /// Retrieves the document-specific client data.
    /// </summary>
    public Hashtable UserData
    {
      get 
      { 
        // Created on first access, so callers never see null and always get the same table for the
        // life of this wrapper.
        if (m_userData == null)
          m_userData = new Hashtable(); 
        return m_userData; 
      }
    }

    /// <summary>
    /// Get the current document's editor.
    /// </summary>
    public Editor Editor
    {
      get 
      { 
        if (m_editor == null)
          m_editor = new Editor(this); 
        return m_editor; 
      }
    }

    /// <summary>
    /// An unknown command has been entered.
    /// </summary>
    public event UnknownCommandEventHandler UnknownCommand
    {
      add
      {
        // Example: the first handler finds the field null, so reactorAddRef runs for the
        // unknown-command bit before the handler is combined; a second handler finds it non-null
        // and skips the call.
        if (m_pUnknownCommandEvent == null)
          reactorAddRef(CefAndCommandEvents.kUNKNOWN_COMMAND_BIT);
        m_pUnknownCommandEvent += value;
      }
      remove
      {
        // The result of -= is the remaining delegate list. The bit is released only when that list
        // is empty, so removing one of two handlers keeps the notification active.
        UnknownCommandEventHandler pEventHandler = (m_pUnknownCommandEvent -= value);
        if (pEventHandler == null)
          reactorRelease(CefAndCommandEvents.kUNKNOWN_COMMAND_BIT);
      }
    }

    /// <summary>
    /// A command is about to start executing.
    /// </summary>   
    public event CommandEventHandler CommandWillStart
    {
      add
      {
        // Same first-in, last-out pattern as UnknownCommand, keyed to the command-will-start bit.
        if (m_pCommandWillStartEvent == null)
          reactorAddRef(CefAndCommandEvents.kCOMMAND_WILL_START_BIT);
        m_pCommandWillStartEvent += value;
      }
      remove
      {
        CommandEventHandler pEventHandler = (m_pCommandWillStartEvent -= value);
        if (pEventHandler == null)
          reactorRelease(CefAndCommandEvents.kCOMMAND_WILL_START_BIT);
      }
    }

    /// <summary>
    /// A command has finished executing.
    /// </summary>
    public event CommandEventHandler CommandEnded
    {
      add
      {
        if (m_pCommandEndedEvent == null)
          reactorAddRef(CefAndCommandEvents.kCOMMAND_ENDED_BIT);
        m_pCommandEndedEvent += value;
      }
      remove
      {
        CommandEventHandler pEventHandler = (m_pCommandEndedEvent -= value);
        if (pEventHandler == null)
          reactorRelease(CefAndCommandEvents.kCOMMAND_ENDED_BIT);
      }
    }

    /// <summary>
    /// A user hit CTRL-C or ESC to try and stop a command.
    /// </summary>
    public event CommandEventHandler CommandCancelled
    {
      add
      {
        if (m_pCommandCancelledEvent == null)
          reactorAddRef(CefAndCommandEvents.kCOMMAND_CANCELLED_BIT);
        m_pCommandCancelledEvent += value;
      }
      remove
      {
        CommandEventHandler pEventHandler = (m_pCommandCancelledEvent -= value);
        if (pEventHandler == null)
          reactorRelease(CefAndCommandEvents.kCOMMAND_CANCELLED_BIT);
      }
    }
    
    /// <summary>
    /// A command has aborted, probably due to an internal error in ObjectARX or AutoCAD.
    /// </summary>
    public event CommandEventHandler CommandFailed
    {
      add
      {
        // Every event below follows the same rule: a native bit is requested when its field goes
        // from null to non-null and released when it returns to null.
        if (m_pCommandFailedEvent == null)
          reactorAddRef(CefAndCommandEvents.kCOMMAND_FAILED_BIT);
        m_pCommandFailedEvent += value;
      }
      remove
      {
        CommandEventHandler pEventHandler = (m_pCommandFailedEvent -= value);
        if (pEventHandler == null)
          reactorRelease(CefAndCommandEvents.kCOMMAND_FAILED_BIT);
      }
    }
    
    /// <summary>
    /// A lisp routine is about to start executing.
    /// </summary>
    public event LispWillStartEventHandler LispWillStart
    {
      add
      {
        if (m_pLispWillStartEvent == null)
          reactorAddRef(CefAndCommandEvents.kLISP_WILL_START_BIT);
        m_pLispWillStartEvent += value;
      }
      remove
      {
        LispWillStartEventHandler pEventHandler = (m_pLispWillStartEvent -= value);
        if (pEventHandler == null)
          reactorRelease(CefAndCommandEvents.kLISP_WILL_START_BIT);
      }
    }
    
    /// <summary>
    /// A lisp routine has completed.
    /// </summary>
    public event EventHandler LispEnded
    {
      add
      {
        if (m_pLispEndedEvent == null)
          reactorAddRef(CefAndCommandEvents.kLISP_ENDED_BIT);
        m_pLispEndedEvent += value;
      }
      remove
      {
        EventHandler pEventHandler = (m_pLispEndedEvent -= value);
        if (pEventHandler == null)
          reactorRelease(CefAndCommandEvents.kLISP_ENDED_BIT);
      }
    }
    
    /// <summary>
    /// The user cancelled a lisp routine by hitting ESC or CTRL-C.
    /// </summary>
    public event EventHandler LispCancelled
    {
      add
      {
        if (m_pLispCancelledEvent == null)
          reactorAddRef(CefAndCommandEvents.kLISP_CANCELLED_BIT);
        m_pLispCancelledEvent += value;
      }
      remove
      {
        EventHandler pEventHandler = (m_pLispCancelledEvent -= value);
        if (pEventHandler == null)
          reactorRelease(CefAndCommandEvents.kLISP_CANCELLED_BIT);
      }
    }


    /// <summary>
    /// Notification that opening a document.
    /// </summary>
    public event DrawingOpenEventHandler BeginDwgOpen
    {
      add
      {
        if (m_pBeginDwgOpenEvent == null)
          reactorAddRef(CefAndCommandEvents.kBEGIN_DWG_OPEN_BIT);
        m_pBeginDwgOpenEvent += value;
      }
      remove
      {
        DrawingOpenEventHandler pEventHandler = (m_pBeginDwgOpenEvent -= value);
        if (pEventHandler == null)
          reactorRelease(CefAndCommandEvents.kBEGIN_DWG_OPEN_BIT);
      }
    }
    
    /// <summary>
    /// Notification that opening a document is complete.
    /// </summary>
    public event DrawingOpenEventHandler EndDwgOpen
    {
      add
      {
        if (m_pEndDwgOpenEvent == null)
          reactorAddRef(CefAndCommandEvents.kEND_DWG_OPEN_BIT);
        m_pEndDwgOpenEvent += value;
      }
      remove
      {
        DrawingOpenEventHandler pEventHandler = (m_pEndDwgOpenEvent -= value);
        if (pEventHandler == null)
          reactorRelease(CefAndCommandEvents.kEND_DWG_OPEN_BIT);
      }
    }

    /// <summary>
    /// A document is about to be closed.  They user may cancel this.
    /// </summary>
    public event DocumentBeginCloseEventHandler BeginDocumentClose
    {
      add {
        // The accessor body is compressed onto fewer lines but applies the same null test before
        // reactorAddRef.
        if (m_pBeginDocumentCloseEvent == null)
          reactorAddRef(CefAndCommandEvents.kBEGIN_DOCUMENT_CLOSE_BIT);
        m_pBeginDocumentCloseEvent += value; }
      remove
      {
        DocumentBeginCloseEventHandler pEventHandler = (m_pBeginDocumentCloseEvent -= value);
        if (pEventHandler == null)
          reactorRelease(CefAndCommandEvents.kBEGIN_DOCUMENT_CLOSE_BIT);
      }
    }
    
    /// <summary>
    /// A document's shutdown sequence has been cancelled.
    /// </summary>
    public event EventHandler CloseAborted
    {
      add 
      {
        if (m_pCloseAbortedEvent == null)
          reactorAddRef(CefAndCommandEvents.kCLOSE_ABORTED_BIT);
        m_pCloseAbortedEvent += value; 
      }
      remove
      {
        EventHandler pEventHandler = (m_pCloseAbortedEvent -= value);
        if (pEventHandler == null)
          reactorRelease(CefAndCommandEvents.kCLOSE_ABORTED_BIT);
      }
    }
    
    /// <summary>
    /// A document is shutting down.
    /// </summary>
    public event EventHandler CloseWillStart
    {
      add 
      {
        if (m_pCloseWillStartEvent == null)
          reactorAddRef(CefAndCommandEvents.kCLOSE_WILL_START_BIT);
        m_pCloseWillStartEvent += value; 
      }
      remove
      {
        EventHandler pEventHandler = (m_pCloseWillStartEvent -= value);
        if (pEventHandler == null)
          reactorRelease(CefAndCommandEvents.kCLOSE_WILL_START_BIT);
      }
    }

    /// <summary>
    /// Implied selection changed event.
    /// </summary>
    public event EventHandler ImpliedSelectionChanged
    {
      add 
      {
        // Keyed to the implied-selection bit; the handler field is null until the first
        // subscription.
        if (m_pImpliedSelectionChangedEvent == null)
          reactorAddRef(CefAndCommandEvents.kIMPLIED_SELECTION_CHANGED_BIT);
        m_pImpliedSelectionChangedEvent += value; 
      }
      remove
      {
        EventHandler pEventHandler = (m_pImpliedSelectionChangedEvent -= value);
        if (pEventHandler == null)
          reactorRelease(CefAndCommandEvents.kIMPLIED_SELECTION_CHANGED_BIT);
      }
    }

    /// <summary>
    /// View changed event.
    /// </summary>
    public event EventHandler ViewChanged
    {
      add 
      {
        // This event's bit is named kDOC_VIEW_CHANGED_BIT rather than following the event name.
        if (m_pViewChangedEvent == null)
          reactorAddRef(CefAndCommandEvents.kDOC_VIEW_CHANGED_BIT);
        m_pViewChangedEvent += value; 
      }
      remove
      {
        EventHandler pEventHandler = (m_pViewChangedEvent -= value);
        if (pEventHandler == null)
          reactorRelease(CefAndCommandEvents.kDOC_VIEW_CHANGED_BIT);
      }
    }
    
    /// <summary>
    /// Reinterprets the wrapper's UnmanagedObject handle as the native document; every native call
    /// in this class goes through this method.
    /// </summary>
    internal unsafe AcApDocument* GetImpObj()
    {
      IntPtr hndl = UnmanagedObject;
      return (AcApDocument*) hndl.ToPointer();
    }
    
    /// <summary>
    /// Left empty, so disposing this wrapper frees no native document.
    /// </summary>
    protected sealed override void DeleteUnmanagedObject()
    {
    }

    /// <summary>
    /// Each Fire method invokes its handlers only when the field is non-null, passing this wrapper
    /// as sender and the caller's arguments unchanged.
    /// </summary>
    internal void FireCommandFailed(CommandEventArgs e)
    {
      if (m_pCommandFailedEvent != null)
        m_pCommandFailedEvent(this, e);
    }

    internal void FireCommandCancelled(CommandEventArgs e)
    {
      if (m_pCommandCancelledEvent != null)
        m_pCommandCancelledEvent(this, e);
    }

    internal void FireCommandEnded(CommandEventArgs e)
    {
      if (m_pCommandEndedEvent != null)
        m_pCommandEndedEvent(this, e);
    }

    internal void FireCommandWillStart(CommandEventArgs e)
    {
      if (m_pCommandWillStartEvent != null)
        m_pCommandWillStartEvent(this, e);
    }

    internal void FireUnknownCommand(UnknownCommandEventArgs e)
    {
      if (m_pUnknownCommandEvent != null)
        m_pUnknownCommandEvent(this, e);
    }

    internal void FireLispCancelled(EventArgs e)
    {
      if (m_pLispCancelledEvent != null)
        m_pLispCancelledEvent(this, e);
    }

    internal void FireLispWillStart(LispWillStartEventArgs e)
    {
      if (m_pLispWillStartEvent != null)
        m_pLispWillStartEvent(this, e);
    }

    internal void FireLispEnded(EventArgs e)
    {
      if (m_pLispEndedEvent != null)
        m_pLispEndedEvent(this, e);
    }

    internal void FireBeginDwgOpen(DrawingOpenEventArgs e)
    {
      if (m_pBeginDwgOpenEvent != null)
        m_pBeginDwgOpenEvent(this, e);
    }

    internal void FireEndDwgOpen(DrawingOpenEventArgs e)
    {
      if (m_pEndDwgOpenEvent != null)
        m_pEndDwgOpenEvent(this, e);
    }

    /// <summary>
    /// Handlers receive the same args object the caller passed, so any changes they make to it are
    /// visible to the caller afterwards.
    /// </summary>
    internal void FireBeginDocumentClose(DocumentBeginCloseEventArgs e)
    {
      if (m_pBeginDocumentCloseEvent != null)
        m_pBeginDocumentCloseEvent(this, e);
    }

    internal void FireCloseAborted(EventArgs e)
    {
      if (m_pCloseAbortedEvent != null)
        m_pCloseAbortedEvent(this, e);
    }

    internal void FireCloseWillStart(EventArgs e)
    {
      if (m_pCloseWillStartEvent != null)
        m_pCloseWillStartEvent(this, e);
    }

    internal void FireImpliedSelectionChanged(EventArgs e)
    {
      if (m_pImpliedSelectionChangedEvent != null)
        m_pImpliedSelectionChangedEvent(this, e);
    }
    
    /// <summary>
    /// Last of the dispatch methods; it mirrors the others with the view-changed field.
    /// </summary>
    internal void FireViewChanged(EventArgs e)
    {
      if (m_pViewChangedEvent != null)
        m_pViewChangedEvent(this, e);
    }
  }
}
