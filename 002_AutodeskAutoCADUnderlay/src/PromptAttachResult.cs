using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.Underlay
{
    /// <summary>
    /// How an attach ended: OK when something was attached, Error when the file could not be used,
    /// None when nothing was attached (no file, or the dialog was closed).
    /// </summary>
    public sealed class PromptAttachResult
    {
        public PromptAttachResult() : this(PromptStatus.None)
        {
        }

        public PromptAttachResult(PromptStatus status)
        {
            Status = status;
        }

        public PromptStatus Status { get; private set; }
    }
}
