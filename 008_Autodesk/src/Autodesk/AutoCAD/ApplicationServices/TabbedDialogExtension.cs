/*
 * Bundles a tab's control with up to four action callbacks, for OK, Cancel, Help and Apply, which
 * are fixed at construction and exposed read-only. Eight constructors come in two matching sets:
 * one set takes any object as the control and the other takes a Windows Forms Control. Both sets
 * store the control in the same object field, so the Control property returns object either way.
 * Each shorter overload drops callbacks from the end, so Apply can only be given together with
 * Help and Cancel.
 */
namespace Autodesk.AutoCAD.ApplicationServices
{
    public sealed class TabbedDialogExtension
    {
        /// <summary>
        /// Typed as object so that either constructor family can store into it.
        /// </summary>
        private object m_control;
        private TabbedDialogAction m_onOk;
        private TabbedDialogAction m_onCancel;
        private TabbedDialogAction m_onHelp;
        private TabbedDialogAction m_onApply;

        public TabbedDialogExtension(object control, TabbedDialogAction onOK, TabbedDialogAction onCancel, TabbedDialogAction onHelp, TabbedDialogAction onApply)
        {
            m_control = control;
            m_onOk = onOK;
            m_onCancel = onCancel;
            m_onHelp = onHelp;
            m_onApply = onApply;
        }

        public TabbedDialogExtension(object control, TabbedDialogAction onOK, TabbedDialogAction onCancel, TabbedDialogAction onHelp)
        {
            m_control = control;
            m_onOk = onOK;
            m_onCancel = onCancel;
            m_onHelp = onHelp;
        }

        public TabbedDialogExtension(object control, TabbedDialogAction onOK, TabbedDialogAction onCancel)
        {
            m_control = control;
            m_onOk = onOK;
            m_onCancel = onCancel;
        }

        /// <summary>
        /// Callbacks not passed here stay null, so OnCancel, OnHelp and OnApply return null for an
        /// extension built with only an OK action.
        /// </summary>
        public TabbedDialogExtension(object control, TabbedDialogAction onOK)
        {
            m_control = control;
            m_onOk = onOK;
        }

        /// <summary>
        /// A Control argument binds to these overloads rather than the object ones because its
        /// parameter type is more specific; the stored result is identical.
        /// </summary>
        public TabbedDialogExtension(System.Windows.Forms.Control control, TabbedDialogAction onOK, TabbedDialogAction onCancel, TabbedDialogAction onHelp, TabbedDialogAction onApply)
        {
            m_control = control;
            m_onOk = onOK;
            m_onCancel = onCancel;
            m_onHelp = onHelp;
            m_onApply = onApply;
        }

        public TabbedDialogExtension(System.Windows.Forms.Control control, TabbedDialogAction onOK, TabbedDialogAction onCancel, TabbedDialogAction onHelp)
        {
            m_control = control;
            m_onOk = onOK;
            m_onCancel = onCancel;
            m_onHelp = onHelp;
        }

        public TabbedDialogExtension(System.Windows.Forms.Control control, TabbedDialogAction onOK, TabbedDialogAction onCancel)
        {
            m_control = control;
            m_onOk = onOK;
            m_onCancel = onCancel;
        }

        public TabbedDialogExtension(System.Windows.Forms.Control control, TabbedDialogAction onOK)
        {
            m_control = control;
            m_onOk = onOK;
        }

        public object Control
        {
            get
            {
                return m_control;
            }
        }

        public TabbedDialogAction OnOk
        {
            get
            {
                return m_onOk;
            }
        }

        public TabbedDialogAction OnCancel
        {
            get
            {
                return m_onCancel;
            }
        }

        /// <summary>
        /// Null unless a four- or five-argument constructor supplied it.
        /// </summary>
        public TabbedDialogAction OnHelp
        {
            get
            {
                return m_onHelp;
            }
        }


        /// <summary>
        /// Null unless a five-argument constructor supplied it.
        /// </summary>
        public TabbedDialogAction OnApply
        {
            get
            {
                return m_onApply;
            }
        }
    }
}
