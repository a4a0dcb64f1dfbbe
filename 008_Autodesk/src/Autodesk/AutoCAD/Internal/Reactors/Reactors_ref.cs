/*
 * Declares event-handler delegates for editor, view, property-palette, ribbon, workspace,
 * main-window, coordinate-system and table-selection notifications. Most follow the
 * sender-plus-args pattern. The two at the top take only a sender. Several declare no payload
 * beyond plain EventArgs.
 */
using System;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Runtime.Cpp;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Colors;

namespace Autodesk.AutoCAD.Internal.Reactors
{
    /// <summary>
    /// These two receive only the sender, so a handler must inspect that object to learn what
    /// changed.
    /// </summary>
    public delegate void VsESWObjectEventHandler(object sender);
    public delegate void VsESWDictionaryEventHandler(object sender);
    public delegate void ViewFinalChangeEventHandler(object sender, ViewChangeEventArgs e);
    public delegate void ViewResizeEventHandler(object sender, ViewResizeEventArgs e);
    public delegate void OPMObjectFilterEventHandler(object sender, OPMObjectFilterEventArgs e);
    public delegate void LoadRibbonEventHandler(object sender, CuiLoadEventArgs e);
    public delegate void WorkspaceRibbonSaveEventHandler(object sender, WorkspaceEventArgs e);
    public delegate void WorkspaceSettingsSavedEventHandler(object sender,EventArgs e);
    public delegate void WorkspaceRestoreEventHandler(object sender, WorkspaceEventArgs e);
    public delegate void IPEEventHandler(object sender, IPEEventArgs e);
    public delegate void ApplicationMainWindowSizedEventHandler(object sender, ApplicationMainWindowStateChangedEventArgs e);
    /// <summary>
    /// The moved, frame-changed, visibility and dock-layout handlers take plain EventArgs; only the
    /// sized handler gets a dedicated state argument.
    /// </summary>
    public delegate void ApplicationMainWindowMovedEventHandler(object sender, EventArgs e);
    public delegate void ApplicationDocumentFrameChangedEventHandler(object sender, EventArgs e);
    public delegate void ApplicationMainWindowVisibleChangedEventHandler(object sender, EventArgs e);
    public delegate void ApplicationDockLayoutChangedEventHandler(object sender, EventArgs e);
    public delegate void UcsEventHandler(object sender, UcsEventArgs e);
    public delegate void TableSubSelectFilterEventHandler(object sender, TableSubSelectFilterEventArgs e);
}
