// Stand-in for the native core's document, document manager and transaction manager as 008's
// ApplicationServices reach them through pointers. Each pointer is one made by StandIn.Native
// for a managed stand-in object (StandIn.HostDocument, or the HostCore for the manager).
using System;
using StandIn;

namespace Acad
{
    /// <summary>The native core's status codes as 008 compares them (both spellings mean success).</summary>
    internal enum ErrorStatus
    {
        eOk = 0,
        OK = 0,
        eNotImplementedYet = 1,
        eInvalidInput = 3,
        eOperationCanceled = 2000,
        eLockViolation = 3000,
        ePreviewStarted = 3001,
    }
}

internal unsafe partial struct AcApDocument
{
    private long m_Null;

    /// <summary>The stand-in document behind this pointer.</summary>
    internal HostDocument Host
    {
        get
        {
            fixed (AcApDocument* self = &this)
                return Native.Get<HostDocument>(self);
        }
    }

    internal static AcApDocument* Of(HostDocument doc) => (AcApDocument*)Native.ToPointer(doc);

    // The lock modes as DocumentLockMode numbers them.
    private const int WriteLock = 4, ReadLock = 32;

    /// <summary>Turns the innermost lock into a write lock; a read-only drawing can't be written.</summary>
    internal Acad.ErrorStatus upgradeDocOpen()
    {
        HostDocument doc = Host;
        if (doc.Locks.Count == 0 || doc.IsReadOnly)
            return Acad.ErrorStatus.eLockViolation;
        doc.Locks.Pop();
        doc.Locks.Push(WriteLock);
        return Acad.ErrorStatus.eOk;
    }

    internal Acad.ErrorStatus downgradeDocOpen(bool bPromptForSave)
    {
        HostDocument doc = Host;
        if (doc.Locks.Count == 0)
            return Acad.ErrorStatus.eLockViolation;
        doc.Locks.Pop();
        doc.Locks.Push(ReadLock);
        return Acad.ErrorStatus.eOk;
    }

    /// <summary>The drawing's modified flag is kept on a stack around these calls.</summary>
    internal void pushDbmod() => Host.DbmodStack.Push(Host.Dbmod);

    internal void popDbmod()
    {
        HostDocument doc = Host;
        if (doc.DbmodStack.Count > 0)
            doc.Dbmod = doc.DbmodStack.Pop();
    }
}

/// <summary>The native reactor on the document manager that DocumentCollection wraps.</summary>
internal unsafe partial struct AcMgDocManagerReactor
{
    private long m_Null;
}

/// <summary>The native iterator over the open documents: a managed enumerator behind the pointer.</summary>
internal unsafe partial struct AcApDocumentIterator
{
    private long m_Null;
}

/// <summary>The native transaction manager of a document's database: the database's stand-in manager.</summary>
internal unsafe partial struct AcTransactionManager
{
    private long m_Null;

    /// <summary>Starts a transaction on the database's stack; the pointer stands for it.</summary>
    internal IntPtr startTransaction()
    {
        fixed (AcTransactionManager* self = &this)
            return Native.PointerOf(Native.Get<Autodesk.AutoCAD.DatabaseServices.TransactionManager>(self).StartTransaction());
    }
}

/// <summary>The native profile manager's reactor behind UserConfigurationManager's events.</summary>
internal unsafe partial struct CProfileMgrReactorImpl
{
    private long m_Null;
}

internal unsafe partial struct AcApRecentDocument
{
    private long m_Null;
}

internal unsafe partial struct AcApLongTransactionManager
{
    private long m_Null;
}

internal unsafe partial struct AcEdXrefFileLock
{
    private long m_Null;
}

internal unsafe partial struct DocWindowManagerReactor
{
    private long m_Null;
}

internal unsafe partial struct AcApDocWindowIterator
{
    private long m_Null;
}

internal unsafe partial struct CGsReactorImpl
{
    private long m_Null;
}

internal unsafe partial struct AcGsManager
{
    private long m_Null;
}

namespace std
{
    internal unsafe partial struct DocumentWindowMap
    {
        private long m_Null;
    }
}

/// <summary>A native device-independent bitmap: the 40-byte header; the pixels follow it.</summary>
internal unsafe partial struct tagBITMAPINFO
{
    internal int biSize, biWidth, biHeight;
    internal short biPlanes, biBitCount;
    internal int biCompression, biSizeImage, biXPelsPerMeter, biYPelsPerMeter, biClrUsed, biClrImportant;

