/*
 * Registers two AutoCAD commands: one that opens the export-to-Impression dialog and one that
 * exports directly. Both hand off to VespaStyleHelper. The direct export first commits pending
 * options through OptionsManager. The class also defines the internal names of the pencil and pen
 * stroke styles.
 */
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    public class PluginCommands
    {
        /// <summary>
        /// Internal style names kept as public constants so other code can refer to each stroke
        /// style by one shared string.
        /// </summary>
        public const string mkWigglePencilHeavyInternalName = "Heavy wiggle pencil stroke";
        public const string mkWigglePencilInternalName = "Wiggle pencil stroke";
        public const string mkBrownPencilInternalName = "Brown pencil stroke";
        public const string mkPencilHardInternalName = "Hard pencil stroke";
        public const string mkPencilSoftInternalName = "Soft pencil stroke";
        public const string mkPenWiggleHeavyInternalName = "Heavy wiggle pen stroke";
        public const string mkPenWiggleSlightInternalName = "Wiggle pen stroke";

        /// <summary>
        /// These strings are the command names AutoCAD registers through the CommandMethod
        /// attributes below.
        /// </summary>
        public const string mkExportToImpressionDialogCommand = "Impression";
        public const string mkExportToImpressionCommand = "ExportToImpression";


        [CommandMethod(mkExportToImpressionDialogCommand)]
        public void ExportToImpressionDialogCommand()
        {
            VespaStyleHelper.ShowExportToImpressionDialog();
        }

        [CommandMethod(mkExportToImpressionCommand)]
        public void ExportToImpressionCommand()
        {            
            // Options are committed before exporting, so the export sees the current settings.
            OptionsManager.Manager.Commit();
            VespaStyleHelper.ExportToImpression();
        }
    }
}
