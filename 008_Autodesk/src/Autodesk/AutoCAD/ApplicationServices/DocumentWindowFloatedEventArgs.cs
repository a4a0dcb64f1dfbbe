/*
 * Names the floated case, while the base class holds and exposes the window reference unchanged.
 */
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.ApplicationServices{
    public class DocumentWindowFloatedEventArgs : DocumentWindowFloatedOrDockedEventArgs{
        internal DocumentWindowFloatedEventArgs(DocumentWindow docWindow) : base(docWindow){
        }
    }
}
