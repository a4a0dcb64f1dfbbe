using System;

namespace Autodesk.AutoCAD.ApplicationServices
{
  /// <summary>
  /// Event arguments used for document events that provide the document
  /// from the document collection that the event is for.
  /// </summary>
  public sealed class DocumentCollectionEventArgs : EventArgs
  {
    private Document m_document;

    /// <summary>
    /// The document is stored as given; a null argument leads to a null Document.
    /// </summary>
    internal DocumentCollectionEventArgs(Document doc)
    {
      this.m_document = doc;
    }

    /// <summary>
    /// The document that this event is for.
    /// </summary>
    public Document Document
    {
      get
      {
        return this.m_document;
      }
    }
  }
}
