// Stand-in for the native functions that 008's Internal services call as Module1.x or
// NativeMethods.x: process-wide settings of the layer and text editors, the command state of the
// stand-in's command line, the input monitor of a document, the layout iterator, the calculator's
// variables, the property-inspector collections and the in-place editor state records. Where a
// function does work it hands it on to StandIn.HostCore or to the drawing database; the rest do
// the plain thing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;
using StandIn;

internal static unsafe partial class Module1
{
    // ---- settings kept by the native core for the session ----
    private static bool s_invertLayerFilter, s_applyFilterToToolbar, s_useCurrentFilter, s_notDefaultCommand, s_xrefOverrideRecording;
    private static int s_layerCount, s_blockingCommands, s_ipeMacroMode;

    internal static bool acedGetInvertLayerFilterFlag() => s_invertLayerFilter;
    internal static void acedSetInvertLayerFilterFlag(bool value) => s_invertLayerFilter = value;
    internal static bool acedGetApplyFilterToToolbarFlag() => s_applyFilterToToolbar;
    internal static void acedSetApplyFilterToToolbarFlag(bool value) => s_applyFilterToToolbar = value;
    internal static bool acedGetUseCurrentFilterFlag() => s_useCurrentFilter;
    internal static void acedSetUseCurrentFilterFlag(bool value) => s_useCurrentFilter = value;
    internal static void acedSetNotDefaultCommand(bool value) => s_notDefaultCommand = value;
    internal static void nmt() => s_xrefOverrideRecording = true;
    internal static void nms() => s_xrefOverrideRecording = false;
    internal static bool nmr() => s_xrefOverrideRecording;
    internal static void acedSetIPEMacroMode(int mode) => s_ipeMacroMode = mode;
    internal static int getLayerCount() => s_layerCount;
    internal static void setLayerCount(int value) => s_layerCount = value;
    internal static int getBlockingCommands() => s_blockingCommands;
    internal static void setBlockingCommands(int value) => s_blockingCommands = value;

    /// <summary>The layer-state dialogs are native dialogs that the stand-in host does not have.</summary>
    internal static void acedLayerStateManagerDialog(HWND__* parent) { }
    internal static void acedLayerStateSaveDialog(HWND__* parent) { }

    /// <summary>Pixels for a lineweight at 96 dpi (at least one); ByLayer, ByBlock and Default take LWDEFAULT.</summary>
    internal static int convertLWtoPixel(AcDb.LineWeight lineWeight)
    {
        int lw = (int)lineWeight;
        if (lw < 0)
            lw = HostCore.GetVariable("LWDEFAULT") is object v ? Convert.ToInt32(v) : 25;
        return Math.Max(1, (int)Math.Round(lw / 100.0 * 96.0 / 25.4));
    }

    /// <summary>
    /// Marks the layers as in use (what a purge leaves alone). The stand-in database counts every
    /// layer as used (LayerTableRecord.IsUsed), so only the table is checked.
    /// </summary>
    internal static Acad.ErrorStatus aclySetAllLayersUsed(AcDbLayerTable* table) =>
        Native.Get<LayerTable>(table) == null ? Acad.ErrorStatus.eInvalidInput : Acad.ErrorStatus.eOk;

    internal static Acad.ErrorStatus aclySetLayerUsed(AcDbLayerTableRecord* record) =>
        Native.Get<LayerTableRecord>(record) == null ? Acad.ErrorStatus.eInvalidInput : Acad.ErrorStatus.eOk;

    /// <summary>The xref-overrides filter is shown when the drawing has layers of an attached xref.</summary>
    internal static bool nng(AcDbDatabase* db)
    {
        Database database = Native.Get<Database>(db);
        if (database == null)
            return false;
        using (Transaction tr = database.TransactionManager.StartTransaction())
        {
            LayerTable layers = (LayerTable)tr.GetObject(database.LayerTableId, OpenMode.ForRead);
            return layers.Cast<ObjectId>().Any(id => ((LayerTableRecord)tr.GetObject(id, OpenMode.ForRead)).IsDependent);
        }
    }

