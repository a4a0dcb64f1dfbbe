/*
 * Package wraps a native AcTcPackage as a CatalogItem and serves as the base that Palette extends.
 */
using System;
using Autodesk.AutoCAD.Runtime;

#nullable enable

namespace Autodesk.AutoCAD.Windows.ToolPalette {
    [Wrapper("AcTcPackage")]
    public class Package : CatalogItem {
        /// <summary>
        /// Unchecked cast of the base item pointer, which Palette inherits unchanged.
        /// </summary>
        internal unsafe AcTcPackage* GetImpObj() {
            return (AcTcPackage*)base.GetImpObj();
        }

        /// <summary>
        /// Builds a wrapper over an existing native pointer; bAutoDelete decides whether the
        /// wrapper deletes it.
        /// </summary>
        internal new static Package Create(
            IntPtr unmanagedPointer, bool bAutoDelete) {
            return new Package(unmanagedPointer, bAutoDelete);
        }

        protected Package(IntPtr unmanagedPointer, bool autoDelete)
            : base(unmanagedPointer, autoDelete) {
        }
    }
}
