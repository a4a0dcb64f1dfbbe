using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal.Reactors
{
	/// <summary>
	/// param name="sender"	 The object that fired the event.
	/// param name="e" details of the event.
	/// </summary>
	public delegate void WorkspaceRibbonSavedEventHandler(object sender, WorkspaceEventArgs e);
}
