using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

// The members that the Internal classes call on themselves but that were missing.

namespace Autodesk.AutoCAD.Internal
{
  public partial class AcadCursorBitmapUtil
  {
    /// <summary>
    /// Destroys the cursors that were set up for the document and forgets it.
    /// </summary>
    private void CleanupCursorForDoc(Document document)
    {
      if (document == null || !m_docCursorInfoDict.TryGetValue(document, out Stack<IntPtr> cursors))
        return;
      while (cursors.Count > 0)
        global::Module1.acedDestroyCursor(cursors.Pop());
      m_docCursorInfoDict.Remove(document);
    }

    private void CleanupCursorOfAllOpenDocs()
    {
      foreach (Document document in new List<Document>(m_docCursorInfoDict.Keys))
        CleanupCursorForDoc(document);
    }
  }

  public static partial class LayerUtilities
  {
    /// <summary>
    /// Focus may go back to the main window unless a modal dialog has it.
    /// </summary>
    private static bool CanStealFocusFromForm()
    {
      Form active = Form.ActiveForm;
      return active == null || !active.Modal;
    }
  }

  public partial class BlockPermissionMgr
  {
    /// <summary>
    /// The cloud block features need a signed-in account.
    /// </summary>
    private bool isAuthorized()
    {
      return global::Module1.acedIsBlockStreamAuthorized();
    }
  }

  public partial class CommandPiper
  {
    private unsafe void DestroyCommandPiper()
    {
      if (m_pCommandPiper != null)
        global::Module1.acedDeleteCommandPiper(m_pCommandPiper);
      m_pCommandPiper = null;
    }
  }

  public partial class GroupControl
  {
    /// <summary>
    /// Deletes the native control.
    /// </summary>
    private unsafe void pyk()
    {
      if (this.m_pControl != null)
        global::Module1.acedDeleteGroupControl(this.m_pControl);
      this.m_pControl = null;
    }

    /// <summary>
    /// A chevron click folds the group to its header or opens it to its restored height.
    /// </summary>
    private void SetHeight()
    {
      this.mbMinimized = !this.mbMinimized;
      this.Height = this.mbMinimized ? this.mHeaderHeight : this.RestoredHeight;
    }
  }

  public partial class ObjectDiffEventArgs
  {
    internal unsafe ObjectDiffEventArgs(int drawingId, ulong* handle, int changeType)
    {
      m_drawingId = drawingId;
      m_Handle = new Handle(handle == null ? 0 : (long)*handle);
      m_changeType = changeType;
    }
  }

  public partial class SyncYourBlockHelper
  {
    /// <summary>
    /// Tells what syncing blocks does; false when the user closes it.
    /// </summary>
    private static bool showGuide()
    {
      return OnBoardingStateContextBase.outputMessage("Sync your blocks", "Blocks you insert can be kept in a folder that is synchronized with your account, so they are at hand on every computer.", MessageIconEnum.kInformation, MessageButtonEnum.kOKCancel) == MessageResultEnum.kOK;
    }

    /// <summary>
    /// Asks for consent to keep block data in the account.
    /// </summary>
    private static void showConsent()
    {
      MessageResultEnum answer = OnBoardingStateContextBase.outputMessage("Sync your blocks", "May the blocks you use be kept with your account?", MessageIconEnum.kNone, MessageButtonEnum.kYesNo);
      if (answer == MessageResultEnum.kYes)
        OnBoardingStateContextBase.setConsentStatus((int)ConsentStateEnum.kGranted);
      else if (answer == MessageResultEnum.kNo)
        OnBoardingStateContextBase.setConsentStatus((int)ConsentStateEnum.kRevoked);
    }

    private static bool isSyncFolderValid()
    {
      string folder = OnBoardingStateContextBase.getBlockSyncFolder();
      return !string.IsNullOrEmpty(folder) && Directory.Exists(folder);
    }

