// Stand-in for the native in-place text editor: the editor that an MText's invokeInplaceEditor
// opens (AcEdInplaceTextEditor and its settings, as 008's ApplicationServices.InplaceTextEditor
// wraps them) and the IPE functions of Module1 that the ribbon's text editor (Windows.Data)
// calls. One session edits one MText: each change goes straight into the MText's contents or
// attachment, and can be undone and redone; the editor's native dialogs and menus are not shown.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using StandIn;
using Snapshot = System.ValueTuple<string, Autodesk.AutoCAD.DatabaseServices.AttachmentPoint, Autodesk.AutoCAD.DatabaseServices.ColumnType, int, double>;

/// <summary>
/// Only one MText is edited at a time: Open closes any current session before making a new one, and
/// the Module1 and InplaceTextEditor wrappers find the session behind a native pointer through
/// Native.Get and forward each call to it. Text, case, numbering, column, spacing and attachment
/// edits first push a snapshot of contents, attachment, columns and line spacing onto the undo list
/// and clear redo, unless undo recording is off or an undo action is open; the edit then writes
/// straight into the MText. Undo and redo move snapshots between the two lists and clamp the
/// selection. Changes raise UpdateUIFlag to 2 only while it is 0, so a pending 1 survives until the
/// ribbon resets it.
/// </summary>
internal enum IPETools { ANNOTATIVE, SETTINGS, RULER, COLUMNS, PARAGRAPH, ATTACHMENT, NUMBERING, LINESPACING, COLOR }

internal unsafe partial struct AcEdInplaceTextEditor
{
    internal enum TextUndoType { kAttachmentPointChanged = 37 }
    internal enum TextColumnType { kNoColumns = 0, kStaticColumns = 1, kDynamicColumns = 2 }
}

internal unsafe partial struct AcEdInplaceTextEditorSettings
{
    internal enum EntityType { kDefault = 0, kTableCell = 1, kMultiAttribute = 2 }
}

internal unsafe partial struct AcDbTextEditor { }
internal unsafe partial struct AcDbField { }

internal unsafe partial struct AcDbMText
{
    internal enum AttachmentPoint { kTopLeft = 1, kTopCenter, kTopRight, kMiddleLeft, kMiddleCenter, kMiddleRight, kBottomLeft, kBottomCenter, kBottomRight }
}

/// <summary>The editor's state as the ribbon reads it.</summary>
internal unsafe partial struct IPEState
{
    internal bool m_annotative;
    internal bool m_autoCaps;
    internal bool m_boldEnabled;
    internal int m_paragraphAlignment;
}

/// <summary>What an editor is opened with (AcEdInplaceTextEditorSettings).</summary>
internal sealed class IpeSettings
{
    internal int Flags, Type;
    internal bool TabSupported, SimpleMText;
    internal double DefinedHeight;
}

/// <summary>An editing session over one MText (AcEdInplaceTextEditor).</summary>
internal sealed class IpeSession
{
    internal static IpeSession Current;

    /// <summary>0: nothing new for the ribbon; 1: an editor opened or closed; 2: the editor changed.</summary>
    internal static int UpdateUIFlag;

    private static string s_clipboard = "";

    internal readonly MText Text;
    internal readonly IpeSettings Settings;
    private readonly List<Snapshot> mUndo = new List<Snapshot>();
    private readonly List<Snapshot> mRedo = new List<Snapshot>();
    private int mUndoAction;

    internal int SelectionStart, SelectionLength;
    internal bool SpellerEnabled = true, RulerHidden, OpaqueBackground, ToolbarHidden, ToolbarOptionHidden, CanExitEditor = true, Wysiwyg = true, UndoRecordingDisabled, AutoCaps;
    internal int Alignment;

    private IpeSession(MText text, IpeSettings settings)
    {
        Text = text;
        Settings = settings;
        // Flags: 2 selects all of the text, 4 puts the cursor at its end.
        int length = Contents.Length;
        SelectionStart = (settings.Flags & 4) != 0 ? length : 0;
        SelectionLength = (settings.Flags & 2) != 0 ? length : 0;
    }

