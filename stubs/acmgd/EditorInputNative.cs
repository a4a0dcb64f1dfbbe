// Stand-in for the native editor as 008's EditorInput reaches it through pointers, Module1,
// NativeMethods, NativeApi and Marshaler: the input-context reactor (a flag word), the point
// monitor and filter (their handlers kept by pointer), input points, selection-set names (the
// ObjectId[] behind a StandIn.Native pointer), the user-interaction guard, the current viewport's
// visual style, the captured drawable and the live preview's action queue. Prompts themselves are
// answered in EditorInput from StandIn.HostCore's command line.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using StandIn;

internal unsafe partial struct AcMgPointFilter { }
internal unsafe partial struct AcMgUserInteraction { }
internal unsafe partial struct AcEdSelectionSet { }
internal unsafe partial struct AcEdIntArray { }
internal unsafe partial struct AcEdVoidPtrArray { }
internal unsafe partial struct AcDbFullSubentPath { }
internal unsafe partial struct AcGePoint3dArray { }
internal unsafe partial struct resbuf { }
internal unsafe partial struct cn { }
internal unsafe partial struct AcRxClass { }
internal unsafe partial struct AcMgJig { }
internal unsafe partial struct AcGiDrawable { }
internal unsafe partial struct AcDbCamera { }
internal unsafe partial struct AcEdLivePreview { }
internal unsafe partial struct AcMgdLivePreviewAction { }
internal unsafe partial struct AcEdLivePreviewAction { }
internal unsafe partial struct AcMgdLivePreviewContextReactor { }
internal unsafe partial struct AcEdLivePreviewContext { }
internal unsafe partial struct AcEdLivePreviewContextParameter { }

public partial struct AcEdJig
{
    /// <summary>A drag's outcome; a keyword answer is its keyword's number, counted from 1.</summary>
    public enum DragStatus { kModeless = -17, kCancel = -4, kOther = -3, kNull = -1, kNormal = 0 }
}

namespace Acad
{
    /// <summary>The native prompt status as the selection-ending event passes it.</summary>
    internal enum PromptStatus { eNormal = 5100, eNone = 5000, eError = -5001, eCancel = -5002, eKeyword = -5005 }
}

namespace StandIn
{
    /// <summary>One typed point as the point monitor and filter see it (AcEdInputPoint and its filter result).</summary>
    internal sealed class InputPoint
    {
        public Point3d Point;
        public bool Retry, OsnapGlyph;
        public string ToolTip = "";
    }
}

internal unsafe partial class Module1
{
    private static byte s_commandVersion = 1;
    private static readonly Dictionary<IntPtr, KeyValuePair<Editor, Delegate>> s_pointReactors = new Dictionary<IntPtr, KeyValuePair<Editor, Delegate>>();

    internal static void* @new(ulong size)
    {
        IntPtr p = Marshal.AllocHGlobal((IntPtr)(long)size);
        for (ulong i = 0; i < size; i++)
            ((byte*)p)[i] = 0;
        return p.ToPointer();
    }

    internal static void delete(void* p)
    {
        if (p != null)
            Marshal.FreeHGlobal((IntPtr)p);
    }

    internal static int acedInitCommandVersion(byte version)
    {
        int previous = s_commandVersion;
        s_commandVersion = version;
        return previous;
    }

    internal static int acedGetCommandVersion() => s_commandVersion;

    /// <summary>The stand-in keeps no display to regenerate.</summary>
    internal static int ads_regen() => Autodesk.AutoCAD.Runtime.Interop.RTNORM;

    /// <summary>Quiescent for a transparent command: between commands or while a prompt waits.</summary>
    internal static bool acedIsDocumentQuiescentForTransparentCommand(AcApDocument* doc) =>
        doc == null || doc->Host == null || doc->Host.CommandInProgress.Length == 0 || Editor.Active != null;

    /// <summary>Clears an event's flag on the input-context reactor; true when no flag is left.</summary>
    internal static bool eym(AcMgInputContextReactor* reactor, long flag)
    {
        *(long*)reactor &= ~flag;
        return *(long*)reactor == 0;
    }

    internal static void exg(AcMgInputContextReactor* reactor) => *(long*)reactor = 0;

    internal static AcMgPointMonitor* fcm(AcMgPointMonitor* monitor, Editor editor) => (AcMgPointMonitor*)AddPointReactor(monitor, editor);

