/*
 * Acts as the bindable view model for the in-place text editor. Getters expose fixed command
 * objects and read formatting state, and setters forward each change to the native editor through
 * Module1.IPESendCommand as a tool code plus two numeric parameters. Module1.IPEGetUpdateUIFlag is
 * polled by Notify, which then has OnTextEditorChanged raise PropertyChanged for every bound name
 * so the UI re-reads all values. Font sizes can be dropped by ClearCollections, and Dispose frees
 * the native editor-state buffer and the find-text command.
 */
using System;
using System.ComponentModel;
using Windows = System.Windows;
using System.Windows.Input;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Publishing;
using System.Collections.ObjectModel;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Windows.Data
{
    public partial class TextEditor : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Raised through OnPropertyChanged, mostly in one large batch from OnTextEditorChanged,
        /// and once from the ColumnType setter.
        /// </summary>
        public virtual event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Command fields are readonly, so each ICommand property returns the same instance for the
        /// lifetime of this object and bindings never need to re-attach.
        /// </summary>
        private readonly FindReplaceCommand mFindReplaceCommand;
        private readonly ImportCommand mImportCommand;
        private readonly ParagraphDialogCommand mParagraphDialogCommand;
        private readonly FieldDialogCommand mFieldDialogCommand;
        private readonly CloseCommand mCloseCommand;
        private readonly LineSpacingMultiplesCommand mLineSpacingMultiplesCommand;
        private readonly ClearLineSpaceCommand mClearLineSpaceCommand;
        private readonly MoreLineSpaceCommand mMoreLineSpaceCommand;
        private readonly DefinedSymbolsCommand mDefinedSymbolsCommand;
        private readonly AttachmentPointCommand mAttachmentPointCommand;
        private readonly NumberingCommand mNumberingCommand;
        private readonly StaticColumnsCommand mStaticColumnsCommand;
        private readonly ParagraphAlignmentOpionsCommand mParagraphAlignmentOpionsCommand;
        private readonly CharacterSetCommand mCharacterSetCommand;
        private readonly OptionsCommand mOptionsCommand;
        private readonly BackgroundMaskCommand mBackgroundMaskCommand;
        private readonly ColumnsSettingsDialogCommand mColumnsSettingsDialogCommand;
        private readonly UppercaseCommand mUppercaseCommand;
        private readonly LowercaseCommand mLowercaseCommand;
        private readonly RedoCommand mRedoCommand;
        private readonly UndoCommand mUndoCommand;
        private readonly ContentSearchCommand mContentSearchCommand;
        private readonly FindTextCommand mFindTextCommand;
        /// <summary>
        /// Can be cleared, disposed and set to null by ClearCollections when the native side asks
        /// for a full refresh.
        /// </summary>
        private ObservableCollection<string> mFontSizes;
        private Collection<double> mLineSpacingFactors;
        private Collection<double> mStaticColumnsList;
        /// <summary>
        /// Native editor-state buffer. GetIPEState refreshes it in place, and DeleteIPEState
        /// releases it during Dispose.
        /// </summary>
        private unsafe IPEState* m_pIPEState;

        public ICommand FindReplace
        {
            get
            {
                return mFindReplaceCommand;
            }
        }
        public ICommand Import
        {
            get
            {
                return mImportCommand;
            }
        }
        public ICommand Close
        {
            get
            {
                return mCloseCommand;
            }
        }
        public ICommand FieldDialog
        {
            get
            {
                return mFieldDialogCommand;
            }
        }
        public ICommand ParagraphDialog
        {
            get
            {
                return mParagraphDialogCommand;
            }
        }
        public ICommand LineSpacingMultiples
        {
            get
            {
                return mLineSpacingMultiplesCommand;
            }
        }
        public ICommand ClearLineSpace
        {
            get
            {
                return mClearLineSpaceCommand;
            }
        }
        public ICommand MoreLineSpace
        {
            get
            {
                return mMoreLineSpaceCommand;
            }
        }
        public ICommand DefinedSymbols
        {
            get
            {
                return mDefinedSymbolsCommand;
            }
        }
        public ICommand AttachmentPoint
        {
            get
            {
                return mAttachmentPointCommand;
            }
        }
        public ICommand Numbering
        {
            get
            {
                return mNumberingCommand;
            }
        }
        public ICommand StaticColumns
        {
            get
            {
                return mStaticColumnsCommand;
            }
        }
        public ICommand ParagraphAlignmentOpions
        {
            get
            {
                return mParagraphAlignmentOpionsCommand;
            }
        }
        public ICommand CharacterSet
        {
            get
            {
                return mCharacterSetCommand;
            }
        }
        public ICommand Options
        {
            get
            {
                return mOptionsCommand;
            }
        }
        public ICommand BackgroundMask
        {
            get
            {
                return mBackgroundMaskCommand;
            }
        }
        public ICommand Uppercase
        {
            get
            {
                return mUppercaseCommand;
            }
        }
        public ICommand Lowercase
        {
            get
            {
                return mLowercaseCommand;
            }
        }
        public ICommand ColumnsSettingsDialog
        {
            get
            {
                return mColumnsSettingsDialogCommand;
            }
        }
        public ICommand Redo
        {
            get
            {
                return mRedoCommand;
            }
        }
        public ICommand Undo
        {
            get
            {
                return mUndoCommand;
            }
        }
        public ICommand ContentSearch
        {
            get
            {
                return mContentSearchCommand;
            }
            set
            {}
        }

        public ICommand QuickFindText
        {
            get
            {
                return mFindTextCommand;
            }
        }

        /// <summary>
        /// Italic uses the same availability rule as bold, so any change to IsBoldEnabled changes
        /// both properties.
        /// </summary>
        public bool IsItalicEnabled
        {
            get
            {
                return IsBoldEnabled;
            }
        }

        public bool Annotative
        {
            get { return State.m_annotative; }
            set
            {
                // The command passes no on/off value, only a tool code, so it is sent only when
                // the requested value differs from the current state; assigning the current value
                // does nothing.
                if (Annotative != value)
                {
                    Module1.IPESendCommand(IPETools.ANNOTATIVE, 0, 0);
                }
            }
        }

        public bool Speller
        {
            // The assigned value is not passed. Assigning true or false sends the same SETTINGS
            // sub-code 25, and the same holds for the other write-only flag setters below, each
            // with its own tool and sub-code.
            set
            {
                Module1.IPESendCommand(IPETools.SETTINGS, 25, 0);
            }
        }
        public bool Ruler
        {
            set
            {
                Module1.IPESendCommand(IPETools.RULER, 0, 0);
            }
        }
        public bool ShowToolbar
        {
            set
            {
                Module1.IPESendCommand(IPETools.SETTINGS, 21, 0);
            }
        }
        public bool OpaqueBackground
        {
            set
            {
                Module1.IPESendCommand(IPETools.SETTINGS, 9, 0);
            }
        }
        public bool InsertColumnBreak
        {
            set
            {
                Module1.IPESendCommand(IPETools.COLUMNS, 4, 0);
            }
        }
        public bool InsertField
        {
            set
            {
                Module1.IPESendCommand(IPETools.SETTINGS, 0, 0); 
            }
        }
        public bool AutoCAPS
        {
            get { return State.m_autoCaps; }
            set
            {
                // Same guard as Annotative: the SETTINGS 14 command carries no value, so it is
                // sent only when the value actually changes.
                if (AutoCAPS != value)
                {
                    Module1.IPESendCommand(IPETools.SETTINGS, 14, 0);
                }
            }
        }

        public IPEParagraphAlignmentType ParagraphAlignment
        {
            get { return (IPEParagraphAlignmentType)State.m_paragraphAlignment; }
            set
            {
                // The enum value itself goes in the first parameter; the command is skipped when
                // alignment already matches the value read from State.
                if (value != ParagraphAlignment)
                {
                    Module1.IPESendCommand(IPETools.PARAGRAPH, (long)value, 0);
                }
            }
        }

        public IPEColumnType ColumnType
        {
            // ColumnType, DynamicColumnType and StaticColumnType all send COLUMNS with their enum
            // cast to long as the first parameter. Only this setter also raises a change
            // notification for its own name.
            set
            {
                Module1.IPESendCommand(IPETools.COLUMNS, (long)value, 0);
                string info = "ColumnType";
                OnPropertyChanged(info);
            }
        }
        
        public IPEDynamicColumnType DynamicColumnType
        {
            set
            {
                Module1.IPESendCommand(IPETools.COLUMNS, (long)value, 0);
            }
        }

        public IPEStaticColumnType StaticColumnType
        {
            set
            {
                Module1.IPESendCommand(IPETools.COLUMNS, (long)value, 0);
            }

        }

        public IPEAttachmentPoint AttachmentPointType
        {
            set
            {
                // The enum value is shifted down by one into the second parameter, so an enum
                // value of 1 is sent as 0.
                Module1.IPESendCommand(IPETools.ATTACHMENT, 0, (long)value - 1);
            }
        }

        public IPENumberingType NumberingType
        {
            set
            {
                IPENumberingType type = value;
                long param = 0;
                // Maps each enum member to the native numeric code. Upper-case letters send 3 and
                // lower-case letters send 2, so NumberingLetterLower sends 2. NumberingOff and any
                // unlisted value both send 0.
                switch(type)
                {
                    case IPENumberingType.NumberingOff:
                        param = 0;
                        break;
                    case IPENumberingType.NumberingBullet:
                        param = 1;
                        break;
                    case IPENumberingType.NumberingLetterUpper:
                        param = 3;
                        break;
                    case IPENumberingType.NumberingLetterLower:
                        param = 2;
                        break;
                    case IPENumberingType.NumberingNumber:
                        param = 4;
                        break;
                    default:
                        param = 0;
                        break;
                }
                Module1.IPESendCommand(IPETools.NUMBERING, param, 0);
            }
        }

        public LineSpacingTypes LineSpacingType
        {
            set
            {
                // Like AttachmentPointType, the enum is sent in the second parameter minus one: an
                // enum value of 3 is sent as 2.
                Module1.IPESendCommand(IPETools.LINESPACING, 0, (long)value - 1);
            }
        }

        public Autodesk.AutoCAD.Colors.Color Color
        {
            set
            {
                // A null color is ignored and nothing is sent.
                if(value != null)
                {
                    // Takes the native color owned by the managed wrapper and passes it to the
                    // editor by pointer, without copying it into a managed value.
                    IntPtr p = ((DisposableWrapper)value).UnmanagedObject;
                    unsafe
                    {
                        AcCmColor* acm_p = (AcCmColor*)p.ToPointer();
                        Module1.IPESendCommand(IPETools.COLOR, acm_p, 0);
                    }
                    // Keeps the wrapper reachable until after the native call, so it cannot be
                    // collected and release its native color while the pointer is still in use.
                    GC.KeepAlive(value);
                }
            }
        }

        public double LineSpacingFactor
        {
            set
            {
                // The cast to long truncates toward zero, so a factor of 1.5 is sent as 1 and 0.75
                // is sent as 0.
                Module1.IPESendCommand(IPETools.LINESPACING, 0, (long)value);
            }
        }

        public bool IsActive
        {
            get
            {
                // The native call returns an integer flag, and any nonzero value means the editor
                // is active.
                return Module1.IPEIsActive() != 0;
            }
        }

        internal void OnPropertyChanged(string info)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }

        private unsafe void DeleteIPEState()
        {
            // A null pointer is skipped. Otherwise flr is called on the state before delete
            // releases it.
            IPEState* ipestate = m_pIPEState;
            if(ipestate != null)
            {
                Module1.flr(ipestate);
                Module1.delete(ipestate);
            }
        }

        /// <summary>
        /// Raises PropertyChanged for every bindable name so that WPF bindings re-read all values
        /// after any editor change. The sender and e arguments are not used, which is why Notify
        /// passes null for both. Each string must match a property name exactly, and a property
        /// left out of this list will not refresh.
        /// </summary>
        internal void OnTextEditorChanged(object sender, Autodesk.AutoCAD.Runtime.VariableChangedEventArgs e)
        {
            string info;

            info = "IsActive";
            OnPropertyChanged(info);
            info = "Bold";
            OnPropertyChanged(info);
            info = "IsBoldEnabled";
            OnPropertyChanged(info);
            info = "Italic";
            OnPropertyChanged(info);
            info = "IsItalicEnabled";
            OnPropertyChanged(info);
            info = "Underline";
            OnPropertyChanged(info);
            info = "IsUnderlineEnabled";
            OnPropertyChanged(info);
            info = "Overline";
            OnPropertyChanged(info);
            info = "IsOverlineEnabled";
            OnPropertyChanged(info);
            info = "Annotative";
            OnPropertyChanged(info);
            info = "IsAnnotativeEnabled";
            OnPropertyChanged(info);
            info = "Speller";
            OnPropertyChanged(info);
            info = "Ruler";
            OnPropertyChanged(info);
            info = "IsRulerEnabled";
            OnPropertyChanged(info);
            info = "IsRulerChecked";
            OnPropertyChanged(info);
            info = "ShowToolbar";
            OnPropertyChanged(info);
            info = "OpaqueBackground";
            OnPropertyChanged(info);
            info = "InsertColumnBreak";
            OnPropertyChanged(info);
            info = "InsertField";
            OnPropertyChanged(info);
            info = "CurrentFont";
            OnPropertyChanged(info);
            info = "LineSpacingType";
            OnPropertyChanged(info);
            info = "TrackingFactor";
            OnPropertyChanged(info);
            this.OnPropertyChanged("ObliqueAngle");
            this.OnPropertyChanged("WidthScale");
            this.OnPropertyChanged("TextHeight");
            this.OnPropertyChanged("TextStyle");
            this.OnPropertyChanged("Color");
            this.OnPropertyChanged("LineSpacingFactor");
            this.OnPropertyChanged("IsLineSpacingFactorAvailable");
            this.OnPropertyChanged("StaticColumnsList");
            this.OnPropertyChanged("Redo");
            this.OnPropertyChanged("Undo");
            this.OnPropertyChanged("IsUndoEnabled");
            this.OnPropertyChanged("IsRedoEnabled");
            this.OnPropertyChanged("IsColumnsEnabled");
            this.OnPropertyChanged("ParagraphAlignment");
            this.OnPropertyChanged("IsParagraphAlignmentAvailable");
            this.OnPropertyChanged("ColumnType");
            this.OnPropertyChanged("DynamicColumnType");
            this.OnPropertyChanged("StaticColumnType");
            this.OnPropertyChanged("AttachmentPoint");
            this.OnPropertyChanged("AttachmentPointType");
            this.OnPropertyChanged("NumberingAvailable");
            this.OnPropertyChanged("NumberingType");
            this.OnPropertyChanged("IsAutoListEnabled");
            this.OnPropertyChanged("IsTabOnlyDelimiterEnabled");
            this.OnPropertyChanged("AutoCAPS");
            this.OnPropertyChanged("IsChangeCaseAvailable");
            this.OnPropertyChanged("HaveSelection");
            this.OnPropertyChanged("IsOpaqueBackgroundEnabled");
            this.OnPropertyChanged("IsShowToolbarEnabled");
            this.OnPropertyChanged("IsSpellerEnabled");
            this.OnPropertyChanged("IsWysiwyg");
            this.OnPropertyChanged("FontSizes");
        }

        internal void Notify()
        {
            // 0 means there is nothing to refresh. 1 means a full refresh that first drops the
            // cached collections. Any other nonzero value refreshes the bindings only.
            int updateUIFlag = Module1.IPEGetUpdateUIFlag();
            if(updateUIFlag != 0)
            {
                if(updateUIFlag == 1)
                {
                    // Acts on the application-wide InplaceTextEditor binding object, not
                    // necessarily on this instance.
                    Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.InplaceTextEditor.ClearCollections();
                }

                Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.InplaceTextEditor.OnTextEditorChanged(null, null);
                // Resets the flag after refreshing, so the next Notify call does not report the
                // same change again.
                Module1.IPESetUpdateUIFlag(0);
            }
        }

        internal void ClearCollections()
        {
            if(mFontSizes != null)
            {
                // Clears the collection before disposing and dropping it, so any view still bound
                // to the old instance sees it empty.
                mFontSizes.Clear();
                // ObservableCollection is disposed only if this runtime type implements
                // IDisposable; otherwise the field is simply set to null.
                IDisposable p = mFontSizes as IDisposable;
                if(p != null)
                {
                    p.Dispose();
                }
                mFontSizes = null;
            }
        }

        internal void FindTextChanged()
        {
            // Forwards the notification to the find-text command, which owns the state for quick
            // find.
            mFindTextCommand.FindTextChanged();
        }

        internal static object GetParameterValue(object parameter)
        {
            // Looks for a property named CommandParameter on the object with ignoreCase set to
            // true, so differently cased names also match.
            PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(parameter).Find("CommandParameter", true);
            if (propertyDescriptor == null)
            {
                // Returns null when the object has no such property.
                return null;
            }
            return propertyDescriptor.GetValue(parameter);
        }

        /// <summary>
        /// Returns null when the editor is inactive or when IPEGetState fails. Otherwise it refills
        /// the existing m_pIPEState buffer with the current state and returns that same pointer, so
        /// no new allocation is made.
        /// </summary>
        private unsafe IPEState* GetIPEState()
        {
            if (Module1.IPEIsActive() == 0)
            {
                return null;
            }
            else if (Module1.IPEGetState(m_pIPEState))
            {
                return m_pIPEState;
            }
            return null;

        }

        /// <summary>
        /// Returns the buffer as it is, without asking the native side, so the contents reflect the
        /// last successful GetIPEState call.
        /// </summary>
        private unsafe IPEState* GetIPECurrentState()
        {
            return m_pIPEState;
        }

        protected virtual void Dispose(bool disposing)
        {
            // When called with disposing false, nothing is released.
            if(disposing)
            {
                // The finally block disposes the find-text command even if releasing the native
                // state throws.
                try
                {
                    DeleteIPEState();
                }
                finally
                {
                    mFindTextCommand.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime that no finalizer needs to run for this object, since cleanup has
            // already been done.
            GC.SuppressFinalize(this);
        }
    }
}