    internal static unsafe IpeSession Of(void* editor) => Native.Get<IpeSession>(editor) ?? throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NullPtr);

    internal static int Open(MText text, IpeSettings settings)
    {
        if (text == null || settings == null)
            return (int)ErrorStatus.NullPtr;
        Current?.Close();
        Current = new IpeSession(text, settings);
        UpdateUIFlag = 1;
        return 0;
    }

    internal void Close()
    {
        if (Current == this)
            Current = null;
        Native.Release(Native.PointerOf(this));
        UpdateUIFlag = 1;
    }

    internal string Contents => Text.Contents ?? "";

    internal bool Annotative
    {
        get => Text.Annotative == AnnotativeStates.True;
        set { Text.Annotative = value ? AnnotativeStates.True : AnnotativeStates.False; Changed(); }
    }

    private void Changed()
    {
        if (UpdateUIFlag == 0)
            UpdateUIFlag = 2;
    }

    private void Record()
    {
        if (UndoRecordingDisabled || mUndoAction > 0)
            return;
        mUndo.Add(Snapshot());
        mRedo.Clear();
    }

    internal void BeginUndoAction()
    {
        Record();
        mUndoAction++;
    }

    internal void EndUndoAction()
    {
        if (mUndoAction > 0)
            mUndoAction--;
    }

    internal bool CanUndo => mUndo.Count > 0;
    internal bool CanRedo => mRedo.Count > 0;

    internal void Undo() => Step(mUndo, mRedo);
    internal void Redo() => Step(mRedo, mUndo);

    /// <summary>What undo restores: the text's contents, attachment, columns and line spacing.</summary>
    private Snapshot Snapshot() => (Contents, Text.Attachment, Text.ColumnType, Text.ColumnCount, Text.LineSpacingFactor);

    private void Step(List<Snapshot> from, List<Snapshot> to)
    {
        if (from.Count == 0)
            return;
        to.Add(Snapshot());
        (Text.Contents, Text.Attachment, Text.ColumnType, Text.ColumnCount, Text.LineSpacingFactor) = from[from.Count - 1];
        from.RemoveAt(from.Count - 1);
        SelectionStart = Math.Min(SelectionStart, Contents.Length);
        SelectionLength = Math.Min(SelectionLength, Contents.Length - SelectionStart);
        Changed();
    }

    internal string Selected => Contents.Substring(SelectionStart, SelectionLength);

    /// <summary>Puts text in place of the selection, as typing or pasting does.</summary>
    internal void Replace(string text)
    {
        Record();
        Text.Contents = Contents.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, text);
        SelectionStart += text.Length;
        SelectionLength = 0;
        Changed();
    }

    /// <summary>Changes the case of the selected text, leaving the letters of its format codes (\P, \C …); the selection stays.</summary>
    internal void ChangeCase(bool upper)
    {
        Record();
        char[] chars = Selected.ToCharArray();
        for (int i = 0; i < chars.Length; i++)
            if (SelectionStart + i == 0 || Contents[SelectionStart + i - 1] != '\\')
                chars[i] = upper ? char.ToUpper(chars[i]) : char.ToLower(chars[i]);
        Text.Contents = Contents.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, new string(chars));
        Changed();
    }

    /// <summary>Numbers the paragraphs (parted by \P) that the selection touches, "1. ", "2. " …, and selects them.</summary>
    internal void Number()
    {
        Record();
        string[] paragraphs = Contents.Split(new[] { "\\P" }, StringSplitOptions.None);
        var text = new System.Text.StringBuilder();
        int at = 0, number = 0, first = -1, last = 0, end = SelectionStart + SelectionLength;
        for (int i = 0; i < paragraphs.Length; at += paragraphs[i].Length + 2, i++)
        {
            if (i > 0)
                text.Append("\\P");
            bool touched = at <= end && at + paragraphs[i].Length >= SelectionStart;
            if (touched && first < 0)
                first = text.Length;
            if (touched)
                text.Append(++number).Append(". ");
            text.Append(paragraphs[i]);
            if (touched)
                last = text.Length;
        }
        Text.Contents = text.ToString();
        SelectionStart = first;
        SelectionLength = last - first;
        Changed();
    }

    internal bool CanCopy => SelectionLength > 0;
    internal bool CanPaste => s_clipboard.Length > 0;

    internal void Copy()
    {
        if (CanCopy)
            s_clipboard = Selected;
    }

    internal void Cut()
    {
        if (!CanCopy)
            return;
        Copy();
        Replace("");
    }

    internal void Paste() => Replace(s_clipboard);

    /// <summary>Mode 0, 1 or 2: no, static or dynamic columns; a static count is kept.</summary>
    internal void SetColumns(int mode, int count)
    {
        if (mode < 0 || mode > 2)
            return;
        Record();
        Text.ColumnType = (ColumnType)mode;
        if (mode == (int)ColumnType.StaticColumns)
            Text.ColumnCount = count;
        Changed();
    }

    internal void SetLineSpacingFactor(double factor)
    {
        Record();
        Text.LineSpacingFactor = factor;
        Changed();
    }

    internal void SetAttachment(AttachmentPoint attachment)
    {
        Record();
        Text.Attachment = attachment;
        Changed();
    }

    /// <summary>Selects the next place the text is found, from the end of the selection, wrapping round.</summary>
    internal void FindNext(string text)
    {
        int at = Contents.IndexOf(text, SelectionStart + SelectionLength, StringComparison.CurrentCultureIgnoreCase);
        if (at < 0)
            at = Contents.IndexOf(text, StringComparison.CurrentCultureIgnoreCase);
        if (at < 0)
            return;
        SelectionStart = at;
        SelectionLength = text.Length;
        Changed();
    }

    /// <summary>A ribbon tool, as IPESendCommand sends it; numbering and line spacing types are not kept here.</summary>
    internal void Send(IPETools tool, long value, long extra)
    {
        switch (tool)
        {
            case IPETools.ANNOTATIVE: Annotative = !Annotative; break;
            case IPETools.RULER: RulerHidden = !RulerHidden; break;
            case IPETools.SETTINGS:
                if (value == 9) OpaqueBackground = !OpaqueBackground;
                else if (value == 14) AutoCaps = !AutoCaps;
                else if (value == 21) ToolbarHidden = !ToolbarHidden;
                else if (value == 25) SpellerEnabled = !SpellerEnabled;
                break;
            case IPETools.COLUMNS:
                if (value == 4) Replace("\\N");
                else SetColumns((int)value, Text.ColumnCount);
                break;
            case IPETools.PARAGRAPH: Alignment = (int)value; break;
            case IPETools.ATTACHMENT: SetAttachment((AttachmentPoint)(extra + 1)); break;
        }
        Changed();
    }

    /// <summary>The colour of the text's layer as 0x00BBGGRR.</summary>
    internal int LayerColor
    {
        get
        {
            LayerTableRecord layer = Text.LayerId.IsNull ? null : Text.LayerId.GetObject(OpenMode.ForRead) as LayerTableRecord;
            System.Drawing.Color c = layer?.Color.ColorValue ?? System.Drawing.Color.White;
            return c.R | c.G << 8 | c.B << 16;
        }
    }
}

