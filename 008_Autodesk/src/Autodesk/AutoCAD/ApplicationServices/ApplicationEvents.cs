/*
 * Declares the event bits a document can watch and the argument objects for lock-mode events.
 * DocumentLockModeChangedEventArgs carries the current, requested and previous modes and the
 * global command name to DocumentLockModeChanged handlers. Any handler may call Veto, and the code
 * that raised the event reads IsVetoed once the handlers return.
 * DocumentLockModeWillChangeEventArgs carries the same data but has no previous mode and no veto.
 */
namespace Autodesk.AutoCAD.ApplicationServices
{
  /// <summary>
  /// Bits of the document events that the native reactor forwards; a bit is watched while its
  /// event has handlers.
  /// </summary>
  internal enum CefAndCommandEvents
  {
    /// <summary>
    /// Values run from 0 to 14 in declaration order. The Document reactor keeps one shared count
    /// rather than a mask, so the bit passed does not change what is subscribed.
    /// </summary>
    kCOMMAND_WILL_START_BIT,
    kCOMMAND_ENDED_BIT,
    kCOMMAND_CANCELLED_BIT,
    kCOMMAND_FAILED_BIT,
    kUNKNOWN_COMMAND_BIT,
    kLISP_WILL_START_BIT,
    kLISP_ENDED_BIT,
    kLISP_CANCELLED_BIT,
    kBEGIN_DWG_OPEN_BIT,
    kEND_DWG_OPEN_BIT,
    kBEGIN_DOCUMENT_CLOSE_BIT,
    kCLOSE_ABORTED_BIT,
    kCLOSE_WILL_START_BIT,
    kIMPLIED_SELECTION_CHANGED_BIT,
    kDOC_VIEW_CHANGED_BIT,
  }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
  public sealed class DocumentLockModeChangedEventArgs : System.EventArgs
  {
    /// <summary>
    /// Starts false, and nothing shown clears it, so a veto from any one handler stands for the
    /// whole event.
    /// </summary>
    private bool m_vetoed;

    internal DocumentLockModeChangedEventArgs(Document document, DocumentLockMode currentMode, DocumentLockMode myNewMode, DocumentLockMode myPreviousMode, string globalCommandName)
    {
      Document = document;
      CurrentMode = currentMode;
      MyNewMode = myNewMode;
      MyPreviousMode = myPreviousMode;
      GlobalCommandName = globalCommandName;
    }

    public Document Document { get; }
    public DocumentLockMode CurrentMode { get; }
    public DocumentLockMode MyNewMode { get; }
    public DocumentLockMode MyPreviousMode { get; }
    public string GlobalCommandName { get; }

    /// <summary>
    /// Document.LockDocument reads this after all handlers run and throws LockViolation when it is
    /// set.
    /// </summary>
    internal bool IsVetoed
    {
      get { return m_vetoed; }
    }

    public void Veto()
    {
      m_vetoed = true;
    }
  }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
  public sealed class DocumentLockModeWillChangeEventArgs : System.EventArgs
  {
    internal DocumentLockModeWillChangeEventArgs(Document document, DocumentLockMode currentMode, DocumentLockMode myNewMode, string globalCommandName)
    {
      Document = document;
      CurrentMode = currentMode;
      MyNewMode = myNewMode;
      GlobalCommandName = globalCommandName;
    }

    public Document Document { get; }
    public DocumentLockMode CurrentMode { get; }
    public DocumentLockMode MyNewMode { get; }
    public string GlobalCommandName { get; }
  }
}
