/*
 * Catalog is a sealed managed wrapper over a native AcTcCatalog, built on Category, that adds
 * typed pointer access and a factory passing the pointer and auto-delete choice to the base.
 */
using System;
using Autodesk.AutoCAD.Runtime;

#nullable enable

namespace Autodesk.AutoCAD.Windows.ToolPalette {
    [Wrapper("AcTcCatalog")]
    public sealed class Catalog : Category {
        /// <summary>
        /// The cast is unchecked, so it assumes the wrapped object really is a catalog.
        /// </summary>
        internal unsafe AcTcCatalog* GetImpObj() {
            return (AcTcCatalog*)base.GetImpObj();
        }

        internal new static Catalog Create(
            IntPtr unmanagedPointer, bool bAutoDelete) {
            return new Catalog(unmanagedPointer, bAutoDelete);
        }

        protected Catalog(IntPtr unmanagedPointer, bool autoDelete)
            : base(unmanagedPointer, autoDelete) {
        }
    }
}
