/*
 * A sealed DbObjectCollection over a native observable collection pointer, adding no members; only
 * this assembly can construct it.
 */
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Utility;

using System.Reflection;

namespace Autodesk.AutoCAD.Windows.Data
{
  [DefaultMember("Item")]
  public sealed class PlotStyleCollection : DbObjectCollection
  {
    internal unsafe PlotStyleCollection(AcDiObservableCollection* pImp)
        : base(pImp)
    {
    }
  }
}
