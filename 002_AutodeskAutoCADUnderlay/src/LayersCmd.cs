using System;
using System.Drawing;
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
                if (underlayId.IsNull)
                    return;
            }

            using (Transaction trans = doc.TransactionManager.StartTransaction())
            {
                UnderlayReference underlay = (UnderlayReference)trans.GetObject(underlayId, OpenMode.ForRead);
                UnderlayLayer[] layers = new UnderlayLayer[underlay.UnderlayLayerCount];
                for (int i = 0; i < layers.Length; i++)
                    layers[i] = underlay.GetUnderlayLayer(i);

                using (UnderlayLayersDialog dialog = new UnderlayLayersDialog(layers))
                {
                    if (Application.ShowModalDialog(dialog) != DialogResult.OK)
                        return;
                    underlay.UpgradeOpen();
                    for (int i = 0; i < layers.Length; i++)
                    {
                        UnderlayLayerState state = dialog.IsOn(i) ? UnderlayLayerState.On : UnderlayLayerState.Off;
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
            PromptEntityOptions options = new PromptEntityOptions("\nSelect " + (kind.Length > 0 ? kind + " " : "") + "underlay:");
            options.SetRejectMessage("\nThe object is not " + (kind.Length > 0 ? "a " + kind : "an") + " underlay.");
            switch (fileType)
            {
                case ValidateFileType.FileType.ekDwf: options.AddAllowedClass(typeof(DwfReference), true); break;
                case ValidateFileType.FileType.ekDgn: options.AddAllowedClass(typeof(DgnReference), true); break;
                case ValidateFileType.FileType.ekPdf: options.AddAllowedClass(typeof(PdfReference), true); break;
                default: options.AddAllowedClass(typeof(UnderlayReference), false); break;
            }
            PromptEntityResult result = ed.GetEntity(options);
            return result.Status == PromptStatus.OK ? result.ObjectId : ObjectId.Null;
        }
    }

    /// <summary>
    /// The layers of an underlay, each checked when it is on.
    /// </summary>
    public class UnderlayLayersDialog : Form
    {
        private readonly CheckedListBox m_layers;

        public UnderlayLayersDialog(UnderlayLayer[] layers)
        {
            Text = "Underlay Layers";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(300, 300);

            Controls.Add(new Label { Text = layers.Length == 0 ? "The underlay has no layers." : "Layers (checked: on):", Location = new Point(12, 10), AutoSize = true });
            m_layers = new CheckedListBox { Name = "layerList", Location = new Point(12, 30), Size = new Size(276, 220), CheckOnClick = true, IntegralHeight = false };
            foreach (UnderlayLayer layer in layers)
                m_layers.Items.Add(layer.Name, layer.State == UnderlayLayerState.On);
            Controls.Add(m_layers);

            Button ok = new Button { Name = "ok", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(122, 262), Width = 80 };
            Button cancel = new Button { Name = "cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(208, 262), Width = 80 };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public bool IsOn(int index)
        {
            return m_layers.GetItemChecked(index);
        }
    }
}