internal unsafe partial class Module1
{
    internal static AcEdInplaceTextEditor* acedGetCurrentInplaceTextEditor() =>
        IpeSession.Current == null ? null : (AcEdInplaceTextEditor*)Native.ToPointer(IpeSession.Current);

    internal static int IPEIsActive() => IpeSession.Current != null ? 1 : 0;
    internal static int IPEGetUpdateUIFlag() => IpeSession.UpdateUIFlag;
    internal static void IPESetUpdateUIFlag(int flag) => IpeSession.UpdateUIFlag = flag;

    internal static bool IPEGetState(IPEState* state)
    {
        IpeSession session = IpeSession.Current;
        if (session == null || state == null)
            return false;
        state->m_annotative = session.Annotative;
        state->m_autoCaps = session.AutoCaps;
        state->m_boldEnabled = !session.Settings.SimpleMText;
        state->m_paragraphAlignment = session.Alignment;
        return true;
    }

    internal static void flr(IPEState* state) { }

    internal static void IPESendCommand(IPETools tool, long value, long extra) => IpeSession.Current?.Send(tool, value, extra);

    /// <summary>The colour goes to the text of the selection.</summary>
    internal static void IPESendCommand(IPETools tool, AcCmColor* color, long extra)
    {
        if (IpeSession.Current != null && Native.Get<Autodesk.AutoCAD.Colors.Color>(color) is Autodesk.AutoCAD.Colors.Color c && c.IsByAci)
            IpeSession.Current.Replace("{\\C" + c.ColorIndex + ";" + IpeSession.Current.Selected + "}");
    }