    private static void showSyncFolderChooser()
    {
      using (FolderBrowserDialog dialog = new FolderBrowserDialog())
      {
        dialog.Description = "Folder for synchronized blocks";
        if (dialog.ShowDialog() == DialogResult.OK)
          OnBoardingStateContextBase.setBlockSyncFolder(dialog.SelectedPath);
      }
    }
  }

  public partial class TraceUtils
  {
    private static bool importedMarkupPresent() => global::Module1.acedTraceImportedMarkupPresent();

    private static bool accDwgSheetMarkup() => global::Module1.acedTraceAccDwgSheetMarkup();

    private static bool traceIsCheckout() => global::Module1.acedTraceIsCheckout();
  }

  public partial class WSUtils
  {
    /// <summary>
    /// The proxy that the system uses for the address, with the credentials saved for it (none
    /// unless the system has some).
    /// </summary>
    private static void GetProxyAuthentication(string uri, ref string user, ref string password, ref string host, ref string port)
    {
      Uri target = new Uri(uri);
      System.Net.IWebProxy proxy = System.Net.WebRequest.GetSystemWebProxy();
      Uri proxyUri = proxy.GetProxy(target);
      if (proxyUri == null || proxyUri == target)
        return;
      host = proxyUri.Host;
      port = proxyUri.Port.ToString(CultureInfo.InvariantCulture);
      System.Net.NetworkCredential credential = System.Net.CredentialCache.DefaultNetworkCredentials.GetCredential(proxyUri, "Basic");
      if (credential != null && !string.IsNullOrEmpty(credential.UserName))
      {
        user = credential.UserName;
        password = credential.Password;
      }
    }
  }

  public sealed partial class ZipExtractor
  {
    /// <summary>
    /// Opens the archive and lists its entries.
    /// </summary>
    private unsafe void Open(string zipFile)
    {
      void* pUzFile = Module1.unzOpen(zipFile);
      if (pUzFile == null)
        throw new IOException("Cannot open " + zipFile);
      m_pUzFile = new IntPtr(pUzFile);
      mFiles = Module1.unzListFiles(pUzFile);
    }
  }

  public partial class AcNavisworksService
  {
    private readonly Dictionary<string, INavisworksFileProtocol> mProtocols = new Dictionary<string, INavisworksFileProtocol>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// The protocol reads the files of addresses with this scheme.
    /// </summary>
    public void RegisterFileProtocol(string scheme, INavisworksFileProtocol fileprotocol)
    {
      mProtocols[scheme] = fileprotocol;
    }
  }

  public sealed partial class RenderUtil
  {
    /// <summary>
    /// The output sizes that the user added to the render settings ("800 x 600" …).
    /// </summary>
    public static void GetCustomOutputSize(ObservableCollection<string> sizes)
    {
      foreach (string size in global::Module1.acedGetCustomOutputSizes())
        sizes.Add(size);
    }
  }

  public partial class TextIPEUtils
  {
    /// <summary>
    /// A number as the text editor shows it when it has no units: decimal, in the current culture.
    /// </summary>
    public static string NoUnitsNumberToString(double value)
    {
      return value.ToString("0.########", CultureInfo.CurrentCulture);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool StringToNoUnitsNumber(string text, ref double value)
    {
      if (!double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double parsed))
        return false;
      value = parsed;
      return true;
    }
  }

  public sealed partial class TableUtilities
  {
    private static readonly string[] mStandardCellStyles = { "_TITLE", "_HEADER", "_DATA" };

    /// <summary>
    /// The names of a table style's cell styles: the three standard ones and/or the user's own.
    /// </summary>
    public static string[] GetCellStyles(TableStyle tableStyle, out int count, [MarshalAs(UnmanagedType.U1)] bool bIncludeStandard, [MarshalAs(UnmanagedType.U1)] bool bIncludeCustom)
    {
      List<string> names = new List<string>();
      foreach (string name in tableStyle.CellStyles)
      {
        bool standard = Array.IndexOf(mStandardCellStyles, name.ToUpperInvariant()) >= 0;
        if (standard ? bIncludeStandard : bIncludeCustom)
          names.Add(name);
      }
      count = names.Count;
      return names.ToArray();
    }
  }

