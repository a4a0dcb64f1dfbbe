/*
 * Registers the AutoCAD commands that attach, clip, adjust and manage layers of DWF, DGN and PDF
 * underlays, and sends image and DWG attachments to AttachUtil. The dialog-based attach commands
 * run SelectAndDispatch. It calls SelectFileDialog, which prompts for files and stores filter and
 * folder choices in the current user's registry under the active profile. It then calls
 * DispatchAttach, which sends underlays to AttachDialog. That method shows a modal dialog inside a
 * transaction and commits only after UnderlayAttachWorker has placed each sheet with a jig. Clip,
 * adjust and layers commands pick entities through GetSelection and its helpers, check them with
 * CheckSelectedTypeIds or CheckForSameTypes, and pass the ids to ClipCmd, LayersCmd, AdjustCmdLn
 * or AttachUtil. Static fields keep values between command runs: the last scale and rotation, the
 * adjust defaults, per-format dialog settings, the last browse folder and the current command file
 * type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.IO;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Microsoft.Win32;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Internal;
using Autodesk.Windows;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
 
namespace Autodesk.AutoCAD.Underlay
{
    public sealed partial class Commands
    {
        /// <summary>
        /// Names used to build registry paths and values: GetDialogKey appends Dialogs as a subkey,
        /// and SetDialogData and GetDialogData use the other two strings as value names under that
        /// key.
        /// </summary>
        internal class DialogKeys
        {
            public static string Dialogs = "Dialogs";
            public static string InitialFilterIndex = "InitialFilterIndex";
            public static string InitialDirectory = "InitialDirectory";
        }

        /// <summary>
        /// The private constructor stops code outside the class from creating instances; the
        /// commands and helpers here are static methods.
        /// </summary>
        private Commands()
        {
        }

        /// <summary>
        /// Scale given to each new attach jig. UnderlayAttachWorker overwrites it with the scale
        /// accepted for every placed sheet, so the next sheet or the next attach starts from the
        /// last value rather than the initial uniform 1.0.
        /// </summary>
        private static Geometry.Scale3d m_defaultScale = new Geometry.Scale3d(1.0);

        /// <summary>
        /// AdjustCmdLn overwrites these four after a successful choice, so the next adjust command
        /// offers the last value entered as its default.
        /// </summary>
        private static string defaultAdjust = "FADE"; // default keyword for DWFADJUSTCMDLINE, DGNADJUSTCMDLINE and PDFADJUSTCMDLINE
        private static int defaultFade = UnderlayReference.DefaultFade; // default fade argument for DWFADJUSTCMDLINE, DGNADJUSTCMDLINE and PDFADJUSTCMDLINE
        private static int defaultContrast = UnderlayReference.DefaultContrast; // default contrast argument for DWFADJUSTCMDLINE, DGNADJUSTCMDLINE and PDFADJUSTCMDLINE
        private static string defaultMonochrome = "NO"; // default monochrome argument for DWFADJUSTCMDLINE, DGNADJUSTCMDLINE and PDFADJUSTCMDLINE

        /// <summary>
        /// Descriptors pair a definition type with a reference type, a display name and a filter
        /// resource id. The three with names feed AttachDialog and the prompts. Every descriptor's
        /// ReferenceType is compared with obj.GetType() in the selection checks and in the Clip and
        /// Adjust dispatch.
        /// </summary>
        private static UnderlayFileDescriptor m_DwfFileDesc = new UnderlayFileDescriptor(typeof(DwfDefinition), typeof(DwfReference), "DWF", "IDS_DWF_FILEOPEN_EXT_FLTR");
        private static UnderlayFileDescriptor m_DgnFileDesc = new UnderlayFileDescriptor(typeof(DgnDefinition), typeof(DgnReference), "DGN", "IDS_ALLDGN_FILEOPEN_EXT_FLTR"); // Cmd arguments use "All Files", not "*.dgn"
        private static UnderlayFileDescriptor m_PdfFileDesc = new UnderlayFileDescriptor(typeof(PdfDefinition), typeof(PdfReference), "PDF", "IDS_PDF_FILEOPEN_EXT_FLTR");
        private static UnderlayFileDescriptor m_IsmFileDesc = new UnderlayFileDescriptor(typeof(RasterImageDef), typeof(RasterImage), "", ""); // Only used for clip and adjust, no attach support or command prompts
        private static UnderlayFileDescriptor m_BlkFileDesc = new UnderlayFileDescriptor(typeof(BlockTableRecord), typeof(BlockReference), "", ""); // Only used for clip, no attach support or command prompts
        private static UnderlayFileDescriptor m_VportFileDesc = new UnderlayFileDescriptor(null, typeof(Viewport), "", ""); // Only used for clip, no attach support or command prompts

        /// <summary>
        /// Cache for SupportedFileFilters; null means the string has not been built yet.
        /// </summary>
        private static string _supportedFileFilters = null;

        /// <summary>
        /// Builds the combined open-file filter once by joining the image filter and six resource
        /// filters with "|". SelectFileDialog selects an entry of this string with
        /// FilterIndexOfType and reads the user's choice back with TypeOfFilterIndex, so the order
        /// of the joined pieces and that index mapping belong together.
        /// </summary>
        private static string SupportedFileFilters
        {
            get
            {
                try
                {
                    if (_supportedFileFilters == null)
                    {
                        //  Image attach filter "|" DWF attach filter "|" DGN attach filter "|" All DGN attach filter
                        //  "|" PDF attach filter "|" XRef attach filter "|" All files filter
                        _supportedFileFilters = ValidateFileType.GetImageFilterString()
                                              + "|" + LocalResources.GetString("IDS_DWF_FILEOPEN_EXT_FLTR")
                                              + "|" + LocalResources.GetString("IDS_DGN_FILEOPEN_EXT_FLTR")
                                              + "|" + LocalResources.GetString("IDS_ALLDGN_FILEOPEN_EXT_FLTR")
                                              + "|" + LocalResources.GetString("IDS_PDF_FILEOPEN_EXT_FLTR")
                                              + "|" + LocalResources.GetString("IDS_DWG_FILEOPEN_EXT_FLTR")
                                              + "|" + LocalResources.GetString("IDS_ALL_FILEOPEN_EXT_FLTR");
                    }
                }
                catch
                {
                    // A failed resource lookup returns null and leaves the cache empty, so the
                    // next access tries again; the caller then gets a null Filter for the dialog.
                    return null;
                }

                return _supportedFileFilters;
            }
        }
        /////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Get the registry key of the current profile
        /// </summary>
        internal static string GetProfileKey()
        {
            // The result is a path relative to HKEY_CURRENT_USER built from the product key and
            // the CPROFILE system variable. For example, a product key "Root" and a profile
            // "Default" give "Root\Profiles\Default".
            string key = SystemObjects.DynamicLinker.ProductKey;
            key += "\\Profiles";

            key += "\\";

            // Retrieve the current profile name
            string profile = (string)Application.GetSystemVariable("CPROFILE");

            key += profile;
            return key;
        }

        /// <summary>
        /// Get the percise UI key for dialog remember settings
        /// </summary>
        internal static string GetDialogKey(string dlgName)
        {
            // Appends "\Dialogs\<dlgName>" to the profile key, so "Root\Profiles\Default" and a
            // dialog name "MyDlg" give "Root\Profiles\Default\Dialogs\MyDlg".
            string key = GetProfileKey();
            key += "\\";
            key += DialogKeys.Dialogs;

            key += "\\";
            key += dlgName;
            return key;
        }

        /// <summary>
        /// Stores one value under the dialog's key in HKEY_CURRENT_USER and reports false instead
        /// of throwing when the key is empty, cannot be created or the write fails. SetValue picks
        /// the registry kind from the object, so an int is stored as a DWORD and a string as
        /// REG_SZ. GetDialogData relies on that when it casts the stored filter index back to int.
        /// </summary>
        internal static bool SetDialogData(string dlgName, string property, object newValue)
        {
            try
            {
                string key = GetDialogKey(dlgName);
                if (string.IsNullOrEmpty(key))
                    return false;

                RegistryKey rootKey = Registry.CurrentUser;
                // CreateSubKey opens the key for writing and creates any missing part of the path,
                // so the first save of a dialog setting works on a fresh profile.
                RegistryKey subKey = rootKey.CreateSubKey(key);
                if (subKey == null)
                    return false;

                subKey.SetValue(property, newValue);
                return true;
            }
            catch(System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads one value from the dialog's key. It returns null when the key or value does not
        /// exist or any error occurs, so callers must handle null as well as a value of an
        /// unexpected type.
        /// </summary>
        internal static object GetDialogData(string dlgName, string property)
        {
            try
            {
                string key = GetDialogKey(dlgName);
                if (string.IsNullOrEmpty(key))
                    return null;

                RegistryKey rootKey = Registry.CurrentUser;
                // OpenSubKey opens the key read-only and yields null when the dialog has never
                // stored anything, which is the normal first-run case.
                RegistryKey subKey = rootKey.OpenSubKey(key);
                if (subKey == null)
                    return null;

                return subKey.GetValue(property);
            }
            catch(System.Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Folder of the last file chosen in SelectFileDialog. The single-type dialog branch writes
        /// it as the dialog's InitialDirectory before opening, falling back to Documents while it
        /// is still empty.
        /// </summary>
        public static string m_BrowserInitDirectory = null;

        // Record current file type when exec the command for attach or clip
        static private ValidateFileType.FileType _currentCmdFileType = ValidateFileType.FileType.ekUnknow;
        /// <summary>
        /// Type of the command currently attaching or clipping. It is set by SelectFileDialog and
        /// by AttachDwf, AttachDgn and AttachPdf. The invalid-file dialog in DispatchAttach reads
        /// it for its title, and SelectFileDialog hands it back through its ref parameter.
        /// </summary>
        internal static ValidateFileType.FileType CurrentCmdFileType
        {
            set { _currentCmdFileType = value; }
            get { return _currentCmdFileType; }
        }
        /// <summary>
        /// Per-format attach dialog state, passed by ref into AttachDialog. After a committed
        /// attach it is replaced by the dialog's Settings, so the next dialog of that format opens
        /// in the last-used state. AttachDwf and AttachDgn also toggle DisableFileControls on it.
        /// </summary>
        static private UnderlayAttachDlgSettings m_dwfAttachSettings = new UnderlayAttachDlgSettings(UnderlayAttachDlgSettings.AttachDlgStyle.ScaleAndInsertCheck, 0);
        static private UnderlayAttachDlgSettings m_dgnAttachSettings = new UnderlayAttachDlgSettings(UnderlayAttachDlgSettings.AttachDlgStyle.ScaleAndInsertCheck, 0);
        static private UnderlayAttachDlgSettings m_pdfAttachSettings = new UnderlayAttachDlgSettings(UnderlayAttachDlgSettings.AttachDlgStyle.ScaleAndInsertCheck, 0);

        /////////////////////////////////////////////////////////////////////////
        public static string[] SelectFileDialog(bool bSupportAllType, ref ValidateFileType.FileType initialFileType)
        {
            string[] fileArray = null;
            string[] AttachableFileExts = null;

            try
            {
                // An unknown type ends at once with null, which also ends the SelectAndDispatch
                // loop.
                if (initialFileType == ValidateFileType.FileType.ekUnknow)
                    return null;

                // for dgn attach
                if (initialFileType == ValidateFileType.FileType.ekDgn)
                {
                    object fltrIdx = GetDialogData(ValidateFileType.GetDialogName(initialFileType), DialogKeys.InitialFilterIndex);
                    if (fltrIdx != null)
                    {
                        int index = (int)fltrIdx;
                        if (index == ValidateFileType.FilterIndexOfType(ValidateFileType.FileType.ekAllDgn))
                            initialFileType = ValidateFileType.FileType.ekAllDgn;
                    }
                }

                string section = null;
                // ekAll gets the generic attach prompt. Any other type gets a prompt formatted
                // with its display name and forces the single-type branch below.
                if (initialFileType == ValidateFileType.FileType.ekAll)
                    section = LocalResources.GetString("IDS_GETATTACHALLFILECMDLINEPROMPT");
                else
                {
                    section = string.Format(LocalResources.GetString("IDS_GETFILECMDLINEPROMPT"), ValidateFileType.GetDisplayNameFromType(initialFileType));
                    bSupportAllType = false;
                }

                // The leading newline starts the prompt on a fresh command-line row.
                PromptOpenFileOptions openOptions = new PromptOpenFileOptions("\n" + section);
                openOptions.DialogCaption = LocalResources.GetString("ID_SELECTFILESDIA_TITLE");
                
                // The user's Documents folder, with a trailing backslash, is the default start
                // folder and the fallback for every folder value stored below.
                string myStringDocumentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                if (!string.IsNullOrEmpty(myStringDocumentsPath))
                {
                    if (!myStringDocumentsPath.EndsWith("\\"))
                        myStringDocumentsPath += "\\";
                    openOptions.InitialDirectory = myStringDocumentsPath;
                }

                // Combined dialog: the dialog name depends on the type, so each type keeps its own
                // remembered filter and folder, and FilterIndex preselects that type's entry in
                // SupportedFileFilters.
                if (bSupportAllType)
                {
                    openOptions.DialogName = ValidateFileType.GetDialogName(initialFileType);

                    openOptions.Filter = SupportedFileFilters;
                    openOptions.FilterIndex = ValidateFileType.FilterIndexOfType(initialFileType);

                    // This list goes to GetOpenFilesResult together with the options.
                    AttachableFileExts = new[] { "*.dwg" }; // only the .dwg can be attached
                }
                else
                {
                    // Single-type dialog: every type shares one dialog name. ekAllDgn is shown
                    // with the plain DGN filter, and the first filter entry is selected.
                    openOptions.DialogName = ValidateFileType.GetSingleFileDialogName();
                    openOptions.Filter = ValidateFileType.GetFileExtFilterFromType(initialFileType == ValidateFileType.FileType.ekAllDgn ? ValidateFileType.FileType.ekDgn : initialFileType);
                    if (initialFileType == 0)
                    {
                        openOptions.Filter += "|" + LocalResources.GetString("IDS_ALL_FILEOPEN_EXT_FLTR");
                    }

                    openOptions.FilterIndex = 0;
                    if (initialFileType == ValidateFileType.FileType.ekDwg)
                        AttachableFileExts = new[] { "*.dwg" }; // only the .dwg can be attached

                    // The last picked folder, or Documents, is written as this dialog's
                    // InitialDirectory before the dialog opens.
                    string initialDir = (!string.IsNullOrEmpty(m_BrowserInitDirectory)) ? m_BrowserInitDirectory : myStringDocumentsPath;
                    if (!string.IsNullOrEmpty(initialDir))
                        SetDialogData(openOptions.DialogName, DialogKeys.InitialDirectory, initialDir);
                }
                
                // Recorded before the loop so an invalid-file message shown inside the loop is
                // titled with this type.
                CurrentCmdFileType = initialFileType;

                // The folder stored before this pick. It is saved back under the original dialog
                // name if the user switches to a filter that belongs to another dialog, so that
                // dialog's folder is not lost.
                string beforeDirectory = GetDialogData(openOptions.DialogName, DialogKeys.InitialDirectory) as string;
                if (string.IsNullOrEmpty(beforeDirectory))
                    beforeDirectory = myStringDocumentsPath;

                bool keeOpenDlg = true;
                do
                {
                    // Each pass opens the dialog. In combined mode the current type follows
                    // whichever filter the user ended on. An empty result means cancel and returns
                    // null. Only fileArray[0] is checked against the type; a mismatch shows the
                    // invalid-file dialog and reopens the file dialog.
                    fileArray = Autodesk.AutoCAD.Internal.AttachUtil.GetOpenFilesResult(openOptions, AttachableFileExts);

                    if (bSupportAllType)
                    {
                        CurrentCmdFileType = ValidateFileType.TypeOfFilterIndex(openOptions.FilterIndex);
                    }

                    if (fileArray == null || fileArray.Length <= 0)
                    {
                        return null;
                    }

                    if (ValidateFileType.CheckFileExtType(fileArray[0], CurrentCmdFileType))
                    {
                        break;
                    }
                    else
                    {
                        // Indicate the invalid file
                        ShowInvalidFileTaskDlg(CurrentCmdFileType);
                    }
                } while (keeOpenDlg);

                // After a valid pick, the chosen file's folder becomes the next browse folder.
                if (fileArray != null && fileArray.Length > 0 && !string.IsNullOrEmpty(fileArray[0]))
                {
                    m_BrowserInitDirectory = Path.GetDirectoryName(fileArray[0]);

                    if (bSupportAllType)
                    {
                        // If the user moved to a filter that belongs to another dialog name, the
                        // original dialog keeps its own filter index and its earlier folder, and
                        // the target dialog gets the folder just used. For example, starting in
                        // DWF and picking from the PDF entry stores the DWF index and old folder
                        // under the DWF dialog and the new folder under the PDF dialog. Dialog
                        // names are compared case-insensitively.
                        int fltrIdx = ValidateFileType.FilterIndexOfType(initialFileType);
                        if (fltrIdx != openOptions.FilterIndex)
                        {
                            ValidateFileType.FileType toFilterType = ValidateFileType.TypeOfFilterIndex(openOptions.FilterIndex);
                            string fromDlgName = ValidateFileType.GetDialogName(initialFileType);
                            string toDlgName = ValidateFileType.GetDialogName(toFilterType);
                            if (String.Compare(fromDlgName, toDlgName, true) != 0)
                            {
                                SetDialogData(fromDlgName, DialogKeys.InitialFilterIndex, fltrIdx);
                                SetDialogData(fromDlgName, DialogKeys.InitialDirectory, beforeDirectory);

                                SetDialogData(toDlgName, DialogKeys.InitialDirectory, m_BrowserInitDirectory);
                            }
                        }
                    }

                    // Reports the type actually picked back to the caller, which SelectAndDispatch
                    // then passes to DispatchAttach.
                    initialFileType = CurrentCmdFileType;

                    return fileArray;
                }

                return null;
            }
            catch (System.Exception)
            {
                return null;
            }
        }
        /////////////////////////////////////////////////////////////////////////

        /////////////////////////////////////////////////////////////////////////
        // pass array only has one item (xrefs can have many divided by '"')
        public static bool DispatchAttach(string[] fileArray, ValidateFileType.FileType fileType)
        {
            // Valid path approved
            if (fileArray == null || fileArray.Length <= 0)
            {
                return false;
            }

            int nIdx;
            // Any blank path rejects the whole array before anything is attached.
            for (nIdx = 0; nIdx < fileArray.Length; nIdx++)
            {
                if (string.IsNullOrEmpty(fileArray[nIdx]))
                {
                    return false;
                }
            }
            
            PromptAttachResult result = null;

            // fileName names the file in the not-found dialog; the DWG branch updates it as it
            // checks each path.
            string fileName = fileArray[0];
            try
            {
                // ekAll only says "any type", so the real type is taken from the first file's
                // extension.
                if (ValidateFileType.FileType.ekAll == fileType)
                {
                    // Detect file type from valid approved file name with extension
                    fileType = ValidateFileType.GetFileTypeFromFileName(fileArray[0]);
                }

                switch (fileType)
                {
                    case ValidateFileType.FileType.ekImage:
                        // A failed image check throws status 72. The catch below shows it as an
                        // invalid-file dialog because it is not status 76.
                        if (!AttachUtil.CheckImageFile(fileName))
                        {
                            Interop.ThrowExceptionForErrorStatus(72);
                        }
                        AttachUtil.ImageAttach(fileName);
                        break;
                    case ValidateFileType.FileType.ekDwf:
                        // The DWF, DGN and PDF cases differ only in host, descriptor and the
                        // settings field passed by ref, which AttachDialog may replace.
                        result = AttachDialog(fileName, UnderlayHost.DwfHost, m_DwfFileDesc, ref m_dwfAttachSettings);
                        break;
                    case ValidateFileType.FileType.ekDgn:
                    case ValidateFileType.FileType.ekAllDgn:
                        result = AttachDialog(fileName, UnderlayHost.DgnDocHost, m_DgnFileDesc, ref m_dgnAttachSettings);
                        break;
                    case ValidateFileType.FileType.ekPdf:
                        result = AttachDialog(fileName, UnderlayHost.PdfHost, m_PdfFileDesc, ref m_pdfAttachSettings);
                        break;
                    case ValidateFileType.FileType.ekDwg:
                        {
                            // Every DWG path is checked for existence and format before XAttach
                            // receives the whole array, so one bad file stops the attach of all of
                            // them.
                            for (int nFileIdx = 0; nFileIdx < fileArray.Length; nFileIdx++)
                            {
                                fileName = fileArray[nFileIdx];
                                if (!File.Exists(fileArray[nFileIdx]))
                                {
                                    Interop.ThrowExceptionForErrorStatus(76);
                                }
                                if (!AttachUtil.CheckDwgFile(fileArray[nFileIdx]))
                                {
                                    Interop.ThrowExceptionForErrorStatus(72);
                                }
                            }
                            AttachUtil.XAttach(fileArray);
                        }
                        break;
                    // A type that could not be recognised is handed to the DGN attach dialog.
                    case ValidateFileType.FileType.ekUnknow:
                        result = AttachDialog(fileName, UnderlayHost.DgnDocHost, m_DgnFileDesc, ref m_dgnAttachSettings);   // Default dispatch to dgn
                        break;
                    default:
                        return false;
                }
            }
            catch(Runtime.Exception err)
            {
                // Status 76 shows the not-found dialog for fileName. Any other Runtime.Exception
                // shows the invalid-file dialog titled by CurrentCmdFileType. Other exception
                // types are not caught here and reach the caller.
                if ((int)err.ErrorStatus == 76)
                {
                    ShowFileNotFoundTaskDlg(fileName);
                }
                else
                {
                    ShowInvalidFileTaskDlg(CurrentCmdFileType);
                }
                return false;
            }

            // Only a result whose status is Error gives false here. The image and DWG branches
            // leave result null and return true.
            if (result != null && result.Status == PromptStatus.Error)
            {
                return false;
            }

            return true;
        }
        /////////////////////////////////////////////////////////////////////////

        /////////////////////////////////////////////////////////////////////////
        public static void InvokeInvalidFileTaskDlg(int indexFileType, string fileName)
        {
            if (!File.Exists(fileName))
            {
                ShowFileNotFoundTaskDlg(fileName);
            }
            else
            {
                ValidateFileType.FileType fileType = ValidateFileType.TypeOfFilterIndex(indexFileType);  
                ShowInvalidFileTaskDlg(fileType);
            }
        }

        /// <summary>
        /// Fills the FeatureName and FileName fields of the standard not-found task dialog, using
        /// only the file's name without its folder. Any error while building or showing it is
        /// ignored, so the calling command goes on.
        /// </summary>
        public static void ShowFileNotFoundTaskDlg(string fileName)
        {
            try
            {
                // Fill the information required for the task dialog
                Dictionary<string, string> fields = new Dictionary<string, string>();
                fields.Add("FeatureName", LocalResources.GetString("ID_SELECTFILESDIA_TITLE"));
                fields.Add("FileName", Path.GetFileName(fileName));

                // Show the task dialog
                TaskDialog taskDlg = TaskDialog.CreateFromFile(AcadTaskDialogs.Source(), AcadTaskDialogs.StandardFileNotFound, fields);
                taskDlg.Show(Application.MainWindow.Handle);
            }
            catch(System.Exception)
            {

            }
        }
        
        /// <summary>
        /// The window title is the command name for the type followed by the invalid-file text.
        /// Exceptions are swallowed in the same way as in the not-found dialog.
        /// </summary>
        public static void ShowInvalidFileTaskDlg(ValidateFileType.FileType cmdFileType)
        {
            try
            {
                // Create the task dialog
                TaskDialog taskDlg = TaskDialog.CreateFromFile(AcadTaskDialogs.Source(), AcadTaskDialogs.AcUnderlayInvalidFile, null);
                taskDlg.WindowTitle = ValidateFileType.GetCmdNameFromType(cmdFileType) + LocalResources.GetString("IDS_ERR_INVALIDFILE");

                // Show the task dialog
                taskDlg.Show(Application.MainWindow.Handle);
            }
            catch (System.Exception)
            {

            }
        }
        /////////////////////////////////////////////////////////////////////////

        private static PromptAttachResult AttachDialog(string file, UnderlayHost host, UnderlayFileDescriptor desc, ref UnderlayAttachDlgSettings settings)
        {
            // An empty path returns a parameterless result without loading anything or opening a
            // dialog.
            if (string.IsNullOrEmpty(file))
                return new PromptAttachResult();

            Type refType = desc.ReferenceType;
            Type defType = desc.DefinitionType;

            UnderlaySheets sheets = null;

            try
            {
                sheets = AttachUnderlayDialog.GetSheets(file, host, desc, false, true);

                if (sheets == null)
                {
                    return new PromptAttachResult(PromptStatus.Error);
                }

                // This must be the top transaction, because UnderlayAttachWorker fetches
                // TopTransaction instead of starting its own.
                Transaction trans = Application.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction();

                using (trans)
                {
                    using (AttachUnderlayDialog myDialog = new AttachUnderlayDialog(file, host, sheets, desc))
                    {
                        // A ref parameter cannot be captured by a lambda, so the Load handler
                        // works on this local copy.
                        UnderlayAttachDlgSettings nonRefSettings = settings;
                        myDialog.Load += ((sender, e) =>
                        {
                            myDialog.SetInitialState(nonRefSettings);
                        });

                        // Closing the dialog without OK ends here, and the transaction is disposed
                        // without being committed.
                        if (Application.ShowModalDialog(myDialog) != DialogResult.OK)
                        {
                            return new PromptAttachResult(); // not Cancel
                        }

                        ObjectId id = ObjectId.Null;

                        try
                        {
                            // Now attach and return.
                            UnderlayAttachDlgParameters[] parameters = myDialog.Result;

                            // A null Result gives an Error result; otherwise the dialog's
                            // parameters go to the worker with the descriptor's types.
                            if (parameters != null)
                            {
                                if (!UnderlayAttachWorker(parameters, refType, defType))
                                {
                                    return new PromptAttachResult(); // not Cancel
                                }
                                // The saved settings change only after at least one reference was
                                // placed, just before the commit.
                                settings = myDialog.Settings;
                                trans.Commit();
                                return new PromptAttachResult(PromptStatus.OK);
                            }
                            else
                            {
                                return new PromptAttachResult(PromptStatus.Error);
                            }
                        }
                        catch (Runtime.Exception rte)
                        {
                            // Status 180 becomes an Error result. Any other runtime error is
                            // rethrown to DispatchAttach, which shows a task dialog.
                            if ((int)rte.ErrorStatus == 180)
                            {
                                return new PromptAttachResult(PromptStatus.Error);
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                }
            } catch {
                throw;
            } finally
            {
                if (sheets != null)
                    sheets.Dispose();
            }
        }
        /////////////////////////////////////////////////////////////////////////

        /////////////////////////////////////////////////////////////////////////
        public static void SelectAndDispatch(ValidateFileType.FileType fileType)
        {
            // Reopens the file dialog as long as a file was chosen but DispatchAttach returned
            // false, and stops once SelectFileDialog returns null. fileType is passed by ref, so
            // after a combined-dialog pick the next pass starts with the type last chosen. Every
            // exception is swallowed.
            try
            {
                string[] fileArray = null;
                do
                {
                    fileArray = SelectFileDialog(true, ref fileType);
                }
                while (fileArray != null && !DispatchAttach(fileArray, fileType));
            }
            catch (System.Exception)
            {

            }
        }
        /////////////////////////////////////////////////////////////////////////
        private static bool UnderlayAttachWorker(UnderlayAttachDlgParameters[] parameters,
                                                 Type underlayType,
                                                 Type underlayDefType
                                                )
        {
            ObjectId id = ObjectId.Null;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            Transaction trans = db.TransactionManager.TopTransaction;
            {
                // Both dictionaries are opened for write because a cancelled sheet removes its
                // definition entry from the definition dictionary.
                DBDictionary namedObjs = (DBDictionary)trans.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForWrite);
                string dictKey = UnderlayDefinition.GetDictionaryKey(underlayDefType);
                ObjectId dictId = namedObjs.GetAt(dictKey);
                DBDictionary defDict = (DBDictionary)trans.GetObject(dictId, OpenMode.ForWrite);

                // With more than one sheet the jig may offer page-number input, and only for PDF
                // references.
                bool multiSheet = parameters.Length > 1;

                foreach (UnderlayAttachDlgParameters param in parameters) 
                {
                    if (param != null)
                    {
                        // A parameter whose key has no definition in the dictionary is skipped
                        // without a message.
                        if (defDict.Contains(param.Key))
                        {
                            ObjectId defId = defDict.GetAt(param.Key);

                            // Only DGN definitions read the thumbnail. Every error except the
                            // status handled below propagates out of the worker and aborts the
                            // whole attach.
                            if (underlayDefType == typeof(DgnDefinition))
                            {
                                UnderlayDefinition def = (UnderlayDefinition)trans.GetObject(defId, OpenMode.ForRead);
                                UnderlayItem item = def.UnderlayItem;
                                try
                                {
                                    var thumb = item.Thumbnail; // force thumbnail to update
                                }
                                catch (Runtime.Exception err)
                                {
                                    if ((int)err.ErrorStatus == 393)
                                    {
                                        // thumbnail not available because model cannot be displayed with context options (e.g., plcs off), continue
                                    }
                                    else
                                    {
                                        throw;
                                    }
                                }
                            }

                            // Translate insertion points etc with respect to the sheet units.

                            BlockTableRecord modelSpace = (BlockTableRecord)trans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                            // Activator builds the concrete reference class named by the
                            // descriptor, such as PdfReference, through its parameterless
                            // constructor.
                            using (UnderlayReference pRef = (UnderlayReference)Activator.CreateInstance(underlayType))
                            {
                                pRef.DefinitionId = defId;

                                Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

                                // Default scale must be changed for each sheet
                                UnderlayAttachJig jig = new UnderlayAttachJig(pRef, m_defaultScale, m_defaultRotation, param.PageNumber);
                                jig.PageNumberEnable = multiSheet && pRef is PdfReference;
                                // Start values come from the static UnderlayAttachDlgParameters
                                // members shared by all sheets; each sheet supplies only its
                                // PageNumber, SheetUnits, SheetExtents and Key.
                                jig.InsertionPoint = UnderlayAttachDlgParameters.InsertionPoint;
                                jig.ScaleFactor = UnderlayAttachDlgParameters.ScaleFactor;
                                jig.RotationFactor = UnderlayAttachDlgParameters.RotationFactor;

                                Point3d ip = UnderlayAttachDlgParameters.InsertionPoint;

                                // An empty reply (None) repeats the insertion prompt with a
                                // message. Cancel drops this sheet's definition entry and moves
                                // on; otherwise the point picked in the jig is used.
                                if (UnderlayAttachDlgParameters.PromptInsertion)
                                {
                                    PromptResult PR = null;
                                    jig.PromptType = PromptTypeOptions.InsertionPoint;
                                    do
                                    {
                                        PR = ed.Drag(jig);
                                        if (PR.Status == PromptStatus.None)
                                        {
                                            ed.WriteMessage("\n" + LocalResources.GetString("ERR_MUSTSPECIFYINSERTION"));
                                        }
                                    }
                                    while (PR.Status == PromptStatus.None);
                                    
                                    if (PR.Status == PromptStatus.Cancel)
                                    {
                                        defDict.Remove(param.Key);
                                        continue;
                                    }
                                    ip = jig.InsertionPoint;
                                }

                                pRef.Position = ip;

                                Scale3d scaleFactors = UnderlayAttachDlgParameters.ScaleFactor;
                                // Before each drag, the sheet-to-drawing unit factor is computed
                                // and the sheet size is printed in drawing units. A keyword reply
                                // repeats both steps. Undefined sheet units are taken as the
                                // drawing's units, and undefined drawing units give a factor of
                                // 1.0.
                                if (UnderlayAttachDlgParameters.PromptScale)
                                {
                                    jig.PromptType = PromptTypeOptions.ScaleFactor;
                                    PromptResult scaleResult = null;
                                    do
                                    {
                                        UnitsValue drawingUnits = Application.DocumentManager.MdiActiveDocument.Database.Insunits;
                                        UnitsValue sheetUnits = param.SheetUnits;
                                        if (sheetUnits == UnitsValue.Undefined)
                                            sheetUnits = drawingUnits;
                                        // Example: sheet extents 0..8.5 by 0..11 in inches in a
                                        // millimetre drawing give a factor of 25.4, a default
                                        // scale of 25.4, and a printed size of 215.9000 by
                                        // 279.4000.
                                        double unitsConversionFactor = (drawingUnits == UnitsValue.Undefined) ? 1.0 : UnitsConverter.GetConversionFactor(sheetUnits, drawingUnits);
                                        jig.DefaultScale = new Scale3d(unitsConversionFactor); // default scale includes conversion factor
                                        jig.UnitsConversionFactor = unitsConversionFactor; // jig must also know conversion factor to use in x,y widths

                                        double xWidth = param.SheetExtents.MaxPoint.X - param.SheetExtents.MinPoint.X;
                                        double yWidth = param.SheetExtents.MaxPoint.Y - param.SheetExtents.MinPoint.Y;

                                        xWidth *= unitsConversionFactor;
                                        yWidth *= unitsConversionFactor;

                                        // Widths are printed with four decimals, and the unit
                                        // label is the INSUNITS enum name with "Units" removed.
                                        Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\n" + string.Format(LocalResources.GetString("IDS_DIMENSIONS"), xWidth.ToString("F4"), yWidth.ToString("F4"), Application.DocumentManager.MdiActiveDocument.Database.Insunits.ToString().Replace("Units", "")));

                                        scaleResult = ed.Drag(jig);
                                    }
                                    while (scaleResult.Status == PromptStatus.Keyword);
                                    
                                    // Cancel at the scale prompt drops the definition entry and
                                    // skips the sheet, like the other prompts.
                                    if (scaleResult.Status == PromptStatus.Cancel)
                                    {
                                        defDict.Remove(param.Key);
                                        continue;
                                    }

                                    scaleFactors = jig.ScaleFactor;
                                }

                                // The accepted scale becomes the start value for the next jig, so
                                // later sheets default to it.
                                pRef.ScaleFactors = scaleFactors;
                                m_defaultScale = scaleFactors;

                                double rotation = UnderlayAttachDlgParameters.RotationFactor;
                                if (UnderlayAttachDlgParameters.PromptRotation)
                                {
                                    jig.PromptType = PromptTypeOptions.RotationFactor;

                                    // Rotation is asked only once. Any reply other than Cancel
                                    // takes the jig's rotation.
                                    PromptResult PR = ed.Drag(jig);
                                    if (PR.Status == PromptStatus.Cancel)
                                    {
                                        defDict.Remove(param.Key);
                                        continue;
                                    }
                                    rotation = jig.RotationFactor;
                                }

                                pRef.Rotation = rotation;
                                // The accepted rotation is kept for the next sheet and the next
                                // attach.
                                m_defaultRotation = rotation;

                                // The normal is the cross product of the database's UCS X and Y
                                // axes, so the reference lies in the current UCS plane; the world
                                // UCS gives (1,0,0) × (0,1,0) = (0,0,1).
                                Vector3d dbUcsX = Application.DocumentManager.MdiActiveDocument.Database.Ucsxdir;
                                Vector3d dbUcsY = Application.DocumentManager.MdiActiveDocument.Database.Ucsydir;
                                pRef.Normal = dbUcsX.CrossProduct(dbUcsY);
                                // id keeps the last appended object. It is the only value the
                                // return statement looks at.
                                id = modelSpace.AppendEntity(pRef);
                                trans.AddNewlyCreatedDBObject(pRef, true);

                                // Drawing and refreshing here show the placed sheet before the
                                // prompts for the next sheet begin.
                                pRef.Draw();
                                Application.UpdateScreen();
                            } // using (pRef)
                        }
                    }
                }
            }

            // True when at least one sheet was placed. When every sheet was cancelled or skipped,
            // AttachDialog returns without committing.
            return (!id.IsNull);
        }
        /////////////////////////////////////////////////////////////////////////

        /////////////////////////////////////////////////////////////////////////
        private static ObjectId[] GetClipSelection(Type refType, bool checkAll)
        {
            string prompt;
            if (checkAll)
            {
                prompt = LocalResources.GetString("IDS_CLIP_ALL_PROMPT");
            }
            else if (refType == m_DgnFileDesc.ReferenceType)
            {
                prompt = LocalResources.GetString("IDS_CLIP_DGN_PROMPT");
            }
            else if (refType == m_PdfFileDesc.ReferenceType)
            {
                prompt = LocalResources.GetString("IDS_CLIP_PDF_PROMPT");
            }
            else
            {
                DebugUtil.Assert(refType == m_DwfFileDesc.ReferenceType, "Unexpected refType!");
                prompt = LocalResources.GetString("IDS_CLIP_DWF_PROMPT");
            }
            
            return GetSelection(false, prompt, refType, checkAll);
        }

        /// <summary>
        /// Uses the multi-select path, so every reference of the given type in the selection is
        /// adjusted together.
        /// </summary>
        private static ObjectId[] GetAdjustSelection(Type refType)
        {
            string prompt;

            if (refType == m_DgnFileDesc.ReferenceType)
            {
                prompt = LocalResources.GetString("IDS_SELECT_DGN_PROMPT");
            }
            else if (refType == m_PdfFileDesc.ReferenceType)
            {
                prompt = LocalResources.GetString("IDS_SELECT_PDF_PROMPT");
            }
            else
            {
                DebugUtil.Assert(refType == m_DwfFileDesc.ReferenceType, "Unexpected refType!");
                prompt = LocalResources.GetString("IDS_SELECT_DWF_PROMPT");
            }

            return GetSelection(true, prompt, refType, false);
        }

        /// <summary>
        /// Loads the image module before the filter looks up the raster image class. The filter's
        /// "&lt;or" ... "or&gt;" pair accepts DWF, DGN and PDF references and raster images. A
        /// single pick is returned directly; several picks must share one type or the prompt
        /// repeats. Anything other than OK returns the one-element Null sentinel that callers test
        /// for.
        /// </summary>
        private static ObjectId[] GetAdjustAllSelection()
        {
            string prompt = LocalResources.GetString("IDS_SELECT_ADJUSTALL_PROMPT");
            AttachUtil.LoadISM();

            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            PromptSelectionOptions MsgPrmt = new PromptSelectionOptions();
            MsgPrmt.MessageForAdding = "\n" + prompt;
            MsgPrmt.SingleOnly = false;
            MsgPrmt.RejectObjectsOnLockedLayers = true;

            SelectionFilter filter = new SelectionFilter(
                                                         new TypedValue[] 
                { 
                    new TypedValue((int)DxfCode.Operator, "<or"),

                    new TypedValue((int)DxfCode.Start, RXObject.GetClass(m_DwfFileDesc.ReferenceType).DxfName ),
                    new TypedValue((int)DxfCode.Start, RXObject.GetClass(m_DgnFileDesc.ReferenceType).DxfName ),
                    new TypedValue((int)DxfCode.Start, RXObject.GetClass(m_PdfFileDesc.ReferenceType).DxfName ),
                    new TypedValue((int)DxfCode.Start, RXObject.GetClass(m_IsmFileDesc.ReferenceType).DxfName ),

                    new TypedValue((int)DxfCode.Operator, "or>") 
                } );
            PromptSelectionResult selRes = null;
            do
            {
                selRes = ed.GetSelection(MsgPrmt, filter);
                if (selRes.Status == PromptStatus.OK)
                {
                    ObjectId[] ids = selRes.Value.GetObjectIds();

                    if (ids.Length == 1)
                    {
                        //No need to check selected types
                        return ids;
                    }
                    else
                    {
                        if (CheckForSameTypes(ids, true))
                        {
                            return ids;
                        }
                        else
                        {
                            //Ask the user to reselect:
                            continue;
                        }
                    }
                }
                else
                {
                    return new ObjectId[] { ObjectId.Null };
                }
            }
            while (true);
       }

        /// <summary>
        /// DGN, PDF or DWF prompt followed by a single pick; the layer commands act on selIds[0].
        /// </summary>
        private static ObjectId[] GetLayersSelection(Type refType)
        {
            string prompt;
            if (refType == m_DgnFileDesc.ReferenceType)
            {
                prompt = "\n" + LocalResources.GetString("IDS_SELECT_DGN_PROMPT");
            }
            else if (refType == m_PdfFileDesc.ReferenceType)
            {
                prompt = LocalResources.GetString("IDS_SELECT_PDF_PROMPT");
            }
            else
            {
                DebugUtil.Assert(refType == m_DwfFileDesc.ReferenceType, "Unexpected refType!");
                prompt = LocalResources.GetString("IDS_SELECT_DWF_PROMPT");
            }

            return GetSelection(false, prompt, refType, false);
        }

        /// <summary>
        /// In single mode the result of GetSingleSelection, possibly Null, is wrapped in a
        /// one-element array. In multi mode a DXF-name filter keeps only the reference type,
        /// objects on locked layers are rejected, and a non-OK result returns the Null sentinel
        /// array.
        /// </summary>
        private static ObjectId[] GetSelection(bool bAllowMultiple, string prompt, Type refType, bool checkAll)
        {
            if (!bAllowMultiple)
            {
                ObjectId id = GetSingleSelection(prompt, refType, checkAll);
                ObjectId[] arr = new[] { id };
                return arr;
            }

            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            PromptSelectionOptions MsgPrmt = new PromptSelectionOptions();
            if (bAllowMultiple)
            {
                MsgPrmt.MessageForAdding = "\n" + prompt;
            }
            MsgPrmt.SingleOnly = false;
            MsgPrmt.RejectObjectsOnLockedLayers = true;
           
            // The filter matches only the DXF class name of refType, so other underlay types are
            // not picked up.
            SelectionFilter filter = new SelectionFilter(
                                                            new TypedValue[] 
                                            { 
                                                new TypedValue( (int)DxfCode.Start, RXObject.GetClass(refType).DxfName)
                                            } 
            );

            PromptSelectionResult selRes = null;
            selRes = ed.GetSelection(MsgPrmt, filter);

            if (selRes.Status == PromptStatus.OK)
            {
                return selRes.Value.GetObjectIds();
            }

            return new ObjectId[] { ObjectId.Null };
        }


        /// <summary>
        /// Uses only the existing pickfirst set. Exactly one object that passes the checkAll test,
        /// with no message shown, is returned; anything else gives Null, which ULayers still hands
        /// to LayersCmd.
        /// </summary>
        private static ObjectId GetSingleSelected()
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            PromptSelectionResult selRes = ed.SelectImplied();
            
            if (selRes.Status == PromptStatus.OK)
            {
                SelectionSet selSet = selRes.Value;

                ObjectId[] ids = selSet.GetObjectIds();
                if (1 == ids.Length)
                {
                    if (CheckSelectedTypeIds(ids, typeof(UnderlayReference),false,true))
                    {
                        return ids[0];
                    }
                }
            }
            
            return ObjectId.Null;
        }

        /// <summary>
        /// Tries the pickfirst set first. More than one object prints an invalid-selection message
        /// and falls through to prompting, and one valid object is returned at once. The entity
        /// prompt then repeats until a valid pick, and any non-OK status such as cancel returns
        /// Null.
        /// </summary>
        private static ObjectId GetSingleSelection(string prompt, Type type, bool checkAll)
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            PromptSelectionResult selRes = ed.SelectImplied();
            if (selRes.Status == PromptStatus.OK)
            {
                SelectionSet selSet = selRes.Value;

                ObjectId[] ids = selSet.GetObjectIds();
                if (ids.Length > 1)
                {
                    ed.WriteMessage(LocalResources.GetString("IDS_INVALIDSELECTION") + "\n");
                }
                else if (CheckSelectedTypeIds(ids, type, true, checkAll))
                {
                    return ids[0];
                }
            }

            PromptEntityOptions SEOpt = new PromptEntityOptions(prompt);
            // Objects on locked layers cannot be picked at this prompt.
            SEOpt.AllowObjectOnLockedLayer = false;
            
            PromptEntityResult selRslt;
            do
            {
                selRslt = ed.GetEntity(SEOpt);
                if (selRslt.Status == PromptStatus.OK)
                { 
                    ObjectId[] ids = {selRslt.ObjectId};
                    if (CheckSelectedTypeIds(ids, type, true, checkAll))
                    {
                        return selRslt.ObjectId;
                    }
                }
                else
                {
                    return ObjectId.Null;
                }
            } while (true);
        }

        /// <summary>
        /// Opens its own read transaction, which is never committed because nothing is changed.
        /// With checkAll an object passes if its exact runtime type is one of the six descriptor
        /// reference types, or if LayoutManager maps it to a viewport it clips. Without checkAll
        /// the exact type must equal type, so subclasses are rejected. An empty array passes.
        /// </summary>
        private static bool CheckSelectedTypeIds(ObjectId[] ids, Type type, bool displayErrorMessage, bool checkAll)
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            Transaction trans = Application.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction();

            using (trans)
            {
                foreach (ObjectId id in ids)
                {
                    DBObject obj = trans.GetObject(id, OpenMode.ForRead);

                    if (checkAll)
                    {
                        Type currentType = obj.GetType();
                        if (currentType == m_DwfFileDesc.ReferenceType ||
                            currentType == m_DgnFileDesc.ReferenceType ||
                            currentType == m_PdfFileDesc.ReferenceType ||
                            currentType == m_IsmFileDesc.ReferenceType ||
                            currentType == m_BlkFileDesc.ReferenceType ||
                            currentType == m_VportFileDesc.ReferenceType)
                            continue;

                        // An entity that is not one of those types may still be the clip boundary
                        // of a non-rectangular viewport; it passes only when the linked object is
                        // a Viewport.
                        LayoutManager lm = LayoutManager.Current;
                        ObjectId vpId = lm.GetNonRectangularViewportIdFromClipId(id);
                        if (vpId != ObjectId.Null)
                        {
                            DBObject vpObj = trans.GetObject(vpId, OpenMode.ForRead);
                            Type vpType = vpObj.GetType();

                            if (vpType == m_VportFileDesc.ReferenceType)
                                continue;

                            if (displayErrorMessage)
                            {
                                ed.WriteMessage(LocalResources.GetString("IDS_INVALIDSELECTION") + "\n");
                            }
                            return false;
                        }
                        if (displayErrorMessage)
                        {
                            ed.WriteMessage(LocalResources.GetString("IDS_INVALIDSELECTION") + "\n");
                        }
                        return false;
                    }
                    else
                    {
                        if (obj.GetType() != type)
                        {
                            if (displayErrorMessage)
                            {
                                // The message names DGN or DWF when type matches them and
                                // otherwise PDF.
                                string name = string.Format(LocalResources.GetString("IDS_NOT_UNDERLAY"),
                                                            (type == m_DgnFileDesc.ReferenceType) ?
                                                                m_DgnFileDesc.DisplayName :
                                                                (type == m_DwfFileDesc.ReferenceType) ?
                                                                    m_DwfFileDesc.DisplayName :
                                                                    m_PdfFileDesc.DisplayName);
                                ed.WriteMessage("\n" + name + "\n");
                            }
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        // Used for the adjust all command.  All objects must be the same type.
        private static bool CheckForSameTypes(ObjectId[] ids, bool displayErrorMessage)
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            Transaction trans = Application.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction();
            using (trans)
            {
                Type objType = null;
                // Get the first object's type and make sure each object is the same type.
                bool first = true;
                foreach (ObjectId id in ids)
                {
                    DBObject obj = trans.GetObject(id, OpenMode.ForRead);

                    if (first)
                    {
                        objType = obj.GetType();
                        first = false;
                    }
                    else
                    {
                        if (obj.GetType() != objType)
                        {
                            if (displayErrorMessage)
                            {
                                ed.WriteMessage(LocalResources.GetString("IDS_INVALIDADJUSTALLSELECTION") + "\n");
                            }
                            return false;
                        }
                    }
                }
            }

            return true;
        }
        /////////////////////////////////////////////////////////////////////////

        /////////////////////////////////////////////////////////////////////////
        private static double m_defaultRotation = 0.0; // default rotation for *ATTACH

        /// <summary>
        /// Picks the references for one underlay type, then runs the shared adjust prompts on them.
        /// </summary>
        private static void AdjustCmdLn(string fileType, Type refType)
        {
            ObjectId[] selIds = GetAdjustSelection(refType);
            AdjustCmdLn(selIds, fileType, refType);
        }

        /// <summary>
        /// Does nothing for an empty array or the one-element Null sentinel. Asks for FADE,
        /// CONTRAST or MONOCHROME, offering the last keyword as default, then asks for the value.
        /// Enter at a value prompt takes the stored default. The value is written to every selected
        /// reference in one committed transaction and then kept as the new default. Cancel at a
        /// value prompt returns without any change and without updating the defaults.
        /// </summary>
        private static void AdjustCmdLn(ObjectId[] ids, string fileType, Type refType)
        {
            if (ids.Length > 0)
            {
                if (ids.Length == 1 && ids[0] == ObjectId.Null)
                {
                    return;
                }
                else
                {
                    int fade = -1;
                    int contrast = -1;
                    bool monochrome = false;

                    string adjustPrompt = string.Format(LocalResources.GetString("IDS_DWFADJUSTCMDPROMPT"), fileType);
                    Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

                    // The keyword list is a space-separated string of the three choices.
                    PromptKeywordOptions kOpts = new PromptKeywordOptions("\n" + adjustPrompt,
                                                                          "FADE CONTRAST MONOCHROME");
                    kOpts.Keywords.Default = defaultAdjust;

                    PromptResult kRes = ed.GetKeywords(kOpts);
                    if (kRes.Status == PromptStatus.OK)
                    {
                        switch (kRes.StringResult)
                        {
                            case "FADE":
                                {
                                    PromptIntegerResult iRes;
                                    do
                                    {
                                        // The prompt shows the fade range from UnderlayReference,
                                        // and the options make the editor reject values outside
                                        // LowerLimit..UpperLimit.
                                        PromptIntegerOptions fadeOpts = new PromptIntegerOptions("\n" + string.Format(LocalResources.GetString("IDS_ATTENUATIONPROMPT"), UnderlayReference.FadeLowerLimit, UnderlayReference.FadeUpperLimit));
                                        fadeOpts.DefaultValue = defaultFade;
                                        fadeOpts.AllowNegative = false;
                                        fadeOpts.AllowZero = true;
                                        fadeOpts.UseDefaultValue = true;
                                        fadeOpts.LowerLimit = UnderlayReference.FadeLowerLimit;
                                        fadeOpts.UpperLimit = UnderlayReference.FadeUpperLimit;

                                        iRes = ed.GetInteger(fadeOpts);
                                        if (iRes.Status == PromptStatus.Cancel)
                                        {
                                            return;
                                        }
                                        fade = iRes.Value;
                                    } while (fade == -1);

                                    // The same fade value is applied to each selected reference
                                    // before the single commit.
                                    Transaction trans = Application.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction();
                                    using (trans)
                                    {
                                        foreach (ObjectId id in ids)
                                        {
                                            UnderlayReference underlayRef = (UnderlayReference)(trans.GetObject(id, OpenMode.ForWrite));
                                            underlayRef.Fade = fade;
                                        }
                                        trans.Commit();
                                    }

                                    defaultFade = fade;
                                    break;
                                }
                            case "CONTRAST":
                                {
                                    PromptIntegerResult iRes;

                                    do
                                    {
                                        // Contrast follows the fade pattern with its own range and
                                        // stored default.
                                        PromptIntegerOptions contrastOpts = new PromptIntegerOptions("\n" + string.Format(LocalResources.GetString("IDS_CONTRASTPROMPT"), UnderlayReference.ContrastLowerLimit, UnderlayReference.ContrastUpperLimit));
                                        contrastOpts.DefaultValue = defaultContrast;
                                        contrastOpts.AllowNegative = false;
                                        contrastOpts.UseDefaultValue = true;
                                        contrastOpts.AllowZero = true;
                                        contrastOpts.LowerLimit = UnderlayReference.ContrastLowerLimit;
                                        contrastOpts.UpperLimit = UnderlayReference.ContrastUpperLimit;

                                        iRes = ed.GetInteger(contrastOpts);
                                        if (iRes.Status == PromptStatus.Cancel)
                                        {
                                            return;
                                        }
                                        contrast = iRes.Value;
                                    } while (contrast == -1);

                                    Transaction trans = Application.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction();
                                    using (trans)
                                    {
                                        foreach (ObjectId id in ids)
                                        {
                                            UnderlayReference underlayRef = (UnderlayReference)(trans.GetObject(id, OpenMode.ForWrite));
                                            underlayRef.Contrast = contrast;
                                        }
                                        trans.Commit();
                                    }

                                    defaultContrast = contrast;
                                    break;
                                }
                            case "MONOCHROME":
                                {
                                    PromptKeywordOptions monoOpts = new PromptKeywordOptions("\n" + LocalResources.GetString("IDS_MONOCHROMEPROMPT"),
                                                     "YES NO");
                                    // The default is the last YES or NO answer. Any other reply
                                    // returns without changes.
                                    monoOpts.Keywords.Default = defaultMonochrome;
                                    PromptResult monoRes = ed.GetKeywords(monoOpts);
                                    if (monoRes.Status == PromptStatus.OK)
                                    {
                                        switch (monoRes.StringResult)
                                        {
                                            case "YES":
                                                monochrome = true;
                                                break;
                                            case "NO":
                                                monochrome = false;
                                                break;
                                            default:
                                                return;
                                        }

                                        Transaction trans = Application.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction();
                                        using (trans)
                                        {
                                            foreach (ObjectId id in ids)
                                            {
                                                UnderlayReference underlayRef = (UnderlayReference)(trans.GetObject(id, OpenMode.ForWrite));
                                                underlayRef.Monochrome = monochrome;
                                            }
                                            trans.Commit();
                                        }
                                        // The keyword itself is stored so it can be offered as the
                                        // default next time.
                                        defaultMonochrome = monoRes.StringResult;
                                    }
                                }
                                break;
                            default:
                                break;
                        }

                        // The chosen keyword becomes the next default even when the monochrome
                        // prompt was not answered with OK.
                        defaultAdjust = kRes.StringResult;
                    }
                }
            }
        }           

        /// <summary>
        /// Fails with status 335 when called from the application context instead of a document.
        /// With no path it opens the single-type DWF file dialog and returns a parameterless result
        /// if nothing is picked. The dialog's file controls are disabled only when the caller
        /// supplied the path.
        /// </summary>
        public static PromptAttachResult AttachDwf(string file)
        {
            if (Application.DocumentManager.IsApplicationContext)
                Interop.ThrowExceptionForErrorStatus(335);

            bool bExplicitFile = true;
            if (string.IsNullOrEmpty(file))
            {
                ValidateFileType.FileType initialFileType = ValidateFileType.FileType.ekDwf;
                string[] fileArray = SelectFileDialog(false, ref initialFileType);
                if (fileArray != null)
                    file = fileArray[0];
                if (string.IsNullOrEmpty(file))
                {
                    return new PromptAttachResult();
                }
                bExplicitFile = false;
            }

            m_dwfAttachSettings.DisableFileControls = bExplicitFile;
            CurrentCmdFileType = ValidateFileType.FileType.ekDwf;

            return AttachDialog(file, UnderlayHost.DwfHost, m_DwfFileDesc, ref m_dwfAttachSettings);
        }

        /// <summary>
        /// SelectAndDispatch starts from ekDwf, so SelectFileDialog shows the single-type DWF
        /// dialog, not the combined one.
        /// </summary>
        [CommandMethod("AcUnderlayCommands", "DWFATTACH", "DWFATTACH", CommandFlags.Modal, "DWFATTACHCMDLINE")]                        
        public static void DwfAttach()
        {   
            SelectAndDispatch(ValidateFileType.FileType.ekDwf);
        }

        /// <summary>
        /// Runs AttachCmdLine inside a transaction that is committed only when it returns true;
        /// otherwise disposal rolls back its changes.
        /// </summary>
        [CommandMethod("AcUnderlayCommands", "-DWFATTACH", "-DWFATTACH", CommandFlags.Modal, "DWFATTACHCMDLINE")]                
        public static void DwfAttachCmdLine()
        {
            string text = LocalResources.GetString("IDS_SHEET"); 
            UnderlayHost host = UnderlayHost.DwfHost;

            using (Transaction trans = Application.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction())
            {
                if (AttachCmdLine(host, text, m_DwfFileDesc, false))
                {
                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// UsePickSet lets a preselected reference be used. The first id is Null when nothing valid
        /// was chosen, and then no clip runs.
        /// </summary>
        [CommandMethod("AcUnderlayCommands", "DWFCLIP", "DWFCLIP", CommandFlags.UsePickSet, "DWFCLIP")]
        public static void DwfClip()
        {
            ObjectId[] selIds = GetClipSelection(m_DwfFileDesc.ReferenceType, false);
            if (selIds[0] != ObjectId.Null)
            {
                ClipCmd clipCmd = new ClipCmd();
                clipCmd.Execute(selIds[0], m_DwfFileDesc.DisplayName);
            }
        }

        /// <summary>
        /// Both command names share this handler.
        /// </summary>
        [CommandMethod("AcUnderlayCommands", "DWFADJUST", "DWFADJUST", CommandFlags.UsePickSet, "DWFADJUSTCMDLINE")]
        [CommandMethod("AcUnderlayCommands", "-DWFADJUST", "-DWFADJUST", CommandFlags.UsePickSet, "DWFADJUSTCMDLINE")]
        public static void DwfAdjustCmdLine()
        {
            AdjustCmdLn(m_DwfFileDesc.DisplayName, m_DwfFileDesc.ReferenceType);
        }

        [CommandMethod("AcUnderlayCommands", "DWFLAYERS", "DWFLAYERS", CommandFlags.UsePickSet, "DWFLAYERS")]
        public static void DwfLayers()
        {
            // Same single-pick flow as the clip commands, passing the file type to LayersCmd.
            ObjectId[] selIds = GetLayersSelection(m_DwfFileDesc.ReferenceType);
            if (selIds[0] != ObjectId.Null)
            {
                LayersCmd layersCmd = new LayersCmd();
                layersCmd.Execute(selIds[0], ValidateFileType.FileType.ekDwf);
            }
        }

        /// <summary>
        /// Same flow as AttachDwf, with the DGN file type, host, descriptor and settings.
        /// </summary>
        public static PromptAttachResult AttachDgn(string file)
        {
            if (Application.DocumentManager.IsApplicationContext)
                Interop.ThrowExceptionForErrorStatus(335);

            bool bExplicitFile = true;
            if (string.IsNullOrEmpty(file))
            {
                ValidateFileType.FileType initialFileType = ValidateFileType.FileType.ekDgn;
                string[] fileArray = SelectFileDialog(false, ref initialFileType);
                if (fileArray != null)
                    file = fileArray[0];
                if (string.IsNullOrEmpty(file))
                {
                    return new PromptAttachResult();
                }
                bExplicitFile = false;
            }

            m_dgnAttachSettings.DisableFileControls = bExplicitFile;
            CurrentCmdFileType = ValidateFileType.FileType.ekDgn;

            return AttachDialog(file, UnderlayHost.DgnDocHost, m_DgnFileDesc, ref m_dgnAttachSettings);
        }

        [CommandMethod("AcUnderlayCommands", "DGNATTACH", "DGNATTACH", CommandFlags.Modal, "DGNATTACHCMDLINE")]                
        [FileExistsCondition("acdgnio.dbx")]
        public static void DgnAttach()
        {   
            // ekAllDgn opens the dialog with the DGN filter, and DispatchAttach treats it like
            // ekDgn.
            SelectAndDispatch(ValidateFileType.FileType.ekAllDgn);
       }

        [FileExistsCondition("acdgnio.dbx")]
        [CommandMethod("AcUnderlayCommands", "-DGNATTACH", "-DGNATTACH", CommandFlags.Modal, "DGNATTACHCMDLINE")]                
        public static void DgnAttachCmdLine()
        {
            string text = LocalResources.GetString("IDS_MODEL"); 
            UnderlayHost host = UnderlayHost.DgnDocHost;

            using (Transaction trans = Application.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction()) 
            {
                if (AttachCmdLine(host, text, m_DgnFileDesc, false))
                {
                    trans.Commit();
                }
            }
        }

        [CommandMethod("AcUnderlayCommands", "DGNCLIP", "DGNCLIP", CommandFlags.UsePickSet, "DGNCLIP")]
        public static void DgnClip()
        {
            ObjectId[] selIds = GetClipSelection(m_DgnFileDesc.ReferenceType, false);
            if (selIds[0] != ObjectId.Null)
            {
                ClipCmd clipCmd = new ClipCmd();
                clipCmd.Execute(selIds[0], m_DgnFileDesc.DisplayName);
            }
        }

        [CommandMethod("AcUnderlayCommands", "-DGNADJUST", "-DGNADJUST", CommandFlags.UsePickSet, "DGNADJUSTCMDLINE")]
        [CommandMethod("AcUnderlayCommands", "DGNADJUST", "DGNADJUST", CommandFlags.UsePickSet, "DGNADJUSTCMDLINE")]
        public static void DgnAdjustCmdLine()
        {
            AdjustCmdLn(m_DgnFileDesc.DisplayName, m_DgnFileDesc.ReferenceType);
        }

        [CommandMethod("AcUnderlayCommands", "DGNLAYERS", "DGNLAYERS", CommandFlags.UsePickSet, "DGNLAYERS")]
        public static void DGNLayers()
        {
            ObjectId[] selIds = GetLayersSelection(m_DgnFileDesc.ReferenceType);
            if (selIds[0] != ObjectId.Null)
            {
                LayersCmd layersCmd = new LayersCmd();
                layersCmd.Execute(selIds[0], ValidateFileType.FileType.ekDgn);
            }
        }
        /////////////////////////////////////////////////////////////////////////

        public static void ImageAttach()
        {
            // Image and DWG attach share the select-and-dispatch loop; the DWG branch of
            // DispatchAttach checks and attaches every chosen file.
            SelectAndDispatch(ValidateFileType.FileType.ekImage);
        }

        public static void XrefAttach()
        {
            SelectAndDispatch(ValidateFileType.FileType.ekDwg);
        }

        /// <summary>
        /// Unlike the DWF and DGN versions it opens no file dialog and leaves DisableFileControls
        /// unchanged; an empty path returns AttachDialog's parameterless result.
        /// </summary>
        public static PromptAttachResult AttachPdf(string file)
        {
            if (Application.DocumentManager.IsApplicationContext)
                Interop.ThrowExceptionForErrorStatus(335);

            CurrentCmdFileType = ValidateFileType.FileType.ekPdf;

            return AttachDialog(file, UnderlayHost.PdfHost, m_PdfFileDesc, ref m_pdfAttachSettings);
        }

        [CommandMethod("AcUnderlayCommands", "PDFATTACH", "PDFATTACH", CommandFlags.Modal, "PDFATTACHCMDLINE")]
        [FileExistsCondition("PDFNetC.dll")]
        public static void PdfAttach()
        {   
            SelectAndDispatch(ValidateFileType.FileType.ekPdf);
        }

        [CommandMethod("AcUnderlayCommands", "-PDFATTACH", "-PDFATTACH", CommandFlags.Modal, "PDFATTACHCMDLINE")]
        [FileExistsCondition("PDFNetC.dll")]
        public static void PdfAttachCmdLine()
        {
            string text = LocalResources.GetString("IDS_SHEET");
            UnderlayHost host = UnderlayHost.PdfHost;
            using (Transaction trans = Application.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction())
            {
                if (AttachCmdLine(host, text, m_PdfFileDesc, false))
                {
                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// ekAll opens the combined filter dialog, and the file type follows the filter or
        /// extension the user chose.
        /// </summary>
        [CommandMethod("AcUnderlayCommands", "ATTACH", "ATTACH", CommandFlags.Modal, "ATTACH")]
        public static void Attach()
        {
            SelectAndDispatch(ValidateFileType.FileType.ekAll);
        }

        [CommandMethod("AcUnderlayCommands", "-ATTACH", "-ATTACH", CommandFlags.Modal, "ATTACHCMDLINE")]
        public static void AttachCmdLine()
        {
            using (Transaction trans = Application.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction())
            {
                // The null host, text and descriptor together with true request the any-type
                // command-line attach.
                if (AttachCmdLine(null, null, null, true))
                {
                    trans.Commit();
                }
            }
        }

        [FileExistsCondition("PDFNetC.dll")]
        [CommandMethod("AcUnderlayCommands", "PDFCLIP", "PDFCLIP", CommandFlags.UsePickSet, "PDFCLIP")]
        public static void PdfClip()
        {
            ObjectId[] selIds = GetClipSelection(m_PdfFileDesc.ReferenceType, false);
            if (selIds[0] != ObjectId.Null)
            {
                ClipCmd clipCmd = new ClipCmd();
                clipCmd.Execute(selIds[0], m_PdfFileDesc.DisplayName);
            }
        }

        [CommandMethod("AcUnderlayCommands", "ULAYERS", "ULAYERS", CommandFlags.UsePickSet, "ULAYERS")]
        public static void ULayers()
        {
            // Uses only the pickfirst set; a Null id is still passed on to LayersCmd.
            ObjectId id = GetSingleSelected();
            LayersCmd layersCmd = new LayersCmd();
            layersCmd.Execute(id, ValidateFileType.FileType.ekAll);
        }

        /// <summary>
        /// Accepts any clippable object, reads its type in a short read transaction, and routes it.
        /// Underlays go to ClipCmd with their display name, raster images to ImageClip, block
        /// references and viewports are preselected for XClip or VPClip, and an entity linked to a
        /// non-rectangular viewport is preselected for VPClip.
        /// </summary>
        [CommandMethod("AcUnderlayCommands", "CLIP", "CLIP", CommandFlags.UsePickSet, "CLIP")]
        public static void Clip()
        {
            ObjectId[] selIds = GetClipSelection(null, true);
            if (selIds[0] != ObjectId.Null)
            {

                Type type = null;
                using (Transaction trans = Application.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction())
                {
                    DBObject obj = trans.GetObject(selIds[0], OpenMode.ForRead);
                    type = obj.GetType();
                    trans.Commit();
                }

                if (type == m_DwfFileDesc.ReferenceType)
                {
                    ClipCmd clipCmd = new ClipCmd();
                    clipCmd.Execute(selIds[0], m_DwfFileDesc.DisplayName);
                }
                else if (type == m_DgnFileDesc.ReferenceType)
                {
                    ClipCmd clipCmd = new ClipCmd();
                    clipCmd.Execute(selIds[0], m_DgnFileDesc.DisplayName);
                }
                else if (type == m_PdfFileDesc.ReferenceType)
                {
                    ClipCmd clipCmd = new ClipCmd();
                    clipCmd.Execute(selIds[0], m_PdfFileDesc.DisplayName);
                }
                else if (type == m_IsmFileDesc.ReferenceType)
                {
                    Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
                    AttachUtil.ImageClip(selIds[0]);
                }
                else if (type == m_BlkFileDesc.ReferenceType)
                {
                    Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
                    // SetImpliedSelection makes the picked object the pickfirst set before the
                    // clip routine runs.
                    ed.SetImpliedSelection(new[] { selIds[0] });
                    AttachUtil.XClip();
                }
                else if (type == m_VportFileDesc.ReferenceType)
                {
                    Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
                    ed.SetImpliedSelection(new[] { selIds[0] });
                    AttachUtil.VPClip();
                }
                else
                {
                    // The picked entity is not itself a known type, so it is checked as the clip
                    // boundary of a viewport; other objects are left alone.
                    LayoutManager lm = LayoutManager.Current;
                    ObjectId vpId = lm.GetNonRectangularViewportIdFromClipId(selIds[0]);
                    if (vpId != ObjectId.Null)
                    {
                        Type vpType = null;
                        using (Transaction trans = Application.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction())
                        {
                            DBObject obj = trans.GetObject(vpId, OpenMode.ForRead);
                            vpType = obj.GetType();
                            trans.Commit();
                        }
                        if (vpType == m_VportFileDesc.ReferenceType)
                        {
                            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
                            ed.SetImpliedSelection(new[] { selIds[0] });
                            AttachUtil.VPClip();
                        }
                    }
                }
            }
        }

        [FileExistsCondition("PDFNetC.dll")]
        [CommandMethod("AcUnderlayCommands", "PDFADJUST", "PDFADJUST", CommandFlags.UsePickSet, "PDFADJUSTCMDLINE")]
        [CommandMethod("AcUnderlayCommands", "-PDFADJUST", "-PDFADJUST", CommandFlags.UsePickSet, "PDFADJUSTCMDLINE")]
        public static void PdfAdjustCmdLine()
        {
            AdjustCmdLn(m_PdfFileDesc.DisplayName, m_PdfFileDesc.ReferenceType);
        }

        /// <summary>
        /// Lets the user pick several references of one type. DWF, DGN and PDF go to AdjustCmdLn
        /// with the whole selection, and raster images go to ImageAdjust.
        /// </summary>
        [CommandMethod("AcUnderlayCommands", "ADJUST", "ADJUST", CommandFlags.UsePickSet, "ADJUSTCMDLINE")]
        public static void AdjustCmdLine()
        {
            //Allow the user to select multiple underlays of the same type.
            ObjectId[] selIds = GetAdjustAllSelection();

            if (selIds.Length > 0)
            {
                // A cancelled or empty selection arrives as the one-element Null sentinel and ends
                // the command.
                if (selIds.Length == 1 && selIds[0] == ObjectId.Null)
                {
                    return;
                }
            }
            else
            {
                return;
            }

            // GetAdjustAllSelection has ensured that all ids share one type, so the first object's
            // type decides the route.
            Type type = null;
            using (Transaction trans = Application.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction())
            {
                DBObject obj = trans.GetObject(selIds[0], OpenMode.ForRead);
                type = obj.GetType();
                trans.Commit();
            }

            if (type == m_DwfFileDesc.ReferenceType)
            {
                AdjustCmdLn(selIds, m_DwfFileDesc.DisplayName, m_DwfFileDesc.ReferenceType);
            }
            else if (type == m_DgnFileDesc.ReferenceType)
            {
                AdjustCmdLn(selIds, m_DgnFileDesc.DisplayName, m_DgnFileDesc.ReferenceType);
            }
            else if (type == m_PdfFileDesc.ReferenceType)
            {
                AdjustCmdLn(selIds, m_PdfFileDesc.DisplayName, m_PdfFileDesc.ReferenceType);
            }
            else if (type == m_IsmFileDesc.ReferenceType)
            {
                AttachUtil.ImageAdjust(selIds);
            }
        }



        [FileExistsCondition("PDFNetC.dll")]
        [CommandMethod("AcUnderlayCommands", "PDFLAYERS", "PDFLAYERS", CommandFlags.UsePickSet, "PDFLAYERS")]
        public static void PdfLayers()
        {
            // PDF version of the layers command; a Null first id means nothing valid was picked.
            ObjectId[] selIds = GetLayersSelection(m_PdfFileDesc.ReferenceType);
            if (selIds[0] != ObjectId.Null)
            {
                LayersCmd layersCmd = new LayersCmd();
                layersCmd.Execute(selIds[0], ValidateFileType.FileType.ekPdf);
            }
        }
        /////////////////////////////////////////////////////////////////////////
    }
}
