/*
 * Names the about-to-dock case, reusing the base class's stored window reference without adding
 * any state.
 */
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.ApplicationServices{
    public class DocumentWindowToBeDockedEventArgs : DocumentWindowFloatedOrDockedEventArgs{
        internal DocumentWindowToBeDockedEventArgs(DocumentWindow docWindow) : base(docWindow){
        }
    }
}