    /// <summary>
    /// The layout's preview as the renderer would capture it; the renderer is not rebuilt, so
    /// the image is the empty (white) paper at the size asked for.
    /// </summary>
    internal static tagBITMAPINFO* Blank(uint width, uint height)
    {
        tagBITMAPINFO* p = (tagBITMAPINFO*)System.Runtime.InteropServices.Marshal.AllocHGlobal(40 + (int)(width * height * 4));
        *p = new tagBITMAPINFO { biSize = 40, biWidth = (int)width, biHeight = (int)height, biPlanes = 1, biBitCount = 32 };
        int* pixels = (int*)((byte*)p + 40);
        for (long i = 0; i < width * height; i++)
            pixels[i] = 0xFFFFFF;
        return p;
    }
}

internal static unsafe partial class Module1
{
    internal static void* captureActiveLayout(AcApDocument* doc, uint width, uint height) => tagBITMAPINFO.Blank(width, height);
    internal static void delete(void* p, uint size) => System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)p);

    /// <summary>The native document-window iterator: a cursor over the documents' windows.</summary>
    internal static AcApDocWindowIterator* mbk() => (AcApDocWindowIterator*)Native.ToPointer(new DocWindowCursor());
    internal static bool mbn(AcApDocWindowIterator* it) => Native.Get<DocWindowCursor>(it).Done;
    internal static AcApDocWindow* mbm(AcApDocWindowIterator* it) => AcApDocWindow.Of(Native.Get<DocWindowCursor>(it).Current);
    internal static void mbl(AcApDocWindowIterator* it) => Native.Get<DocWindowCursor>(it).Index++;
    /// <summary>The iterator's destructor: delete frees its block after it.</summary>
    internal static void mbj(AcApDocWindowIterator* it) => Native.Release((IntPtr)it, false);
}

internal sealed class DocWindowCursor
{
    internal readonly System.Collections.Generic.List<HostDocument> Documents = new System.Collections.Generic.List<HostDocument>(HostCore.Documents);
    internal int Index;
    internal bool Done => Index >= Documents.Count;
    internal HostDocument Current => Documents[Index];
}

internal static unsafe partial class Marshaler
{
    internal static System.Drawing.Bitmap BitmapInfoToBitmap(IntPtr bitmapInfo) => Autodesk.AutoCAD.Runtime.Marshaler.BitmapInfoToBitmap(bitmapInfo);
}

/// <summary>The native document-window manager: the stand-in core's list of documents.</summary>
internal unsafe partial struct AcApDocWindowManager
{
    private long m_Null;
}

internal static unsafe partial class NativeMethods
{
    internal static AcApDocWindowManager* acDocWindowManagerPtr() => (AcApDocWindowManager*)Native.ToPointer(typeof(HostCore));
    internal static int DocumentWindowCollection_GetCount(AcApDocWindowManager* mgr) => HostCore.Documents.Count;
    internal static AcApDocWindow* DocumentWindowCollection_GetActiveDocumentWindow(AcApDocWindowManager* mgr) =>
        HostCore.Current == null ? null : AcApDocWindow.Of(HostCore.Current);

    /// <summary>Moves a document's window to another place in the window order.</summary>
    internal static bool DocumentWindowCollection_MoveDocumentWindowTo(AcApDocWindowManager* mgr, AcApDocWindow* window, int index)
    {
        HostDocument doc = window->Window.Document;
        if (!HostCore.Documents.Remove(doc))
            return false;
        HostCore.Documents.Insert(index, doc);
        return true;
    }

    /// <summary>Only a drawing's own window can be in the stand-in's window list: a window made elsewhere is refused.</summary>
    internal static bool DocumentWindowCollection_AddDocumentWindow(AcApDocWindowManager* mgr, AcApDocWindow* window) =>
        window != null && HostCore.Documents.Contains(window->Window.Document);

