using System;

namespace Autodesk.AutoCAD.Internal
{
  /// <summary>
  /// Event created when the Block Library Path changes.
  /// Not part of public API at this time.
  /// One such event occurs when a new library is loaded.
  /// Another such event occurs when the current library
  /// is unloaded, causing the library path to become
  /// the empty string.
  /// </summary>
  public sealed class BlockLibraryPathChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Holds the path given at construction; it is empty when the library was unloaded, so handlers
    /// must treat an empty string as "no library".
    /// </summary>
    private String mBlockLibraryPath;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="strPath">Current block library path.</param>
    public BlockLibraryPathChangedEventArgs(String strPath) {
      // Stored as passed, with no null check, so a null path reaches handlers unchanged.
      mBlockLibraryPath = strPath;
    }

    /// <summary>
    /// Current block library path.
    /// </summary>
    public String BlockLibraryPath {
      get { return mBlockLibraryPath; }
    }
  }
}
