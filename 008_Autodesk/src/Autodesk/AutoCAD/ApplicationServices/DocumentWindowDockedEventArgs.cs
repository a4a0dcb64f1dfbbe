/*
 * Names the docked case, while the base class holds and exposes the window reference unchanged.
 */
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.ApplicationServices{
    public class DocumentWindowDockedEventArgs : DocumentWindowFloatedOrDockedEventArgs{
        internal DocumentWindowDockedEventArgs(DocumentWindow docWindow) : base(docWindow){
        }
    }
}
