/*
 * Exposes a native observable collection of layer records as a database-object collection, adding
 * nothing beyond the base constructor.
 */
using System.Reflection;
using Autodesk.AutoCAD.Internal.ExtensionMethods;

namespace Autodesk.AutoCAD.Windows.Data
{
    [DefaultMember("Item")]
    public sealed class LayerRecordCollection : DbObjectCollection
    {
        internal unsafe LayerRecordCollection(AcDiObservableCollection* pImp)
            : base(pImp)
        {
        }
   }
}
