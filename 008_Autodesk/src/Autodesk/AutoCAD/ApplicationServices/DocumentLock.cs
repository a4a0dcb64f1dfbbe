using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ApplicationServices
{
  /// <summary>
  /// Lock Document class.
  /// </summary>
  public sealed partial class DocumentLock : IDisposable
  {
    private Document m_pDoc;

    /// <summary>
    /// Unlock a Document.
    /// </summary>
    protected void Dispose(bool fDisposing)
    {
      // Dispose(false) does nothing; only an explicit Dispose unlocks.
      if (fDisposing)
        InternalUnlock();
    }

    /// <summary>
    /// Unlock a Document.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    internal DocumentLock(Document documentToBeLocked)
    {
      // Only the document is stored; no lock is taken here.
      m_pDoc = documentToBeLocked;
    }
  }
}
