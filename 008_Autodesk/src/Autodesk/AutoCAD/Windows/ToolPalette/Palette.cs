/*
 * Palette is a sealed Package wrapper over AcTcPalette; it defines no pointer accessor of its own,
 * so it uses Package's AcTcPackage* view.
 */
using System;
using Autodesk.AutoCAD.Runtime;

#nullable enable

namespace Autodesk.AutoCAD.Windows.ToolPalette {
    [Wrapper("AcTcPalette")]
    public sealed class Palette : Package {
        internal new static Palette Create(
            IntPtr unmanagedPointer, bool bAutoDelete) {
            return new Palette(unmanagedPointer, bAutoDelete);
        }

        protected Palette(IntPtr unmanagedPointer, bool autoDelete)
            : base(unmanagedPointer, autoDelete) {
        }
    }
}