    internal static void fin__FindReplace__StartFindReplace(AcEdInplaceTextEditor* editor) => NotShown(editor, "find and replace dialog");
    internal static void fin__FindReplace__FindNext(AcEdInplaceTextEditor* editor, string text) => IpeSession.Of(editor).FindNext(text);
    internal static void fin__TXTEXT__Import(AcEdInplaceTextEditor* editor) => NotShown(editor, "import text dialog");
    internal static void fin__TXTEXT__RunParagraphDialog(AcEdInplaceTextEditor* editor) => NotShown(editor, "paragraph dialog");
    internal static void fnmask(AcEdInplaceTextEditor* editor) => NotShown(editor, "background mask dialog");
    internal static void fncolumns(AcEdInplaceTextEditor* editor, AcEdInplaceTextEditor.TextColumnType type) { }
    internal static void fnuppercase(AcEdInplaceTextEditor* editor) => IpeSession.Of(editor).ChangeCase(true);
    internal static void fnlowercase(AcEdInplaceTextEditor* editor) => IpeSession.Of(editor).ChangeCase(false);
    internal static void fnnumbering(AcEdInplaceTextEditor* editor) => IpeSession.Of(editor).Number();

    /// <summary>Ends the editing; the text keeps what was typed, as each change went straight into it.</summary>
    internal static void fnclose(AcEdInplaceTextEditor* editor) => IpeSession.Of(editor).Close();

    // The editor's own dialogs and menus are native windows that the stand-in host does not have:
    // the command line says which one would open.
    internal static void fin__TXTEXT__RunFieldDialog(AcEdInplaceTextEditor* editor) => NotShown(editor, "field dialog");
    internal static void fin__TXTEXT__ShowSymbolMenu(AcEdInplaceTextEditor* editor) => NotShown(editor, "symbol menu");
    internal static void fin__TXTEXT__ShowParagraphAlignmentMenu(AcEdInplaceTextEditor* editor) => NotShown(editor, "paragraph alignment menu");
    internal static void fin__TXTEXT__ShowCharacterSetMenu(AcEdInplaceTextEditor* editor) => NotShown(editor, "character set menu");
    internal static void fin__TXTEXT__ShowOptionsMenu(AcEdInplaceTextEditor* editor) => NotShown(editor, "options menu");

    private static void NotShown(AcEdInplaceTextEditor* editor, string what) =>
        HostCore.WriteLine("The in-place text editor's " + what + " is a native window, not shown here.");

    /// <summary>Mode 0 sets the spacing to the menu's multiple, 2 clears it to single, 1 (more spacing) is a dialog.</summary>
    internal static void handleLineSpaceMenuCommand(int mode, int value)
    {
        if (IpeSession.Current != null && mode != 1)
            IpeSession.Current.SetLineSpacingFactor(mode == 0 ? value : 1.0);
    }

    internal static void handleColumnsMenus(int mode, int count) => IpeSession.Current?.SetColumns(mode, count);

