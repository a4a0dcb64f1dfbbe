using System;

namespace Autodesk.AutoCAD.Internal
{
  /// <summary>
  /// Event created when a block palette needs to be updated.
  /// </summary>
  public sealed class BlockPaletteNeedUpdateEventArgs : EventArgs
  {
    private String mPaletteName;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="palette">Palette name.</param>
    public BlockPaletteNeedUpdateEventArgs(String palette) {
      // Stored as passed; a null name is not rejected here.
      mPaletteName = palette;
    }

    /// <summary>
    /// Current block palette name.
    /// </summary>
    public String PaletteName {
      // Read-only, so every handler sees the same palette name.
      get { return mPaletteName; }
    }
  }
}
