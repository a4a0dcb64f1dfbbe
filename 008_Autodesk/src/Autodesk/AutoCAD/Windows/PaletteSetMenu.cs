namespace Autodesk.AutoCAD.Windows
{
  /// <summary>
  /// The palette set's own menu items, by the numbers that PalettePersistEventArgs.RemoveMenuItems
  /// holds.
  /// </summary>
  public static class ePaletteSetMenu
  {
    public const int ePaletteSetMenu_Size = 1;
    public const int ePaletteSetMenu_Move = 2;
  }
}
