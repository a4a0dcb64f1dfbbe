using System;
using System.ComponentModel;
using System.Windows.Input;
using Autodesk.AutoCAD.ApplicationServices;

namespace Autodesk.AutoCAD.Windows.Data
{
    /// <summary>
    /// A command of the in-place text editor's ribbon. With activeOnly (the default) it can run
    /// only while the editor is open; the others check for the editor themselves.
    /// </summary>
    public abstract class IPECommandBase : ICommand
    {
        private readonly bool mbActiveOnly;

        protected IPECommandBase()
            : this(true)
        {
        }

        protected IPECommandBase(bool activeOnly)
        {
            mbActiveOnly = activeOnly;
        }

        public event EventHandler CanExecuteChanged;

        protected void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual bool CanExecute(object parameter)
        {
            return !mbActiveOnly || Module1.IPEIsActive() != 0;
        }

        public virtual void Execute(object parameter)
        {
        }
    }

    /// <summary>
    /// Finds the ribbon's find text in the edited text, from the end of the selection on; a new
    /// find text starts again from the start.
    /// </summary>
    public class FindTextCommand : IPECommandBase, IDisposable
    {
        public FindTextCommand()
          : base(false)
        {
        }

        public override unsafe void Execute(object parameter)
        {
            string text = parameter == null ? null : (TextEditor.GetParameterValue(parameter) ?? parameter) as string;
            var ied = Module1.acedGetCurrentInplaceTextEditor();
            if (ied != null && !string.IsNullOrEmpty(text))
                Module1.fin__FindReplace__FindNext(ied, text);
        }

        internal void FindTextChanged()
        {
            OnCanExecuteChanged();
        }

        public void Dispose()
        {
        }
    }

    public partial class ContentSearchCommand
    {
        /// <summary>
        /// No content service is reached from here: the search is written to the command line.
        /// </summary>
        private void Seek(string query)
        {
            Application.DocumentManager?.MdiActiveDocument?.Editor.WriteMessage("\nContent search: " + query + "\n");
        }
    }

    public partial class TextEditor
    {
        internal unsafe TextEditor()
        {
            mFindReplaceCommand = new FindReplaceCommand();
            mImportCommand = new ImportCommand();
            mParagraphDialogCommand = new ParagraphDialogCommand();
            mFieldDialogCommand = new FieldDialogCommand();
            mCloseCommand = new CloseCommand();
            mLineSpacingMultiplesCommand = new LineSpacingMultiplesCommand();
            mClearLineSpaceCommand = new ClearLineSpaceCommand();
            mMoreLineSpaceCommand = new MoreLineSpaceCommand();
            mDefinedSymbolsCommand = new DefinedSymbolsCommand();
            mAttachmentPointCommand = new AttachmentPointCommand();
            mNumberingCommand = new NumberingCommand();
            mStaticColumnsCommand = new StaticColumnsCommand();
            mParagraphAlignmentOpionsCommand = new ParagraphAlignmentOpionsCommand();
            mCharacterSetCommand = new CharacterSetCommand();
            mOptionsCommand = new OptionsCommand();
            mBackgroundMaskCommand = new BackgroundMaskCommand();
            mColumnsSettingsDialogCommand = new ColumnsSettingsDialogCommand();
            mUppercaseCommand = new UppercaseCommand();
            mLowercaseCommand = new LowercaseCommand();
            mRedoCommand = new RedoCommand();
            mUndoCommand = new UndoCommand();
            mContentSearchCommand = new ContentSearchCommand();
            mFindTextCommand = new FindTextCommand();
            m_pIPEState = (IPEState*)Module1.@new((ulong)sizeof(IPEState));
        }

        /// <summary>
        /// The open editor's state, or the empty state when no editor is open.
        /// </summary>
        private unsafe IPEState State
        {
            get
            {
                IPEState* state = GetIPEState();
                return state == null ? default(IPEState) : *state;
            }
        }

        public bool IsBoldEnabled
        {
            get { return State.m_boldEnabled; }
        }
    }

    /// <summary>
    /// The in-place text editor as the bindings offer it.
    /// </summary>
    public sealed class InplaceTextEditor : TextEditor
    {
        internal InplaceTextEditor()
        {
        }

        internal static string UnmanagedResourceString(int id)
        {
            unsafe
            {
                return NativeMethods.LoadStringW(NativeMethods.hResDll, (uint)id);
            }
        }
    }
}
