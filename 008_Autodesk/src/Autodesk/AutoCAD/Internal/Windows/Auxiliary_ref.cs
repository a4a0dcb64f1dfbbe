/*
 * Declares two sender-plus-args event-handler delegates, one for a UI display notification and one
 * raised when input characters are queued.
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.Internal.Windows
{
    public delegate void ClicUiDisplayEventHandler(object sender, ClicUiEventArgs e);

    public delegate void InputCharactersQueuedEventHandler(object sender, InputCharactersQueuedEventArgs e);
}
