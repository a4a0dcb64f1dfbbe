/*
 * Category wraps a native AcTcCatalogItem subclass, AcTcCategory, exposing its typed pointer and a
 * factory that both Catalog and callers use to build wrappers over existing native objects.
 */
using System;
using Autodesk.AutoCAD.Runtime;

#nullable enable

namespace Autodesk.AutoCAD.Windows.ToolPalette {
    [Wrapper("AcTcCategory")]
    public class Category : CatalogItem {
        /// <summary>
        /// Unchecked reinterpretation of the base item pointer; Catalog narrows it further.
        /// </summary>
        internal unsafe AcTcCategory* GetImpObj() {
            return (AcTcCategory*)base.GetImpObj();
        }

        internal new static Category Create(
            IntPtr unmanagedPointer, bool bAutoDelete) {
            return new Category(unmanagedPointer, bAutoDelete);
        }

        protected Category(IntPtr unmanagedPointer, bool autoDelete)
            : base(unmanagedPointer, autoDelete) {
        }
    }
}
