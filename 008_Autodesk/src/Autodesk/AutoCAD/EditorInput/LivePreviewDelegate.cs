/*
 * Runs optional caller-supplied callbacks: Execute calls the action callback and OnAborted calls
 * the abort callback, each skipped when it is null.
 */
using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.EditorInput
{
    [Wrapper("AcEdLivePreviewCallback")]
    public sealed class LivePreviewDelegate : LivePreviewActionBase
    {
        private LivePreviewCallback mActCallback;
        private LivePreviewCallback mAbortedCallback;
        public override void Execute()
        {
            // A null callback leaves this step a no-op, matching the base class default.
            if (this.mActCallback != null)
            {
                this.mActCallback();
            }
            GC.KeepAlive(this);
        }
        public override void OnAborted()
        {
            if (this.mAbortedCallback != null)
            {
                this.mAbortedCallback();
            }
            GC.KeepAlive(this);
        }
    }
}
