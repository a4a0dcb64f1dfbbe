/*
 * Defines preview actions: the abstract base supplies no-op Execute and OnAborted, and the two
 * subclasses set one property through a PropertyDescriptor or invoke a stored delegate.
 */
using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.EditorInput
{
    public sealed class LivePreviewPropertySetting : LivePreviewActionBase
    {
        private System.ComponentModel.PropertyDescriptor mProp;
        private object mComponent;
        private object mValue;
        public override void Execute()
        {
            this.mProp.SetValue(this.mComponent, this.mValue);
            GC.KeepAlive(this);
        }
    }
    public sealed partial class LivePreviewAction : LivePreviewActionBase
    {

        private object[] mArgs;
        private Delegate mMethod;
        public override void Execute()
        {
            // DynamicInvoke is late-bound, so mArgs must match the delegate's parameters in count
            // and type, and exceptions from the target arrive wrapped in
            // TargetInvocationException.
            this.mMethod.DynamicInvoke(this.mArgs);
            GC.KeepAlive(this);
        }
    }
    [Wrapper("AcEdLivePreviewAction")]
    public abstract class LivePreviewActionBase
    {
        public virtual void Execute() { }

        public virtual void OnAborted() { }
    }
}
