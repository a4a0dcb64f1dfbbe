/*
 * Wraps a native layout iterator. EnumerateLayoutThumbnails passes the document's native pointer
 * and a capture flag to a native function, then wraps the returned iterator in a new disposable
 * enumerator; GetImpObj gives back that raw pointer.
 */
namespace Autodesk.AutoCAD.Internal
{
  using Autodesk.AutoCAD.ApplicationServices;
  using Autodesk.AutoCAD.Runtime;
  using System;

  [Wrapper("AcLayoutIterator")]
  public partial class LayoutThumbnailEnumerator : DisposableWrapper
  {
    internal unsafe global::AcLayoutIterator* GetImpObj()
    {
      try
      {
        IntPtr unmanagedObject = this.UnmanagedObject;
        return (global::AcLayoutIterator*) (void*) unmanagedObject;
      }
      finally
      {
        // Keeps this wrapper reachable until its unmanaged pointer has been read, so it cannot be
        // collected mid-call.
        GC.KeepAlive(this);
      }
    }

    public static unsafe LayoutThumbnailEnumerator EnumerateLayoutThumbnails(
      Document doc,
      LayoutThumbnailEnumerator.ThumbnailCaptureFlags nFlag)
    {
      // The flag is passed as its integer value: CaptureNone 0, CaptureEmpty 1, CaptureAll 2.
      return new LayoutThumbnailEnumerator(global::Module1.iterateLayoutThumbnails((global::AcApDocument*) (void*) ((DisposableWrapper) doc).UnmanagedObject, (int) nFlag));
    }

    public enum ThumbnailCaptureFlags
    {
      CaptureNone,
      CaptureEmpty,
      CaptureAll,
    }
  }
}