    internal static void fcq(AcMgPointMonitor* monitor, PointMonitorEventHandler handler) => AddPointHandler(monitor, handler);

    internal static AcMgPointFilter* fby(AcMgPointFilter* filter, Editor editor) => (AcMgPointFilter*)AddPointReactor(filter, editor);

    internal static void fcc(AcMgPointFilter* filter, PointFilterEventHandler handler) => AddPointHandler(filter, handler);

    private static void* AddPointReactor(void* reactor, Editor editor)
    {
        s_pointReactors[(IntPtr)reactor] = new KeyValuePair<Editor, Delegate>(editor, null);
        return reactor;
    }

    private static void AddPointHandler(void* reactor, Delegate handler)
    {
        KeyValuePair<Editor, Delegate> r = s_pointReactors[(IntPtr)reactor];
        s_pointReactors[(IntPtr)reactor] = new KeyValuePair<Editor, Delegate>(r.Key, Delegate.Combine(r.Value, handler));
    }

    /// <summary>The handlers added to a point monitor or filter, or null.</summary>
    internal static Delegate PointHandlers(void* reactor) =>
        reactor != null && s_pointReactors.TryGetValue((IntPtr)reactor, out KeyValuePair<Editor, Delegate> r) ? r.Value : null;
}

internal static unsafe partial class NativeMethods
{
    private static bool s_visualStyle2d = true;
    private static AcGiDrawable* s_captured;

    internal static void* Allocate(ulong size) => Module1.@new(size);
    internal static void Free(void* p) => Module1.delete(p);

    /// <summary>The stand-in has no other window to disable while a modal window is up.</summary>
    internal static AcMgUserInteraction* ConstructUserInteraction(AcMgUserInteraction* memory, AcApDocument* doc, bool enable) => memory;
    internal static void DestroyUserInteraction(AcMgUserInteraction* ui) { }

    internal static Autodesk.AutoCAD.Runtime.ErrorStatus IsCvpVS2dType() => (Autodesk.AutoCAD.Runtime.ErrorStatus)(s_visualStyle2d ? 20066 : 0);
    internal static Autodesk.AutoCAD.Runtime.ErrorStatus IsCvpVS3dType() => (Autodesk.AutoCAD.Runtime.ErrorStatus)(s_visualStyle2d ? 0 : 20066);
    internal static void SetCvpVS2d() => s_visualStyle2d = true;

    private static InputPoint Point(void* p) => Native.Get<InputPoint>(p);

    internal static void* GetInputPointCustomOsnapModes(AcEdInputPoint* p) => null;
    internal static void* GetInputPointCustomOsnapOverrides(AcEdInputPoint* p) => null;
    internal static void* GetInputPointDrawContext(AcEdInputPoint* p) => null;
    internal static bool GetInputPointComputed(AcEdInputPoint* p) => Point(p) != null;
    internal static int GetInputPointHistory(AcEdInputPoint* p) => (int)(PointHistoryBits.FromKeyboard | PointHistoryBits.NotDigitizer);
    internal static int GetInputPointOsnapMask(AcEdInputPoint* p) => 0;
    internal static int GetInputPointOsnapOverrides(AcEdInputPoint* p) => 0;
    internal static char* GetInputPointToolTipText(AcEdInputPoint* p) => Text(Point(p)?.ToolTip);
    internal static Point3d GetInputPointComputedPoint(AcEdInputPoint* p) => Point(p).Point;

    internal static bool GetFilterResultRetry(AcEdInputPointFilterResult* r) => Point(r).Retry;
    internal static void SetFilterResultRetry(AcEdInputPointFilterResult* r, bool retry) => Point(r).Retry = retry;
    internal static bool GetFilterResultDisplayOsnapGlyph(AcEdInputPointFilterResult* r) => Point(r).OsnapGlyph;
    internal static void SetFilterResultDisplayOsnapGlyph(AcEdInputPointFilterResult* r, bool display) => Point(r).OsnapGlyph = display;
    internal static char* GetFilterResultToolTipText(AcEdInputPointFilterResult* r) => Text(Point(r)?.ToolTip);

    private static IntPtr s_text;

    /// <summary>A tooltip as native text, valid until the next one is asked for.</summary>
    private static char* Text(string text)
    {
        Marshal.FreeHGlobal(s_text);
        s_text = Marshal.StringToHGlobalUni(text ?? "");
        return (char*)s_text.ToPointer();
    }