    /// <summary>Selection sets are not limited by a native resource here.</summary>
    internal static bool acedSSResourceTooLow() => false;
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    partial class Document
    {
        private static unsafe tagBITMAPINFO* captureActiveLayout(AcApDocument* doc, uint width, uint height) => tagBITMAPINFO.Blank(width, height);
        private static unsafe void delete(tagBITMAPINFO* p) => System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)p);
    }

    partial class XrefFileLock
    {
        private static unsafe void XrefFileLock_xref_destroyed(AcEdXrefFileLock* p) { }
        private static unsafe void delete(AcEdXrefFileLock* p) => Native.Release((IntPtr)p);
    }

    partial class Dialogs
    {
        // The host's own dialogs (layer states) are not rebuilt: the stand-in opens none.
        private static unsafe void acedLayerStateManagerDialog(HWND__* owner) { }
        private static unsafe void acedLayerStateSaveDialog(HWND__* owner) { }
        private static unsafe HWND__* GetActiveWindow() => null;
        private static int IsMultiDocumentActivationEnabled() => HostCore.DocumentActivationEnabled ? 1 : 0;
        private static int EnableMultiDocumentActivation(int enable) { HostCore.DocumentActivationEnabled = enable != 0; return 1; }
        private static void EnableFloatingWindowsHook(int enable) { }
        private static short AcedSdi() => Convert.ToInt16(HostCore.GetVariable("SDI"));
        private static unsafe HICON__* AcUiGetAppIcon(int size, bool bLarge) => Module1.AcUiGetAppIcon(size, bLarge);
        private static void SetDiastat(int value) => HostCore.SetVariable("DIASTAT", (short)value);
        private static void acedCommandCancelled() => HostCore.CommandCancelled = true;
    }
}

/// <summary>A graphics-system view and model: the stand-in GraphicsSystem.View/Model objects behind the pointers.</summary>
internal unsafe partial struct AcGsView
{
    private long m_Null;
}

internal unsafe partial struct AcGsModel
{
    private long m_Null;
}

internal static unsafe partial class Module1
{
    private static readonly System.Collections.Generic.Dictionary<int, Autodesk.AutoCAD.GraphicsSystem.View> s_gsViews = new System.Collections.Generic.Dictionary<int, Autodesk.AutoCAD.GraphicsSystem.View>();
    private static readonly System.Collections.Generic.Dictionary<int, Autodesk.AutoCAD.GraphicsSystem.Model> s_gsModels = new System.Collections.Generic.Dictionary<int, Autodesk.AutoCAD.GraphicsSystem.Model>();

    /// <summary>The view of a viewport (by its number), made when asked for with createIfNone.</summary>
    internal static AcGsView* acgsGetGsView(int viewportNumber, bool createIfNone)
    {
        if (!s_gsViews.TryGetValue(viewportNumber, out Autodesk.AutoCAD.GraphicsSystem.View view))
        {
            if (!createIfNone)
                return null;
            s_gsViews[viewportNumber] = view = new Autodesk.AutoCAD.GraphicsSystem.View();
        }
        return (AcGsView*)Native.ToPointer(view);
    }

    internal static AcGsModel* acgsGetGsModel(Autodesk.AutoCAD.GraphicsInterface.TransientDrawingMode mode, int subDrawingMode, int viewportNumber)
    {
        int key = ((int)mode << 16) ^ (subDrawingMode << 8) ^ viewportNumber;
        if (!s_gsModels.TryGetValue(key, out Autodesk.AutoCAD.GraphicsSystem.Model model))
            s_gsModels[key] = model = Autodesk.AutoCAD.GraphicsSystem.Model.Create(IntPtr.Zero, false);
        return (AcGsModel*)Native.ToPointer(model);
    }

    /// <summary>A viewport's view parameters are those of its view here: copying them succeeds when both exist.</summary>
    internal static bool acgsSetViewParameters(int viewportNumber, AcGsView* view, bool regenRequired, bool rescaleRequired, bool syncRequired) =>
        view != null && s_gsViews.ContainsKey(viewportNumber);

    internal static bool acgsGetViewParameters(int viewportNumber, AcGsView* view) =>
        StandIn.Viewports.GetViewParameters(viewportNumber, Native.Get<Autodesk.AutoCAD.GraphicsSystem.View>(view));
}

/// <summary>The native tabbed dialog's tab list: the tabs added are kept by their names.</summary>
internal unsafe partial struct CAdUiTabExtensionManager
{
    internal void AddTab(string name, Autodesk.AutoCAD.ApplicationServices.TabbedDialogExtension extension)
    {
        fixed (CAdUiTabExtensionManager* self = &this)
        {
            var tabs = Native.Get<System.Collections.Generic.Dictionary<string, object>>(self);
            if (tabs != null)
                tabs[name] = extension;
        }
    }
}

internal unsafe partial struct CWnd
{
    internal bool IsIconic() => Control is System.Windows.Forms.Form form && form.WindowState == System.Windows.Forms.FormWindowState.Minimized;
    internal bool IsZoomed() => Control is System.Windows.Forms.Form form && form.WindowState == System.Windows.Forms.FormWindowState.Maximized;
}
