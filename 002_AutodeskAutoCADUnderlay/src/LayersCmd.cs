/*
 * Lets the user switch the layers of one underlay on or off through a modal dialog. Execute picks
 * the underlay if none was passed and copies its layers into an array inside a transaction. It
 * shows the dialog over that array and, after OK, writes back only the layers whose state changed
 * before committing. SelectUnderlay limits picking to the reference class that matches the file
 * type.
 */
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Autodesk.AutoCAD.Underlay
{
    /// <summary>
    /// Shows the layers of one underlay in UnderlayLayersDialog and turns them on and off as they
    /// are checked there. With no underlay given, one is asked for (of the file type's kind, or
    /// any underlay for ekAll).
    /// </summary>
    public class LayersCmd
    {
        public void Execute(ObjectId underlayId, ValidateFileType.FileType fileType)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            if (underlayId.IsNull)
            {
                underlayId = SelectUnderlay(doc.Editor, fileType);
                // A cancelled pick ends the command with nothing opened.
                if (underlayId.IsNull)
                    return;
            }

            using (Transaction trans = doc.TransactionManager.StartTransaction())
            {
                UnderlayReference underlay = (UnderlayReference)trans.GetObject(underlayId, OpenMode.ForRead);
                // The copied array is both what the dialog shows and the baseline that the changed
                // states are compared against.
                UnderlayLayer[] layers = new UnderlayLayer[underlay.UnderlayLayerCount];
                for (int i = 0; i < layers.Length; i++)
                    layers[i] = underlay.GetUnderlayLayer(i);

                using (UnderlayLayersDialog dialog = new UnderlayLayersDialog(layers))
                {
                    // Any answer but OK returns inside the using block, so the transaction is
                    // disposed uncommitted and the underlay stays as it was read.
                    if (Application.ShowModalDialog(dialog) != DialogResult.OK)
                        return;
                    // The underlay is opened for write only after OK.
                    underlay.UpgradeOpen();
                    for (int i = 0; i < layers.Length; i++)
                    {
                        UnderlayLayerState state = dialog.IsOn(i) ? UnderlayLayerState.On : UnderlayLayerState.Off;
                        // Only layers whose state differs are rewritten, each keeping its original
                        // name.
                        if (state != layers[i].State)
                            underlay.SetUnderlayLayer(i, new UnderlayLayer(layers[i].Name, state));
                    }
                }
                trans.Commit();
            }
        }

        private static ObjectId SelectUnderlay(Editor ed, ValidateFileType.FileType fileType)
        {
            string kind = ValidateFileType.GetDisplayNameFromType(fileType);
            // With an empty display name the prompts read "Select underlay:" and "not an
            // underlay".
            PromptEntityOptions options = new PromptEntityOptions("\nSelect " + (kind.Length > 0 ? kind + " " : "") + "underlay:");
            options.SetRejectMessage("\nThe object is not " + (kind.Length > 0 ? "a " + kind : "an") + " underlay.");
            switch (fileType)
            {
                case ValidateFileType.FileType.ekDwf: options.AddAllowedClass(typeof(DwfReference), true); break;
                case ValidateFileType.FileType.ekDgn: options.AddAllowedClass(typeof(DgnReference), true); break;
                case ValidateFileType.FileType.ekPdf: options.AddAllowedClass(typeof(PdfReference), true); break;
                // The specific kinds need an exact class match; any other type, ekAll included,
                // accepts UnderlayReference or any class derived from it.
                default: options.AddAllowedClass(typeof(UnderlayReference), false); break;
            }
            PromptEntityResult result = ed.GetEntity(options);
            return result.Status == PromptStatus.OK ? result.ObjectId : ObjectId.Null;
        }
    }
}