    /// <summary>Several drawings can be open and switched between unless SDI is set.</summary>
    internal static bool IsMultiDocumentActivationEnabled() => !(HostCore.GetVariable("SDI") is object v && Convert.ToInt32(v) != 0);

    // ---- the command line ----

    internal static bool acedIsCommandDefined(string name) => HostCore.FindCommand(name) != null;

    /// <summary>The host's resource module holds its icons; the stand-in host has none (see acedGetAcadResourceInstance).</summary>
    internal static System.Drawing.Icon acedGetAcadResourceIcon(string name) => null;

    /// <summary>Bit 1: a command is running; bit 2: it was started transparently (never, on the stand-in).</summary>
    internal static uint acedCommandActive() => string.IsNullOrEmpty(HostCore.Current?.CommandInProgress) ? 0u : 1u;

    internal static uint acedGetActiveCommandFlags(int depth)
    {
        string name = HostCore.Current?.CommandInProgress;
        return string.IsNullOrEmpty(name) ? 0u : (uint)(HostCore.FindCommand(name)?.Flags ?? 0);
    }

    internal static int acedGetCommandNestedDepth() => (int)acedCommandActive();

    /// <summary>The size of the last selection that the monitors were told of (the implied selection).</summary>
    internal static int acedGetLastNotifiedSSLength() => HostCore.Current?.ImpliedSelection.Count ?? 0;

    /// <summary>The input monitor of a document, made on first use.</summary>
    internal static AcPiMonitor* krr(AcApDocument* doc, bool create)
    {
        HostDocument host = doc == null ? null : doc->Host;
        return host == null ? null : (AcPiMonitor*)Native.ToPointer(InputMonitor.Of(host));
    }

    internal static void nlb(AcPiMonitor* monitor, bool on) => Native.Get<InputMonitor>(monitor).SsGetFilter = on;

    /// <summary>The running command's name (the stack item starts with it), or null between commands.</summary>
    internal static AcPiCmdStackItem* nkq(AcPiMonitor* monitor)
    {
        InputMonitor m = Native.Get<InputMonitor>(monitor);
        return string.IsNullOrEmpty(m.Document.CommandInProgress) ? null : (AcPiCmdStackItem*)m.Text(0, m.Document.CommandInProgress);
    }

    internal static char* nkn(AcPiMonitor* monitor)
    {
        InputMonitor m = Native.Get<InputMonitor>(monitor);
        return (char*)m.Text(1, m.LastCommand);
    }

    // ---- layouts ----

    internal static AcLayoutIterator* iterateLayoutThumbnails(AcApDocument* doc, int flag)
    {
        HostDocument host = doc == null ? null : doc->Host;
        return host == null ? null : (AcLayoutIterator*)Native.ToPointer(new LayoutIterator(host.Database, flag));
    }

    internal static void acedDeleteLayoutIterator(AcLayoutIterator* iterator) => Native.Release(new IntPtr(iterator));

    // ---- hatch settings (system variables) ----

    internal static bool isCurrentHatchAnnotative() => HostCore.GetVariable("HPANNOTATIVE") is object v && Convert.ToInt32(v) != 0;
    internal static bool isCurrentHatchAssociative() => !(HostCore.GetVariable("HPASSOC") is object v) || Convert.ToInt32(v) != 0;
    internal static void setCurrentHatchAssociative(bool value) => HostCore.SetVariable("HPASSOC", (short)(value ? 1 : 0));

    // ---- the calculator ----

    internal static AcCalEvaluator* GetCalcEvaluator() => (AcCalEvaluator*)Native.ToPointer(CalcEvaluator.Instance);
    internal static angle_units GetAngleUnits(AcCalcContext* context) => Native.Get<CalcEvaluator.Context>(context).AngleUnits;
    internal static void SetAngleUnits(AcCalcContext* context, angle_units units) => Native.Get<CalcEvaluator.Context>(context).AngleUnits = units;

