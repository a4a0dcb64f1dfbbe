/*
 * Declares an empty internal sealed class whose only member is a no-argument constructor; it holds
 * no state and does no work.
 */
using System.Windows.Forms;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ApplicationServices
{
  /// <summary>
  /// Summary description for Utilities.
  /// </summary>
  internal sealed class Utilities
  {
    public Utilities()
    {
    }
  }
}
