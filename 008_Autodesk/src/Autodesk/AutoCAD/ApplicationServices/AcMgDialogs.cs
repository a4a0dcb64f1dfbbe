using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Internal;

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>
    /// Adapts a raw window handle to IWin32Window so a native window can serve as a Windows Forms
    /// owner.
    /// </summary>
    internal class Win32Window : IWin32Window
    {
        public Win32Window(IntPtr hwnd)
        {
            m_hwnd = hwnd;
        }

        /// <summary>
        /// Returns the handle given at construction unchanged; the wrapper never validates or
        /// releases it.
        /// </summary>
        public virtual IntPtr Handle
        {
            get
            {
                return m_hwnd;
            }
        }

        IntPtr m_hwnd;
    }

    /// <summary>
    /// Provides functions for user interaction at the command line.
    /// </summary>
    public sealed class CommandLinePrompts
    {
        private CommandLinePrompts() { }
        /// <summary>
        /// State of the PromptResults
        /// </summary>
        public enum PromptResult
        {
            /// <summary>
            /// The command line prompt was cancelled
            /// </summary>
            Cancelled = 1,
            /// <summary>
            /// No cancellation occurred
            /// </summary>
            OK = 0,
        };
    }

    /// <summary>
    /// Provides access to various AutoCAD dialogs
    /// </summary>
    public sealed partial class Dialogs
    {
        private Dialogs() { }

        /// <summary>
        /// Values that specify settings for the ShowChooseFileDialog* functions.
        /// The set of possible flags should be a combination of the following
        /// values.
        /// </summary>
        [Flags]
        public enum ChooseFileDialogFlags
        {
            /// <summary>
            /// A file must be chosen by the user (it will not default to using "Save").
            /// </summary>
            CreateNew = 1,
            /// <summary>
            /// Allow the user to enter any extension from a legitimate character set.
            /// </summary>
            AllowAnyExtension = 4,
            /// <summary>
            /// Treat the path as a path to the file if it exists.
            /// </summary>
            SearchPathA = 8,
            /// <summary>
            /// The dialog will be initialized with the default folder if the user
            /// tries to browse a network location.
            /// </summary>
            DefaultIsFolder = 0x10,
            /// <summary>
            /// Do not warn the user if a name is entered for a file that already exists.
            /// </summary>
            DoNotWarnIfFileExist = 0x20,
            /// <summary>
            /// Do not allow the copy/move of remote files.
            /// </summary>
            DoNotTransferRemoteFiles = 0x40,
            /// <summary>
            /// No URLs are accepted.
            /// </summary>
            NoUrls = 0x80,
            /// <summary>
            /// Once set, the user will not be able to deviate from the initial folder.
            /// </summary>
            ForceDefaultFolder = 0x100,
            /// <summary>
            /// FTP sites are not exposed to the user.
            /// </summary>
            NoFtpSites = 0x200,
            /// <summary>
            /// ShellExecute extensions are not exposed to the user. (e.g. recycle bin)
            /// </summary>
            NoShellExtensions = 0x400,
            /// <summary>
            /// Allow folders to be selected in addition to files.
            /// </summary>
            AllowFoldersOnly = 0x800,
            /// <summary>
            /// Allow multiple files to be selected.
            /// </summary>
            AllowMultiple = 0x1000
        };

        /// <summary>
        /// Values used to select from available color tabs.
        /// The set of possible flags should be a combination of the following
        /// values.
        /// </summary>
        [Flags]
        public enum ColorTabs
        {
            /// <summary>
            /// Allow color selections from the AutoCAD color index.
            /// </summary>
            ACITab = 0x01,
            /// <summary>
            /// Allow color selections from within a true color definition.
            /// </summary>
            TrueColorTab = 0x02,
            /// <summary>
            /// Allow color selections from within a color book picker.
            /// </summary>
            ColorBookTab = 0x04
        };

        /// <summary>
        /// Provides access to the Layer State Manager
        /// </summary>
        public static unsafe void ShowLayerStateManagerDialog()
        {
            acedLayerStateManagerDialog(GetActiveWindow());
        }

        /// <summary>
        /// Provides access to the LAYERSAVE dialogue box
        /// </summary>
        public static unsafe void ShowLayerStateSaveDialog()
        {
            acedLayerStateSaveDialog(GetActiveWindow());
        }

        /// <summary>
        /// Shows a modal form inside AutoCAD, providing it with the correct
        /// parent window.
        /// </summary>
        /// <param name="owner">The owner of the form.</param>
        /// <param name="form">The modal form to display</param>
        /// <returns>The result of the dialog.</returns>
        public static unsafe DialogResult ShowModalDialog(
            IWin32Window owner, Form form
        )
        {
            DialogResult result;
            bool bsdi = false;
            // Multi-document activation is turned off for the dialog's lifetime. bsdi records that
            // this call actually disabled it, so the finally block restores it only then and never
            // enables a mode that was already off.
            if (0 != IsMultiDocumentActivationEnabled())
            {
                if (0 != EnableMultiDocumentActivation(0))
                    bsdi = true;
            }

            try
            {
                // The floating windows hook is suspended during the modal loop; the inner finally
                // turns it back on even if ShowDialog throws.
                EnableFloatingWindowsHook(0);
                try
                {
                    // The SDI state chooses which application icon is fetched, so the form shows
                    // the same icon as the host.
                    bool bsdiEnabled = Convert.ToBoolean(AcedSdi());

                    form.Icon = System.Drawing.Icon.FromHandle(
                        new IntPtr(AcUiGetAppIcon(0, bsdiEnabled)));
                    // A null owner is passed straight to ShowDialog, which then picks its own
                    // owner.
                    result = form.ShowDialog(owner);
                    // Only Cancel counts as cancellation. Every other result, including Abort or
                    // No, sets the dialog status to 1.
                    if (result == System.Windows.Forms.DialogResult.Cancel)
                    {
                        // Cancel sets the dialog status to 0 and marks the current command as
                        // cancelled, so the calling command sees the cancellation.
                        SetDiastat(0);
                        acedCommandCancelled();
                    }
                    else
                    {
                        SetDiastat(1);
                    }
                }
                finally
                {
                    EnableFloatingWindowsHook(1);
                }
            }
            finally
            {
                // The nesting order matters: the hook is restored before multi-document activation
                // is re-enabled, reversing the setup order.
                if (bsdi)
                    EnableMultiDocumentActivation(1);
            }
            // result is always assigned when control reaches here, because any exception from
            // ShowDialog leaves the method before the return.
            return result;
        }
    }
}
