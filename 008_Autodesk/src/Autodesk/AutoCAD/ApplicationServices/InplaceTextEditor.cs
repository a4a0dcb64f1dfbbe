/*
 * Exposes the native in-place text editor to managed code as a thin wrapper. Each member fetches
 * the native pointer through GetImpObj and forwards to one native entry point. Current wraps
 * whichever editor the native side reports as active, and Invoke opens the editor on an MText
 * entity with a settings object built beforehand with InplaceTextEditorSettings. SpellerEnabled
 * and Wysiwyg are set by reading the native state and toggling only on a mismatch, while the other
 * setters pass the value straight through. Every member calls GC.KeepAlive after the native call,
 * and the wrapper never frees the native editor.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Colors;

namespace Autodesk.AutoCAD.ApplicationServices
{
    using Interop = Autodesk.AutoCAD.Runtime.Interop;
    [Wrapper("AcEdInplaceTextEditor")]
    public partial class InplaceTextEditor : TextEditor
    {
        /// <summary>
        /// Undo categories recorded by AddUndoMarker. AddUndoMarker converts each value to the
        /// native TextUndoType by number, so every member's number must equal its native
        /// counterpart. Renumbering a member, or inserting one in the middle, would silently record
        /// a different category. Numbering starts at 1 and there is no zero member.
        /// </summary>
        public enum TextUndoType
        {
            UndoTyping = 1,
            UndoBoldOn = 2,
            UndoBoldOff = 3,
            UndoItalicOn = 4,
            UndoItalicOff = 5,
            UndoUnderlineOn = 6,
            UndoUnderlineOff = 7,
            UndoOverlineOn = 8,
            UndoOverlineOff = 9,
            UndoFont = 10,
            UndoHeight = 11,
            UndoColor = 12,
            UndoObliqueAngle = 13,
            UndoWidthScale = 14,
            UndoTrackingFactor = 15,
            UndoLanguage = 16,
            UndoBackspace = 17,
            UndoDelete = 18,
            UndoPaste = 19,
            UndoCut = 20,
            UndoStack = 21,
            UndoUnstack = 22,
            UndoStackProperties = 23,
            UndoFieldInsert = 24,
            UndoFieldConvert = 25,
            UndoFieldUpdate = 26,
            UndoSymbolInsert = 27,
            UndoAutoField = 28,
            UndoAutoStack = 29,
            UndoAutoSymbol = 30,
            UndoAutoDTextEscape = 31,
            UndoAutoMifOrCif = 32,
            UndoAutoDimension = 33,
            UndoAutoDimBreak = 34,
            UndoAutoSpell = 35,
            UndoStyle = 36,
            UndoAttachment = 37,
            UndoChangeCase = 38,
            UndoImportText = 39,
            UndoCombineParagraphs = 40,
            UndoRemoveCharFormatting = 41,
            UndoRemoveParaFormatting = 42,
            UndoRemoveAllFormatting = 43,
            UndoReplaceAll = 44,
            UndoReplace = 45,
            UndoParagraphAttributes = 46,
            UndoSetDefinedWidth = 47,
            UndoSetDefinedHeight = 48,
            UndoCharAttributes = 49,
            UndoWipeout = 50,
            UndoDimensionInsert = 51,
            UndoDimBreakInsert = 52,
            UndoCustomConvert = 53,
            UndoDeleteAndMoveSelection = 54,
            UndoParagraphNumbering = 55,
            UndoCursorAttributes = 56,
            UndoColumns = 57,
            UndoAnnoState = 58,
            UndoDimensionTweak = 59,
            UndoDimensionSymbol = 60,
            UndoDimensionTemplate = 61
        }
        /// <summary>
        /// Wraps an existing native pointer and hands autoDelete to the base wrapper.
        /// DeleteUnmanagedObject below is empty, so no native memory is released whichever value is
        /// passed.
        /// </summary>
        internal InplaceTextEditor(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) {}
        /// <summary>
        /// Reads the raw native pointer held by the wrapper. GC.KeepAlive keeps this object
        /// reachable until the pointer has been read. Callers repeat the call after their own
        /// native call for the same reason, so the wrapper cannot be collected while native code
        /// uses its pointer.
        /// </summary>
        internal unsafe AcEdInplaceTextEditor* GetImpObj()
        {
            var obj = UnmanagedObject.ToPointer();
            GC.KeepAlive(this);
            return (AcEdInplaceTextEditor*)obj;
        }
        /// <summary>
        /// Builds a fresh wrapper with autoDelete false on every read. Two reads therefore give
        /// distinct managed objects over the same native editor, and disposing one of them does not
        /// destroy the editor.
        /// </summary>
        public static unsafe InplaceTextEditor Current
        {
            get
            {
                var value = AcEdInplaceTextEditor_current();
                return new InplaceTextEditor(new IntPtr(value), false);
            }
        }
        /// <summary>
        /// Opens the in-place editor on the given MText using the settings' native object. Both
        /// arguments are dereferenced in managed code before the native call, so a null mtext or
        /// null settings raises NullReferenceException there instead of reaching native code. The
        /// native status goes to Interop.Check.
        /// </summary>
        public static unsafe void Invoke(MText mtext, InplaceTextEditorSettings settings)
        {
            var value = settings.GetImpObj();
            var value2 = mtext.UnmanagedObject.ToPointer();
            Interop.Check(AcDbMText_invokeInplaceEditor((AcDbMText*)value2, value));
        }
        /// <summary>
        /// The getter is marked for one-byte boolean marshalling (UnmanagedType.U1), as is every
        /// bool accessor in this class.
        /// </summary>
        public unsafe bool CanUndo
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditor_get_canUndo(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
        }
        /// <summary>
        /// Undo and Redo pair with CanUndo and CanRedo, which report whether a step is available.
        /// The native status of each action is passed to Interop.Check.
        /// </summary>
        public unsafe void Undo()
        {
            Interop.Check(InplaceTextEditor_undo(GetImpObj()));
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Records an undo boundary of the given category. The managed value is cast to the native
        /// enum by number without validation, so an integer cast to TextUndoType outside the named
        /// range is passed along unchanged.
        /// </summary>
        public unsafe void AddUndoMarker(InplaceTextEditor.TextUndoType undoType)
        {
            Interop.Check(InplaceTextEditor_addUndoMarker(GetImpObj(), (AcEdInplaceTextEditor.TextUndoType)undoType));
            GC.KeepAlive(this);
        }
        public unsafe bool CanRedo
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditor_get_canRedo(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
        }
        public unsafe void Redo()
        {
            Interop.Check(InplaceTextEditor_redo(GetImpObj()));
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Read and written directly. The setter's native status goes to Interop.Check, while the
        /// getter returns the native value as it is.
        /// </summary>
        public unsafe bool Annotative
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditor_get_annotative(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.Check(InplaceTextEditor_set_annotative(GetImpObj(), value));
                GC.KeepAlive(this);
            }
        }
        public unsafe bool TableCell
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditor_get_tableCell(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
        }
        public unsafe bool SimpleMText
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditor_get_simpleMText(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
        }
        public unsafe bool Text
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditor_get_text(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
        }
        public unsafe bool MultiAttribute
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditor_get_multiAttribute(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
        }
        public unsafe bool ParagraphSupported
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditor_get_paragraphSupported(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
        }
        public unsafe bool SpellerEnabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditor_get_spellerEnabled(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
            // Only a toggle call is available here, so the setter reads the current state first
            // and calls toggleSpeller only when it differs. For example, with the speller on,
            // assigning false toggles once, while assigning true does nothing. No status is
            // checked on this path.
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                var value2 = InplaceTextEditor_get_spellerEnabled(GetImpObj());
                if (value != value2)
                {
                    InplaceTextEditor_toggleSpeller(GetImpObj());
                    GC.KeepAlive(this);
                    return;
                }
                GC.KeepAlive(this);
            }
        }
        public unsafe bool RulerSupported
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditor_get_rulerSupported(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
        }
        public unsafe bool RulerHidden
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditor_get_rulerHidden(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                InplaceTextEditor_set_rulerHidden(GetImpObj(), value);
                GC.KeepAlive(this);
            }
        }
        public unsafe bool OpaqueBackground
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditor_get_opaqueBackground(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                InplaceTextEditor_set_opaqueBackground(GetImpObj(), value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Has no setter. InplaceTextEditorSettings.EditFlags separately offers a
        /// ForceOpaqueBackground bit that can be set before Invoke.
        /// </summary>
        public unsafe bool ForcedOpaqueBackground
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditor_get_forcedOpaqueBackground(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
        }
        public unsafe bool ToolbarHidden
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditor_get_toolbarHidden(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                InplaceTextEditor_set_toolbarHidden(GetImpObj(), value);
                GC.KeepAlive(this);
            }
        }
        public unsafe bool ToolbarOptionHidden
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditor_get_toolbarOptionHidden(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                InplaceTextEditor_set_toolbarOptionHidden(GetImpObj(), value);
                GC.KeepAlive(this);
            }
        }
        public unsafe bool CanExitEditor
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditor_get_canExitEditor(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                InplaceTextEditor_set_canExitEditor(GetImpObj(), value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Unpacks a packed native integer with red in the low byte, green in the next byte and
        /// blue in the third; the top byte is ignored. For example, 0x00FF8000 gives red 0x00,
        /// green 0x80 and blue 0xFF, that is RGB(0, 128, 255).
        /// </summary>
        public unsafe Autodesk.AutoCAD.Colors.Color LayerColor
        {
            get
            {
                var value = InplaceTextEditor_get_layerColor(GetImpObj());
                var value2 = Autodesk.AutoCAD.Colors.Color.FromRgb((byte)value, (byte)(value >> 8), (byte)(value >> 16));
                GC.KeepAlive(this);
                return value2;
            }
        }
        /// <summary>
        /// The member name is used as spelled. The native integer is cast to
        /// TextEditorParagraph.AlignmentType by value with no range check, so an unknown number
        /// comes back as an unnamed enum value.
        /// </summary>
        public unsafe TextEditorParagraph.AlignmentType alginment
        {
            get
            {
                var value = InplaceTextEditor_get_alignment(GetImpObj());
                GC.KeepAlive(this);
                return (TextEditorParagraph.AlignmentType)value;
            }
        }
        public unsafe bool Wysiwyg
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditor_get_wysiwyg(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
            // Uses the same read-then-toggle pattern as SpellerEnabled. toggleWysiwyg runs only
            // when the requested value differs from the current one, so assigning the same value
            // repeatedly changes nothing.
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                if (value != InplaceTextEditor_get_wysiwyg(GetImpObj()))
                {
                    InplaceTextEditor_toggleWysiwyg(GetImpObj());
                    GC.KeepAlive(this);
                    return;
                }
                GC.KeepAlive(this);
            }
        }
        public unsafe bool UndoRecordingDisabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditor_get_undoRecordingDisabled(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // Unlike the ruler, background and toolbar setters above, this setter passes its
                // native status to Interop.Check.
                Interop.Check(InplaceTextEditor_set_undoRecordingDisabled(GetImpObj(), value));
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// CanCut, CanCopy and CanPaste report whether the matching Cut, Copy and Paste calls below
        /// are currently available.
        /// </summary>
        public unsafe bool CanCut
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditor_get_canCut(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
        }
        public unsafe bool CanCopy
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditor_get_canCopy(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
        }
        public unsafe bool CanPaste
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditor_get_canPaste(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
        }
        public unsafe void Cut()
        {
            Interop.Check(InplaceTextEditor_cut(GetImpObj()));
            GC.KeepAlive(this);
        }
        public unsafe void Copy()
        {
            Interop.Check(InplaceTextEditor_copy(GetImpObj()));
            GC.KeepAlive(this);
        }
        public unsafe void Paste()
        {
            Interop.Check(InplaceTextEditor_paste(GetImpObj()));
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Calls a separate native entry point from Paste, and its status likewise goes to
        /// Interop.Check.
        /// </summary>
        public unsafe void PasteWithoutFormats()
        {
            Interop.Check(InplaceTextEditor_paste_withoutformats(GetImpObj()));
            GC.KeepAlive(this);
        }
        /// <summary>
        /// DrawHightlight, RemoveHightlight and OtherSymbol call native code without passing any
        /// result to Interop.Check; their names are used as spelled.
        /// </summary>
        public unsafe void DrawHightlight()
        {
            InplaceTextEditor_drawHightlight(GetImpObj());
            GC.KeepAlive(this);
        }
        public unsafe void RemoveHightlight()
        {
            InplaceTextEditor_removeHightlight(GetImpObj());
            GC.KeepAlive(this);
        }
        public unsafe void OtherSymbol()
        {
            InplaceTextEditor_otherSymbol(GetImpObj());
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Each dialog method from here on opens a native dialog for this editor and passes the
        /// returned status to Interop.Check.
        /// </summary>
        public unsafe void ParagraphDialog()
        {
            Interop.Check(InplaceTextEditor_paragraphDialog(GetImpObj()));
            GC.KeepAlive(this);
        }
        public unsafe void WipeoutDialog()
        {
            Interop.Check(InplaceTextEditor_wipeoutDialog(GetImpObj()));
            GC.KeepAlive(this);
        }
        /// <summary>
        /// staticColumnCount is passed to native code unchanged; no range check is made on the
        /// managed side.
        /// </summary>
        public unsafe void ColumnsDialog(int staticColumnCount)
        {
            Interop.Check(InplaceTextEditor_columnsDialog(GetImpObj(), staticColumnCount));
            GC.KeepAlive(this);
        }
        public unsafe void FindAndReplaceDialog()
        {
            Interop.Check(InplaceTextEditor_findAndReplaceDialog(GetImpObj()));
            GC.KeepAlive(this);
        }
        public unsafe void ImportTextDialog()
        {
            Interop.Check(InplaceTextEditor_importTextDialog(GetImpObj()));
            GC.KeepAlive(this);
        }
        /// <summary>
        /// A null field is accepted and sends a null native field pointer. Only the non-null branch
        /// reads field.UnmanagedObject, so null does not raise in managed code. Otherwise the
        /// field's own native pointer is passed alongside the editor's.
        /// </summary>
        public unsafe void FieldDialog(Field field)
        {
            if (field == null)
            {
                Interop.Check(InplaceTextEditor_fieldDialog(GetImpObj(), null));
            }
            else
            {
                var impObj = GetImpObj();
                void* value;
                var intPtr = field.UnmanagedObject;
                value = intPtr.ToPointer();
                Interop.Check(InplaceTextEditor_fieldDialog(impObj, (AcDbField*)value));
            }
            GC.KeepAlive(this);
        }
        public unsafe void SpellSettingDialog()
        {
            Interop.Check(InplaceTextEditor_spellSettingDialog(GetImpObj()));
            GC.KeepAlive(this);
        }
        public unsafe void SpellDictionaryDialog()
        {
            Interop.Check(InplaceTextEditor_spellDictionaryDialog(GetImpObj()));
            GC.KeepAlive(this);
        }
        public unsafe void HightlightColorDialog()
        {
            Interop.Check(InplaceTextEditor_hightlightColorDialog(GetImpObj()));
            GC.KeepAlive(this);
        }
        public unsafe void HelpDialog()
        {
            Interop.Check(InplaceTextEditor_helpDialog(GetImpObj()));
            GC.KeepAlive(this);
        }
        public unsafe void NewFeatureWorkShop()
        {
            Interop.Check(InplaceTextEditor_newFeatureWorkShop(GetImpObj()));
            GC.KeepAlive(this);
        }
        public unsafe void StackPropertyDialog()
        {
            Interop.Check(InplaceTextEditor_stackPropertyDialog(GetImpObj()));
            GC.KeepAlive(this);
        }
        /// <summary>
        /// columnCount is forwarded unchanged to native code, and the native status goes to
        /// Interop.Check.
        /// </summary>
        public unsafe void SetStaticColumnsWithCount(int columnCount)
        {
            Interop.Check(InplaceTextEditor_set_staticColumnsWithCount(GetImpObj(), columnCount));
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Empty, so disposing or finalizing a wrapper leaves the native editor untouched. This
        /// lets the many wrappers that Current hands out share one native editor without any of
        /// them releasing it.
        /// </summary>
        protected unsafe override void DeleteUnmanagedObject()
        {
        }
    }
}
