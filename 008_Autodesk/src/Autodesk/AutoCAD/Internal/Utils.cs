using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal
{
  /// <summary>
  /// Services of the host's shell that the parts and plug-ins call: windows, documents, the
  /// editor's state and a few settings.
  /// </summary>
  public sealed class Utils
  {
    private static IntPtr mQuickViewWindow;
    private static uint mMoreHideWarningDialogs;

    private Utils()
    {
    }

    /// <summary>
    /// Set while a quick-view switch of layouts runs, so the switch captures the layout's thumbnail.
    /// </summary>
    public static bool CaptureOnLayoutSwitch { get; set; }

    /// <summary>
    /// The customize command is offered only while the host has it.
    /// </summary>
    public static bool IsCuiCommandEnabled
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return global::Module1.acedIsCommandDefined("CUI"); }
    }

    public static unsafe IntPtr GetApplicationFrameHWnd()
    {
      return new IntPtr(global::Module1.adsw_acadMainWnd());
    }

    /// <summary>
    /// The window that quick view keeps above the drawing; zero when it closes.
    /// </summary>
    public static void SetQuickViewWindowHandle(IntPtr hWnd)
    {
      mQuickViewWindow = hWnd;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsTextEditorActive()
    {
      return NativeMethods.GetActiveTextEditor() != null;
    }

    /// <summary>
    /// Makes the document whose window has this handle the active one.
    /// </summary>
    public static void ActivateDocument(IntPtr hWnd)
    {
      DocumentCollection documents = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager;
      foreach (Document doc in documents)
      {
        if (doc.Window != null && doc.Window.Handle == hWnd)
        {
          documents.MdiActiveDocument = doc;
          return;
        }
      }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsDocumentInBlockEditor(Document doc)
    {
      if (doc == null || doc != Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument)
        return false;
      object value = StandIn.HostCore.GetVariable("BLOCKEDITOR");
      return value != null && Convert.ToInt32(value) != 0;
    }

    /// <summary>
    /// The tool-palette groups that the user set up for a scheme.
    /// </summary>
    public static void GetToolPaletteGroups(string schemeName, out StringCollection groups)
    {
      groups = new StringCollection();
      groups.AddRange(global::Module1.acedGetToolPaletteGroups(schemeName));
    }

    /// <summary>
    /// An icon of the host's resources; null when the host has none of that name.
    /// </summary>
    public static Icon GetAcadResourceIcon(string name)
    {
      return global::Module1.acedGetAcadResourceIcon(name);
    }

    /// <summary>
    /// The warning dialogs (bits of type) that the user chose to hide.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool GetMoreHideWarningDialogs(uint type)
    {
      return (mMoreHideWarningDialogs & type) != 0;
    }

    public static void SetMoreHideWarningDialogs(uint type, [MarshalAs(UnmanagedType.U1)] bool value)
    {
      mMoreHideWarningDialogs = value ? mMoreHideWarningDialogs | type : mMoreHideWarningDialogs & ~type;
    }

    /// <summary>
    /// The visual style of the current viewport: the active model-space viewport, or the current
    /// paper-space viewport of a layout.
    /// </summary>
    public static ObjectId GetCurrentViewportVisualStyleId()
    {
      Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
      if (doc == null)
        return ObjectId.Null;
      Database db = doc.Database;
      using (Transaction tr = db.TransactionManager.StartTransaction())
      {
        ObjectId vpId = db.TileMode ? db.CurrentViewportTableRecordId : doc.Editor.CurrentViewportObjectId;
        DBObject vp = vpId.IsNull ? null : tr.GetObject(vpId, OpenMode.ForRead);
        ObjectId result = vp is ViewportTableRecord vtr ? vtr.VisualStyleId : vp is Viewport pvp ? pvp.VisualStyleId : ObjectId.Null;
        tr.Commit();
        return result;
      }
    }

    /// <summary>
    /// Removes the drawing's dimensional constraints: the associative network that holds them.
    /// </summary>
    public static void DeleteDimConstraints(Database db, [MarshalAs(UnmanagedType.U1)] bool bRecordUndo)
    {
      using (Transaction tr = db.TransactionManager.StartTransaction())
      {
        DBDictionary nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
        if (nod.Contains("ACAD_ASSOCNETWORK"))
          tr.GetObject(nod.GetAt("ACAD_ASSOCNETWORK"), OpenMode.ForWrite).Erase();
        tr.Commit();
      }
    }
  }
}
