using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.AcImpressionUI.ImpressionTypeLib;

using AdApplication = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    /// <summary>
    /// The work of the two commands: the export dialog, and the export of the current drawing with
    /// the chosen options to the default installed version of the tool.
    /// </summary>
    internal static class VespaStyleHelper
    {
        private const string mkNotInstalled = "Impression is not installed on this computer. The drawing was not exported.";
        private const string mkExpired = "Impression has no valid license on this computer. The drawing was not exported.";
        private const string mkNoNewerVersion = "No newer version of Impression is installed. The drawing was not exported.";

        /// <summary>
        /// Shows the export dialog; Export commits its choices and exports, Cancel discards them.
        /// </summary>
        public static void ShowExportToImpressionDialog()
        {
            DialogResult result;
            using (ExportToImpressionDialog dialog = new ExportToImpressionDialog())
            {
                result = AcadUtility.ShowModalDialog(dialog);
            }

            if (result != DialogResult.OK)
            {
                OptionsManager.Manager.Discard();
                return;
            }

            OptionsManager.Manager.Commit();
            ExportToImpression();
        }

        /// <summary>
        /// Sends a copy of the drawing, saved in the newest format the tool reads, with the current
        /// options: the stroke type, the layout of the export area with its plot style table, and the
        /// area's clip points.
        /// </summary>
        public static void ExportToImpression()
        {
            OptionsManager manager = OptionsManager.Manager;
            AExportArea area = manager.GetCurrentExportAreaCollection().DefaultItem;
            APlotStyleTableOption plotStyleTable = manager.GetCurrentPlotStyleTableOptionCollection().DefaultItem;
            StrokeTypeOption strokeType = manager.GetCurrentStrokeTypeOptionCollection().DefaultItem;

            // The exported layout keeps its plot style table, which the next collection reads back.
            AcadUtility.SetCurrentStyleSheet(area.LayoutName, plotStyleTable.FileName);

            AImpressionProxy impression = GetImpression();
            if (impression == null)
            {
                return;
            }

            string drawingName = AcadUtility.WorkingDatabase.Filename;
            string fileName = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(AcadUtility.ActiveDocument.Name) + ".dwg");
            AcadUtility.SaveWorkingDatabase(fileName, (DwgVersion)impression.GetNewestSupportedDWGVersion());

            ExportOptions2 options = new ExportOptions2();
            options.styleName = strokeType.InternalName;
            options.drawingSpace = area.LayoutName;
            options.PlotSetting = plotStyleTable.FileName;
            options.fileName = fileName;
            options.searchPath = string.IsNullOrEmpty(drawingName) ? string.Empty : Path.GetDirectoryName(drawingName);
            options.ClipPoints = area.GetClipPoints();

            ImportData data = new ImportData();
            data.ExportOptionsR2 = options;
            ((IImportStyle)impression.GetService()).ImportStyle(data);
        }

        /// <summary>
        /// The version that takes the export, or null (after its message) when none is installed,
        /// the user keeps none, or the one kept has no license.
        /// </summary>
        private static AImpressionProxy GetImpression()
        {
            ImpressionFactory factory = new ImpressionFactory();
            AImpressionProxy impression = factory.GetDefaultImpression();
            if (impression == null)
            {
                AdApplication.ShowAlertDialog(mkNotInstalled);
                return null;
            }

            if (impression.IsOldVersion)
            {
                LowVersionWarningDialog.TaskDialogResult choice = new LowVersionWarningDialog().Show();
                if (choice == LowVersionWarningDialog.TaskDialogResult.Cancel)
                {
                    return null;
                }
                if (choice == LowVersionWarningDialog.TaskDialogResult.UpgradeToNewVersion)
                {
                    // A newer installed version becomes the default one and takes the export.
                    impression = factory.GetImpression(delegate(AImpressionProxy item) { return !item.IsOldVersion; });
                    if (impression == null)
                    {
                        AdApplication.ShowAlertDialog(mkNoNewerVersion);
                        return null;
                    }
                    impression.RegisterToDefault();
                }
            }

            if (impression.CheckExpiration())
            {
                AdApplication.ShowAlertDialog(mkExpired);
                return null;
            }

            return impression;
        }
    }
}
