namespace Autodesk.AutoCAD.Internal
{
  using System;
  using System.Drawing;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Walks a drawing's layouts in tab order (model space first) with their thumbnails.
  /// </summary>
  public partial class LayoutThumbnailEnumerator
  {
    internal unsafe LayoutThumbnailEnumerator(global::AcLayoutIterator* iterator)
      : base(new IntPtr((void*) iterator), true)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool MoveNext() => this.GetImpObj()->next();

    public unsafe void Reset() => this.GetImpObj()->reset();

    public unsafe long Count => this.GetImpObj()->count();

    /// <summary>
    /// The position of the current layout in tab order; 0 is model space.
    /// </summary>
    public unsafe int Index => this.GetImpObj()->tabOrder();

    public unsafe string LayoutName => this.GetImpObj()->layoutName();

    /// <summary>
    /// The layout's thumbnail, or null when none has been made yet.
    /// </summary>
    public unsafe Bitmap Thumbnail => this.GetImpObj()->thumbnail();

    /// <summary>
    /// A layout that was never set up has no viewports yet.
    /// </summary>
    public unsafe bool IsLayoutEmpty
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return this.GetImpObj()->isEmpty(); }
    }

    protected override unsafe void DeleteUnmanagedObject()
    {
      global::Module1.acedDeleteLayoutIterator(this.GetImpObj());
    }
  }
}
