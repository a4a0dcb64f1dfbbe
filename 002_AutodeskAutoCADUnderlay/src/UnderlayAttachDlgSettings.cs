namespace Autodesk.AutoCAD.Underlay
{
    /// <summary>
    /// What the attach dialog of one underlay kind starts with: its layout, the sheet selected
    /// first, whether the file may be changed, and the on-screen choices made last time.
    /// </summary>
    public sealed class UnderlayAttachDlgSettings
    {
        public enum AttachDlgStyle
        {
            /// <summary>Insertion point, scale and rotation each offer "Specify on-screen".</summary>
            ScaleAndInsertCheck
        }

        public UnderlayAttachDlgSettings(AttachDlgStyle style, int selectedSheet)
        {
            Style = style;
            SelectedSheet = selectedSheet;
            PromptInsertion = true;
        }

        public AttachDlgStyle Style { get; private set; }

        public int SelectedSheet { get; set; }

        /// <summary>True when the file was given to the command, so it can't be changed in the dialog.</summary>
        public bool DisableFileControls { get; set; }

        public bool PromptInsertion { get; set; }

        public bool PromptScale { get; set; }

        public bool PromptRotation { get; set; }
    }
}
