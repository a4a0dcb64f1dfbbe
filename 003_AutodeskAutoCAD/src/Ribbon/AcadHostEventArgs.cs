using Autodesk.Internal.Windows;

namespace Autodesk.AutoCAD.Ribbon
{
    /// <summary>
    /// The program's events that the ribbon palette passes on to the ribbon as host events.
    /// </summary>
    public enum AcadHostEventType
    {
        DocumentCreated,
        DocumentBecameCurrent,
        DocumentActivated,
        DocumentToBeDestroyed,
        DocumentDestroyed,
        SystemVariableChanged,
        LayoutSwitched,
        IPEUpdateUI,
        CellSelected,
        AcadApplicationIdle
    }

    /// <summary>
    /// A host event as the ribbon receives it: which of the program's events it is.
    /// </summary>
    public class AcadHostEventArgs : HostEventArgs
    {
        public AcadHostEventArgs(bool stopIfHandled)
            : base(stopIfHandled)
        {
        }

        public AcadHostEventType EventType { get; set; }
    }
}
