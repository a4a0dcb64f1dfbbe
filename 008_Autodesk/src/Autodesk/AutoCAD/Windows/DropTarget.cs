#pragma warning disable 1591

using System.Windows.Forms;

namespace Autodesk.AutoCAD.Windows
{
  /// <summary>
  /// End user should derive new class from DropTarget and implement OnDrop function.
  /// DropTarget can be attached to PaletteSet or Palette instance in order to
  /// drag and drop data object(s) from other application into AutoCAD palette.
  /// </summary>
  public abstract class DropTarget
  {
    protected DropTarget()
    {
    }

    /// <summary>
    /// The only required override. The drag enter, over and leave hooks default to doing nothing.
    /// </summary>
    public abstract void OnDrop(DragEventArgs e);

    public virtual void OnDragOver(DragEventArgs e)
    {
    }

    public virtual void OnDragLeave()
    {
    }

    public virtual void OnDragEnter(DragEventArgs e)
    {
    }
  }
}
