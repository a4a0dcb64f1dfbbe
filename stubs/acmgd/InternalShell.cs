// Stand-in for the native shell functions behind 008's smaller Internal services: security and
// start-page settings, the block author palette, the colour theme, the layer manager's command
// piper, group controls and combo boxes, zip archives (read with System.IO.Compression), clip
// commands handed to the command line, and settings kept in the registry.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using Autodesk.AutoCAD.Internal;
using Microsoft.Win32;
using StandIn;

internal static unsafe partial class Module1
{
    private static bool s_authorPaletteVisible;

    /// <summary>The main frame window (NativeMethods knows it: the stand-in program has none).</summary>
    internal static HWND__* adsw_acadMainWnd() => NativeMethods.adsw_acadMainWnd();

    // ---- security, start page, sheet sets, document windows ----
    internal static bool acediHasCADManagerSubsetCmds() => false;
    internal static long acediGetSecureSettingsValue() => 0;
    internal static bool acediIsInternetConnectionAllowed() => true;
    internal static bool acediIsDownloadOnlyEnabled() => false;
    /// <summary>The stand-in host has no start page to switch to.</summary>
    internal static bool ActivateStartPage() => false;
    internal static bool isSheetSetCmdAllowed() => true;
    internal static bool acedDocWindowCanClose(void* window) => true;
    internal static void acedSetNextActiveWindow(void* window) { }

    // ---- block editor ----
    internal static void acedIsAuthorPaletteVisible(int* visible) => *visible = s_authorPaletteVisible ? 1 : 0;
    internal static void acedShowAuthorPalette(CAcTcUiScheme.ShowOption option) => s_authorPaletteVisible = option == CAcTcUiScheme.ShowOption.Show;
    /// <summary>The stand-in's block editor holds no dynamic-block parameters.</summary>
    internal static bool acedIsVisibilityParameterPresent() => false;
    internal static bool acedPickFirstBeforeInvokeBvShow() => (HostCore.Current?.ImpliedSelection.Count ?? 0) > 0;
    internal static bool acedPickFirstBeforeInvokeBvHide() => (HostCore.Current?.ImpliedSelection.Count ?? 0) > 0;
    private static readonly Dictionary<int, IntPtr> s_constraintColors = new Dictionary<int, IntPtr>();
    internal static Acad.ErrorStatus acedSetBeditConstraintColor(BeditConstraintColor type, AcCmColor* color)
    {
        s_constraintColors[(int)type] = new IntPtr(color);
        return Acad.ErrorStatus.eOk;
    }

    internal static AcViewTransitionServices* getAcViewTransitionServices() => (AcViewTransitionServices*)Native.ToPointer(typeof(AcViewTransitionServices));

    // ---- cursors, block stream, trace ----
    internal static void acedDestroyCursor(IntPtr cursor) { }
    /// <summary>The cloud block features need an account, which the stand-in host has not.</summary>
    internal static bool acedIsBlockStreamAuthorized() => false;
    internal static bool acedTraceImportedMarkupPresent() => false;
    internal static bool acedTraceAccDwgSheetMarkup() => false;
    internal static bool acedTraceIsCheckout() => false;

    // ---- the layer manager's command piper: commands queued to run one after another ----
    private static readonly Queue<string> s_pipedCommands = new Queue<string>();
    private static int s_sentNotStarted;
    internal static void acedDeleteCommandPiper(AcApCommandPiper* piper) => Native.Release(new IntPtr(piper));
    internal static void commandPiperSend(AcApPiperCub* piper, bool wait)
    {
        string command = Native.Get<string>(piper);
        if (!string.IsNullOrEmpty(command))
            s_pipedCommands.Enqueue(command);
    }
    internal static void commandPiperLayerClose(AcApCommandPiper* piper) => s_pipedCommands.Clear();
    internal static int getRegenLayers(AcDbObjectIdArray* ids) => 0;
    /// <summary>True when nothing piped is left to run.</summary>
    internal static bool onCommandEnded() => s_pipedCommands.Count == 0;
    /// <summary>True when the command that starts is one the piper sent.</summary>
    internal static bool commandWillStart(int layerMgrCtrlId) => s_sentNotStarted > 0 && s_sentNotStarted-- > 0;
    internal static void commandsSentButNotStartedClear() => s_sentNotStarted = 0;
    internal static void queueSend()
    {
        while (s_pipedCommands.Count > 0)
        {
            s_sentNotStarted++;
            HostCore.Execute(s_pipedCommands.Dequeue());
        }
    }
    internal static void queueClear() => s_pipedCommands.Clear();
    internal static bool skipUpdate() => s_pipedCommands.Count > 0;
    internal static int getQueueCount() => s_pipedCommands.Count;

    // ---- group controls, bitmaps, combo boxes ----
    private sealed class GroupControlState { internal int RestoreHeight; internal bool Active; internal int Notifications; }
    private static GroupControlState Group(AcMgGroupControl* control) => Native.Get<GroupControlState>(control);
    internal static void acedDeleteGroupControl(AcMgGroupControl* control) => Native.Release(new IntPtr(control));
    internal static int kne(AcMgGroupControl* control) => Group(control).RestoreHeight;
    internal static void knf(AcMgGroupControl* control, int height) => Group(control).RestoreHeight = height;
    internal static void nmg(CAdUiGroupCtrl* control, bool active) => Native.Get<GroupControlState>(control).Active = active;
    /// <summary>Switches one notification (1 focus, 2 resize, 4 hidden) of the control.</summary>
    internal static void knd(AcMgGroupControl* control, int notification) => Group(control).Notifications ^= notification;
    internal static bool kni(AcMgGroupControl* control, uint* cookie, bool enable) => cookie != null;
    internal static void nmd(CGdiObject* holder)
    {
        if (holder != null)
            Native.Release(new IntPtr(holder));
    }
    internal static void nmb(CGdiObject* holder, void* handle) { }
    internal static void getCurrentItemColor(CAcUiTrueColorComboBoxEx* combo, AcCmColor* color) { }
    /// <summary>DrawItemState.ComboBoxEdit: the item drawn is the edit part of the box.</summary>
    internal static bool nlv(uint state) => (state & (uint)System.Windows.Forms.DrawItemState.ComboBoxEdit) != 0;
    internal static bool nlu() => Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6;
    internal static void ljp(MyCmdThroatReactor* reactor) { }