  public sealed partial class IPECharStateWrapper
  {
    public object Clone() => CopyFromUnmanagedObject(UnmanagedObject);
  }

  public sealed partial class IPEStateWrapper
  {
    public object Clone() => CopyFromUnmanagedObject(UnmanagedObject);
  }

  public sealed partial class IPEParagraphStateWrapper
  {
    public unsafe object Clone()
    {
      IPEParaState* copy = (IPEParaState*)NativeMethods.OperatorNew((ulong)sizeof(IPEParaState));
      *copy = *GetImpObj();
      return new IPEParagraphStateWrapper(new IntPtr(copy), true);
    }
  }

  public sealed partial class IPEDimensionStateWrapper
  {
    public unsafe object Clone()
    {
      IPEDimState* copy = (IPEDimState*)NativeMethods.OperatorNew((ulong)sizeof(IPEDimState));
      *copy = *GetImpObj();
      return new IPEDimensionStateWrapper(new IntPtr(copy), true);
    }
  }

  /// <summary>
  /// A native combo box hosted as a WinForms control.
  /// </summary>
  public class ComboBoxWrapper : ControlWrapper
  {
  }

  /// <summary>
  /// A native owner-drawn combo box hosted as a WinForms control.
  /// </summary>
  public class COwnerDrawComboBoxWrapper : ComboBoxWrapper
  {
  }

  /// <summary>
  /// The actions of the recent-documents list, as the application menu offers them.
  /// </summary>
  public sealed class RecentDocumentActionCollection<T> : Collection<T> where T : RecentDocumentAction
  {
    private readonly bool mbBuiltIn;

    internal RecentDocumentActionCollection(bool bBuiltIn)
    {
      mbBuiltIn = bBuiltIn;
    }
  }

  /// <summary>
  /// Images of the block palettes.
  /// </summary>
  public static class BlockStreamUtils
  {
    /// <summary>
    /// Writes a copy of a preview whose background (the colour of its top-left pixel) is made
    /// transparent.
    /// </summary>
    public static void makeTransparentImage(string sourcePath, string targetPath)
    {
      using (Bitmap source = new Bitmap(sourcePath))
      using (Bitmap copy = new Bitmap(source))
      {
        copy.MakeTransparent(copy.GetPixel(0, 0));
        copy.Save(targetPath, System.Drawing.Imaging.ImageFormat.Png);
      }
    }
  }
}

namespace Autodesk.AutoCAD.Internal.Forms
{
  public static partial class ControlRenderer
  {
    private sealed partial class Data
    {
      private Data(Control control)
      {
        _dictionary = new Dictionary<Type, Renderer>();
        _class = control.GetType().Name;
        control.HandleCreated += OnHandleCreated;
        control.HandleDestroyed += OnHandleDestroyed;
        control.Disposed += OnDisposed;
        if (control.IsHandleCreated)
          _handle = control.Handle;
      }

      public bool HandleCreated
      {
        get { return _handle != IntPtr.Zero; }
      }
    }

    private sealed partial class ScrollBarRenderer
    {
      /// <summary>
      /// A scroll bar of a grid takes the grid's background colour.
      /// </summary>
      public sealed override void HandleCreated(Control control)
      {
        if (control is ScrollBar && _back.HasValue)
          control.BackColor = _back.Value;
        nex(control.Handle, true);
      }

      /// <summary>
      /// The themed scroll bar is a Windows visual style; elsewhere the bar is drawn with the
      /// control's colours and nothing is switched.
      /// </summary>
      private static void nex(IntPtr hWnd, bool on)
      {
      }
    }
  }
}
