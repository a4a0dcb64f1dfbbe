using System;

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>
    /// Whether a NameTextBox shows its name (Read) or is being edited (ReadWrite).
    /// </summary>
    internal enum EditState
    {
        Read,
        ReadWrite
    }

    internal class EditStateChangedEventArgs : EventArgs
    {
        public EditState State { get; set; }
    }

    internal delegate void EditStateChangedEventHandler(object sender, EditStateChangedEventArgs e);

    /// <summary>
    /// A name edited in a NameTextBox: the name before the edit and the one typed.
    /// </summary>
    internal class RenamedEventArgs : EventArgs
    {
        public string OldName { get; set; }
        public string NewName { get; set; }
    }

    internal delegate void RenamedEventHandler(object sender, RenamedEventArgs e);
}