    internal static char* GetGlobalVarName(AcCalGlobalVar* var) =>
        (char*)Native.Get<CalcEvaluator.Variable>(var).Name.Pointer;

    internal static AcCalGlobalVar* GetCurrentGlobalVar(AcCalGlobalVarCollection* bag)
    {
        CalcEvaluator.Bag b = Native.Get<CalcEvaluator.Bag>(bag);
        return b.Position < 0 || b.Position >= b.Variables.Count ? null : (AcCalGlobalVar*)Native.ToPointer(b.Variables[b.Position]);
    }

    internal static bool MoveNextGlobalVar(AcCalGlobalVarCollection* bag)
    {
        CalcEvaluator.Bag b = Native.Get<CalcEvaluator.Bag>(bag);
        return ++b.Position < b.Variables.Count;
    }

    internal static void ResetGlobalVars(AcCalGlobalVarCollection* bag) => Native.Get<CalcEvaluator.Bag>(bag).Position = -1;

    /// <summary>The QuickCalc palette's state (shown or not).</summary>
    internal static int QCSetState(int state) => CalcEvaluator.Instance.PaletteState = state;
}

/// <summary>The native helpers 008 calls as NativeMethods.x (the part of them that Internal uses).</summary>
internal static unsafe partial class NativeMethods
{
    /// <summary>The stand-in host loads no resource module.</summary>
    internal static void* acedGetAcadResourceInstance() => null;

    /// <summary>The in-place text editor that is open, or null.</summary>
    internal static void* GetActiveTextEditor() => Autodesk.AutoCAD.ApplicationServices.InplaceTextEditor.Current.UnmanagedObject.ToPointer();

    // The text limits of the editor's character settings.
    internal static double GetMinimumObliqueAngle() => -85.0;
    internal static double GetMaximumObliqueAngle() => 85.0;
    internal static double GetMinimumTrackingFactor() => 0.75;
    internal static double GetMaximumTrackingFactor() => 4.0;
    internal static double GetMinimumWidthScale() => 0.1;
    internal static double GetMaximumWidthScale() => 10.0;

    // Numbering and stacking act on the editor's selected text; without an open editor there is
    // nothing to act on and the command reports it was not done.
    internal static bool TextEditorUndoAutoNumbering(void* editor) => false;
    internal static bool TextEditorRedoAutoNumbering(void* editor) => false;
    internal static bool TextEditorRestartAutoNumbering(void* editor) => false;
    internal static bool TextEditorContinueAutoNumbering(void* editor) => false;
    internal static bool TextEditorUnstack(void* editor) => false;
    internal static bool TextEditorStackHorizontal(void* editor) => false;
    internal static bool TextEditorStackDiagonal(void* editor) => false;
    internal static bool TextEditorStackProperties(void* editor) => false;

    internal static bool pIsFieldCommandAllowed() => HostCore.Current != null;
    internal static bool pIsDataLinkCommandAllowed() => HostCore.Current != null;

    internal static void* OperatorNew(ulong size)
    {
        IntPtr p = Marshal.AllocHGlobal((IntPtr)(long)size);
        for (ulong i = 0; i < size; i++)
            ((byte*)p)[i] = 0;
        return p.ToPointer();
    }

    internal static void OperatorDelete(void* p, ulong size)
    {
        if (p != null)
            Marshal.FreeHGlobal(new IntPtr(p));
    }

    internal static IPECharState* CopyConstructIPECharState(IPECharState* target, IPECharState* source)
    {
        *target = *source;
        return target;
    }

    internal static IPEState* CopyConstructIPEState(IPEState* target, IPEState* source)
    {
        *target = *source;
        return target;
    }

    internal static void DestructIPEState(IPEState* state) { }

