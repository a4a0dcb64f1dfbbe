/*
 * Declares a tabbed dialog event handler signature and a parameterless action delegate.
 */
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ApplicationServices
{
  public delegate void TabbedDialogEventHandler( object sender, TabbedDialogEventArgs e );
  public delegate void TabbedDialogAction();

}
