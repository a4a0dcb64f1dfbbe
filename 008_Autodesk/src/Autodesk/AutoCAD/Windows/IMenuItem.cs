using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Windows
{
  /// <summary>
  /// An entry of a context menu as the menu builder reads it: its look, its sub-items, and its
  /// click.
  /// </summary>
  public interface IMenuItem
  {
    string Text { get; }

    bool Enabled { get; }

    bool Visible { get; }

    bool Checked { get; }

    System.Drawing.Icon Icon { get; }

    IEnumerable<IMenuItem> Items { get; }

    void OnClicked(EventArgs eventArgs);
  }
}
