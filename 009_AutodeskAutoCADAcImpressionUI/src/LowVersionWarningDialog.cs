/*
 * Shows a task dialog warning that the installed Impression version is low. The dialog is loaded
 * from a XAML resource, and the button ID it returns is mapped to an upgrade, continue or cancel
 * choice. A hyperlink in the dialog opens help through a help provider that is created on first
 * use.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Internal.Forms;
using Autodesk.Windows;
using System.Drawing;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    internal class LowVersionWarningDialog
    {
        public enum TaskDialogResult
        {
            UpgradeToNewVersion,
            UseCurrentVersion,
            Cancel
        }

        private const int mImpressionIconSize = 64;

        /// <summary>
        /// Show compares the dialog result against these two IDs. 2 matches the Windows cancel
        /// result used by the common Cancel button.
        /// </summary>
        private const int mUpgradeToNewVersion = 1001;
        private const int mUseCurrentVersion = 1002;
        private const int mCancel = 2;

        private HelpProvider mHelpProvider;

        public TaskDialogResult Show()
        {                                                            
            TaskDialog taskDialog = new TaskDialog();
            taskDialog.Load(new System.Uri("/AcImpressionUI;component/LowVersionWarningDialog.xaml", System.UriKind.Relative), "ImpressionVersionIsLow", null);

            // The icon resource is requested at 64 by 64 pixels for the dialog's main icon.
            Icon icon = new Icon(StringTable.ImpressionIcon, mImpressionIconSize, mImpressionIconSize);
            taskDialog.CustomMainIcon = icon;

            taskDialog.CommonButtons = TaskDialogCommonButtons.Cancel;
            taskDialog.Callback = TaskDialogCallback;
            // Blocks until the user closes the dialog, with the AutoCAD main window as owner.
            int result = taskDialog.Show(Application.MainWindow.Handle);

            if (result == mUpgradeToNewVersion)
            {
                return TaskDialogResult.UpgradeToNewVersion;
            }
            else if (result == mUseCurrentVersion)
            {
                return TaskDialogResult.UseCurrentVersion;
            }
            else if (result == mCancel)
            {
                return TaskDialogResult.Cancel;
            }

            // Any unexpected result ID is treated as Cancel, so callers only ever see the three
            // enum values.
            return TaskDialogResult.Cancel;
        }

        /// <summary>
        /// The help provider is made on first access, which in this class only happens when the
        /// hyperlink is clicked.
        /// </summary>
        private HelpProvider HelpProvider
        {
            get
            {
                if (this.mHelpProvider == null)
                {
                    this.mHelpProvider = new HelpProvider();
                }
                return this.mHelpProvider;
            }
        }

        /// <summary>
        /// Handles only hyperlink clicks, by opening the "GetInfoImpression" help topic. It returns
        /// true for those and false for every other notification.
        /// </summary>
        private bool TaskDialogCallback(ActiveTaskDialog taskDialog, TaskDialogCallbackArgs args, object mpCallbackData)
        {
            if (args.Notification == TaskDialogNotification.HyperlinkClicked)
            {
                HelpProvider.InvokeHelp("GetInfoImpression");
                return true;
            }
            return false;
        }
    }
}
