using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>
    /// Provides access to the documents maintained by AutoCAD.
    /// </summary>
    [Wrapper("AcApDocManager")]
    public sealed partial class DocumentCollection : DisposableWrapper, System.Collections.IEnumerable
    {
        /// <summary>
        /// The native pointer is read back from UnmanagedObject and cast to the doc manager reactor
        /// type; the result is only as valid as the wrapped object's lifetime.
        /// </summary>
        internal unsafe AcMgDocManagerReactor* GetImpObj()
        {
            return (AcMgDocManagerReactor*)UnmanagedObject.ToPointer();
        }
    }
}
