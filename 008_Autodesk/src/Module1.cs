/*
 * Managed entry points that native code calls to reach the host's managed UI services: info
 * balloons, macro recorder state, ribbon and quick access toolbar, WPF keyboard focus decisions,
 * hardware configuration dialogs, the command line, text in-place editor popups, rendering,
 * feature dialogs and background work items. Most methods turn native arguments (wide-char
 * pointers, window handles, object ids) into managed values, make one static service call, and
 * return bool or int to the native caller. The three macro recorder queries share the static flag
 * s_macroRecorderLoaded, which caches a positive check that AcMr.dll is loaded.
 * acmgdGetRibbonDynamicHelpData hands the caller a buffer from AllocateNativeMemory.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using Autodesk.AutoCAD.AcLTAppLoader;
using Autodesk.AutoCAD.AcSmStrings;
using Autodesk.AutoCAD.Runtime;
using ExtensionLoader = Autodesk.AutoCAD.Runtime.ExtensionLoader;
using Autodesk.AutoCAD.ApplicationServices;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Internal.Windows;
using Autodesk.AutoCAD.AcDragDropWorker;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.MacroRecorder;
using Autodesk.AutoCAD.InfoCenterConn;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.AutoCAD.Windows.DataSources;

using Autodesk.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Autodesk.AutoCAD.Windows.Ribbon;
using Autodesk.AutoCAD.Colors;
using AcWin = Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Internal.Setup;
using Autodesk.AutoCAD.Internal.Customization;
using Autodesk.AutoCAD.Windows.Features.PointCloud.PointCloudColorMapping;
using Autodesk.AutoCAD.Windows.Features.DWGCompare;
using Autodesk.AutoCAD.Windows.Features.Detect;
using AcSmCatlg;
using ActS;
using AcWebBrowserNet;
using AcInet;
using AcSmLogin;
using Autodesk.AutoCAD.Windows.News;
using Autodesk.AutoCAD.Windows.Features.Trace;
using Autodesk.AutoCAD.Windows.Features.Render;
using Autodesk.AutoCAD.Windows.Features;
using System.Diagnostics;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Annotations;
using Autodesk.AutoCAD.ViewModel.CommandLine;
using Autodesk.AutoCAD.ViewModel.TextIPEControl;
using Autodesk.Windows.ToolPalette;
using Autodesk.Windows.MarkupService;
using Autodesk.AutoCAD.Internal.Help;
using Autodesk.AutoCAD.Propertyinspector;
using Autodesk.AutoCAD.Windows.Data;
using Autodesk.Windows.Features;
using Autodesk.AutoCAD.Internal.SM.Models;
using System.Security.Principal;
using Autodesk.AutoCAD.Internal.MessageCenter;
using Autodesk.AutoCAD.ActiveDocumentManager;
using Autodesk.AutoCAD.Internal.AWS;
using Autodesk.AutoCAD.ADC.UI;
using Autodesk.AutoCAD.Internal.Security;
using Autodesk.AutoCAD.Internal.PointCloud;
using Autodesk.AutoCAD.Internal.ADE;
using Autodesk.AutoCAD.Runtime.Converters;
using Autodesk.AutoCAD.CloudBaseService;
using Autodesk.AutoCAD.Internal.HWTuner;
using Autodesk.AutoCAD.Internal.Media;
using Autodesk.AutoCAD.Windows.ToolPalette;
using Autodesk.AutoCAD.Internal.Modutil;
using Autodesk.AutoCAD.Internal.MapNavigator;
using System.Windows.Documents.Serialization;
using Autodesk.AutoCAD.ViewModel;
using Autodesk.Windows.Behavior;
using Autodesk.AutoCAD.ViewModel.Behavior;
using Autodesk.AutoCAD.Internal.Geometry;
using Autodesk.AutoCAD.Internal.UXManager;
using Autodesk.AutoCAD.Internal.Customization.Publishing;
using Autodesk.AutoCAD.ViewModel.DocumentSwitch;
using Autodesk.AutoCAD.Windows.DesignCenter;
using AcMgdLib;

internal partial class Module1    
{
    // Shows an info balloon
    internal static unsafe void ShowInfoBalloon(CAcImpInfoBalloonManager* balloonManager, AcString* messageId, AcString* appName, AcString* title, AcString* xamlFragment)
    {
        // When no balloon manager exists nothing is shown and none of the native strings are read.
        Autodesk.AutoCAD.Internal.Windows.InfoBalloonManager manager = Autodesk.AutoCAD.Internal.Windows.InfoBalloonManager.GetManager();
        if (manager != null)
        {
            // Each AcString buffer is copied into a managed string before the event args are
            // built, so the args hold no pointers into native memory after this call.
            char* xamlText = GetAcStringBuffer(xamlFragment);
            char* titleText = GetAcStringBuffer(title);
            char* appText = GetAcStringBuffer(appName);
            Autodesk.AutoCAD.Internal.Windows.InfoBalloonEventArgs args = new Autodesk.AutoCAD.Internal.Windows.InfoBalloonEventArgs(
                new string(GetAcStringBuffer(messageId)), new string(appText), new string(titleText), new string(xamlText));
            manager.ShowInfoBalloon(args);
        }
    }

    // Converts C wide string to a C# string
    internal static unsafe string WcharToString(char* value)
    {
        // new string(char*) copies characters up to the first null terminator; the native buffer
        // itself is not freed here.
        return new string(value);
    }

    internal static unsafe void ReleaseAcString(AcString* value)
    {
        // Frees the native AcString, so the pointer must not be used after this call.
        DestroyAcString(value);
    }

    internal static unsafe void ReleaseAllocator(std.fu* allocator)
    {
        // The pointer is reinterpreted as the type DestroyAllocator takes; no other conversion
        // happens.
        DestroyAllocator((std.gg*)allocator);
    }

    // GetMacroRecorderState
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GetMacroRecorderStateImp()
    {
        // With no active MDI document there is nothing to record, so the answer is false.
        Autodesk.AutoCAD.ApplicationServices.Document document = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
        if (document == null)
            return false;

        // Passes the active document and true to GetDocumentData; a null result also yields false.
        IDocumentData documentData = RecorderServices.Instance().GetDocumentData(document, true);
        if (documentData == null)
            return false;

        return documentData.MacroRecorder.IsRecording;
    }

    // GetMacroRecorderState
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GetMacroRecorderState()
    {
        // Checked first, so the extension loader is not queried at all when the recorder is
        // unavailable.
        if (!IsMacroRecorderAvailable())
            return false;

        // The cached flag keeps only a positive result: once true, this and the other two recorder
        // queries skip the loader lookup, while a false result is checked again on the next call.
        if (!s_macroRecorderLoaded)
        {
            s_macroRecorderLoaded = ExtensionLoader.IsLoaded("AcMr.dll");
            if (!s_macroRecorderLoaded)
                return false;
        }
        // The Imp method is reached only after AcMr.dll is known to be loaded, so RecorderServices
        // is not touched before then.
        return GetMacroRecorderStateImp();
    }

    // GetMacroPlaybackState
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GetMacroPlaybackStateImp()
    {
        // Uses the parameterless GetDocumentData overload, unlike the recording check, which
        // passes the active document.
        IDocumentData documentData = RecorderServices.Instance().GetDocumentData();
        if (documentData == null)
            return false;

        // Playback counts as active exactly when a playback macro is set.
        return documentData.PlaybackMacro != null;
    }

    // GetMacroPlaybackState
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GetMacroPlaybackState()
    {
        if (!IsMacroRecorderAvailable())
            return false;

        // Same availability check and cached load flag as GetMacroRecorderState.
        if (!s_macroRecorderLoaded)
        {
            s_macroRecorderLoaded = ExtensionLoader.IsLoaded("AcMr.dll");
            if (!s_macroRecorderLoaded)
                return false;
        }
        return GetMacroPlaybackStateImp();
    }

    // IsCurrentNodePaused
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsCurrentNodePausedImp()
    {
        // A null document data object means no playback and therefore no paused node.
        IDocumentData documentData = RecorderServices.Instance().GetDocumentData();
        if (documentData == null)
            return false;

        IMacroNode playbackMacro = documentData.PlaybackMacro;
        // Only a running playback macro has a current node; without one the result is false.
        if (playbackMacro != null)
            return playbackMacro.IsCurrentNodePaused;

        return false;
    }

    // IsCurrentNodePaused
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsCurrentNodePaused()
    {
        if (!IsMacroRecorderAvailable())
            return false;

        // Same availability check and cached load flag as the other recorder queries.
        if (!s_macroRecorderLoaded)
        {
            s_macroRecorderLoaded = ExtensionLoader.IsLoaded("AcMr.dll");
            if (!s_macroRecorderLoaded)
                return false;
        }
        return IsCurrentNodePausedImp();
    }

    //
    // Gets the pointer of CAcToolTipService object.
    //
    internal static unsafe CAcToolTipService* AcMgdGetToolTipService()
    {
        // Only the pointer type changes here; the instance comes from GetToolTipServiceInstance.
        return (CAcToolTipService*)GetToolTipServiceInstance();
    }

    //
    // Sets Action Recorder Flags
    //
    internal static void AcMgdSetActionRecorderFlag(ActionRecorderFlags flags)
    {
        // Assigns the whole flag set on the recorder singleton, replacing any flags set before.
        RecorderServices.Instance().RecorderFlags = flags;
    }

    internal static void AcMgdComponentManagerSetAreKeyTipsVisible([MarshalAs(UnmanagedType.U1)] bool bSet)
    {
        Autodesk.Windows.ComponentManager.AreKeyTipsVisible = bSet;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AcMgdComponentManagerGetAreKeyTipsVisible()
    {
        return Autodesk.Windows.ComponentManager.AreKeyTipsVisible;
    }

    internal static unsafe int AcMgdComponentManagerProcessKey(uint msg, ulong wParam, long lParam, HWND__* hWnd)
    {
        // The handle and message parameters are wrapped as IntPtr for ProcessKey, and its bool
        // result becomes 1 or 0 for native callers.
        IntPtr windowHandle = new IntPtr((void*)hWnd);
        IntPtr lParamPtr = new IntPtr(lParam);
        IntPtr wParamPtr = new IntPtr((int)wParam);
        return Autodesk.Windows.ComponentManager.ProcessKey(msg, wParamPtr, lParamPtr, windowHandle) ? 1 : 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AcMgdShowBalloonSettingDialog()
    {
        // Returns false without showing anything when the InfoCenter palette manager is null.
        if (Autodesk.Windows.ComponentManager.InfoCenterPaletteManager == null)
            return false;

        Autodesk.Windows.ComponentManager.InfoCenterPaletteManager.ShowExchangeBalloonSettingDialog();
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AcMgdOnExitDraggingFloatingFrame()
    {
        // Returns the drag drop manager's result unchanged.
        return FloatingFrameDragDropManager.ExitDraggingFloatingFrame();
    }

    // Returns 1 if the ribbon is currently hosted in a palette set and that palette set is visible.
    // Returns 0 otherwise.
    internal static int IsRibbonVisible()
    {
        // Both tests matter: a palette set that exists but has Visible false still returns 0.
        Autodesk.AutoCAD.Ribbon.RibbonPaletteSet paletteSet = RibbonServices.RibbonPaletteSet;
        if (paletteSet != null && paletteSet.Visible)
            return 1;
        return 0;
    }

    //
    // Enable/disable Quick access toolbar
    //
    internal static void AcMgdEnableQuickAccessToolbar([MarshalAs(UnmanagedType.U1)] bool bEnable)
    {
        // Forwards the flag to the quick access toolbar service unchanged.
        QuickAccessToolbarService.EnableQuickAccessToolbar(bEnable);
    }

    //
    // Enables or disables the ribbon.
    //
    // In:
    //  bEnabled    => True if the ribbon should be enabled; false otherwise.
    // Returns:
    //  None.
    //
    internal static void acmgdEnableRibbon([MarshalAs(UnmanagedType.U1)] bool bEnabled)
    {
        Autodesk.AutoCAD.Ribbon.RibbonPaletteSet paletteSet = RibbonServices.RibbonPaletteSet;
        // Does nothing when the palette set or its ribbon control is missing; the cast reaches the
        // WPF IsEnabled property.
        if (paletteSet != null && paletteSet.RibbonControl != null)
        {
            ((System.Windows.UIElement)paletteSet.RibbonControl).IsEnabled = bEnabled;
        }
    }

    //
    // Unpins any pinned panels in the ribbon.
    //
    // In:
    //  None.
    // Returns:
    //  None.
    //
    internal static void acmgdUnpinRibbonPanels()
    {
        Autodesk.AutoCAD.Ribbon.RibbonPaletteSet paletteSet = RibbonServices.RibbonPaletteSet;
        if (paletteSet != null && paletteSet.RibbonControl != null)
        {
            // Guarded like the other ribbon helpers, so a missing ribbon is silently skipped.
            paletteSet.RibbonControl.UnpinPanels();
        }
    }

    //
    // Gets a native copy of the ribbon's dynamic help data.
    //
    // In:
    //  None.
    // Returns:
    //  A newly allocated wide string, or NULL if there is no data.
    //
    internal static unsafe char* acmgdGetRibbonDynamicHelpData()
    {
        // Null help data maps to a null pointer; an empty string still yields a one-char buffer
        // holding just the terminator.
        string helpData = RibbonServices.GetRibbonDynamicHelpData();
        if (helpData == null)
            return null;

        // The text is first copied into a UTF-16 HGlobal buffer and then into memory from
        // AllocateNativeMemory, which is what the caller receives; the HGlobal copy is freed on
        // every path that reaches it.
        IntPtr unmanagedText = Marshal.StringToHGlobalUni(helpData);
        // Counts the terminator: for "abc" charCount is 4 and byteCount becomes 8, two bytes per
        // UTF-16 char.
        ulong charCount = (ulong)(helpData.Length + 1);
        ulong byteCount;
        // Any count up to long.MaxValue doubles without overflowing ulong; a larger count requests
        // ulong.MaxValue bytes rather than a wrapped product.
        if (charCount <= (ulong)long.MaxValue)
            byteCount = charCount * 2ul;
        else
            byteCount = ulong.MaxValue;

        char* buffer = (char*)AllocateNativeMemory(byteCount);
        // On allocation failure the temporary HGlobal copy is released and null is returned, as in
        // the no-data case.
        if (buffer == null)
        {
            Marshal.FreeHGlobal(unmanagedText);
            return null;
        }

        // Copies helpData.Length + 1 characters, terminator included, which is exactly the size
        // allocated above.
        wcscpy_s(buffer, (ulong)(helpData.Length + 1), (char*)unmanagedText.ToPointer());
        Marshal.FreeHGlobal(unmanagedText);
        return buffer;
    }

    //
    // Shows the hidable dialog settings dialog
    //
    internal static int acmgdShowHideableDialogSettingsDialog()
    {
        // Shown modally with no owner window; the method returns 0 whatever the dialog does.
        HideableDialogSettingsDialog dialog = new HideableDialogSettingsDialog();
        Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowModalWindow((System.Windows.Window)null, dialog, true);
        return 0;
    }

    //
    // Saves the ribbon's current state.
    //
    // In:
    //  None.
    // Returns:
    //  None.
    //
    internal static void acmgdSaveRibbonState()
    {
        // Saves only when a ribbon control exists, even though the save call goes to the palette
        // set.
        Autodesk.AutoCAD.Ribbon.RibbonPaletteSet paletteSet = RibbonServices.RibbonPaletteSet;
        if (paletteSet != null && paletteSet.RibbonControl != null)
        {
            paletteSet.SaveRibbonState();
        }
    }

    internal static void acmgdUpdateCommandButtonImages()
    {
        // Same guard as saving: without a palette set and ribbon control the images are not
        // updated.
        Autodesk.AutoCAD.Ribbon.RibbonPaletteSet paletteSet = RibbonServices.RibbonPaletteSet;
        if (paletteSet != null && paletteSet.RibbonControl != null)
        {
            paletteSet.UpdateCommandButtonImages();
        }
    }

    //
    // Checks to see if the WPF UI Element associated with the incoming window handle
    // wants to keep the keyboard focus in the face of a Win32 focus change
    //
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool acmgdShouldWPFWindowKeepFocus(HWND__* hWnd)
    {
        // False for a null handle, for a handle without an HwndSource, and for a source that does
        // not hold keyboard focus within it.
        if (hWnd == null)
            return false;

        HwndSource source = HwndSource.FromHwnd(new IntPtr((void*)hWnd));
        if (source == null)
            return false;

        if (!((IKeyboardInputSink)source).HasFocusWithin())
            return false;

        // When WPF reports no focused element, focus may sit in a hosted Win32 child, so the
        // native focus window chain is walked instead.
        IInputElement focusedElement = Keyboard.FocusedElement;
        if (focusedElement == null)
        {
            HWND__* focusWindow = GetFocus();
            // Walks from the Win32 focus window up through its parents; reaching hWnd itself or
            // running out of parents (null) yields false.
            while (focusWindow != hWnd)
            {
                if (focusWindow == null)
                    return false;

                // Each window in the chain is sent message 0x7101 with zero arguments; the first
                // nonzero reply keeps focus.
                if (SendMessageW(focusWindow, 0x7101u, 0ul, 0L) != 0L)
                    return true;

                focusWindow = GetParent(focusWindow);
            }
            return false;
        }

        // Any focused TextBoxBase keeps focus without checking the mouse.
        if (focusedElement is System.Windows.Controls.Primitives.TextBoxBase)
            return true;

        // Otherwise focus is kept only while the mouse is over the root visual; a root that is not
        // an IInputElement gives false.
        IInputElement rootElement = source.RootVisual as IInputElement;
        if (rootElement == null)
            return false;

        return rootElement.IsMouseOver;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AcMgdShowHardwareConfigDialog(int tabIndex)
    {
        // Any exception from the dialog is caught and reported to native code as false instead of
        // crossing back into native code.
        try
        {
            Autodesk.AutoCAD.ViewModel.HWTuner.Dialogs.InvokeConfigurationDialog(tabIndex);
        }
        catch (System.Exception)
        {
            return false;
        }
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AcMgdNotifyConfigurationChanged()
    {
        // Same pattern: exceptions become false, normal completion becomes true.
        try
        {
            Autodesk.AutoCAD.ViewModel.HWTuner.Dialogs.NotifyConfigurationChanged();
        }
        catch (System.Exception)
        {
            return false;
        }
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AcMgdInvokeConfigurationLog()
    {
        // Same pattern: exceptions become false, normal completion becomes true.
        try
        {
            Autodesk.AutoCAD.ViewModel.HWTuner.Dialogs.InvokeConfigurationLog();
        }
        catch (System.Exception)
        {
            return false;
        }
        return true;
    }

    internal static void LoadQAT()
    {
        // Forwards to the quick access toolbar service with no checks.
        QuickAccessToolbarService.LoadQuickAccessToolbar();
    }

    //
    // Forward AppLoader events to the balloon helper.
    //
    internal static unsafe void AcMgdAppLoaderDownloadStart(char* szProductName, uint nToken)
    {
        // The product name is copied to a managed string and forwarded with the token; progress
        // reports below carry only the token.
        Autodesk.AutoCAD.AcInfoCenterConn.AppLoaderBalloonHelper.OnDownloadStart(new string(szProductName), nToken);
    }

    internal static unsafe void AcMgdAppLoaderDownloadComplete(char* szProductName)
    {
        Autodesk.AutoCAD.AcInfoCenterConn.AppLoaderBalloonHelper.OnDownloadComplete(new string(szProductName));
    }

    internal static unsafe void AcMgdAppLoaderDownloadError(char* szProductName)
    {
        Autodesk.AutoCAD.AcInfoCenterConn.AppLoaderBalloonHelper.OnDownloadError(new string(szProductName));
    }

    /// <summary>
    /// Byte counts are forwarded unchanged; no percentage is computed here.
    /// </summary>
    internal static void AcMgdAppLoaderDownloadProgress(uint nToken, uint nBytesRead, uint nBytesTotal)
    {
        Autodesk.AutoCAD.AcInfoCenterConn.AppLoaderBalloonHelper.OnDownloadProgress(nToken, nBytesRead, nBytesTotal);
    }

    internal static unsafe void AcMgdAppLoaderApplicationLoaded(char* szProductName, char* szReadme, char* szMessage)
    {
        // Readme and message strings are copied from native buffers before the helper is called.
        string message = new string(szMessage);
        string readme = new string(szReadme);
        Autodesk.AutoCAD.AcInfoCenterConn.AppLoaderBalloonHelper.OnApplicationLoaded(new string(szProductName), readme, message);
    }

    internal static unsafe void AcMgdAppLoaderApplicationFailed(char* szProductName, char* szLogFile)
    {
        // The log file path is copied to a managed string and forwarded with the product name.
        string logFile = new string(szLogFile);
        Autodesk.AutoCAD.AcInfoCenterConn.AppLoaderBalloonHelper.OnApplicationFailed(new string(szProductName), logFile);
    }

    internal static void AcMgdDisplayAwarenessInfoCenterBalloon()
    {
        // Forwards to the balloon helper with no arguments.
        Autodesk.AutoCAD.AcInfoCenterConn.InfoCenterBalloonHelper.DisplayAwarenessInfoCenterBalloon();
    }

    // Check whether the input focus stays within the outmost command line window
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool acmgdIsFocusWithinCmdLine()
    {
        // Returns the command line service's answer unchanged.
        return CommandLineService.IsFocusWithinCmdLine();
    }

    // Set the input focus onto the command line
    internal static void acmgdSetFocusToCmdLine()
    {
        // Forwards to the command line service with no checks.
        CommandLineService.SetFocusToCmdLine();
    }

    // Check whether the mouse stays within the outmost command line window
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool acmgdIsMouseWithinCmdLine()
    {
        return CommandLineService.IsMouseWithinCmdLine();
    }

    //Check whether the auto complete listbox is opened
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool acmgdIsAutoCompleteOpened()
    {
        return CommandLineService.IsAutoCompleteOpened();
    }

    //Check whether command line window is visible
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool acmgdIsCmdLineVisible()
    {
        return CommandLineService.IsCommandLineVisible();
    }

    //Show or hide command line window
    internal static void acmgdShowCmdLine([MarshalAs(UnmanagedType.U1)] bool bShow)
    {
        // Passes the show or hide flag through unchanged.
        CommandLineService.ShowCommandLine(bShow);
    }

    //Cache width proportion for different modes
    internal static void acmgdCacheCmdLineWidthProportion()
    {
        CommandLineService.CacheWidthProportion();
    }

    //enable or disable the specific command line window
    internal static void acmgdEnableCmdLine([MarshalAs(UnmanagedType.U1)] bool bEnable)
    {
        // Passes the enable flag through unchanged.
        CommandLineService.EnableCommandLine(bEnable);
    }

    //Set font related properties for command line window
    internal static unsafe void acmgdSetCmdLineFont(char* szFontName, int nSize, [MarshalAs(UnmanagedType.U1)] bool bItalic, [MarshalAs(UnmanagedType.U1)] bool bBold)
    {
        // The integer size widens to double and the flags map to WPF styles; e.g. nSize 10,
        // bItalic true, bBold false gives 10.0, Italic, Normal.
        string fontName = new string(szFontName);
        double fontSize = nSize;
        System.Windows.FontStyle fontStyle = bItalic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
        System.Windows.FontWeight fontWeight = bBold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;
        CommandLineService.SetCommandLineFont(fontName, fontSize, fontStyle, fontWeight);
    }

    //Get a window handle for command line window
    internal static unsafe HWND__* acmgdGetCmdLineWindow()
    {
        // The container's IntPtr is returned as a raw HWND pointer; a zero handle becomes a null
        // pointer.
        IntPtr containerWindow = CommandLineService.GetContainerWindow();
        return (HWND__*)containerWindow.ToPointer();
    }

    //determine whether the input of the command line window has an IME language input
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool acmgdCmdLineHasImeInput()
    {
        return CommandLineService.CmdLineHasImeInput();
    }

    //Expand command line window to show the history of all the commands executed in the past
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool acmgdExpandCmdLineHistory([MarshalAs(UnmanagedType.U1)] bool toggle)
    {
        // The toggle flag and the service's bool result pass through unchanged.
        return CommandLineService.ExpandHistory(toggle);
    }

    //Load the FileTabs Window
    internal static void LoadFileTabs()
    {
        // Places the document switch control through DocumentSwitchServices.
        DocumentSwitchServices.PlaceDocumentSwitchControl();
    }

    // Gets the status bar service
    internal static unsafe IAcMgdStatusBarService* acmgdGetStatusBarService()
    {
        // Only the pointer type changes; the instance comes from GetStatusBarServiceInstance.
        return (IAcMgdStatusBarService*)GetStatusBarServiceInstance();
    }

    //
    // Launch the point cloud color mapping dialog for an object
    //
    internal static unsafe void acmgdLaunchPointCloudColorMappingDlg(AcDbObjectId* pId)
    {
        // Reads the first 64 bits of the object id and passes that value to the dialog as an
        // IntPtr.
        PointCloudColorMappingDlg.LaunchPointCloudColorMappingDlg(new IntPtr(*(long*)pId));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool acmgdShowSysvarMonitorDialog(IAcSysvarMonitorExtend* pISysvarMonitor)
    {
        // The native monitor pointer is wrapped as an IntPtr and then in a managed wrapper; the
        // dialog's bool result is returned.
        IntPtr sysvarMonitor = new IntPtr((void*)pISysvarMonitor);
        return Autodesk.AutoCAD.ViewModel.SysvarMonitor.ResetSysvarsDialog.LaunchResetSysvarDialog(
            Autodesk.AutoCAD.Internal.SysvarMonitorWrapper.createSysvarMonitorWrapper(sysvarMonitor));
    }

    // AutoNumbering launcher dialog
    internal static unsafe void ShowAutoNumberingControl(TextIPEAutoNumberingControl* control, int x, int y)
    {
        // The x and y values pass through System.Drawing.Point and are converted to a WPF point;
        // TransientType.AutoNumbering selects which popup opens, and Hide must use the same type.
        System.Drawing.Point position = new System.Drawing.Point(x, y);
        TextIPEControlUtils.ShowTextIPEControl(Autodesk.AutoCAD.ApplicationServices.Application.ToSystemWindowsPoint(position), TransientType.AutoNumbering);
    }

    // AutoNumbering closing dialog
    internal static unsafe void HideAutoNumberingControl(TextIPEAutoNumberingControl* control)
    {
        // Closes the popup identified by TransientType.AutoNumbering.
        TextIPEControlUtils.HideTextIPEControl(TransientType.AutoNumbering);
    }

    // Set Redo state
    internal static unsafe void SetAutoNumberingRedoState(TextIPEAutoNumberingControl* control, [MarshalAs(UnmanagedType.U1)] bool bSetToRedo)
    {
        // Forwards the redo flag to the auto numbering menu status.
        TextIPEControlUtils.setAutoNumberingMenuStatus(bSetToRedo);
    }

    // TextIPEAutoStackControl
    // AutoStack launcher dialog
    internal static unsafe void ShowAutoStackControl(TextIPEAutoStackControl* control, int x, int y)
    {
        // Same conversion as the auto numbering popup, but opens the TransientType.AutoStack
        // popup.
        System.Drawing.Point position = new System.Drawing.Point(x, y);
        TextIPEControlUtils.ShowTextIPEControl(Autodesk.AutoCAD.ApplicationServices.Application.ToSystemWindowsPoint(position), TransientType.AutoStack);
    }

    // AutoStack closing dialog
    internal static unsafe void HideAutoStackControl(TextIPEAutoStackControl* control)
    {
        // Closes the popup identified by TransientType.AutoStack.
        TextIPEControlUtils.HideTextIPEControl(TransientType.AutoStack);
    }

    // Set fraction style
    internal static unsafe void SetAutoStackFractionStyle(TextIPEAutoStackControl* control, int iFractionStyle)
    {
        // The fraction style integer is forwarded unchanged.
        TextIPEControlUtils.setAutoStackFractionStyle(iFractionStyle);
    }

    // Render
    internal static unsafe void acmgdRunRenderCommand(ATL.bg* csCommand, AcApDocument* pDoc, int jobIndex)
    {
        // The document comes from pDoc when given, otherwise from the document manager's current
        // document; if neither yields one, no render command runs.
        Autodesk.AutoCAD.ApplicationServices.Document document = null;
        if (pDoc != null)
        {
            document = Autodesk.AutoCAD.ApplicationServices.Document.Create(new IntPtr((void*)pDoc));
        }
        else
        {
            Autodesk.AutoCAD.ApplicationServices.DocumentCollection documents = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager;
            if (documents != null)
                document = documents.CurrentDocument;
        }

        if (document != null)
        {
            // The command text is copied from the native string buffer into a managed string
            // before the render call.
            RenderCommon.RunRenderCommand(new string(GetCStringBuffer((ATL.bh*)csCommand)), document, jobIndex);
        }
    }

    // seamless update
    internal static void acmgdSeamlessUpdate()
    {
        // Decides whether to load AcSeamless.dll, from task files first and the registry second,
        // then marks first-run done in the registry.
        string productRootKey = HostApplicationServices.Current.UserRegistryProductRootKey;
        string updateFolder = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "Update");

        bool loadSeamless = false;
        if (Directory.Exists(updateFolder))
        {
            // Searches recursively for .task files in the Update folder beside the executing
            // assembly.
            string[] taskFiles = Directory.GetFiles(updateFolder, "*.task", SearchOption.AllDirectories);
            foreach (string taskFile in taskFiles)
            {
                if (File.Exists(taskFile))
                {
                    FileInfo taskInfo = new FileInfo(taskFile);
                    // Any non-empty task file sets the flag and it stays set; e.g. files of 0 and
                    // 120 bytes give true, a lone 0-byte file gives false.
                    loadSeamless = loadSeamless | taskInfo.Length > 0L;
                }
            }
        }

        // The registry is consulted only when no task file already decided to load.
        if (!loadSeamless && !string.IsNullOrEmpty(productRootKey))
        {
            // Drops the last segment of the product root key and looks for an Update key beside
            // it; e.g. A\B\C becomes A\B\Update.
            string parentKey = productRootKey.Substring(0, productRootKey.LastIndexOf('\\'));
            string updateKeyPath = string.Format("{0}\\Update", parentKey);
            // Opened writable; the key's existence alone sets the flag, and it is closed right
            // away.
            Microsoft.Win32.RegistryKey updateKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(updateKeyPath, true);
            if (updateKey != null)
            {
                updateKey.Close();
                loadSeamless = true;
            }
        }

        // Skips loading when the extension is already loaded, so repeated calls do not load it
        // twice.
        if (loadSeamless && !ExtensionLoader.IsLoaded("AcSeamless.dll"))
        {
            ExtensionLoader.Load("AcSeamless.dll");
        }

        // Runs whatever the update decision was: sets the DWORD FirstRunDone to 1 under the
        // product's Customization key, and a missing key is not created.
        if (!string.IsNullOrEmpty(productRootKey))
        {
            string customizationKeyPath = string.Format("{0}\\Customization", productRootKey);
            Microsoft.Win32.RegistryKey customizationKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(customizationKeyPath, true);
            if (customizationKey != null)
            {
                customizationKey.SetValue("FirstRunDone", 1, Microsoft.Win32.RegistryValueKind.DWord);
                customizationKey.Close();
            }
        }
    }

    //
    // Launch Information Dialog.
    //
    internal static void acmgdLaunchInformationDlg()
    {
        InformationDlg.LaunchInformationDlg();
    }

    //
    // Launch Compare Settings Dialog.
    //
    internal static void acmgdLaunchCompareSettingDlg(double x, double y)
    {
        // The two coordinates are forwarded unchanged as doubles.
        CompareSettingDlg.LaunchCompareSettingDlg(x, y);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool acmgdCloseCompareSettingDlg()
    {
        // Returns the dialog's close result unchanged.
        return CompareSettingDlg.CloseCompareSettingDlg();
    }

    internal static void acmgdMouseLeaveInCanvasControl()
    {
        CompareSettingDlg.MouseLeaveInCanvasControl();
    }

    internal static void acmgdLaunchBconvertSettingDlg(double x, double y)
    {
        // The two coordinates are forwarded unchanged as doubles.
        BconvertSettingDlg.LaunchBconvertSettingDlg(x, y);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool acmgdCloseBconvertSettingDlg()
    {
        return BconvertSettingDlg.CloseBconvertSettingDlg();
    }

    internal static void acmgdCloseBconvertSettingDlgWithDelay()
    {
        // Uses the dialog's delayed close rather than the immediate close above.
        BconvertSettingDlg.CloseBconvertSettingDlgWithDelay();
    }

    //
    // Launch Detect Option Dialog.
    //
    internal static void acmgdLaunchDetectOptionDlg(double x, double y)
    {
        // The two coordinates are forwarded unchanged as doubles.
        DetectOptionDlg.LaunchDetectOptionDlg(x, y);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool acmgdCloseDetectOptionDlg()
    {
        return DetectOptionDlg.CloseDetectOptionDlg();
    }

    internal static void acmgdCloseDetectOptionDlgWithDelay()
    {
        // Uses the dialog's delayed close rather than the immediate close above.
        DetectOptionDlg.CloseDetectOptionDlgWithDelay();
    }

    // Launch Detect Feedback Dialog.
    internal static void acmgdLaunchDetectFeedbackDlg(double x, double y)
    {
        // The two coordinates are forwarded unchanged as doubles.
        DetectFeedbackDlg.LaunchDetectFeedbackDlg(x, y);
    }

    // Close Detect Feedback Dialog.
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool acmgdCloseDetectFeedbackDlg()
    {
        return DetectFeedbackDlg.CloseDetectFeedbackDlg();
    }

    internal static void acmgdCloseDetectFeedbackDlgWithDelay()
    {
        // Uses the dialog's delayed close rather than the immediate close above.
        DetectFeedbackDlg.CloseDetectFeedbackDlgWithDelay();
    }

    //------------Trace UI-----------
    //Open the TraceContributorDlg
    internal static void acmgdLaunchTraceContributorsDlg(double x, double y)
    {
        // The two coordinates are forwarded unchanged as doubles.
        TraceContributorDlg.LaunchTraceContributorsDlg(x, y);
    }

    internal static void acmgdCloseTraceContributorsDlg()
    {
        TraceContributorDlg.CloseTraceContributorsDlg();
    }

    internal static void acmgdNotifyMouseLeaveTraceVisor()
    {
        // Reports a mouse leave on the visor to the contributors dialog.
        TraceContributorDlg.VisorMouseLeave();
    }

    internal static void acmgdLaunchTraceSettingsDlg(double x, double y, [MarshalAs(UnmanagedType.U1)] bool isAcadLT)
    {
        // Coordinates and the isAcadLT flag are forwarded unchanged.
        TraceSettingsDlg.LaunchTraceSettingsDlg(x, y, isAcadLT);
    }

    internal static void acmgdCloseTraceSettingsDlg()
    {
        TraceSettingsDlg.CloseTraceSettingsDlg();
    }

    internal static void acmgdNotifyMouseLeaveTraceSettingsVisor()
    {
        // Reports a mouse leave on the visor to the settings dialog.
        TraceSettingsDlg.VisorMouseLeave();
    }
    //------------Trace UI-----------

    //
    // Send a work item
    //
    internal static unsafe void acmgdSendWorkItem(char* activityId, char* requestId, char* parametersJson, int maxParallelcount)
    {
        // The activity id, request id and JSON parameters are copied from native buffers;
        // maxParallelcount is forwarded unchanged.
        string parameters = new string(parametersJson);
        string request = new string(requestId);
        AcWin.Activity_Generic.sendWorkItem(new string(activityId), request, parameters, maxParallelcount);
    }

    //
    // Cancel a given workItemId
    //
    internal static unsafe void acmgdCancelWorkItem(char* workItemId)
    {
        // The work item id is copied to a managed string before cancelling.
        AcWin.LocalServer.cancelWorkItem(new string(workItemId));
    }

    // Make a transparent image for image
    internal static unsafe void acmgdMakeTransparentImage(char* srcPngPath, char* targetTransparentPngPath)
    {
        // Both paths are copied from native buffers; the source image path comes first, the target
        // path second.
        string targetPath = new string(targetTransparentPngPath);
        Autodesk.AutoCAD.Internal.BlockStreamUtils.makeTransparentImage(new string(srcPngPath), targetPath);
    }

    internal static unsafe int GetAllocatorDefault(std.gj* allocator)
    {
        // Returns the constant 0 whatever allocator is passed.
        return 0;
    }

    internal static unsafe int GetAllocatorLimit(std.gj* allocator)
    {
        // Returns the constant 6 whatever allocator is passed.
        return 6;
    }
}