    internal static void fnBeginUndoAction(AcEdInplaceTextEditor* editor, AcEdInplaceTextEditor.TextUndoType type) => IpeSession.Of(editor).BeginUndoAction();
    internal static void fnEndUndoAction(AcEdInplaceTextEditor* editor) => IpeSession.Of(editor).EndUndoAction();
    internal static void fnBeginChange(AcEdInplaceTextEditor* editor) { }
    internal static void fnEndChange(AcDbTextEditor* editor) { }
    internal static void fnChangeTextAttachment(AcDbTextEditor* editor, AcDbMText.AttachmentPoint attachment) => IpeSession.Of(editor).SetAttachment((AttachmentPoint)attachment);
    internal static bool fnCanUndo(AcEdInplaceTextEditor* editor) => IpeSession.Of(editor).CanUndo;
    internal static bool fnCanRedo(AcEdInplaceTextEditor* editor) => IpeSession.Of(editor).CanRedo;
    internal static void fnUndoChange(AcEdInplaceTextEditor* editor) => IpeSession.Of(editor).Undo();
    internal static void fnRedoChange(AcEdInplaceTextEditor* editor) => IpeSession.Of(editor).Redo();
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    public partial class InplaceTextEditor
    {
        private static unsafe AcEdInplaceTextEditor* AcEdInplaceTextEditor_current() => Module1.acedGetCurrentInplaceTextEditor();

        private static unsafe int AcDbMText_invokeInplaceEditor(AcDbMText* mtext, AcEdInplaceTextEditorSettings* settings) =>
            IpeSession.Open(Native.Get<MText>(mtext), Native.Get<IpeSettings>(settings));

        private static unsafe IpeSession S(AcEdInplaceTextEditor* editor) => IpeSession.Of(editor);

        private static unsafe int Do(AcEdInplaceTextEditor* editor, Action<IpeSession> action)
        {
            action(S(editor));
            return 0;
        }

        private static unsafe bool InplaceTextEditor_get_canUndo(AcEdInplaceTextEditor* p) => S(p).CanUndo;
        private static unsafe int InplaceTextEditor_undo(AcEdInplaceTextEditor* p) => Do(p, s => s.Undo());
        private static unsafe int InplaceTextEditor_addUndoMarker(AcEdInplaceTextEditor* p, AcEdInplaceTextEditor.TextUndoType type) => Do(p, s => { s.BeginUndoAction(); s.EndUndoAction(); });
        private static unsafe bool InplaceTextEditor_get_canRedo(AcEdInplaceTextEditor* p) => S(p).CanRedo;
        private static unsafe int InplaceTextEditor_redo(AcEdInplaceTextEditor* p) => Do(p, s => s.Redo());
        private static unsafe bool InplaceTextEditor_get_annotative(AcEdInplaceTextEditor* p) => S(p).Annotative;
        private static unsafe int InplaceTextEditor_set_annotative(AcEdInplaceTextEditor* p, bool value) => Do(p, s => s.Annotative = value);
        private static unsafe bool InplaceTextEditor_get_tableCell(AcEdInplaceTextEditor* p) => S(p).Settings.Type == (int)AcEdInplaceTextEditorSettings.EntityType.kTableCell;
        private static unsafe bool InplaceTextEditor_get_simpleMText(AcEdInplaceTextEditor* p) => S(p).Settings.SimpleMText;
        private static unsafe bool InplaceTextEditor_get_text(AcEdInplaceTextEditor* p) => !(S(p).Text is MText);
        private static unsafe bool InplaceTextEditor_get_multiAttribute(AcEdInplaceTextEditor* p) => S(p).Settings.Type == (int)AcEdInplaceTextEditorSettings.EntityType.kMultiAttribute;
        private static unsafe bool InplaceTextEditor_get_paragraphSupported(AcEdInplaceTextEditor* p) => !S(p).Settings.SimpleMText;
        private static unsafe bool InplaceTextEditor_get_spellerEnabled(AcEdInplaceTextEditor* p) => S(p).SpellerEnabled;
        private static unsafe void InplaceTextEditor_toggleSpeller(AcEdInplaceTextEditor* p) => S(p).Send(IPETools.SETTINGS, 25, 0);
        private static unsafe bool InplaceTextEditor_get_rulerSupported(AcEdInplaceTextEditor* p) => !S(p).Settings.SimpleMText;
        private static unsafe bool InplaceTextEditor_get_rulerHidden(AcEdInplaceTextEditor* p) => S(p).RulerHidden;
        private static unsafe void InplaceTextEditor_set_rulerHidden(AcEdInplaceTextEditor* p, bool value) => S(p).RulerHidden = value;
        private static unsafe bool InplaceTextEditor_get_opaqueBackground(AcEdInplaceTextEditor* p) => S(p).OpaqueBackground;
        private static unsafe void InplaceTextEditor_set_opaqueBackground(AcEdInplaceTextEditor* p, bool value) => S(p).OpaqueBackground = value;
        private static unsafe bool InplaceTextEditor_get_forcedOpaqueBackground(AcEdInplaceTextEditor* p) => (S(p).Settings.Flags & 1) != 0;
        private static unsafe bool InplaceTextEditor_get_toolbarHidden(AcEdInplaceTextEditor* p) => S(p).ToolbarHidden;
        private static unsafe void InplaceTextEditor_set_toolbarHidden(AcEdInplaceTextEditor* p, bool value) => S(p).ToolbarHidden = value;
        private static unsafe bool InplaceTextEditor_get_toolbarOptionHidden(AcEdInplaceTextEditor* p) => S(p).ToolbarOptionHidden;
        private static unsafe void InplaceTextEditor_set_toolbarOptionHidden(AcEdInplaceTextEditor* p, bool value) => S(p).ToolbarOptionHidden = value;
        private static unsafe bool InplaceTextEditor_get_canExitEditor(AcEdInplaceTextEditor* p) => S(p).CanExitEditor;
        private static unsafe void InplaceTextEditor_set_canExitEditor(AcEdInplaceTextEditor* p, bool value) => S(p).CanExitEditor = value;
        private static unsafe int InplaceTextEditor_get_layerColor(AcEdInplaceTextEditor* p) => S(p).LayerColor;
        private static unsafe int InplaceTextEditor_get_alignment(AcEdInplaceTextEditor* p) => S(p).Alignment;
        private static unsafe bool InplaceTextEditor_get_wysiwyg(AcEdInplaceTextEditor* p) => S(p).Wysiwyg;
        private static unsafe void InplaceTextEditor_toggleWysiwyg(AcEdInplaceTextEditor* p) => S(p).Wysiwyg = !S(p).Wysiwyg;
        private static unsafe bool InplaceTextEditor_get_undoRecordingDisabled(AcEdInplaceTextEditor* p) => S(p).UndoRecordingDisabled;
        private static unsafe int InplaceTextEditor_set_undoRecordingDisabled(AcEdInplaceTextEditor* p, bool value) => Do(p, s => s.UndoRecordingDisabled = value);
        private static unsafe bool InplaceTextEditor_get_canCut(AcEdInplaceTextEditor* p) => S(p).CanCopy;
        private static unsafe bool InplaceTextEditor_get_canCopy(AcEdInplaceTextEditor* p) => S(p).CanCopy;
        private static unsafe bool InplaceTextEditor_get_canPaste(AcEdInplaceTextEditor* p) => S(p).CanPaste;
        private static unsafe int InplaceTextEditor_cut(AcEdInplaceTextEditor* p) => Do(p, s => s.Cut());
        private static unsafe int InplaceTextEditor_copy(AcEdInplaceTextEditor* p) => Do(p, s => s.Copy());
        private static unsafe int InplaceTextEditor_paste(AcEdInplaceTextEditor* p) => Do(p, s => s.Paste());
        private static unsafe int InplaceTextEditor_paste_withoutformats(AcEdInplaceTextEditor* p) => Do(p, s => s.Paste());
        private static unsafe void InplaceTextEditor_drawHightlight(AcEdInplaceTextEditor* p) { }
        private static unsafe void InplaceTextEditor_removeHightlight(AcEdInplaceTextEditor* p) { }
        private static unsafe void InplaceTextEditor_otherSymbol(AcEdInplaceTextEditor* p) { }
        private static unsafe int InplaceTextEditor_set_staticColumnsWithCount(AcEdInplaceTextEditor* p, int count) => Do(p, s => s.SetColumns((int)ColumnType.StaticColumns, count));

        // The editor's dialogs are native; here they open nothing and report success.
        private static unsafe int InplaceTextEditor_paragraphDialog(AcEdInplaceTextEditor* p) => Do(p, s => { });
        private static unsafe int InplaceTextEditor_wipeoutDialog(AcEdInplaceTextEditor* p) => Do(p, s => { });
        private static unsafe int InplaceTextEditor_columnsDialog(AcEdInplaceTextEditor* p, int staticColumnCount) => Do(p, s => { });
        private static unsafe int InplaceTextEditor_findAndReplaceDialog(AcEdInplaceTextEditor* p) => Do(p, s => { });
        private static unsafe int InplaceTextEditor_importTextDialog(AcEdInplaceTextEditor* p) => Do(p, s => { });
        private static unsafe int InplaceTextEditor_fieldDialog(AcEdInplaceTextEditor* p, AcDbField* field) => Do(p, s => { });
        private static unsafe int InplaceTextEditor_spellSettingDialog(AcEdInplaceTextEditor* p) => Do(p, s => { });
        private static unsafe int InplaceTextEditor_spellDictionaryDialog(AcEdInplaceTextEditor* p) => Do(p, s => { });
        private static unsafe int InplaceTextEditor_hightlightColorDialog(AcEdInplaceTextEditor* p) => Do(p, s => { });
        private static unsafe int InplaceTextEditor_helpDialog(AcEdInplaceTextEditor* p) => Do(p, s => { });
        private static unsafe int InplaceTextEditor_newFeatureWorkShop(AcEdInplaceTextEditor* p) => Do(p, s => { });
        private static unsafe int InplaceTextEditor_stackPropertyDialog(AcEdInplaceTextEditor* p) => Do(p, s => { });
    }