    // ---- clips: the host's own commands, run on the command line ----
    internal static void xClip() => HostCore.Execute("XCLIP");
    internal static void vpclip() => HostCore.Execute("VPCLIP");

    // ---- zip archives ----
    internal static void* unzOpen(string path)
    {
        try
        {
            return Native.ToPointer(new ZipArchive(File.OpenRead(path), ZipArchiveMode.Read));
        }
        catch (Exception)
        {
            return null;
        }
    }

    internal static int unzClose(void* archive)
    {
        Native.Get<ZipArchive>(archive)?.Dispose();
        Native.Release(new IntPtr(archive));
        return 0;
    }

    internal static ZipExtractor.ZipFileInfo[] unzListFiles(void* archive)
    {
        List<ZipExtractor.ZipFileInfo> files = new List<ZipExtractor.ZipFileInfo>();
        foreach (ZipArchiveEntry entry in Native.Get<ZipArchive>(archive).Entries)
        {
            uint crc = 0xFFFFFFFF;
            using (Stream data = entry.Open())
                for (int b = data.ReadByte(); b >= 0; b = data.ReadByte())
                {
                    crc ^= (uint)b;
                    for (int k = 0; k < 8; k++)
                        crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            files.Add(new ZipExtractor.ZipFileInfo
            {
                Crc = (int)~crc,
                CompressedSize = (int)entry.CompressedLength,
                UncompressedSize = (int)entry.Length,
                FilePath = entry.FullName,
                LastWriteTime = entry.LastWriteTime.DateTime,
            });
        }
        return files.ToArray();
    }

    // ---- settings kept in the registry ----
    /// <summary>The tool-palette groups of a scheme, a multi-string value of the stand-in's registry key.</summary>
    internal static string[] acedGetToolPaletteGroups(string scheme)
    {
        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\CadParts\ToolPalettes\" + scheme))
            return key?.GetValue("Groups") as string[] ?? new string[0];
    }

    /// <summary>The render output sizes the user added, kept as a multi-string value of the stand-in's registry key.</summary>
    internal static string[] acedGetCustomOutputSizes()
    {
        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\CadParts\Render"))
            return key?.GetValue("CustomOutputSizes") as string[] ?? new string[0];
    }
}

internal static unsafe partial class NativeMethods
{
    internal static void delete(void* p, ulong size) => Module1.delete(p, size);
    internal static void DestroyLayoutTabCtrl(CAcLayoutTabCtrl* control) => Native.Release(new IntPtr(control));
    /// <summary>The stand-in host shows no layout tabs whose menu could run.</summary>
    internal static void LayoutTabCtrlExecuteMenu(CAcLayoutTabCtrl* control, int menu) { }
    internal static void acedRegisterIPETestingCallBack(long callback, long data) { }

    // The colour theme: COLORTHEME 0 is dark, 1 light.
    internal static CAcColorTheme* CAcColorTheme_instance() => (CAcColorTheme*)Native.ToPointer(typeof(CAcColorTheme));
    internal static AcColorThemeEnum CAcColorTheme_getCurrentTheme() =>
        HostCore.GetVariable("COLORTHEME") is object v && Convert.ToInt32(v) == 1 ? AcColorThemeEnum.kColorTheme_Light : AcColorThemeEnum.kColorTheme_Dark;
    internal static uint CAcColorTheme_getElementColor(CAcColorTheme* theme, CAcColorTheme.AcThemeElement element)
    {
        bool light = CAcColorTheme_getCurrentTheme() == AcColorThemeEnum.kColorTheme_Light;
        Color color = element == CAcColorTheme.AcThemeElement.kColorTheme_PaletteBackground ? (light ? Color.FromArgb(245, 245, 245) : Color.FromArgb(59, 68, 83))
            : element == CAcColorTheme.AcThemeElement.kColorTheme_InspectorItem ? (light ? Color.White : Color.FromArgb(68, 78, 94))
            : (light ? Color.FromArgb(204, 232, 255) : Color.FromArgb(81, 108, 143));
        return (uint)color.ToArgb();
    }
}

/// <summary>A lookup action's table: counts of its input and output columns and of its rows.</summary>
internal unsafe partial struct AcDbBlockLookupAction
{
    internal static class ObjectCSharp
    {
        private static int[] Counts(void* action) => Native.Get<int[]>(action) ?? new int[3];
        internal static uint get_m_nI(void* action) => (uint)Counts(action)[0];
        internal static uint get_m_nO(void* action) => (uint)Counts(action)[1];
        internal static uint get_m_nR(void* action) => (uint)Counts(action)[2];
    }
}

/// <summary>The process's recent-documents list: whether new entries are added to it.</summary>
internal static partial class NativeModule
{
    internal static bool RecentDocumentsSuppressed;
    internal static void SuppressRecentDocuments(bool value) => RecentDocumentsSuppressed = value;
}

/// <summary>The read-only system variables that the layer manager keeps.</summary>
internal static partial class Helpers
{
    internal static void LayerManagerSetState(short state) => HostCore.SetVariable("LAYERMANAGERSTATE", state);
}