    // The property inspector's collections: a list of items behind each pointer.
    private static List<IntPtr> Vector(CCollectionVector* v) => Native.Get<List<IntPtr>>(v);
    internal static int CollectionVectorCount(CCollectionVector* v) => Vector(v).Count;
    internal static void CollectionVectorAdd(CCollectionVector* v, CCollectionVector* other) => Vector(v).AddRange(Vector(other));
    internal static void CollectionVectorAdd(CCollectionVector* v, CCollectableObject* item) => Vector(v).Add(new IntPtr(item));
    internal static CCollectableObject* CollectionVectorItem(CCollectionVector* v, int index) => (CCollectableObject*)Vector(v)[index].ToPointer();
    internal static void CollectionVectorRemoveAt(CCollectionVector* v, int index) => Vector(v).RemoveAt(index);
    internal static void CollectionVectorSetAt(CCollectionVector* v, int index, CCollectableObject* item) => Vector(v)[index] = new IntPtr(item);
    internal static void CollectionVectorInsertAt(CCollectionVector* v, int index, CCollectableObject* item) => Vector(v).Insert(index, new IntPtr(item));
    internal static void CollectionVectorRemoveAll(CCollectionVector* v) => Vector(v).Clear();
    /// <summary>Items that are not nested collections are the dynamic ones.</summary>
    internal static void CollectionVectorRemoveDynamicCollectables(CCollectionVector* v) => Vector(v).RemoveAll(p => !(Native.Get(p) is List<IntPtr>));
    internal static void CollectionVectorSort(CCollectionVector* v, int begin, int finish) =>
        Vector(v).Sort(begin, Math.Max(0, finish - begin), Comparer<IntPtr>.Create((a, b) => string.Compare(Native.Get(a)?.ToString(), Native.Get(b)?.ToString(), StringComparison.CurrentCulture)));
    internal static void CollectionVectorSortByWeights(CCollectionVector* v, int begin, int finish) => CollectionVectorSort(v, begin, finish);
    internal static void CollectionVectorCleanup(CCollectionVector* v, bool zeroBased) => Vector(v).RemoveAll(p => p == IntPtr.Zero);
    internal static void CollectionVectorDestroyControls(CCollectionVector* v, bool zeroBased) { }
    internal static void CollectionVectorNestCategories(CCollectionVector* v, bool zeroBased) { }

    internal static Autodesk.AutoCAD.Internal.PropertyInspector.CollectableObject WrapCollectableObject(CCollectableObject* item) =>
        item == null ? null : new Autodesk.AutoCAD.Internal.PropertyInspector.CollectableObject(new IntPtr(item), false);
}

/// <summary>A document's input monitor: the last command it saw and the texts handed out as native strings.</summary>
internal sealed class InputMonitor
{
    private static readonly Dictionary<HostDocument, InputMonitor> s_monitors = new Dictionary<HostDocument, InputMonitor>();
    private readonly IntPtr[] m_texts = new IntPtr[2];

    internal readonly HostDocument Document;
    internal string LastCommand = "";
    internal bool SsGetFilter;

    private InputMonitor(HostDocument doc)
    {
        Document = doc;
        doc.Event += (name, arg) => { if (name == "CommandEnded" || name == "CommandCancelled" || name == "CommandFailed") LastCommand = arg; };
    }

    internal static InputMonitor Of(HostDocument doc)
    {
        if (!s_monitors.TryGetValue(doc, out InputMonitor m))
            s_monitors[doc] = m = new InputMonitor(doc);
        return m;
    }

    /// <summary>A native copy of a text, kept until the same slot is asked for again.</summary>
    internal unsafe void* Text(int slot, string text)
    {
        if (m_texts[slot] != IntPtr.Zero)
            Marshal.FreeHGlobal(m_texts[slot]);
        m_texts[slot] = Marshal.StringToHGlobalUni(text ?? "");
        return m_texts[slot].ToPointer();
    }
}

/// <summary>The layouts of a drawing in tab order, walked by LayoutThumbnailEnumerator.</summary>
internal sealed class LayoutIterator
{
    internal readonly List<Layout> Layouts = new List<Layout>();
    internal readonly int Flag;
    internal int Position = -1;