    public partial class InplaceTextEditorSettings
    {
        private static unsafe AcEdInplaceTextEditorSettings* InplaceTextEditorSettings_create() => (AcEdInplaceTextEditorSettings*)Native.ToPointer(new IpeSettings());

        private static unsafe IpeSettings S(AcEdInplaceTextEditorSettings* p) => Native.Get<IpeSettings>(p) ?? throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NullPtr);

        private static unsafe int InplaceTextEditorSettings_get_flag(AcEdInplaceTextEditorSettings* p) => S(p).Flags;
        private static unsafe int InplaceTextEditorSettings_set_flag(AcEdInplaceTextEditorSettings* p, int value) { S(p).Flags = value; return 0; }
        private static unsafe int InplaceTextEditorSettings_get_type(AcEdInplaceTextEditorSettings* p) => S(p).Type;
        private static unsafe int InplaceTextEditorSettings_set_type(AcEdInplaceTextEditorSettings* p, AcEdInplaceTextEditorSettings.EntityType value) { S(p).Type = (int)value; return 0; }
        private static unsafe bool InplaceTextEditorSettings_get_tabSupported(AcEdInplaceTextEditorSettings* p) => S(p).TabSupported;
        private static unsafe int InplaceTextEditorSettings_set_tabSupported(AcEdInplaceTextEditorSettings* p, bool value) { S(p).TabSupported = value; return 0; }
        private static unsafe bool InplaceTextEditorSettings_get_simpleMText(AcEdInplaceTextEditorSettings* p) => S(p).SimpleMText;
        private static unsafe int InplaceTextEditorSettings_set_simpleMText(AcEdInplaceTextEditorSettings* p, bool value) { S(p).SimpleMText = value; return 0; }
        private static unsafe double InplaceTextEditorSettings_get_definedHeight(AcEdInplaceTextEditorSettings* p) => S(p).DefinedHeight;
        private static unsafe int InplaceTextEditorSettings_set_definedHeight(AcEdInplaceTextEditorSettings* p, double value) { S(p).DefinedHeight = value; return 0; }
        private static unsafe void InplaceTextEditorSettings_destroy(AcEdInplaceTextEditorSettings* p) { }
        private static unsafe void operator_delete(void* p) => Native.Release(new IntPtr(p));
    }
}
