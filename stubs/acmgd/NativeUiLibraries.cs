// Stand-in for the absent managed UI libraries that only 008's Module1 entry points call: the
// command-line window, the file tabs, the quick access toolbar, the in-place text editor's pop-up
// controls, the action recorder, the graphics-configuration, system-variable and feature dialogs
// (drawing compare, block convert, detect, trace, point-cloud colour mapping, render) and the work
// items of the cloud services. The stand-in host's command line is its console, which always has the
// input; it has no such windows, so a dialog is not shown, a query answers for a window that is not
// there, and no work item leaves the program.
using System;
using Autodesk.AutoCAD.ApplicationServices;

namespace Autodesk.AutoCAD.ViewModel.CommandLine
{
    public static class CommandLineService
    {
        private static bool s_visible = true;

        public static bool IsFocusWithinCmdLine() => true;
        public static void SetFocusToCmdLine() { }
        public static bool IsMouseWithinCmdLine() => false;
        public static bool IsAutoCompleteOpened() => false;
        public static bool IsCommandLineVisible() => s_visible;
        public static void ShowCommandLine(bool show) => s_visible = show;
        public static void CacheWidthProportion() { }
        public static void EnableCommandLine(bool enable) { }
        public static void SetCommandLineFont(string name, double size, System.Windows.FontStyle style, System.Windows.FontWeight weight) { }
        public static IntPtr GetContainerWindow() => IntPtr.Zero;
        public static bool CmdLineHasImeInput() => false;
        public static bool ExpandHistory(bool toggle) => false;
    }
}

namespace Autodesk.AutoCAD.ViewModel.DocumentSwitch
{
    public static class DocumentSwitchServices
    {
        public static void PlaceDocumentSwitchControl() { }
    }
}

namespace Autodesk.AutoCAD.ViewModel.TextIPEControl
{
    public enum TransientType
    {
        AutoNumbering,
        AutoStack,
    }

    public static class TextIPEControlUtils
    {
        public static void ShowTextIPEControl(System.Windows.Point position, TransientType type) { }
        public static void HideTextIPEControl(TransientType type) { }
        public static void setAutoNumberingMenuStatus(bool redo) { }
        public static void setAutoStackFractionStyle(int style) { }
    }
}

namespace Autodesk.AutoCAD.ViewModel.HWTuner
{
    public static class Dialogs
    {
        public static void InvokeConfigurationDialog(int tabIndex) { }
        public static void NotifyConfigurationChanged() { }
        public static void InvokeConfigurationLog() { }
    }
}

namespace Autodesk.AutoCAD.ViewModel.SysvarMonitor
{
    public static class ResetSysvarsDialog
    {
        public static bool LaunchResetSysvarDialog(Autodesk.AutoCAD.Internal.SysvarMonitorWrapper monitor) => false;
    }
}

namespace Autodesk.AutoCAD.ViewModel
{
    public static class QuickAccessToolbarService
    {
        public static void EnableQuickAccessToolbar(bool enable) { }
        public static void LoadQuickAccessToolbar() { }
    }

    public static class FloatingFrameDragDropManager
    {
        public static bool ExitDraggingFloatingFrame() => false;
    }

    public class HideableDialogSettingsDialog : System.Windows.Window
    {
    }
}

namespace Autodesk.AutoCAD.MacroRecorder
{
    public enum ActionRecorderFlags
    {
    }

    public interface IMacroRecorder
    {
        bool IsRecording { get; }
    }

    public interface IMacroNode
    {
        bool IsCurrentNodePaused { get; }
    }

    public interface IDocumentData
    {
        IMacroRecorder MacroRecorder { get; }
        IMacroNode PlaybackMacro { get; }
    }

    /// <summary>The action recorder: the stand-in keeps no recordings, so no document has data.</summary>
    public sealed class RecorderServices
    {
        private static readonly RecorderServices s_instance = new RecorderServices();

        public static RecorderServices Instance() => s_instance;

        public ActionRecorderFlags RecorderFlags { get; set; }

        public IDocumentData GetDocumentData() => null;

        public IDocumentData GetDocumentData(Document document, bool create) => null;
    }
}

namespace Autodesk.AutoCAD.Windows.Features
{
    public static class InformationDlg
    {
        public static void LaunchInformationDlg() { }
    }

    public static class BconvertSettingDlg
    {
        public static void LaunchBconvertSettingDlg(double x, double y) { }
        public static bool CloseBconvertSettingDlg() => false;
        public static void CloseBconvertSettingDlgWithDelay() { }
    }
}

namespace Autodesk.AutoCAD.Windows.Features.DWGCompare
{
    public static class CompareSettingDlg
    {
        public static void LaunchCompareSettingDlg(double x, double y) { }
        public static bool CloseCompareSettingDlg() => false;
        public static void MouseLeaveInCanvasControl() { }
    }
}

namespace Autodesk.AutoCAD.Windows.Features.Detect
{
    public static class DetectOptionDlg
    {
        public static void LaunchDetectOptionDlg(double x, double y) { }
        public static bool CloseDetectOptionDlg() => false;
        public static void CloseDetectOptionDlgWithDelay() { }
    }

    public static class DetectFeedbackDlg
    {
        public static void LaunchDetectFeedbackDlg(double x, double y) { }
        public static bool CloseDetectFeedbackDlg() => false;
        public static void CloseDetectFeedbackDlgWithDelay() { }
    }
}

namespace Autodesk.AutoCAD.Windows.Features.Trace
{
    public static class TraceContributorDlg
    {
        public static void LaunchTraceContributorsDlg(double x, double y) { }
        public static void CloseTraceContributorsDlg() { }
        public static void VisorMouseLeave() { }
    }

    public static class TraceSettingsDlg
    {
        public static void LaunchTraceSettingsDlg(double x, double y, bool isAcadLT) { }
        public static void CloseTraceSettingsDlg() { }
        public static void VisorMouseLeave() { }
    }
}

namespace Autodesk.AutoCAD.Windows.Features.Render
{
    /// <summary>The stand-in has no renderer.</summary>
    public static class RenderCommon
    {
        public static void RunRenderCommand(string command, Document document, int jobIndex) { }
    }
}

namespace Autodesk.AutoCAD.Windows.Features.PointCloud.PointCloudColorMapping
{
    public static class PointCloudColorMappingDlg
    {
        public static void LaunchPointCloudColorMappingDlg(IntPtr objectId) { }
    }
}

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>Work items of the cloud services: none is sent from the stand-in.</summary>
    public static class Activity_Generic
    {
        public static void sendWorkItem(string activityId, string requestId, string parametersJson, int maxParallelCount) { }
    }

    public static class LocalServer
    {
        public static void cancelWorkItem(string workItemId) { }
    }
}