    internal LayoutIterator(Database db, int flag)
    {
        Flag = flag;
        using (Transaction tr = db.TransactionManager.StartTransaction())
        {
            DBDictionary layouts = (DBDictionary)tr.GetObject(db.LayoutDictionaryId, OpenMode.ForRead);
            foreach (DBDictionaryEntry entry in layouts)
                Layouts.Add((Layout)tr.GetObject(entry.Value, OpenMode.ForRead));
            tr.Commit();
        }
        Layouts.Sort((a, b) => a.TabOrder.CompareTo(b.TabOrder));
    }

    internal Layout Current => Position >= 0 && Position < Layouts.Count ? Layouts[Position] : null;
}

internal unsafe partial struct AcLayoutIterator
{
    private LayoutIterator Iterator
    {
        get
        {
            fixed (AcLayoutIterator* self = &this)
                return Native.Get<LayoutIterator>(self);
        }
    }

    internal bool next() => ++Iterator.Position < Iterator.Layouts.Count;
    internal void reset() => Iterator.Position = -1;
    internal long count() => Iterator.Layouts.Count;
    internal int tabOrder() => Iterator.Current.TabOrder;
    internal string layoutName() => Iterator.Current.LayoutName;
    internal System.Drawing.Bitmap thumbnail() => Iterator.Current.Thumbnail;
    internal bool isEmpty() => Iterator.Current.GetViewports().Count == 0;
}

/// <summary>The calculator's evaluator: its context (angle units), its global variables and the palette's state.</summary>
internal sealed class CalcEvaluator
{
    internal static readonly CalcEvaluator Instance = new CalcEvaluator();
    internal int PaletteState;

    internal sealed class Context { internal angle_units AngleUnits; }

    internal sealed class NativeText
    {
        internal readonly IntPtr Pointer;
        internal NativeText(string text) { Pointer = Marshal.StringToHGlobalUni(text); }
    }

    internal sealed class Variable
    {
        internal readonly NativeText Name;
        internal Autodesk.AutoCAD.Internal.Calculator.CalcValueType Value;
        internal Variable(string name) { Name = new NativeText(name); }
    }

    internal sealed class Bag
    {
        internal readonly List<Variable> Variables;
        internal int Position = -1;
        internal Bag(List<Variable> variables) { Variables = variables; }
    }

    internal readonly List<Variable> Variables = new List<Variable>();
}

internal static unsafe partial class Module1
{
    /// <summary>The customer involvement program needs the analytics service, which the stand-in host does not serve.</summary>
    internal static bool acedCipIsOperational() => false;

    internal static void acedCipSend(string name, string data) { }
}

internal static unsafe partial class Module1
{
    /// <summary>The stand-in host runs no local block-preview server.</summary>
    internal static Autodesk.AutoCAD.Internal.LocalServerUsage acedGetBlockStreamLocalServerUsage() => Autodesk.AutoCAD.Internal.LocalServerUsage.kDisabled;

    internal static void acedDeletePreviewState(AcBlockPreviewGenerationlState* state)
    {
        if (state != null)
            Native.Release(new IntPtr(state));
    }

    /// <summary>The name of the current drawing, under which DbBlockImageCache keeps its previews.</summary>
    internal static string ikg() => HostCore.Current?.FileName ?? "";

    /// <summary>A modified block definition always loses its cached previews.</summary>
    internal static bool mak() => true;
}

internal static unsafe partial class Module1
{
    // A block parameter's property descriptors: a list of descriptor pointers behind the array.
    internal static int acdbBlkParamPropDescArrayLength(AcDbBlkParamPropDescArray* array) => Native.Get<List<IntPtr>>(array)?.Count ?? 0;
    internal static IntPtr acdbBlkParamPropDescArrayAt(AcDbBlkParamPropDescArray* array, int index) => Native.Get<List<IntPtr>>(array)[index];
}