    internal static AcGiDrawable* GetCapturedDrawable() => s_captured;
    internal static int ReleaseCapturedDrawable() { s_captured = null; return 0; }
    internal static int SetCapturedDrawable(AcGiDrawable* drawable) { s_captured = drawable; return 0; }
}

/// <summary>Native arrays and paths behind StandIn.Native pointers, as EditorInput converts them.</summary>
internal static unsafe partial class Marshaler
{
    internal static Point3d[] ToPoint3dArray(AcGePoint3dArray* points) => Native.Get<Point3d[]>(points) ?? new Point3d[0];

    internal static FullSubentityPath CopyToManagedFullSubentityPath(IntPtr path) => Native.Get(path) is FullSubentityPath p ? p : default(FullSubentityPath);

    internal static IntPtr TypedValuesToResbuf(TypedValue[] values) => Native.PointerOf(new ResultBuffer(values));
}

namespace Anonymous.Microsoft.AutoCAD.NativeApi
{
    /// <summary>
    /// The live preview: the stand-in never starts a preview session of its own, so a queued
    /// action runs at once, as a preview with no delay would run it.
    /// </summary>
    internal static unsafe partial class NativeApi
    {
        internal static void* @new(ulong size) => Module1.@new(size);
        internal static void delete(void* p, ulong size) => Module1.delete(p);

        internal static AcApDocument* SmartPointerToNative(Document doc) => doc == null ? null : (AcApDocument*)doc.UnmanagedObject.ToPointer();
        internal static bool acedIsLivePreviewStarted(AcApDocument* doc) => false;
        internal static bool acedIsLivePreviewRecording(AcApDocument* doc) => false;

        internal static void AcEdLivePreview_dtor(AcEdLivePreview* preview) { }
        internal static Acad.ErrorStatus AcEdLivePreview_startRecording(AcEdLivePreview* preview) => Acad.ErrorStatus.eOk;
        internal static Acad.ErrorStatus AcEdLivePreview_endRecording(AcEdLivePreview* preview) => Acad.ErrorStatus.eOk;
        internal static Acad.ErrorStatus AcEdLivePreview_abortAll(AcEdLivePreview* preview) => Acad.ErrorStatus.eOk;
        internal static Acad.ErrorStatus AcEdLivePreview_endPreview(AcEdLivePreview* preview, ulong delay, bool regen) => Acad.ErrorStatus.eOk;
        internal static Acad.ErrorStatus AcEdLivePreview_endPreview(AcEdLivePreview* preview, bool regen) => Acad.ErrorStatus.eOk;
        internal static Acad.ErrorStatus AcEdLivePreview_endPreview(AcEdLivePreview* preview, ulong delay) => Acad.ErrorStatus.eOk;
        internal static Acad.ErrorStatus AcEdLivePreview_endPreview(AcEdLivePreview* preview) => Acad.ErrorStatus.eOk;

        /// <summary>The native action holds a GCHandle of the managed action in its first word.</summary>
        internal static AcMgdLivePreviewAction* AcMgdLivePreviewAction_ctor(AcMgdLivePreviewAction* memory, LivePreviewActionBase action)
        {
            *(IntPtr*)memory = GCHandle.ToIntPtr(GCHandle.Alloc(action));
            return memory;
        }

        internal static Acad.ErrorStatus AcEdLivePreview_queueAction(AcEdLivePreview* preview, AcEdLivePreviewAction* action, ulong delay) =>
            AcEdLivePreview_queueAction(preview, action);

        internal static Acad.ErrorStatus AcEdLivePreview_queueAction(AcEdLivePreview* preview, AcEdLivePreviewAction* action)
        {
            if (action == null)
                return Acad.ErrorStatus.eInvalidInput;
            GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)action);
            try
            {
                ((LivePreviewActionBase)handle.Target).Execute();
            }
            finally
            {
                handle.Free();
                Module1.delete(action);
            }
            return Acad.ErrorStatus.eOk;
        }
    }
}

/// <summary>
/// Members of the host library's types that EditorInput calls and the stand-in library lacks:
/// a member the library gains later takes precedence over these.
/// </summary>
internal static class EditorInputHostMembers
{
    extension(Autodesk.AutoCAD.Runtime.RXClass rxClass)
    {
        /// <summary>The class's native pointer, one per class, by which allowed classes are compared.</summary>
        public IntPtr UnmanagedObject => Native.PointerOf(rxClass);
    }

    public static string ToString(this Matrix3d matrix, IFormatProvider provider) => matrix.ToString();
}
