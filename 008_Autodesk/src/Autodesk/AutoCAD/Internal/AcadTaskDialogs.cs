/*
 * Shows standard task dialogs that are loaded from one XAML resource and picked by a string key.
 * Each Show helper builds a fresh name-to-value map from its arguments and reads one of the public
 * static key fields declared below. It then has Autodesk.Windows.TaskDialog.CreateFromFile build
 * the dialog from the Uri that Source returns, and shows it over a parent window handle, returning
 * Show's int when the helper's signature has an int return. The only state shared between calls is
 * that lazily built Uri; maps and dialog objects are local to each call. The two layer helpers
 * pass no map and pick the parent window themselves through AcadInterop, while the rest of the
 * class is a table of dialog keys and of int values named after a key and a button.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Autodesk.Windows;
using Autodesk.AutoCAD.Runtime;
using Acad = Autodesk.AutoCAD.ApplicationServices.Application;

#pragma warning disable 1591
namespace Autodesk.AutoCAD.Internal
{
    /// <summary>
    /// Wrapper class around TaskDialog
    /// </summary>
    [Autodesk.AutoCAD.Runtime.Wrapper("AcadTaskDialog")]
    public class AcadTaskDialogs
    {
        // Utility methods to retrieve the form
        static Uri mSource;
        /// <summary>
        /// Hands every helper the same resource location. mSource is private and assigned only
        /// inside this method, so after the first call it holds one Uri that each later call
        /// returns as is. A caller cannot point a helper at a different resource through this
        /// method.
        /// </summary>
        public static Uri Source()
        {
            // A static reference field starts as null, so this branch runs on the first call and
            // the result is kept for all later calls.
            if (mSource == null)
            {
                // The path follows the WPF pack form: the segment before ';component' names an
                // assembly, here AcTaskDialogs, and the rest names a resource inside it,
                // TaskDialogs.xaml. UriKind.RelativeOrAbsolute lets the constructor accept the
                // string however it parses, so the leading slash does not have to be turned into
                // an absolute address first.
                mSource = new Uri("/AcTaskDialogs;component/TaskDialogs.xaml", UriKind.RelativeOrAbsolute);
            }
            // Uri is immutable, so handing the one cached instance to every caller cannot let one
            // dialog change another's resource path.
            return mSource;
        }
        
        // Example invoker for Invalid Name (Empty Name) task dialog.
        public static void ShowInvalidNameEmptyNameTD(string objectname, string fieldname, IntPtr pParentWnd )
        {
            // Each call gets its own map, so values from an earlier dialog never carry over. The
            // map pairs fixed names with the caller's strings and goes to CreateFromFile as its
            // third argument; for objectname "Layer" and fieldname "Name" it ends up as ObjectName
            // → Layer and FieldName → Name.
            var namesMap = new Dictionary<string, string>();
            // Add would throw ArgumentException on a repeated key, but ObjectName and FieldName
            // are different literals, so these two calls cannot collide. Dictionary accepts null
            // values, so a null objectname is stored here rather than rejected.
            namesMap.Add("ObjectName", objectname);
            namesMap.Add("FieldName", fieldname);
            // The key is read from a public static field at call time. That field is neither const
            // nor readonly, so any code that assigns it a new string changes which dialog this
            // helper loads, with no change to the helper itself.
            string  taskdialogname = AcadTaskDialogs.StandardInvalidNameEmptyName;
            // CreateFromFile gets three things: the shared resource Uri, the dialog key and the
            // map. The TaskDialog it returns lives only in this local, so every call builds and
            // shows a new dialog object.
            TaskDialog td = Autodesk.Windows.TaskDialog.CreateFromFile(AcadTaskDialogs.Source(), taskdialogname, namesMap);
            // Show receives the caller's parent window handle. Its int result is discarded because
            // this helper returns void, so a caller of the empty-name dialog cannot tell how it
            // was closed.
            td.Show(pParentWnd);
        }

        // Example invoker for Invalid Name (Too Long) task dialog.
        public static void ShowInvalidNameTooLongTD(string objectname, string fieldname, IntPtr pParentWnd )
        {
            // Builds the same two-entry map as ShowInvalidNameEmptyNameTD. The three invalid-name
            // helpers differ only in the key field they read, and each writes its map out
            // separately, so editing the map names in one leaves the other two as they were.
            var namesMap = new Dictionary<string, string>();
            // ObjectName receives objectname and FieldName receives fieldname, matching the
            // empty-name helper key for key.
            namesMap.Add("ObjectName", objectname);
            namesMap.Add("FieldName", fieldname);
            // Reads StandardInvalidNameTooLong, "Standard.InvalidName.TooLong". The similar
            // StandardInvalidNameValueTooLong field holds a different string,
            // "Standard.InvalidNameValue.TooLong", so swapping one for the other loads a different
            // dialog.
            string taskdialogname = AcadTaskDialogs.StandardInvalidNameTooLong;
            // Same creation step as the other helpers: the resource Uri from Source, the key just
            // read, and this call's map.
            TaskDialog td = Autodesk.Windows.TaskDialog.CreateFromFile(AcadTaskDialogs.Source(), taskdialogname, namesMap);
            // As with the empty-name helper, the result of Show is not passed back to the caller.
            td.Show(pParentWnd);
        }

        // Example invoker for Invalid Name (Unsupported Characters) task dialog.
        public static void ShowInvalidNameUnsupportedCharactersTD(string objectname, string fieldname, IntPtr pParentWnd )
        {
            // Third of the invalid-name helpers: the same ObjectName and FieldName entries, built
            // afresh for this call.
            var namesMap = new Dictionary<string, string>();
            namesMap.Add("ObjectName", objectname);
            namesMap.Add("FieldName", fieldname);
            // StandardInvalidNameUnsupportedCharacters
            // ("Standard.InvalidName.UnsupportedCharacters") is one of three similarly named
            // fields. StandardInvalidNameValueUnsupportedCharacters and
            // StandardObjectUnsupportCharacters hold other keys, so choosing by a name that merely
            // looks close picks a different dialog.
            string taskdialogname = AcadTaskDialogs.StandardInvalidNameUnsupportedCharacters;
            TaskDialog td = Autodesk.Windows.TaskDialog.CreateFromFile(AcadTaskDialogs.Source(), taskdialogname, namesMap);
            // The result of Show is dropped here as well; the void return leaves no way to pass it
            // on.
            td.Show(pParentWnd);
        }

        // Example invoker for Duplicate Name (Error) task dialog.
        public static int ShowDuplicateNameErrorTD(string objectname, string duplicatename, IntPtr pParentWnd)
        {
            // The duplicate-name helpers keep ObjectName but put the clashing name under
            // NewlyCreatedName instead of a field label. For objectname "Block" and duplicatename
            // "Door", the map holds ObjectName → Block and NewlyCreatedName → Door.
            var namesMap = new Dictionary<string, string>();
            namesMap.Add("ObjectName", objectname);
            namesMap.Add("NewlyCreatedName", duplicatename);
            // Reads StandardDuplicateNameError, "Standard.DuplicateName.Error".
            string taskdialogname = AcadTaskDialogs.StandardDuplicateNameError;
            TaskDialog td = Autodesk.Windows.TaskDialog.CreateFromFile(AcadTaskDialogs.Source(), taskdialogname, namesMap);
            // Unlike the invalid-name helpers, this one returns Show's int unchanged. No mapping
            // or check is applied to it here, so the caller decides what each value means.
            return td.Show(pParentWnd);
        }

        // Example invoker for Duplicate Name (Replace/Cancel) task dialog.
        public static int ShowDuplicateNameReplaceCancelTD(string objectname, string duplicatename, IntPtr pParentWnd)
        {
            // Builds exactly the same map as ShowDuplicateNameErrorTD; the two methods differ only
            // in the key field they read.
            var namesMap = new Dictionary<string, string>();
            namesMap.Add("ObjectName", objectname);
            namesMap.Add("NewlyCreatedName", duplicatename);
            // StandardDuplicateNameReplaceCancel holds "Standard.DuplicateName.ReplaceCancel".
            // Because the map matches the error helper's, both dialogs receive the same two names.
            string taskdialogname = AcadTaskDialogs.StandardDuplicateNameReplaceCancel;
            TaskDialog td = Autodesk.Windows.TaskDialog.CreateFromFile(AcadTaskDialogs.Source(), taskdialogname, namesMap);
            // Show's int is returned as is, as in the error variant.
            return td.Show(pParentWnd);
        }

        // Example invoker for Duplicate Name (Copy/Replace) task dialog.
        public static int ShowDuplicateNameCopyReplaceTD(string objectname, string duplicatename, string copyname, IntPtr pParentWnd)
        {
            // Three entries this time: the two duplicate-name entries plus
            // NewlyCreatedNameCopyString for copyname. The three keys are distinct literals, so
            // none of the Add calls can throw for a repeated key.
            var namesMap = new Dictionary<string, string>();
            namesMap.Add("ObjectName", objectname);
            namesMap.Add("NewlyCreatedName", duplicatename);
            // copyname is stored exactly as passed. Nothing here derives it from duplicatename, so
            // the caller supplies both, for example "Door" and "Door (2)", and the two are not
            // checked against each other.
            namesMap.Add("NewlyCreatedNameCopyString", copyname);
            // The method name says CopyReplace, but the field it reads is
            // StandardDuplicateNameCopyOverwrite, holding "Standard.DuplicateName.CopyOverwrite".
            // When tracing which dialog appears, follow the field rather than the method name.
            string taskdialogname = AcadTaskDialogs.StandardDuplicateNameCopyOverwrite;
            TaskDialog td = Autodesk.Windows.TaskDialog.CreateFromFile(AcadTaskDialogs.Source(), taskdialogname, namesMap);
            // Returns Show's int unchanged.
            return td.Show(pParentWnd);
        }

        /// <summary>
        /// Shows the file-confirmation dialog keyed by StandardFileConfirmationWithNoToAll and
        /// returns Show's int. It builds the same four-entry map as
        /// ShowFileConfirmationWithoutNoToAll and differs from it only in the key field read, so
        /// the caller chooses the dialog variant by choosing the method.
        /// </summary>
        public static int ShowFileConfirmationWithNoToAll(string featureName, string featureType, string fullFileName, string fileName, IntPtr pParentWnd)
        {
            // A fresh map on each call, filled from four caller strings under four distinct keys,
            // so none of the Add calls can throw for a repeated key.
            var namesMap = new Dictionary<string, string>();
            // FeatureName takes the featureName argument as given, with no trimming or check.
            namesMap.Add("FeatureName", featureName);
            // The featureType argument is stored under the key OverwriteOrSave. The parameter name
            // and the map key differ, so searching for one will not find the other.
            namesMap.Add("OverwriteOrSave", featureType);
            // Both forms of the file name come from the caller. Nothing here derives
            // FileNameWithoutPath from FileNameWithFullPath, so passing a full path ending in
            // Plan.dwg together with Other.dwg would put two different names into one dialog.
            namesMap.Add("FileNameWithFullPath", fullFileName);
            namesMap.Add("FileNameWithoutPath", fileName);
            // Reads StandardFileConfirmationWithNoToAll, "Standard.FileConfirmation.WithNoToAll",
            // at call time.
            string taskdialogname = AcadTaskDialogs.StandardFileConfirmationWithNoToAll;
            // The dialog is built from the shared resource Uri, the key above and the four-entry
            // map.
            TaskDialog td = Autodesk.Windows.TaskDialog.CreateFromFile(AcadTaskDialogs.Source(), taskdialogname, namesMap);
            // The int from Show is returned untouched to the caller.
            return td.Show(pParentWnd);
        }

        /// <summary>
        /// Twin of ShowFileConfirmationWithNoToAll: same parameters, same map keys and values, and
        /// the same return of Show's int. Only the key field differs.
        /// </summary>
        public static int ShowFileConfirmationWithoutNoToAll(string featureName, string featureType, string fullFileName, string fileName, IntPtr pParentWnd)
        {
            // The same four entries as the twin method, built anew for this call.
            var namesMap = new Dictionary<string, string>();
            namesMap.Add("FeatureName", featureName);
            namesMap.Add("OverwriteOrSave", featureType);
            namesMap.Add("FileNameWithFullPath", fullFileName);
            namesMap.Add("FileNameWithoutPath", fileName);
            // StandardFileConfirmationWithoutNoToAll holds
            // "Standard.FileConfirmation.WithoutNoToAll"; this is the only line that differs from
            // the twin.
            string taskdialogname = AcadTaskDialogs.StandardFileConfirmationWithoutNoToAll;
            TaskDialog td = Autodesk.Windows.TaskDialog.CreateFromFile(AcadTaskDialogs.Source(), taskdialogname, namesMap);
            // Returns Show's int as is.
            return td.Show(pParentWnd);
        }

        /// <summary>
        /// Shows the LayerManagerCurrentLayerOff dialog and returns Show's int. Unlike the helpers
        /// above, it takes no arguments: there are no caller strings to map, and the parent window
        /// is chosen inside through AcadInterop rather than passed in.
        /// </summary>
        public static int ShowCurrentLayerOff()
        {
            // Left unassigned here. The if/else below assigns it on both paths before Show reads
            // it, which is what C# definite assignment requires.
            IntPtr pParentWnd;
            // Reads LayerManagerCurrentLayerOff, "LayerManager.CurrentLayerOff".
            // LayerManagerCurrentLayerOffMac holds a separate key, and nothing in this method
            // chooses between the two.
            string taskdialogname = AcadTaskDialogs.LayerManagerCurrentLayerOff;

            // null is passed for the map because this dialog gets no caller values. The dialog is
            // created before the parent window is chosen; the two steps share no data, so swapping
            // their order would not change what Show receives.
            TaskDialog td = Autodesk.Windows.TaskDialog.CreateFromFile(AcadTaskDialogs.Source(), taskdialogname, null);

            // When AcadInterop reports multi-document activation as enabled, the handle comes from
            // AcadInterop.GetActiveWindow; otherwise it is the Handle of AcadInterop.MainWindow.
            // In the first branch the value is converted to uint before it is wrapped. The IntPtr
            // is therefore built through its long constructor from a 32-bit unsigned number and is
            // never negative.
            if (AcadInterop.IsMultiDocumentActivationEnabled())
                pParentWnd = new IntPtr((uint)AcadInterop.GetActiveWindow());
            else
                pParentWnd = AcadInterop.MainWindow.Handle;

            // The int from Show goes back to the caller, as in the duplicate-name and
            // file-confirmation helpers.
            return td.Show(pParentWnd);
        }

        /// <summary>
        /// Shows the LayerManagerLayerCannotFreeze dialog with no map, picking the parent window
        /// exactly as ShowCurrentLayerOff does. The return type is void, so Show's int is dropped.
        /// The parent-choice code is written out separately in both layer helpers, so editing one
        /// leaves the other unchanged.
        /// </summary>
        public static void ShowLayerCannotFreeze()
        {
            // Assigned on both branches of the if below before Show uses it.
            IntPtr pParentWnd;
            // Reads LayerManagerLayerCannotFreeze, "LayerManager.LayerCannotFreeze", not the
            // separate LayerManagerLayerCannotFreezeMac key.
            string taskdialogname = AcadTaskDialogs.LayerManagerLayerCannotFreeze;

            // There are no caller values, so the map argument is null, as in ShowCurrentLayerOff.
            TaskDialog td = Autodesk.Windows.TaskDialog.CreateFromFile(AcadTaskDialogs.Source(), taskdialogname, null);

            // Uses the same two-way choice as ShowCurrentLayerOff. When multi-document activation
            // is enabled, the parent is the active window handle, narrowed to uint before
            // wrapping; otherwise it is the main window's handle.
            if (AcadInterop.IsMultiDocumentActivationEnabled())
                pParentWnd = new IntPtr((uint)AcadInterop.GetActiveWindow());
            else
                pParentWnd = AcadInterop.MainWindow.Handle;

            // Show's int is discarded, so callers get only the effect of the dialog having been
            // shown.
            td.Show(pParentWnd);
        }

        /// <summary>
        /// From here to the end, the class only declares data. String fields hold dialog keys
        /// shaped as Group.Name, sometimes with more dotted parts, and each field name matches its
        /// key with the dots removed. An int field named after a key field, then an underscore and
        /// a button name, gives a number for that dialog's button. Every field is public static and
        /// neither const nor readonly, so values are read at run time and any code can reassign
        /// them.
        /// </summary>
        public static string AutoCADMissingOrCorruptDisplayDriver               = "AutoCAD.MissingOrCorruptDisplayDriver";
        /// <summary>
        /// The Mac-suffixed field is a separate key with its own string; nothing in this class
        /// picks one of a platform pair over the other.
        /// </summary>
        public static string AutoCADMissingOrCorruptDisplayDriverMac            = "AutoCAD.MissingOrCorruptDisplayDriverMac";
        public static string AutoCADMissingPDFViewer                            = "AutoCAD.MissingPDFViewer";
        public static string AutoCADChangesNotSaved                             = "AutoCAD.ChangesNotSaved";
        /// <summary>
        /// ChangesNotSaved's two buttons are 1001 and 1002. The same numbers recur under many other
        /// dialogs, so a number alone does not identify a button; it only means something together
        /// with its dialog's key.
        /// </summary>
        public static int AutoCADChangesNotSaved_SaveAndCloseButon              = 1001;
        public static int AutoCADChangesNotSaved_DiscardAndCloseButon           = 1002;
        public static string Printing3DNoInternetConn                           = "Printing3D.NoInternetConn";
        public static string AutoCADMissingDWFViewer                            = "AutoCAD.MissingDWFViewer";
        public static string AutoCADExceededSizeLimit                           = "AutoCAD.ExceededSizeLimit";
        /// <summary>
        /// AutoCADExceededSizeLimit_ShowDetailsButon and, three lines below,
        /// AutoCADNearingSizeLimit_LargeObjectSupportOffButon both hold 1001. This shows one number
        /// naming different buttons in two dialogs.
        /// </summary>
        public static int AutoCADExceededSizeLimit_ShowDetailsButon             = 1001;
        public static int AutoCADExceededSizeLimit_SaveDWGXButon                = 1002;
        public static string AutoCADNearingSizeLimit                            = "AutoCAD.NearingSizeLimit";
        public static int AutoCADNearingSizeLimit_LargeObjectSupportOffButon    = 1001;
        public static int AutoCADNearingSizeLimit_LargeObjectSupportOnButon     = 1002;
        public static string AutoCADRelaxDragging                               = "AutoCAD.RelaxDragging";
        public static int AutoCADRelaxDragging_RelaxButon                       = 1001;
        public static int AutoCADRelaxDragging_DeleteButon                      = 1002;
        public static string AutoCADCannotRelax                                 = "AutoCAD.CannotRelax";
        public static string HatchBoundaryDefinitionErrorNRC                    = "Hatch.BoundaryDefinitionErrorNRC";
        public static string HatchBoundaryDefinitionErrorRC                     = "Hatch.BoundaryDefinitionErrorRC";
        public static string BoundaryBoundaryDefinitionError                    = "Boundary.BoundaryDefinitionError";
        public static string AcadContainsLargeObjects                           = "Acad.ContainsLargeObjects";
        public static int AcadContainsLargeObjects_TurnOffSysvarButon           = 1001;
        public static int AcadContainsLargeObjects_TurnOnSysvarButon            = 1002;
        public static string Printing3DObjectsOnLockedLayer                     = "Printing3D.ObjectsOnLockedLayer";
        public static string AutoCADCannotRotate                                = "AutoCAD.CannotRotate";
        /// <summary>
        /// The dialog's short name repeats after the underscore here
        /// (CannotRotate_CannotRotate_...); the part before the first underscore is still the key
        /// field's name.
        /// </summary>
        public static int AutoCADCannotRotate_CannotRotate_RelaxButon           = 1001;
        public static int AutoCADCannotRotate_CannotRotate_MaintainButon        = 1002;
        public static string AcSubDConvertToASMInvalidTopology                  = "AcSubD.ConvertToASMInvalidTopology";
        public static string AutoCADCannotGripEdit                              = "AutoCAD.CannotGripEdit";
        /// <summary>
        /// The button name is spelled continueButon with a lower-case c, while several neighbouring
        /// groups use ContinueButon. C# identifiers are case-sensitive, so references must use this
        /// exact spelling.
        /// </summary>
        public static int AutoCADCannotGripEdit_CannotGripEdit_continueButon    = 1001;
        public static int AutoCADCannotGripEdit_CannotGripEdit_CancelButon      = 1002;
        /// <summary>
        /// The parametric, associative-path-array, trim, surface and control-vertex dialogs from
        /// here down share one two-button shape, 1001 and 1002, with the dialog's short name
        /// repeated after the first underscore.
        /// </summary>
        public static string AutoCADParametricExpression                        = "AutoCAD.ParametricExpression";
        public static int AutoCADParametricExpression_ParametricExpression_ContinueButon  = 1001;
        public static int AutoCADParametricExpression_ParametricExpression_CancelButon    = 1002;
        public static string AutoCADAssociativePathArray                        = "AutoCAD.AssociativePathArray";
        public static int AutoCADAssociativePathArray_AssociativePathArray_ContinueButon  = 1001;
        public static int AutoCADAssociativePathArray_AssociativePathArray_CancelButon    = 1002;
        public static string AutoCADDependencyOnTrimAction                      = "AutoCAD.DependencyOnTrimAction";
        public static int AutoCADDependencyOnTrimAction_DependencyOnTrimAction_continueButon  = 1001;
        public static int AutoCADDependencyOnTrimAction_DependencyOnTrimAction_CancelButon    = 1002;
        public static string AutoCADSubtractSurface                             = "AutoCAD.SubtractSurface";
        public static int AutoCADSubtractSurface_SubtractSurface_ContinueButon  = 1001;
        public static int AutoCADSubtractSurface_SubtractSurface_CancelButon    = 1002;
        public static string AutoCADUnionSurface                                = "AutoCAD.UnionSurface";
        public static int AutoCADUnionSurface_UnionSurface_ContinueButon        = 1001;
        public static int AutoCADUnionSurface_UnionSurface_CancelButon          = 1002;
        public static string AutoCADTooManyControlVertices                      = "AutoCAD.TooManyControlVertices";
        public static int AutoCADTooManyControlVertices_TooManyControlVertices_ContinueButon   = 1001;
        public static int AutoCADTooManyControlVertices_TooManyControlVertices_CancelButon     = 1002;
        public static string AutoCADHelpFileNotFound                            = "AutoCAD.HelpFileNotFound";
        /// <summary>
        /// These two buttons are 1 and 2 rather than the 1001-based numbers used by the surrounding
        /// dialogs, so code cannot assume one fixed offset across all dialogs.
        /// </summary>
        public static int AutoCADHelpFileNotFound_UpdateHelpFileLocationButon   = 1;
        public static int AutoCADHelpFileNotFound_NotLaunchHelpButon            = 2;
        public static string AutoCADOnlineHelpNotAccessible                     = "AutoCAD.OnlineHelpNotAccessible";
        public static int AutoCADOnlineHelpNotAccessible_TryConnectInternetButon= 1001;
        public static int AutoCADOnlineHelpNotAccessible_UseOfflineHelpButon    = 1002;
        public static string AutoCADOfflineHelpNotInstalled                     = "AutoCAD.OfflineHelpNotInstalled";
        /// <summary>
        /// Three buttons, numbered 1001, 1002 and 1003 in declaration order.
        /// </summary>
        public static int AutoCADOfflineHelpNotInstalled_DownloadOfflineHelpButon = 1001;
        public static int AutoCADOfflineHelpNotInstalled_UseOnlineHelpButon     = 1002;
        public static int AutoCADOfflineHelpNotInstalled_CopyToClipboardButon   = 1003;
        public static string AutoCADOfflineHelpNotInstalledMac                  = "AutoCAD.OfflineHelpNotInstalledMac";
        public static string AutoCADSaveOutOfProject                            = "AutoCAD.SaveOutOfProject";
        public static string AcCoreIncompatibleArxApplication                   = "AcCore.IncompatibleArxApplication";
        /// <summary>
        /// Four buttons, 1001 through 1004, each a distinct number within this dialog.
        /// </summary>
        public static int AcCoreIncompatibleArxApplication_LoadAppButon         = 1001;
        public static int AcCoreIncompatibleArxApplication_LoadAllButon         = 1002;
        public static int AcCoreIncompatibleArxApplication_SkipThisButon        = 1003;
        public static int AcCoreIncompatibleArxApplication_SkipAllButon         = 1004;
        public static string AcCoreMissingLanguagePack                          = "AcCore.MissingLanguagePack";
        public static int AcCoreMissingLanguagePack_OpenDrawingButon            = 1001;
        public static int AcCoreMissingLanguagePack_CancelAndInstallButon       = 1002;
        public static string AcCoreRasteroutput                                 = "AcCore.Rasteroutput";
        /// <summary>
        /// A dialog key followed by a single numbered button.
        /// </summary>
        public static int AcCoreRasteroutput_IgnoreRasterButon                  = 1001;
        public static string AcCoreTrueConvert                                  = "AcCore.TrueConvert";
        public static string AcCoreCheckSpellBlock                              = "AcCore.CheckSpellBlock";
        public static string AcCoreCheckSpellXref                               = "AcCore.CheckSpellXref";
        public static string AcCorePartialOpenLastSaved                         = "AcCore.PartialOpenLastSaved";
        public static int AcCorePartialOpenLastSaved_OpenButon                  = 1001;
        public static int AcCorePartialOpenLastSaved_RestoreButon               = 1002;
        public static string AcCorePartialOpenLocked                            = "AcCore.PartialOpenLocked";
        public static string AcCorePartialOpenDrawing                           = "AcCore.PartialOpenDrawing";
        public static int AcCorePartialOpenDrawing_PartialOpenButon             = 1001;
        public static int AcCorePartialOpenDrawing_RestorePartialOpenStateButon = 1002;
        public static string AcCorePartialOpenEducationVersion                  = "AcCore.PartialOpenEducationVersion";
        public static int AcCorePartialOpenEducationVersion_PartialOpenEducationContinueButon = 1001;
        public static int AcCorePartialOpenEducationVersion_CancelOperationButon              = 1002;
        public static string AcBlockEducationalPlotStampDetected                = "AcBlock.EducationalPlotStampDetected";
        public static int AcBlockEducationalPlotStampDetected_ContinueOperationButon        = 1001;
        public static int AcBlockEducationalPlotStampDetected_CancelOperation_EMRButon      = 1002;
        public static string AcCoreBHCreatFailure                               = "AcCore.BHCreatFailure";
        public static string AcCorePointOutsideBoundary                         = "AcCore.PointOutsideBoundary";
        public static string AcCorePointInBoundary                              = "AcCore.PointInBoundary";
        public static string AcCorePartialOpenFileLocked                        = "AcCore.PartialOpenFileLocked";
        public static string DWGRecoveryDamagedFile                             = "DWGRecovery.DamagedFile";
        public static string DWGRecoveryRecoverSummary                          = "DWGRecovery.RecoverSummary";
        public static string AutoCADXrefLockFail                                = "AutoCAD.XrefLockFail";
        public static string DWGRecoveryErrorsFound                             = "DWGRecovery.ErrorsFound";
        public static string SurfaceCVEditing                                   = "Surface.CVEditing";
        public static string AcCoreOpenACopy                                    = "AcCore.OpenACopy";
        public static string HatchDenseHatchCreation                            = "Hatch.DenseHatchCreation";
        public static string OptionOnlineTabDisableCloudDocuments               = "OptionOnlineTab.DisableCloudDocuments";
        public static string AutodeskReqVersionNoOpen                           = "Autodesk.ReqVersionNoOpen";
        public static string AutodeskReqVersionReadOnly                         = "Autodesk.ReqVersionReadOnly";
        public static string AutodeskReqVersionOpenForWrite                     = "Autodesk.ReqVersionOpenForWrite";
        public static string HatchInvalidPatternSelected                        = "Hatch.InvalidPatternSelected";
        public static int HatchInvalidPatternSelected_RevealInFinderButon       = 1001;
        public static int HatchInvalidPatternSelected_CancelButon               = 1002;
        /// <summary>
        /// A key with three dotted parts. Its string, "Hatch.InvalidPatternSelected.Sandboxed",
        /// begins with the whole of HatchInvalidPatternSelected's key, so a prefix test on keys
        /// would match both; only an exact comparison tells them apart.
        /// </summary>
        public static string HatchInvalidPatternSelectedSandboxed               = "Hatch.InvalidPatternSelected.Sandboxed";
        public static int HatchInvalidPatternSelectedSandboxed_RemoveButon      = 1001;
        public static string AutodeskSharedCloudFile                            = "Autodesk.SharedCloudFile";
        public static string SecurityWritablePathWarning                        = "Security.WritablePathWarning";
        public static int SecurityWritablePathWarning_ContinueButon             = 1001;
        public static string SecurityDocsNonTrustedPathWarning                  = "Security.DocsNonTrustedPathWarning";
        public static string SecurityDocsPathDoesNotExist                       = "Security.DocsPathDoesNotExist";
        public static string SecurityDocsCannotValidatePermissions              = "Security.DocsCannotValidatePermissions";
        public static string SecurityDocsTrustedPathNotSecure                   = "Security.DocsTrustedPathNotSecure";
        public static string SecurityStartAutoCADInAdminMode                    = "Security.StartAutoCADInAdminMode";
        public static string AutoCADInvalidProjectConfig                        = "AutoCAD.InvalidProjectConfig";
        public static string AutoCADInvalidProjectConfigOnAdd                   = "AutoCAD.InvalidProjectConfigOnAdd";
        public static string AutodeskMismatchGeoCS                              = "Autodesk.MismatchGeoCS";
        public static string AutodeskRemoveSectionJogs                          = "Autodesk.RemoveSectionJogs";
        public static string SecurityUnsignedExecutableFile                     = "Security.UnsignedExecutableFile";
        public static string SecurityInvalidCertificate                         = "Security.InvalidCertificate";
        public static string SecuritySignedFileNotinTrustedFolder               = "Security.SignedFileNotinTrustedFolder";
        public static string Printing3DPrintStudioNotInstalled                  = "Printing3D.PrintStudioNotInstalled";
        public static string AutodeskInitDisplayDriverError                     = "Autodesk.InitDisplayDriverError";
        public static string LicensingNetworkLicenseLost                        = "Licensing.NetworkLicenseLost";
        public static string LicensingNetworkLicenseLostAcadShutDown            = "Licensing.NetworkLicenseLostAcadShutDown";
        public static string LicensingUserLicenseSignoutAndQuit                 = "Licensing.UserLicenseSignoutAndQuit";
        public static string LicensingUserLicenseSignoutAndQuitAcadShutDown     = "Licensing.UserLicenseSignoutAndQuitAcadShutDown";
        public static string LicensingCHECKOUTTIMEDOUTSHUTDOWN                  = "Licensing.CHECKOUTTIMEDOUTSHUTDOWN";
        public static string LicensingGENRICSHUTDOWN                            = "Licensing.GENRICSHUTDOWN";
        public static string AcPublishLoadSheetList                             = "AcPublish.LoadSheetList";
        public static string AcPurgeConfirmPurge                                = "AcPurge.ConfirmPurge";
        public static string LinetypeReloadLinetype                             = "Linetype.ReloadLinetype";
        /// <summary>
        /// AcSMNavDrawingFileNotFound's key starts with "AcSMNav.", while AcSmNavInvalidNameTooLong
        /// further down starts with "AcSmNav."; under ordinal comparison these are different
        /// prefixes.
        /// </summary>
        public static string AcSMNavDrawingFileNotFound                         = "AcSMNav.DrawingFileNotFound";
        public static string LayerManagerShowMessageClose                       = "LayerManager.ShowMessageClose";
        public static string LayerManagerShowMessageYesNo                       = "LayerManager.ShowMessageYesNo";
        public static string ActionRecorderPlaybackError                        = "ActionRecorder.PlaybackError";
        public static string ActionRecorderNoObjectsSelected                    = "ActionRecorder.NoObjectsSelected";
        public static string ActionRecorderInvalidName                          = "ActionRecorder.InvalidName";
        public static string ActionRecorderNameAlreadyExists                    = "ActionRecorder.NameAlreadyExists";
        public static string ActionRecorderConflictWithCommandName              = "ActionRecorder.ConflictWithCommandName";
        public static string ActionRecorderUserMessage                          = "ActionRecorder.UserMessage";
        public static string ActionRecorderUnableToAccessDefaultFolder          = "ActionRecorder.UnableToAccessDefaultFolder";
        public static string ActionRecorderConfirmDeletionOfActionMacro         = "ActionRecorder.ConfirmDeletionOfActionMacro";
        public static string ActionRecorderConfirmDeletionOfItem                = "ActionRecorder.ConfirmDeletionOfItem";
        public static string ActionRecorderNoDirectorySpecified                 = "ActionRecorder.NoDirectorySpecified";
        public static string ActionRecorderError                                = "ActionRecorder.Error";
        public static string ActionRecorderConflictWithExistingMacroName        = "ActionRecorder.ConflictWithExistingMacroName";
        public static string ActionRecorderFileNameAlreadyExists                = "ActionRecorder.FileNameAlreadyExists";
        public static string ActionRecorderValueTypeMismatch                    = "ActionRecorder.ValueTypeMismatch";
        public static string ActionRecorderCommandNotRecordedOnDYNMODE          = "ActionRecorder.CommandNotRecordedOnDYNMODE";
        public static string ActionRecorderConfirmMultipleDeletion              = "ActionRecorder.ConfirmMultipleDeletion";
        public static string NavToolsNeedGreaterNumber                          = "NavTools.NeedGreaterNumber";
        public static string NavToolsNeedGreaterEqualNumber                     = "NavTools.NeedGreaterEqualNumber";
        public static string NavToolsNeedNumInRange                             = "NavTools.NeedNumInRange";
        public static string AcPublishNoPasswordSpecified                       = "AcPublish.NoPasswordSpecified";
        public static string ExportLayoutFileCreated                            = "ExportLayout.FileCreated";
        public static string ExportLayoutFileCreatedSDI                         = "ExportLayout.FileCreatedSDI";
        public static string AcGeoLocationUICoordSysAlreadyDefined              = "AcGeoLocationUI.CoordSysAlreadyDefined";
        /// <summary>
        /// Both GE keys carry an extra dotted part, DGL, which the field names fold in without the
        /// dots.
        /// </summary>
        public static string AcGeoLocationUIDGLGEInstalled                      = "AcGeoLocationUI.DGL.GEInstalled";
        public static string AcGeoLocationUIDGLGENotInstalled                   = "AcGeoLocationUI.DGL.GENotInstalled";
        public static string AcGeoLocationUIGoogleEarthNotOpen                  = "AcGeoLocationUI.GoogleEarthNotOpen";
        public static string AcGeoLocationUIImportFromGoogleEarth               = "AcGeoLocationUI.ImportFromGoogleEarth";
        public static string AcGeoLocationUIInvalidKMLFile                      = "AcGeoLocationUI.InvalidKMLFile";
        public static string AcGeoLocationUIInvalidValue                        = "AcGeoLocationUI.InvalidValue";
        public static string AcGeoLocationUILocationAlreadyExists               = "AcGeoLocationUI.LocationAlreadyExists";
        public static string AcGeoLocationUIRemove                              = "AcGeoLocationUI.Remove";
        public static string AcGeoLocationUITimeZoneChanged                     = "AcGeoLocationUI.TimeZoneChanged";
        public static string AcGeoLocationUIReorientMarker                      = "AcGeoLocationUI.ReorientMarker";
        public static string AcGeoLocationUIOptimizeGeomapImage                 = "AcGeoLocationUI.OptimizeGeomapImage";
        public static int AcGeoLocationUIOptimizeGeomapImage_OptimizeButon      = 1001;
        public static int AcGeoLocationUIOptimizeGeomapImage_ReloadButon        = 1002;
        public static string PlotPaperSizeNotFound                              = "Plot.PaperSizeNotFound";
        public static string AcSignAppDigitalIDNotAvailable                     = "AcSignApp.DigitalIDNotAvailable";
        /// <summary>
        /// The keys on this line and the next start with "AcBattman." and "AcBattMan."
        /// respectively, differing only in case, and the field names keep that difference.
        /// </summary>
        public static string AcBattmanSynchronizeBlocks                         = "AcBattman.SynchronizeBlocks";
        public static string AcBattManValueChange                               = "AcBattMan.ValueChange";
        public static string SheetSetManagerLostSetAssociation                  = "SheetSetManager.LostSetAssociation";
        public static string AcLayerAppsLayerStateSuccessfulImport              = "AcLayerApps.LayerStateSuccessfulImport";
        public static string AcLayerAppsLayerStateAddLayer                      = "AcLayerApps.LayerStateAddLayer";
        public static string LayerManagerSingleLayerNotDeleted                  = "LayerManager.SingleLayerNotDeleted";
        public static string LayerManagerMutipleLayerNotDeleted                 = "LayerManager.MutipleLayerNotDeleted";
        public static string LayerManagerExcessLayerFilters                     = "LayerManager.ExcessLayerFilters";
        public static string LayerManagerCannotMakeCurrent                      = "LayerManager.CannotMakeCurrent";
        /// <summary>
        /// ShowCurrentLayerOff reads this key, so a new value here changes the dialog that method
        /// shows.
        /// </summary>
        public static string LayerManagerCurrentLayerOff                        = "LayerManager.CurrentLayerOff";
        public static string LayerManagerLayerRename                            = "LayerManager.LayerRename";
        /// <summary>
        /// ShowLayerCannotFreeze reads this key.
        /// </summary>
        public static string LayerManagerLayerCannotFreeze                      = "LayerManager.LayerCannotFreeze";
        public static string LayerManagerCannotAdjustPlotSetting                = "LayerManager.CannotAdjustPlotSetting";
        public static string DGNInvalidDGNFile                                  = "DGN.InvalidDGNFile";
        public static string DGNUIInvalidSeedFile                               = "DGNUI.InvalidSeedFile";
        public static string DGNNoDesignModelsFound                             = "DGN.NoDesignModelsFound";
        public static string DGNIncompatibleSeedFile                            = "DGN.IncompatibleSeedFile";
        public static int DGNIncompatibleSeedFile_SelectAnotherSeedButon        = 1001;
        public static int DGNIncompatibleSeedFile_SelectAnotherDGNExportButon   = 1002;
        public static string DGN3DSeedFileRequired                              = "DGN.3DSeedFileRequired";
        public static string BatchStandardsCheckerReportFile                    = "BatchStandardsChecker.ReportFile";
        public static string AcDxWizardDataExtractionFilesNotFound              = "AcDxWizard.DataExtractionFilesNotFound";
        public static string AcSignApplyDigitalSignatureReadOnlyFile            = "AcSignApply.DigitalSignatureReadOnlyFile";
        public static string AcSignApplyDigitalSignaturePreviouslySignedFile    = "AcSignApply.DigitalSignaturePreviouslySignedFile";
        public static string SpellerCheckLayersLocked                           = "SpellerCheck.LayersLocked";
        public static string AcStdCheckComplete                                 = "AcStd.CheckComplete";
        public static string AcStdStandardsViolationFound                       = "AcStd.StandardsViolationFound";
        public static string ShowMotionQuickViewRenameError                     = "ShowMotionQuickView.RenameError";
        /// <summary>
        /// The key extends that of MTEXTAutoStackProperties1, declared much further down, with
        /// ".WithoutDoNotShow"; the two fields are separate keys, not one.
        /// </summary>
        public static string MTEXTAutoStackProperties1WithoutDoNotShow          = "MTEXT.AutoStackProperties1.WithoutDoNotShow";
        public static string ShowMotionUpdateAll                                = "ShowMotion.UpdateAll";
        public static string ShowMotionQuickViewDeleteCategoryViews             = "ShowMotionQuickView.DeleteCategoryViews";
        public static string ShowMotionDeleteAllView                            = "ShowMotion.DeleteAllView";
        public static string DGNUINumberOfElementsExceededLimit                 = "DGNUI.NumberOfElementsExceededLimit";
        public static string AcLayerAppsCannotRestoreLayerState                 = "AcLayerApps.CannotRestoreLayerState";
        public static string AcLayerAppsLayerStateNoneSelected                  = "AcLayerApps.LayerStateNoneSelected";
        public static string AcLayerAppsLayerStateDuplicates                    = "AcLayerApps.LayerStateDuplicates";
        public static string AcLayerAppsLayerStateNoneFound                     = "AcLayerApps.LayerStateNoneFound";
        public static string DGNUIConfirmMappingRemoval                         = "DGNUI.ConfirmMappingRemoval";
        public static string DGNUIInvalidPropertyName                           = "DGNUI.InvalidPropertyName";
        public static string LayerManagerSingleDeleteConfirmation               = "LayerManager.SingleDeleteConfirmation";
        public static string LayerManagerMultipleDeleteConfirmation             = "LayerManager.MultipleDeleteConfirmation";
        public static string LayerManagerUnableToModifyLayersWarning            = "LayerManager.UnableToModifyLayersWarning";
        public static string LayerToolsIncompatibleVisualStyle                  = "LayerTools.IncompatibleVisualStyle";
        public static string SheetSetManagerDrawingFileNotFound                 = "SheetSetManager.DrawingFileNotFound";
        public static string QVDrawingCloseAllOtherDrawings                     = "QVDrawing.CloseAllOtherDrawings";
        public static string QVDrawingCloseReadOnly                             = "QVDrawing.CloseReadOnly";
        public static string SheetSetManagerConfirmChanges                      = "SheetSetManager.ConfirmChanges";
        public static string SheetSetManagerConfirmChangesForGroups             = "SheetSetManager.ConfirmChangesForGroups";
        public static string DwgAidsRestoreAllContexts                          = "DwgAids.RestoreAllContexts";
        public static string DwgAidsRestoreCurrentContext                       = "DwgAids.RestoreCurrentContext";
        public static int DwgAidsRestoreCurrentContext_RestoreCurrentContextButon= 1001;
        public static string DwgAidsRestoreClassicColors                        = "DwgAids.RestoreClassicColors";
        public static string AcAuthEnvironRedefineBlock                         = "AcAuthEnviron.RedefineBlock";
        public static int AcAuthEnvironRedefineBlock_RedefineBlockAndUpdateButon= 1001;
        public static int AcAuthEnvironRedefineBlock_UnRedefineBlockButon       = 1002;
        public static string AcBlockNoObjectsSelected                           = "AcBlock.NoObjectsSelected";
        public static int    AcBlockNoObjectsSelected_SelObjectsButon           = 1001;
        public static int    AcBlockNoObjectsSelected_ContinueDefineButon       = 1002;
        public static string AcAuthEnvironProxyObjectsFound                     = "AcAuthEnviron.ProxyObjectsFound";
        public static string AcBlockXrefConflict                                = "AcBlock.XrefConflict";
        public static string AcDxFilesNotFound                                  = "AcDx.FilesNotFound";
        public static int    AcDxFilesNotFound_ContinueUpdateButon              = 1001;
        public static int    AcDxFilesNotFound_DoNotUpdateButon                 = 1002;
        public static string AcDxOutdatedTable                                  = "AcDx.OutdatedTable";
        public static int    AcDxOutdatedTable_UpdateButon                      = 1001;
        public static int    AcDxOutdatedTable_UpdateAllButon                   = 1002;
        public static int    AcDxOutdatedTable_SkipUpdateButon                  = 1003;
        public static int    AcDxOutdatedTable_SkipAllUpdatesButon              = 1004;
        public static string AcDxUpdateMCCells                                  = "AcDx.UpdateMCCells";
        public static int    AcDxUpdateMCCells_UpdateAllCellsButon              = 1001;
        public static int    AcDxUpdateMCCells_SkipManuallyChangedCellsButon    = 1002;
        public static string AcDxWizardUnsavedDrawing                           = "AcDxWizard.UnsavedDrawing";
        public static int    AcDxWizardUnsavedDrawing_SaveDrawingButon          = 1001;
        public static string AcDxWizardQuitWizard                               = "AcDxWizard.QuitWizard";
        public static string AcTableInvalidTbCellValue                          = "AcTable.InvalidTbCellValue";
        public static int    AcTableInvalidTbCellValue_ChangeDataTypeButon      = 1001;
        public static int    AcTableInvalidTbCellValue_ChangeDataValueButon     = 1002;
        public static string AcTableLargeNBOfCells                              = "AcTable.LargeNBOfCells";
        public static string AcTableDetachDataLink                              = "AcTable.DetachDataLink";
        public static string AcDataLinkExcelNotFound                            = "AcDataLink.ExcelNotFound";
        public static string AcTableOverwriteStartingTable                      = "AcTable.OverwriteStartingTable";
        public static int    AcTableOverwriteStartingTable_OverwriteButon       = 1001;
        public static string AcTableInvalidRange                                = "AcTable.InvalidRange";
        public static string AcDataLinkExcelSheetNotFound                       = "AcDataLink.ExcelSheetNotFound";
        public static string AcTableRangeOverlap                                = "AcTable.RangeOverlap";
        public static string AcTableRangeMismatch                               = "AcTable.RangeMismatch";
        public static string AcDataLinkInvalidRange                             = "AcDataLink.InvalidRange";
        public static string AcDataLinkInvalidExcelFile                         = "AcDataLink.InvalidExcelFile";
        public static string AcTableCanNotPasteIntoLockedCells                  = "AcTable.CanNotPasteIntoLockedCells";
        public static string AcDataLinkOverwrittenDatalinkCells                 = "AcDataLink.OverwrittenDatalinkCells";
        public static int    AcDataLinkOverwrittenDatalinkCells_UpdateCellsButon= 1001;
        public static int    AcDataLinkOverwrittenDatalinkCells_RetainCellsButon= 1002;
        public static string AcTableRemoveStartingTable                         = "AcTable.RemoveStartingTable";
        public static string AcDataLinkCannotUpdateData                         = "AcDataLink.CannotUpdateData";
        public static string AcBlockCircularBlockReference                      = "AcBlock.CircularBlockReference";
        public static string AcBlockCustomPropMightLost                         = "AcBlock.CustomPropMightLost";
        public static int AcBlockCustomPropMightLost_SetUniformScaleButon       = 1001;
        public static int AcBlockCustomPropMightLost_RetainCurrentScaleButon    = 1002;
        public static string AcBlockInvalidBlockName                            = "AcBlock.InvalidBlockName";
        public static int AcBlockInvalidBlockName_Continue2Buton                = 1001;
        public static string AcBlockInvalidCoordianteVaule                      = "AcBlock.InvalidCoordianteVaule";
        public static int AcBlockInvalidCoordianteVaule_Continue1Buton          = 1001;
        public static string AcBlockNotModified                                 = "AcBlock.NotModified";
        public static string AcBlockAnnotivePropertyChanged                     = "AcBlock.AnnotivePropertyChanged";
        public static int AcBlockAnnotivePropertyChanged_SaveChangesButon       = 1001;
        public static int AcBlockAnnotivePropertyChanged_NotSaveChangesButon    = 1002;
        public static string AcBlockFileNotFound                                = "AcBlock.FileNotFound";
        public static string AcBlockLibraryInvalid                              = "AcBlock.LibraryInvalid";
        public static int AcBlockLibraryInvalid_RemoveRecordButon               = 1001;
        public static int AcBlockLibraryInvalid_KeepRecordButon                 = 1002;
        public static string AcAuthEnvironChangesNotSaved                       = "AcAuthEnviron.ChangesNotSaved";
        public static int AcAuthEnvironChangesNotSaved_SaveTheBlockButon        = 1001;
        public static int AcAuthEnvironChangesNotSaved_DiscardChangesButon      = 1002;
        public static string AcBlockCannotInsertAnnotiveBlocks                  = "AcBlock.CannotInsertAnnotiveBlocks";
        public static string AcAuthEnvironParameterChangesNotSaved              = "AcAuthEnviron.ParameterChangesNotSaved";
        public static int AcAuthEnvironParameterChangesNotSaved_SaveTheParameterButon= 1001;
        public static int AcAuthEnvironParameterChangesNotSaved_DiscardTheChangesButon= 1002;
        public static string AcBlockRedefineBlock                               = "AcBlock.RedefineBlock";
        public static int AcBlockRedefineBlock_RedefineBlockButon               = 1001;
        public static string AcPurgeConfirmSinglePurge                          = "AcPurge.ConfirmSinglePurge";
        public static int AcPurgeConfirmSinglePurge_PurgeThisItemButon          = 1001;
        public static int AcPurgeConfirmSinglePurge_SkipThisItemButon           = 1002;
        public static string AcTableMergeCells                                  = "AcTable.MergeCells";
        public static string AcTableConfirmDeleteTableStyle                     = "AcTable.ConfirmDeleteTableStyle";
        public static int AcTableConfirmDeleteTableStyle_DeleteTableStyleButon  = 1001;
        public static string AcTableRedefineCellStyle                           = "AcTable.RedefineCellStyle";
        public static string AcTableRedefineTableStyle                          = "AcTable.RedefineTableStyle";
        public static string AcSmNavInvalidNameTooLong                          = "AcSmNav.InvalidName.TooLong";
        public static string AcBlockBlockNameNotSpecified                       = "AcBlock.BlockNameNotSpecified";
        public static string AcAuthEnvironLookupParameterNotDefined             = "AcAuthEnviron.LookupParameterNotDefined";
        public static string AcAuthEnvironNoErrorsFound                         = "AcAuthEnviron.NoErrorsFound";
        public static string AcBlockWriteBlockNoObjectsSelected                 = "AcBlock.WriteBlockNoObjectsSelected";
        public static int AcBlockWriteBlockNoObjectsSelected_SelectObjectsButon = 1001;
        public static string AcBlockObjectsOnLockedLayer                        = "AcBlock.ObjectsOnLockedLayer";
        public static string CUICannotCopyNestedToolbarFlyouts                  = "CUI.CannotCopyNestedToolbarFlyouts";
        public static string OpmNoObjectsFound                                  = "Opm.NoObjectsFound";
        public static string DimMLeaderStyleRedefineStyle                       = "Dim.MLeaderStyle.RedefineStyle";
        public static int DimMLeaderStyleRedefineStyle_RedefineStyleButon       = 1001;
        public static int DimMLeaderStyleRedefineStyle_DoNotRedefineStyleButon  = 1002;
        public static string OPMAcPEXCtlCannotModifyProperty                    = "OPM.AcPEXCtl.CannotModifyProperty";
        public static string OPMAcPEXCtlPatternNameNotFound                     = "OPM.AcPEXCtl.PatternNameNotFound";
        public static string PropertiesObjectsOnLockedLayers                    = "Properties.ObjectsOnLockedLayers";
        public static string PropertiesObjectsMoveToFrozenOrOffLayers           = "Properties.ObjectsMoveToFrozenOrOffLayers";
        public static string DimensionNoDimensionsSelected                      = "Dimension.NoDimensionsSelected";
        public static string BlockCircularReferenceToTable                      = "Block.CircularReferenceToTable";
        public static string BlockCircularReference                             = "Block.CircularReference";
        public static string AcDimRedefineDimStyle                              = "AcDim.RedefineDimStyle";
        public static string AcDimInvalidStyleName                              = "AcDim.InvalidStyleName";
        public static string AcLayerAppsOverwriteLayerState                     = "AcLayerApps.OverwriteLayerState";
        public static string AcLayerAppsDleteLayerState                         = "AcLayerApps.DleteLayerState";
        public static string AcAuthEnvironBTableErrorClosing                    = "AcAuthEnviron.BTableErrorClosing";
        public static int AcAuthEnvironBTableErrorClosing_SaveTheBTableButon    = 1001;
        public static int AcAuthEnvironBTableErrorClosing_ReturnToBTableButon   = 1002;
        public static string AcAuthEnvironBTableAuditDunplicateRow              = "AcAuthEnviron.BTableAuditDunplicateRow";
        public static int AcAuthEnvironBTableAuditDunplicateRow_DeleteRowButon  = 1001;
        public static string AcAuthEnvironBTableAuditDefinitionNotMatch         = "AcAuthEnviron.BTableAuditDefinitionNotMatch";
        public static int AcAuthEnvironBTableAuditDefinitionNotMatch_AddRowButon= 1001;
        public static string AcAuthEnvironBTableAuditEmptyCell                  = "AcAuthEnviron.BTableAuditEmptyCell";
        public static string AcAuthEnvironBTableAuditCellNotMatchConstant       = "AcAuthEnviron.BTableAuditCellNotMatchConstant";
        public static string AcAuthEnvironBTableAuditReferenceNotFound          = "AcAuthEnviron.BTableAuditReferenceNotFound";
        public static string AcAuthEnvironBTableAuditNotInValueSet              = "AcAuthEnviron.BTableAuditNotInValueSet";
        public static int AcAuthEnvironBTableAuditNotInValueSet_UpdateValueButon= 1001;
        public static string AcAuthEnvironBTableAuditNotInValueSetAndReadOnly   = "AcAuthEnviron.BTableAuditNotInValueSetAndReadOnly";
        public static string AcAuthEnvironBTableAuditCellEvalError              = "AcAuthEnviron.BTableAuditCellEvalError";
        public static string AcAuthEnvironBTableNoErrorsFound                   = "AcAuthEnviron.BTableNoErrorsFound";
        public static string AcAuthEnvironBTablePasteError                      = "AcAuthEnviron.BTablePasteError";
        public static int AcAuthEnvironBTablePasteError_ContinuePasteButon      = 1001;
        public static string AcAuthEnvironBTableInvalidCharacter                = "AcAuthEnviron.BTableInvalidCharacter";
        public static string AcAuthEnvironBTableOutofValueSet                   = "AcAuthEnviron.BTableOutofValueSet";
        public static string AcLayerAppsLayerstateInvalidFile                   = "AcLayerApps.LayerstateInvalidFile";
        public static string AcLayerAppsLayerstateInvalidFile2                  = "AcLayerApps.LayerstateInvalidFile2";
        public static string AcLaytransChangesNotSaved                          = "AcLaytrans.ChangesNotSaved";
        public static int AcLaytransChangesNotSaved_TranslateAndSaveButon       = 1001;
        public static int AcLaytransChangesNotSaved_TranslateOnlyButon          = 1002;
        public static string RibbonUnableToRemoveFromQAT                        = "Ribbon.UnableToRemoveFromQAT";
        public static string RibbonUnableToAddSeparatorIntoQAT                  = "Ribbon.UnableToAddSeparatorIntoQAT";
        public static string RibbonUnableToAddControlIntoQAT                    = "Ribbon.UnableToAddControlIntoQAT";
        public static string CUIImageNameInvalid                                = "CUI.ImageNameInvalid";
        public static string CUIIconSizeTooLarge                                = "CUI.IconSizeTooLarge";
        public static string CUIReset                                           = "CUI.Reset";
        public static int CUIReset_CUIResetContinueButon                        = 1001;
        public static int CUIReset_CUIResetCancelButon                          = 1002;
        public static string CUIRestoreBackup                                   = "CUI.RestoreBackup";
        public static int CUIRestoreBackup_CUIRestoreBackupContinueButon        = 1001;
        public static int CUIRestoreBackup_CUIRestoreBackupCancelButon          = 1002;
        public static string AcUnderlayInvalidFile                              = "AcUnderlay.InvalidFile";
        /// <summary>
        /// Keys in this group begin with lower-case "seek.", while SeekFileNameTooLong uses
        /// "Seek."; the field names follow the same casing as their keys.
        /// </summary>
        public static string seekSaveChanges                                    = "seek.SaveChanges";
        public static int seekSaveChanges_TranslateAndSave1Buton                = 1001;
        public static int seekSaveChanges_TranslateAndSave2Buton                = 1002;
        public static string seekWebsiteNotAvailable                            = "seek.WebsiteNotAvailable";
        public static string seekSaveFile                                       = "seek.SaveFile";
        public static int seekSaveFile_SaveFileButon                            = 1001;
        public static string PulishPresetInvalidResolution                      = "Pulish.PresetInvalidResolution";
        public static string PulishPresetNameExist                              = "Pulish.PresetNameExist";
        public static string PulishPresetInvalidName                            = "Pulish.PresetInvalidName";
        public static string PulishNoPreset                                     = "Pulish.NoPreset";
        public static string PulishSaveDSD                                      = "Pulish.SaveDSD";
        public static string PulishPresetIllegalChar                            = "Pulish.PresetIllegalChar";
        public static string AcCmMgrDeleteDimParameter                          = "AcCmMgr.DeleteDimParameter";
        public static int AcCmMgrDeleteDimParameter_ConvertDimensionalConstraintButon = 1001;
        public static int AcCmMgrDeleteDimParameter_DeleteParameterNameButon    = 1002;
        public static string AcCmMgrDeleteUserParameter                         = "AcCmMgr.DeleteUserParameter";
        public static int AcCmMgrDeleteUserParameter_DeleteUserParameterButon   = 1001;
        public static string AcCmMgrDimOverConstrain                            = "AcCmMgr.DimOverConstrain";
        public static int AcCmMgrDimOverConstrain_CreateRefButon                = 1001;
        public static int AcCmMgrDimOverConstrain_ReselectButon                 = 1002;
        public static string AcCmMgrAutoconNoTypeSelected                       = "AcCmMgr.AutoconNoTypeSelected";
        public static string AcCmMgrRefeditWithConstraint                       = "AcCmMgr.RefeditWithConstraint";
        public static string AcCmMgrReferencedInEquation                        = "AcCmMgr.ReferencedInEquation";
        public static string AcOpmExtZeroValueParameter                         = "AcOpmExt.ZeroValueParameter";
        public static string ExportSelectWindowSuccessful                       = "Export.SelectWindowSuccessful";
        public static string ExportSelectWindow                                 = "Export.SelectWindow";
        public static string SeekFileNameTooLong                                = "Seek.FileName.TooLong";
        public static string AcCmMgrAlreadyInGroup                              = "AcCmMgr.AlreadyInGroup";
        public static string AcCmMgrEntityBlockSame                             = "AcCmMgr.EntityBlockSame";
        public static string AcCmMgrToleranceTooLarge                           = "AcCmMgr.ToleranceTooLarge";
        public static int AcCmMgrToleranceTooLarge_ProceedAutoConstrainButon    = 1001;
        public static string AcCmMgrEvaluationFail                              = "AcCmMgr.Evaluation.Fail";
        public static string AcCmMgrRelaxDragging                               = "AcCmMgr.RelaxDragging";
        public static string AcCmMgrDeleteDimConstraint                         = "AcCmMgr.DeleteDimConstraint";
        public static string AcadAppNoAcVBA                                     = "AcadApp.NoAcVBA";
        public static string AcCmMgrConstrBarFilterZero                         = "AcCmMgr.ConstrBarFilterZero";
        public static string AcCmMgrCovertAssocDimTooMany                       = "AcCmMgr.CovertAssocDimTooMany";
        public static string CUIFoldPanelContents                               = "CUI.FoldPanelContents";
        public static string AcLayTransInvalidTransparencyValue                     = "AcLayTrans.InvalidTransparencyValue";
        public static string AssocSurfaceModificationFail                           = "AssocSurface.Modification.Fail";
        public static string AssocSurfaceCreationFail                               = "AssocSurface.Creation.Fail";
        public static string AssocNetworkEvaluationFail                             = "AssocNetwork.Evaluation.Fail";
        public static string AssocVariableEvaluationFail                            = "AssocVariable.Evaluation.Fail";
        public static string AcArrayArrayClose                                      = "AcArray.ArrayClose";
        public static int AcArrayArrayClose_YesButon                                = 1001;
        public static int AcArrayArrayClose_NoButon                                 = 1002;
        public static int AcArrayArrayClose_CancelButon                             = 1003;
        public static string AcArrayMaxArrayObject                                  = "AcArray.MaxArrayObject";
        public static string MaterialsLibraryInUse                                  = "Materials.LibraryInUse";
        /// <summary>
        /// The Mac layer keys are separate strings; the layer helpers above read only the versions
        /// without the Mac suffix.
        /// </summary>
        public static string LayerManagerCurrentLayerOffMac                             = "LayerManager.CurrentLayerOffMac";
        public static string LayerManagerLayerCannotFreezeMac                           = "LayerManager.LayerCannotFreezeMac";
        public static string AcContentBlockImportSingle                             = "AcContent.BlockImportSingle";
        public static string AcContentBlockImportMultiple                           = "AcContent.BlockImportMultiple";
        public static string CustomizationSaveChanges                               = "Customization.SaveChanges";
        public static string TextFindBlockRef                                       = "TextFind.BlockRef";
        public static int TextFindBlockRef_ReplaceAllButon                          = 1001;
        public static int TextFindBlockRef_ReplaceThisButon                         = 1002;
        public static int TextFindBlockRef_SkipButon                                = 1003;
        public static string LayerManagerDeletedBlockRefs                               = "LayerManager.DeletedBlockRefs";
        public static string LayerManagerLayerDeleteMac                                 = "LayerManager.LayerDeleteMac";
        public static int LayerManagerLayerDeleteMac_DeleteLayerAndObjectsButon         = 1001;
        public static int LayerManagerLayerDeleteMac_DeleteLayerAndMoveObjectsButon     = 1002;
        /// <summary>
        /// The third button's name keeps the spelling Calcel_DeleteButon; its value is 1003.
        /// </summary>
        public static int LayerManagerLayerDeleteMac_Calcel_DeleteButon                 = 1003;
        public static string AcSynergyViewUpdateAssociativeAnnotations              = "AcSynergy.ViewUpdate.AssociativeAnnotations";
        public static string AcSynergyDeferUpdatesQueuedChanges                     = "AcSynergy.DeferUpdates.QueuedChanges";
        public static string AcSynergyVIEWBASEUnresolved                            = "AcSynergy.VIEWBASE.Unresolved";
        public static string AcSynergyLODUnresolved                                 = "AcSynergy.LOD.Unresolved";
        public static string AcSynergyInventorReferencesOutOfDate                   = "AcSynergy.InventorReferences.OutOfDate";
        public static string AcTranslatorsRunTranslationInBackground                = "AcTranslators.RunTranslationInBackground";
        public static string AcTranslatorsTranslationProcessIsRunning               = "AcTranslators.TranslationProcessIsRunning";
        public static string AcTranslatorsRunExportTranslationInBackground          = "AcTranslators.RunExportTranslationInBackground";
        public static string AcTranslatorsExportTranslationProcessIsRunning         = "AcTranslators.ExportTranslationProcessIsRunning";
        public static string AutoCADAutodeskMediumTexDownloadError                  = "AutoCAD.AutodeskMediumTexDownloadError";
        public static string AutoCADAutodeskMediumTexTobeInstalled                  = "AutoCAD.AutodeskMediumTexTobeInstalled";
        public static string LayerManagerDeleteGroupWarning                         = "LayerManager.DeleteGroupWarning";
        public static int LayerManagerDeleteGroupWarning_DeleteGroupWithoutLayersButon = 1001;
        public static int LayerManagerDeleteGroupWarning_DeleteGroupAndLayersButon     = 1002;
        public static string LayerManagerNoMatchingLayers                           = "LayerManager.NoMatchingLayers";
        public static int LayerManagerNoMatchingLayers_EditTheGroupButon            = 1001;
        public static int LayerManagerNoMatchingLayers_CreateGroupAnywayButon       = 1002;
        public static string LayerManagerHideSystemGroup                            = "LayerManager.HideSystemGroup";
        public static string AcSynergyLabelExcludeCharactersInvalid                 = "AcSynergy.LabelExcludeCharacters.Invalid";
        public static string AcSynergyFinishSymbolSketchSaveExit                    = "AcSynergy.FinishSymbolSketch.SaveExit";
        public static int AcSynergyFinishSymbolSketchSaveExit_SaveSymbolSketchButon = 1001;
        public static int AcSynergyFinishSymbolSketchSaveExit_DiscardSymbolSketchChangesButon = 1002;
        public static string AcSynergyFinishSymbolSketchInvalidSymbol               = "AcSynergy.FinishSymbolSketch.InvalidSymbol";
        public static int AcSynergyFinishSymbolSketchInvalidSymbol_DiscardInvalidChangesButon  = 1001;
        public static int AcSynergyFinishSymbolSketchInvalidSymbol_RepairSymbolButon   = 1002;
        public static string AcSynergyFinishSymbolSketchDeleteSymbol                = "AcSynergy.FinishSymbolSketch.DeleteSymbol";
        public static string AcSynergyOpenDrawingLostFunctionality                  = "AcSynergy.OpenDrawing.LostFunctionality";
        public static string AcSmNavLayoutIssueWithDrawing                          = "AcSmNav.Layout.IssueWithDrawing";
        /// <summary>
        /// This dialog's listed buttons start at 1002, not 1001: DuplicateButon is 1002 and
        /// DiscardDuplicateButon is 1003.
        /// </summary>
        public static int AcSmNavLayoutIssueWithDrawing_DuplicateButon              = 1002;
        public static int AcSmNavLayoutIssueWithDrawing_DiscardDuplicateButon       = 1003;
        public static string AcSmNavSheetMissing                                    = "AcSmNav.Sheet.Missing";
        public static int AcSmNavSheetMissing_RemoveSheetButon                      = 1001;
        public static int AcSmNavSheetMissing_RemapSheetButon                       = 1002;
        public static int AcSmNavSheetMissing_BrowseRemapSheetButon                 = 1003;
        public static string AcSmNavSheetDrawingMissing                             = "AcSmNav.Sheet.DrawingMissing";
        public static int AcSmNavSheetDrawingMissing_AcSmNav_RemoveSheetButon       = 1001;
        public static int AcSmNavSheetDrawingMissing_AcSmNav_BrowseRemapSheetButon  = 1002;
        public static string AutoCADAcCloudConnectSyncFileNotSaved                  = "AutoCAD.AcCloudConnect.SyncFileNotSaved";
        public static string AcCloudCreateFolderExists                              = "AcCloud.CreateFolderExists";
        public static string AcCloudCreateFolderPathnameLength                      = "AcCloud.CreateFolderPathnameLength";
        public static string AcCloudCreateFolderInvalid                             = "AcCloud.CreateFolderInvalid";
        public static string AcSynergyViewStyleRestoreDefaults                      = "AcSynergy.ViewStyle.RestoreDefaults";
        public static string AcSmNavCalloutBlockImportSingle                        = "AcSmNav.CalloutBlock.ImportSingle";
        /// <summary>
        /// Listed out of numeric order: the first field is 1002 and the second 1001, and the
        /// CalloutBlockImportMultiple pair below does the same. Read values by field name, not by
        /// declaration position.
        /// </summary>
        public static int AcSmNavCalloutBlockImportSingle_SingleFileOneBlockButon   = 1002;
        public static int AcSmNavCalloutBlockImportSingle_SingleFileMultipleBlockButon= 1001;
        public static string AcSmNavCalloutBlockImportMultiple                      = "AcSmNav.CalloutBlock.ImportMultiple";
        public static int AcSmNavCalloutBlockImportMultiple_MultipleFileOneBlockButon          = 1002;
        public static int AcSmNavCalloutBlockImportMultiple_MultipleFileMultipleBlockButon     = 1001;
        public static string AcLayerAppsLayerNotMerged                              = "AcLayerApps.LayerNotMerged";
        public static string AcLayerAppsLayerMergeVerify                            = "AcLayerApps.LayerMergeVerify";
        public static string AcBlockMismatchGeoCS                                   = "AcBlock.MismatchGeoCS";
        public static string AcPointCloudCompatibility                              = "AcPointCloud.Compatibility";
        public static string AcPointCloudGeoMismatch                                = "AcPointCloud.GeoMismatch";
        public static string AcDwgFeedSaveFile                                      = "AcDwgFeed.SaveFile";
        public static int AcDwgFeedSaveFile_SaveButon                               = 1001;
        public static int AcDwgFeedSaveFile_SyncToA360Buton                         = 1002;
        public static string PhotoViewerFileNotFound                                = "PhotoViewer.FileNotFound";
        public static string PhotoViewerInvalidFileFormat                           = "PhotoViewer.InvalidFileFormat";
        public static string PhotoViewerFileOrFolderNotFound                        = "PhotoViewer.FileOrFolderNotFound";
        public static string AutoCADAcCloudConnectDocCloseBlocker                   = "AutoCAD.AcCloudConnect.DocCloseBlocker";
        public static string AcAuthEnvironNotShowBlockActionPanel                   = "AcAuthEnviron.NotShowBlockActionPanel";
        public static string RenderNoFacesToRender                                  = "Render.NoFacesToRender";
        public static string RenderOutOfMemory                                      = "Render.OutOfMemory";
        public static string RenderSoftOutOfMemory                                  = "Render.SoftOutOfMemory";
        public static string RenderIBLWarnSetBackgroundWithDisplayImageOn           = "Render.IBL.WarnSetBackgroundWithDisplayImageOn";
        public static string AcCoreDeleteKey                                        = "AcCore.DeleteKey";

        public static string PdfImportNoDataImported                                = "PdfImport.NoDataImported";
        public static string PdfImportNoRasterDataImported                          = "PdfImport.NoRasterDataImported";
        public static string PdfImportReadOnlyPDFImportImagePath                    = "PdfImport.ReadOnlyPDFImportImagePath";
        public static string AcPlotGuiUnsupportedPaperSize                          = "AcPlotGui.UnsupportedPaperSize";
        public static int AcPlotGuiUnsupportedPaperSize_UseDefaultPaperSizeButon   = 1001;
        public static int AcPlotGuiUnsupportedPaperSize_UseOriginalPaperSizeButon  = 1002;
        public static string AcadExternalReferenceApplyPath                        = "Acad.ExternalReferenceApplyPath";

        public static string CompareExportProcessingInProgress                     = "CompareExport.ProcessingInProgress";
        /// <summary>
        /// A key field whose name holds an underscore, mirroring the underscore in its string
        /// "AcPurge.SelectObjects_LayerNotVisible". In the button fields that follow, the key part
        /// of the name therefore runs up to the underscore after LayerNotVisible, not the first
        /// one.
        /// </summary>
        public static string AcPurgeSelectObjects_LayerNotVisible                  = "AcPurge.SelectObjects_LayerNotVisible";
        public static int AcPurgeSelectObjects_LayerNotVisible_Button_turn_on_layerButon= 1001;
        public static int AcPurgeSelectObjects_LayerNotVisible_Button_not_turn_on_layerButon= 1002;
        public static string AcPurgeSelectObjects_VPFrozen                         = "AcPurge.SelectObjects_VPFrozen";
        public static int AcPurgeSelectObjects_VPFrozen_Button_turn_on_VP_layerButon= 1001;
        public static int AcPurgeSelectObjects_VPFrozen_Button_not_turn_on_VP_layerButon= 1002;
        public static string CommadNotAllowedInCompare                             = "Commad.NotAllowedInCompare";
        public static string CommadNotAllowedInXCompare                            = "Commad.NotAllowedInXCompare";
        public static string DWGCompareIsResultDrawing                             = "DWGCompare.IsResultDrawing";
        public static string AutoLISPSelectAutoLISPExtension                       = "AutoLISP.SelectAutoLISPExtension";
        public static int AutoLISPSelectAutoLISPExtension_SelectVSCodeExtensionButon= 1001;
        public static int AutoLISPSelectAutoLISPExtension_SelectVisualLISPButon= 1002;
        public static string AutoLISPPromptRestartAcad                             = "AutoLISP.PromptRestartAcad";
        public static string ShareUploadInProgress                                 = "Share.UploadInProgress";
        public static int ShareUploadInProgress_ContinueUploadingButon             = 1001;
        public static int ShareUploadInProgress_CancelUploadingButon               = 1002;
        public static string AcAuthEnvironInsertDupNameBlock                       = "AcAuthEnviron.InsertDupNameBlock";
        public static int AcAuthEnvironInsertDupNameBlock_RedefineBlockAndUpdateButtonButon= 1001;
        public static int AcAuthEnvironInsertDupNameBlock_UnRedefineBlockButtonButon= 1002;
        public static int AcAuthEnvironInsertDupNameBlock_RenameBlockButtonButon    = 1003;

        public static string AcTraceLogoffWhileTraceOpen                           = "AcTrace.LogoffWhileTraceOpen";
        public static string AcTraceNotEntitled                                    = "AcTrace.NotEntitled";
        public static string AcTraceSelectFileOrProceed                            = "AcTrace.SelectFileOrProceed";
        public static int AcTraceSelectFileOrProceed_ImportIntoCurrentDrawingButtonButon= 1001;
        public static int AcTraceSelectFileOrProceed_ImportToDrawingButtonButon    = 1002;
        public static string AcTraceSelectFileOrAdjust                             = "AcTrace.SelectFileOrAdjust";
        /// <summary>
        /// Declared in reverse again: SelectDrawing is 1002 and ProceedToCurrentDrawing, listed
        /// after it, is 1001.
        /// </summary>
        public static int AcTraceSelectFileOrAdjust_SelectDrawingButtonButon       = 1002;
        public static int AcTraceSelectFileOrAdjust_ProceedToCurrentDrawingButtonButon= 1001;
        public static string AcTraceImportToCurrentOrChange                        = "AcTrace.ImportToCurrentOrChange";
        public static int AcTraceImportToCurrentOrChange_ImportToCurrentDrawingButtonButon= 1001;
        public static int AcTraceImportToCurrentOrChange_ChangeLayoutOrDrawingButtonButon= 1002;
        public static string AcTraceRequiresMDIMode                                = "AcTrace.RequiresMDIMode";
        public static string AcTracePdfReferenceMissing                            = "AcTrace.PdfReferenceMissing";
        public static string AcTraceErrorOccurred                                  = "AcTrace.ErrorOccurred";
        public static string AcBlockSpotEndDetectReviewModePrompt                  = "AcBlockSpot.EndDetectReviewModePrompt";
        public static string AcTracePublishCheckout                                = "AcTrace.PublishCheckout";
        public static int AcTracePublishCheckout_SendChangesButtonButon            = 1001;
        public static int AcTracePublishCheckout_CloseTraceButtonButon             = 1002;
        public static string AcTraceConfirmDeleteTrace                             = "AcTrace.ConfirmDeleteTrace";
        public static string AcTraceConfirmDeleteTraceWithUrl                      = "AcTrace.ConfirmDeleteTraceWithUrl";
        public static string AcTraceConfirmDeleteTraceContribution                 = "AcTrace.ConfirmDeleteTraceContribution";
        public static int AcTraceConfirmDeleteTraceContribution_RemoveMyContributionButtonButon= 1001;
        public static int AcTraceConfirmDeleteTraceContribution_OpenInAutodeskDocsButon= 1002;
        public static string AcTraceCheckoutNoSubsciption                           = "AcTrace.CheckoutNoSubsciption";
        public static string AcTraceMergeWithConflicts                              = "AcTrace.MergeWithConflicts";
        public static string AcTraceMergeWithPossibleConflicts                      = "AcTrace.MergeWithPossibleConflicts";
        public static string AcTraceMergeNoConflicts                                = "AcTrace.MergeNoConflicts";
        public static string AcTraceTryMergeLockedCheckout                          = "AcTrace.TryMergeLockedCheckout";
        public static string AcTraceCancelCheckoutConfirmation                      = "AcTrace.CancelCheckoutConfirmation";
        public static string AcTraceCancelLockedCheckoutConfirmation                = "AcTrace.CancelLockedCheckoutConfirmation";
        public static string AcTraceCheckoutCanceledByOwner                         = "AcTrace.CheckoutCanceledByOwner";
        public static string AcTraceCheckoutMergedByOwner                           = "AcTrace.CheckoutMergedByOwner";
        public static string AcTraceSubmitSuccess                                   = "AcTrace.SubmitSuccess";
        public static string AcTraceSubmitFail                                      = "AcTrace.SubmitFail";
        public static string AcTraceCheckoutSaveFail                                = "AcTrace.CheckoutSaveFail";
        public static string AcTraceCheckoutCreateFail                              = "AcTrace.CheckoutCreateFail";

        public static string CUIUnloadProjectAwareCUIFile                           = "CUI.UnloadProjectAwareCUIFile";
        public static int CUIUnloadProjectAwareCUIFile_UnloadButtonButon            = 1001;
        public static int CUIUnloadProjectAwareCUIFile_RemovefromMySettingsButon    = 1002;
        public static int CUIUnloadProjectAwareCUIFile_CancelButtonButon            = 1003;
 
        public static string MainFrameCommandLineHideWindow                                 = "MainFrame.CommandLineHideWindow";
        public static string HatchOpenBoundary                                              = "Hatch.OpenBoundary";
        public static string MTextUnsavedChanges                                            = "MText.UnsavedChanges";
        public static string DWGRecoveryDrawingRecovery                                     = "DWGRecovery.DrawingRecovery";
        public static string CustomizationUnsavedCUIChanges                                 = "Customization.UnsavedCUIChanges";
        public static string ColorDlgMissingColorBook                                       = "ColorDlg.MissingColorBook";
        public static string MTextStyleChange                                               = "MText.StyleChange";
        public static string MTextWarningAboutBullets                                       = "MText.WarningAboutBullets";
        public static string MTextWarningAboutPasting                                       = "MText.WarningAboutPasting";
        public static string MTEXTAutoStackProperties1                                      = "MTEXT.AutoStackProperties1";
        public static string MTEXTAutoStackProperties2                                      = "MTEXT.AutoStackProperties2";
        public static string SceneUIViewportLightingMode                                    = "SceneUI.ViewportLightingMode";
        public static string SceneUISunlightAndExposure                                    = "SceneUI.SunlightAndExposure";
        public static string AcPlotGuiPlotScaleConfirm                                      = "AcPlotGui.PlotScaleConfirm";
        public static string AcPublishSaveSheetList                                         = "AcPublish.SaveSheetList";
        public static string MaterialsSynchronizeMaps                                       = "Materials.SynchronizeMaps";
        public static string MaterialsDesynchronizeMaps                                     = "Materials.DesynchronizeMaps";
        public static string ScaleListResetScaleList                                        = "ScaleList.ResetScaleList";
        public static string PlotShadePlot                                                  = "Plot.ShadePlot";
        public static string AcPublishDSDSettingConflict                                    = "AcPublish.DSDSettingConflict";
        public static string PlotAndPublishCancelEntireSheet                                = "PlotAndPublish.CancelEntireSheet";
        public static string PlotAndPublishCancelEntireJob                                  = "PlotAndPublish.CancelEntireJob";
        public static string AcPlotGuiPlotFileExists                                        = "AcPlotGui.PlotFileExists";
        public static string EnterpriseWorkspaceCannotSaveChanges                           = "EnterpriseWorkspace.CannotSaveChanges";
        public static string DgnUIDGNImportUnsupportObjects                                 = "DgnUI.DGNImportUnsupportObjects";
        public static string PlotProcessingBackgroundJob                                    = "Plot.ProcessingBackgroundJob";
        public static string SceneUIPhotometricDistantLights                                = "SceneUI.PhotometricDistantLights";
        public static string DrawingOpenForeignDWGFile                                      = "DrawingOpen.ForeignDWGFile";
        public static string DgnUIUnsupportDGNExportObjects                                 = "DgnUI.UnsupportDGNExportObjects";
        public static string ActionRecorderPlaybackComplete                                 = "ActionRecorder.PlaybackComplete";
        public static string ActionRecorderInconsistency                                    = "ActionRecorder.Inconsistency";
        public static string ActionRecorderValueNotRecorded                                 = "ActionRecorder.ValueNotRecorded";
        public static string AcadLowMemoryAlert                                             = "Acad.LowMemoryAlert";
        public static string LayerWalkLayerStatesChange                                     = "LayerWalk.LayerStatesChange";
        public static string AutoLISPLoadSettings                                           = "AutoLISP.LoadSettings";
        public static string VMToolsUIWalkFlyToPerspectiveView                              = "VMToolsUI.WalkFlyToPerspectiveView";
        public static string ConvertHatchObjectsWarning                                     = "Convert.HatchObjectsWarning";
        public static string RecoverAllWarning                                              = "RecoverAll.Warning";
        public static string MaterialDeleteNestedMaps                                       = "Material.DeleteNestedMaps";
        public static string AutoCADDWGAssociation                                          = "AutoCAD.DWGAssociation";
        public static string AcGeoLocationUITimeZoneUpdated                                 = "AcGeoLocationUI.TimeZoneUpdated";
        public static string AcGeoLocationUIMultipleLocationsFound                          = "AcGeoLocationUI.MultipleLocationsFound";
        public static string AcGeoLocationUIUnitMismatch                                    = "AcGeoLocationUI.UnitMismatch";
        public static int AcGeoLocationUIUnitMismatch_ResetButon = 1001;
        public static int AcGeoLocationUIUnitMismatch_ContinueButon = 1002;
        public static string AcGeoLocationUIPlotLiveMapWarning                              = "AcGeoLocationUI.PlotLiveMapWarning";
        public static string AdRefManRemoveFolderPaths                                      = "AdRefMan.RemoveFolderPaths";
        public static string AdRefManAddXRefs                                               = "AdRefMan.AddXRefs";
        public static string MTEUnknownTextFonts                                            = "MTE.UnknownTextFonts";
        public static string DigitalSignaturesUnsupportedDrawingFormat                      = "DigitalSignatures.UnsupportedDrawingFormat";
        public static string VMToolsUIOverwriteAnimationFrames                              = "VMToolsUI.OverwriteAnimationFrames";
        public static string UnitsInsertUnits                                               = "Units.InsertUnits";
        public static string UnitsRenderEngine                                              = "Units.RenderEngine";
        public static string QPSwitchToFloatMode                                            = "QP.SwitchToFloatMode";
        public static string QPRemoveUndefObjType                                           = "QP.RemoveUndefObjType";
        public static string QPOffPanelWarning                                              = "QP.OffPanelWarning";
        public static string QPDockToRibbon                                                 = "QP.DockToRibbon";
        public static string RollOverRestoreDefault                                         = "RollOver.RestoreDefault";
        public static int RollOverRestoreDefault_RestoreSettingsButon                       = 1001;
        public static int RollOverRestoreDefault_KeepCustomButon                            = 1002;
        public static string QPRestoreDefault                                               = "QP.RestoreDefault";
        public static int QPRestoreDefault_RestorQPeSettingsButon                           = 1001;
        public static int QPRestoreDefault_KeepQPCustomButon                                = 1002;
        public static string QPSyncWithTooptip                                              = "QP.SyncWithTooptip";
        public static string DGNUIIncompatibleSeedFileSettings                              = "DGNUI.IncompatibleSeedFileSettings";
        public static int DGNUIIncompatibleSeedFileSettings_ContinueExportButon             = 1001;
        public static string AcadRenameSheetLayout                                          = "Acad.RenameSheetLayout";
        public static int AcadRenameSheetLayout_RenameLayoutAndSheetButon                   = 1001;
        public static int AcadRenameSheetLayout_RenameLayoutOnlyButon                       = 1002;
        public static int AcadRenameSheetLayout_DiscardNameChangeButon                      = 1003;
        public static string AcadRenameSheetSetLocked                                       = "Acad.RenameSheetSetLocked";
        public static int AcadRenameSheetSetLocked_RenameOnlyLayoutButon                    = 1001;
        public static int AcadRenameSheetSetLocked_CancelRenameButon                        = 1002;
        public static string CustomizationUndefinedObjectType                               = "Customization.UndefinedObjectType";
        public static string CustomizationComfirmCopytoRibbonPanels                         = "Customization.ComfirmCopytoRibbonPanels";
        public static string AcPublish3DDWFCreated                                          = "AcPublish.3DDWFCreated";
        public static string LayerManagerNewLayerFilteredWarning                            = "LayerManager.NewLayerFilteredWarning";
        public static string ScaleListLargeScaleAlert                                       = "ScaleList.LargeScaleAlert";
        public static string AssocFilletExplodePolyline                                     = "AssocFillet.ExplodePolyline";
        public static string AcDxWizardRemoveFolder                                         = "AcDxWizard.RemoveFolder";
        public static string AcDxWizardRemoveDrawing                                        = "AcDxWizard.RemoveDrawing";
        public static string AcDxWizardRemoveDrawings                                       = "AcDxWizard.RemoveDrawings";
        public static string AcSubDUnsupportedSubObject                                     = "AcSubD.UnsupportedSubObject";
        public static string AcSubDUnsupportedObject                                        = "AcSubD.UnsupportedObject";
        public static string AcSubDConvertToMesh                                            = "AcSubD.ConvertToMesh";
        public static int AcSubDConvertToMesh_FilterObjectsButon                            = 1001;
        public static int AcSubDConvertToMesh_ConvertObjectsButon                           = 1002;
        public static string AcSubDMinSmoothLevel                                           = "AcSubD.MinSmoothLevel";
        public static string AcSubDMaxSmoothLevel                                           = "AcSubD.MaxSmoothLevel";
        public static string AcSubDMeshSmoothInvalidSelection                               = "AcSubD.MeshSmoothInvalidSelection";
        public static string AcSubDMeshSmoothTooManyFaces                                   = "AcSubD.MeshSmoothTooManyFaces";
        public static string AcSubDMeshSmoothNonPrimitiveObject                             = "AcSubD.MeshSmoothNonPrimitiveObject";
        public static int AcSubDMeshSmoothNonPrimitiveObject_CreateMeshButon                = 1001;
        public static int AcSubDMeshSmoothNonPrimitiveObject_DoNotConvertToMeshButon        = 1002;
        public static string AcSubDTessellationDialogBoxInvalidEntry                        = "AcSubD.TessellationDialogBoxInvalidEntry";
        public static string AcSubDMeshPrimitiveDialogBoxInvalidEntry                       = "AcSubD.MeshPrimitiveDialogBoxInvalidEntry";
        public static string AcSubDConvertToASM                                             = "AcSubD.ConvertToASM";
        public static int AcSubDConvertToASM_FilterMeshObjectsButon                         = 1001;
        public static int AcSubDConvertToASM_ConvertToSmoothASMButon                        = 1002;
        public static int AcSubDConvertToASM_ConvertToFacetedASMButon                       = 1003;
        public static string AcSubDCannotRefineAtMinLevel                                   = "AcSubD.CannotRefineAtMinLevel";
        public static string AcSubDOptionsDialogBoxInvalidEntry                             = "AcSubD.OptionsDialogBoxInvalidEntry";
        public static string AcGuSMReuildSurfaceDialogBoxInvalidEntry                       = "AcGuSM.ReuildSurfaceDialogBoxInvalidEntry";
        public static string AcGuSMReuildCurveDialogBoxInvalidEntry                         = "AcGuSM.ReuildCurveDialogBoxInvalidEntry";
        public static string AcSMConersonToASpline                                          = "AcSM.ConersonToASpline";
        public static string AcGuSMInvalidEntry                                             = "AcGuSM.InvalidEntry";
        public static string ConstraintNonAssociativeSelection                              = "Constraint.NonAssociativeSelection";
        public static string AcParameterParameterFiltered                                   = "AcParameter.ParameterFiltered";
        public static string ConstraintOverConstraint                                       = "Constraint.OverConstraint";
        public static string ConstraintNonDimConstraintSelection                            = "Constraint.NonDimConstraintSelection";
        public static string ConstraintWouldOverContrain                                    = "Constraint.WouldOverContrain";
        public static string Printing3DPrepareModel                                         = "Printing3D.PrepareModel";
        public static string AcadUnresolvedReferenceFiles                                   = "Acad.UnresolvedReferenceFiles";
        public static int AcadUnresolvedReferenceFiles_UpdateLocationButon                  = 1001;
        public static int AcadUnresolvedReferenceFiles_IgnoreUnresolvedRefButon             = 1002;
        public static string AcadUnresolvedReferenceFilesWithPathMap                        = "Acad.UnresolvedReferenceFilesWithPathMap";
        /// <summary>
        /// Values are declared as 1001, 1003, 1002: XrefPathMapping2 is 1003 and the last field,
        /// IgnoreUnresolvedRef2, is 1002, so the last field is not the highest.
        /// </summary>
        public static int AcadUnresolvedReferenceFilesWithPathMap_UpdateLocation2Buton      = 1001;
        public static int AcadUnresolvedReferenceFilesWithPathMap_XrefPathMapping2Buton     = 1003;
        public static int AcadUnresolvedReferenceFilesWithPathMap_IgnoreUnresolvedRef2Buton = 1002;
        public static string AcadDigitallySignedDWFx                                        = "Acad.DigitallySignedDWFx";
        public static string BEDITConstraintsFound                                          = "BEDIT.ConstraintsFound";
        public static string ConstraintDynamicBlockGripsWillBeHidden                        = "Constraint.DynamicBlockGripsWillBeHidden";
        public static string AcAuthEnvironParameterChangesNotSavedUnderConstrainedClosingEditor= "AcAuthEnviron.ParameterChangesNotSavedUnderConstrainedClosingEditor";
        public static int AcAuthEnvironParameterChangesNotSavedUnderConstrainedClosingEditor_SaveTheParameterButon= 1001;
        public static int AcAuthEnvironParameterChangesNotSavedUnderConstrainedClosingEditor_DiscardTheChangesButon= 1002;
        public static string AcAuthEnvironParameterChangesNotSavedUnderConstrained          = "AcAuthEnviron.ParameterChangesNotSavedUnderConstrained";
        public static int AcAuthEnvironParameterChangesNotSavedUnderConstrained_SaveItButon = 1001;
        public static string CUIDeleteUnreferencedImage                                     = "CUI.DeleteUnreferencedImage";
        public static string CUIDeleteReferencedImage                                       = "CUI.DeleteReferencedImage";
        public static string CUIImageNameAlreadyExist                                       = "CUI.ImageNameAlreadyExist";
        public static string AcadUnresolvedFontFiles                                        = "Acad.UnresolvedFontFiles";
        public static int AcadUnresolvedFontFiles_UpdateFontButon                           = 1001;
        public static int AcadUnresolvedFontFiles_IgnoreUnresolvedFontButon                 = 1002;
        public static string HatchFrozenLayer                                               = "Hatch.FrozenLayer";
        public static string HatchDrawingHasLargeHatches                                    = "Hatch.DrawingHasLargeHatches";
        public static string AutoCADAutodeskMaterialLibNotInstalled                         = "AutoCAD.AutodeskMaterialLibNotInstalled";
        public static string AutoCADAutodeskMaterialTexNotInstalled                         = "AutoCAD.AutodeskMaterialTexNotInstalled";
        public static string AutoCADAutodeskMaterialLibNotFound                             = "AutoCAD.AutodeskMaterialLibNotFound";
        public static string AutoCADAutodeskMaterialTexNotFound                             = "AutoCAD.AutodeskMaterialTexNotFound";
        public static string MaterialUIMaterialInUse                                        = "MaterialUI.MaterialInUse";
        public static string MaterialUIMigrateMaterial                                      = "MaterialUI.MigrateMaterial";
        public static string PlotGuiPlotModelSpaceAlert                                     = "PlotGui.PlotModelSpaceAlert";
        /// <summary>
        /// The digits in these button names are part of the identifiers only; the fields hold 1001
        /// and 1002.
        /// </summary>
        public static int PlotGuiPlotModelSpaceAlert_TaskPlotDialogButton_181Buton          = 1001;
        public static int PlotGuiPlotModelSpaceAlert_TaskPlotDialogButton_182Buton          = 1002;
        public static string AutoCADUnsupportedObjects                                      = "AutoCAD.UnsupportedObjects";
        public static int AutoCADUnsupportedObjects_ShowObjectsIfAvailable_ButtonButon      = 1001;
        public static int AutoCADUnsupportedObjects_ShowBoundingBox_ButtonButon             = 1002;
        public static int AutoCADUnsupportedObjects_DoNotShowUnsupportedObjects_ButtonButon = 1003;
        public static string AutoCADCleanScreenOn                                           = "AutoCAD.CleanScreenOn";
        public static string AutoCADRenderScaleSettings                                     = "AutoCAD.RenderScaleSettings";
        public static int AutoCADRenderScaleSettings_ConvertToMetersButon                   = 1001;
        public static int AutoCADRenderScaleSettings_CancelRenderButon                      = 1002;
        public static string AcArrayCreateNonAssocArrayForCustomObj                         = "AcArray.CreateNonAssocArrayForCustomObj";
        public static string AcArrayCustomObjSelected                                       = "AcArray.CustomObjSelected";
        public static int AcArrayCustomObjSelected_NonAssocButon                            = 1001;
        public static int AcArrayCustomObjSelected_RemoveCustomObjButon                     = 1002;
        public static string AcSynergyViewSTDHighResolution                                 = "AcSynergy.ViewSTD.HighResolution";
        public static string AcSynergyUnresolvedInventorFiles                               = "AcSynergy.UnresolvedInventorFiles";
        public static int AcSynergyUnresolvedInventorFiles_SelectProjectButon               = 1001;
        public static string AcSynergyViewUpdateAssociativeLossDetected                     = "AcSynergy.ViewUpdate.AssociativeLossDetected";
        public static string AcSynergyPublishNotification                                   = "AcSynergy.PublishNotification";
        public static string AcSynergyUnresolvedBeingOpened                                 = "AcSynergy.UnresolvedBeingOpened";
        public static string AutoCADAutodeskMediumTexNotInstalled                           = "AutoCAD.AutodeskMediumTexNotInstalled";
        public static string AutoCADAutodeskMediumTexNotInstalledLight                      = "AutoCAD.AutodeskMediumTexNotInstalledLight";
        public static string AcArrayEditSource                                              = "AcArray.EditSource";
        public static string HatchDuplicatePatternSelected                                  = "Hatch.DuplicatePatternSelected";
        /// <summary>
        /// This dialog's two buttons are 1002 and 1003.
        /// </summary>
        public static int HatchDuplicatePatternSelected_OverwriteButon                      = 1002;
        public static int HatchDuplicatePatternSelected_SkipButon                           = 1003;
        public static string AcModelDocInventorImport                                       = "AcModelDoc.InventorImport";
        public static string AcModelDocSketchModeEnteringViewSketch                         = "AcModelDoc.SketchMode.EnteringViewSketch";
        public static string DrawingSaveAsAcModelDoc                                        = "DrawingSaveAs.AcModelDoc";
        public static string PhotoViewerRemoveImage                                         = "PhotoViewer.RemoveImage";
        public static string AutoCADApplicationRestart                                      = "AutoCAD.ApplicationRestart";
        public static string PlotBatchPlotFromPlot                                          = "Plot.BatchPlotFromPlot";
        /// <summary>
        /// Declared in descending order, 1003, 1002, 1001, so LearnMore, listed first, holds the
        /// highest number.
        /// </summary>
        public static int PlotBatchPlotFromPlot_BatchPlotFromPlot_LearnMoreButon            = 1003;
        public static int PlotBatchPlotFromPlot_BatchPlotFromPlot_CancelButon               = 1002;
        public static int PlotBatchPlotFromPlot_BatchPlotFromPlot_ContinueButon             = 1001;
        public static string DimensionFrozenLayer                                           = "Dimension.FrozenLayer";
        public static string UnitsInsertUSSurveyFeetUnits                                   = "Units.InsertUSSurveyFeetUnits";
        public static string AcadUpdateXRefRelativePathOnSave                               = "Acad.UpdateXRefRelativePathOnSave";
        public static int AcadUpdateXRefRelativePathOnSave_UpdateXRefRelativePathButon      = 1001;
        public static int AcadUpdateXRefRelativePathOnSave_IgnoreXRefPathUpdateButon        = 1002;
        public static string PdfShxTextTextRecognitionFailed                                = "PdfShxText.TextRecognitionFailed";
        public static string PdfShxTextTextRecognitionSucceeded                             = "PdfShxText.TextRecognitionSucceeded";
        public static string DWGCompareUncomparableObjects                                  = "DWGCompare.UncomparableObjects";
        public static string AcBlockGeographicData                                          = "AcBlock.GeographicData";
        public static int AcBlockGeographicData_Button_using_geographic_dataButon           = 1001;
        public static int AcBlockGeographicData_Button_prompt_for_insertion_pointButon      = 1002;
        public static string DWGCompareReCompare                                            = "DWGCompare.ReCompare";
        public static string DWGCompareExport                                               = "DWGCompare.Export";
        public static string CompareExportProcessingStarted                                 = "CompareExport.ProcessingStarted";
        public static string CompareExportProcessingContinueorStop                          = "CompareExport.ProcessingContinueorStop";
        public static string XrefCompareReload                                              = "XrefCompare.Reload";
        public static string XrefCompareReloadInXCompare                                    = "XrefCompare.ReloadInXCompare";
        public static string AcWindowsBlockSyncFolderUnavailable                            = "AcWindows.BlockSyncFolderUnavailable";
        public static string AutoCADUnsavedChanges                          = "AutoCAD.UnsavedChanges";

        //New Unistd Dialogs
        public static string CountAreaInvalidArea                           = "CountArea.InvalidArea";
        /// <summary>
        /// Keys from here down begin with groups such as FolderSelection, ObjectName and Standard;
        /// several Standard keys are the ones read by the Show helpers at the top of the class.
        /// </summary>
        public static string FolderSelectionInvalidTopFolder                = "FolderSelection.InvalidTopFolder";
        public static string FolderSelectionInvalidSubFolder                = "FolderSelection.InvalidSubFolder";
        public static string FolderSelectionMaxDepthExceeded                = "FolderSelection.MaxDepthExceeded";
        public static string ObjectNameNoFolderAccess                       = "ObjectName.NoFolderAccess";
        /// <summary>
        /// ShowDuplicateNameCopyReplaceTD reads this key, although its method name says CopyReplace
        /// while the key says CopyOverwrite.
        /// </summary>
        public static string StandardDuplicateNameCopyOverwrite             = "Standard.DuplicateName.CopyOverwrite";
        /// <summary>
        /// ShowInvalidNameEmptyNameTD reads this key.
        /// </summary>
        public static string StandardInvalidNameEmptyName                   = "Standard.InvalidName.EmptyName";
        /// <summary>
        /// ShowDuplicateNameErrorTD reads this key.
        /// </summary>
        public static string StandardDuplicateNameError                     = "Standard.DuplicateName.Error";
        /// <summary>
        /// ShowInvalidNameTooLongTD reads this key; the next field, with InvalidNameValue in its
        /// string, names a different dialog.
        /// </summary>
        public static string StandardInvalidNameTooLong                     = "Standard.InvalidName.TooLong";
        public static string StandardInvalidNameValueTooLong                = "Standard.InvalidNameValue.TooLong";
        /// <summary>
        /// ShowInvalidNameUnsupportedCharactersTD reads this key.
        /// </summary>
        public static string StandardInvalidNameUnsupportedCharacters       = "Standard.InvalidName.UnsupportedCharacters";
        public static string StandardInvalidNameValueUnsupportedCharacters  = "Standard.InvalidNameValue.UnsupportedCharacters";
        /// <summary>
        /// ShowDuplicateNameReplaceCancelTD reads this key.
        /// </summary>
        public static string StandardDuplicateNameReplaceCancel             = "Standard.DuplicateName.ReplaceCancel";
        /// <summary>
        /// ShowFileConfirmationWithoutNoToAll reads this key, and ShowFileConfirmationWithNoToAll
        /// reads the next one; the two strings differ only in the With/Without part.
        /// </summary>
        public static string StandardFileConfirmationWithoutNoToAll         = "Standard.FileConfirmation.WithoutNoToAll";
        public static string StandardFileConfirmationWithNoToAll            = "Standard.FileConfirmation.WithNoToAll";
        public static string StandardDeleteConfirmation                     = "Standard.DeleteConfirmation";
        public static string StandardCloseReadOnly                          = "Standard.CloseReadOnly";
        public static string StandardFileNotFound                           = "Standard.FileNotFound";
        public static string StandardInValidPropertyName                    = "Standard.InValidPropertyName";
        public static string StandardObjectUnsupportCharacters              = "Standard.Object.UnsupportCharacters";
        public static string StandardWriteProtectedFile                     = "Standard.WriteProtectedFile";
        public static string StandardOffsetObjectIsNotPlanar                = "Standard.OffsetObjectIsNotPlanar";
        public static string StandardFileAlreadyExists                      = "Standard.FileAlreadyExists";
        /// <summary>
        /// Two buttons for the file-exists dialog, 1001 and 1002; no Show helper in this class
        /// loads that dialog, so callers build it themselves with this key.
        /// </summary>
        public static int    StandardFileAlreadyExists_ReplaceButon         = 1001;
        public static int    StandardFileAlreadyExists_RenameButon          = 1002;
        public static string StandardFileInUse                              = "Standard.FileInUse";
        public static string StandardFilePathTooLong                        = "Standard.FilePathTooLong";
        public static string StandardInvalidPath                            = "Standard.InvalidPath";
        public static string StandardPathOrFileNameNotSpecified             = "Standard.PathOrFileNameNotSpecified";
        public static string StandardObjectTypeCannotBeDeleted              = "Standard.ObjectTypeCannotBeDeleted";
        /// <summary>
        /// Two DWGCompare keys close the list. Like every field here, each is an independent
        /// literal, so adding or reordering fields changes no other field's value.
        /// </summary>
        public static string DWGCompareCompletelyIdentical                  = "DWGCompare.CompletelyIdentical";
        public static string DWGCompareCompletelyDifferent                  = "DWGCompare.CompletelyDifferent";
    }
}
#pragma warning restore 1591
