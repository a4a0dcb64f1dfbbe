/*
 * Wraps a native document iterator and exposes it as a non-generic IEnumerator.
 */
namespace Autodesk.AutoCAD.ApplicationServices
{
  using System;
  using System.Windows;
  using System.Windows.Forms;
  using System.Collections.Generic;
  using Autodesk.AutoCAD.Runtime;
  using Autodesk.AutoCAD.DatabaseServices;
  using Autodesk.AutoCAD.ApplicationServices;

  [Wrapper("AcApDocumentIterator")]
  partial class DocumentIterator : DisposableWrapper, System.Collections.IEnumerator
  {
    private bool m_bBeforeFirst = false;

    unsafe internal AcApDocumentIterator* GetImpObj()
    {
      return (AcApDocumentIterator*)UnmanagedObject.ToPointer();
    }

    #region IEnumerator Members

    /// <summary>
    /// Always throws, so an enumeration cannot be restarted; a second pass needs a new iterator.
    /// </summary>
    public new virtual void Reset()
    {
      throw new NotSupportedException();
    }
    #endregion
  }
}
