/*
 * Shows an underlay's layers, in the order given, as a check list in a fixed-size dialog. Each
 * layer is checked when its state is On. After the dialog closes, the caller reads each layer's
 * choice through IsOn, using the layer's index in the array that was passed in.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Underlay
{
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

            // With an empty array the label says there are no layers, and the list stays empty.
            Controls.Add(new Label { Text = layers.Length == 0 ? "The underlay has no layers." : "Layers (checked: on):", Location = new Point(12, 10), AutoSize = true });
            // CheckOnClick toggles an item on a single click. IntegralHeight off keeps the list at
            // exactly the size given.
            m_layers = new CheckedListBox { Name = "layerList", Location = new Point(12, 30), Size = new Size(276, 220), CheckOnClick = true, IntegralHeight = false };
            foreach (UnderlayLayer layer in layers)
                m_layers.Items.Add(layer.Name, layer.State == UnderlayLayerState.On);
            Controls.Add(m_layers);

            Button ok = new Button { Name = "ok", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(122, 262), Width = 80 };
            Button cancel = new Button { Name = "cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(208, 262), Width = 80 };
            Controls.Add(ok);
            Controls.Add(cancel);
            // Enter picks OK and Esc picks Cancel, and each closes the dialog with its
            // DialogResult.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Items were added in array order, so index i matches layers[i].
        /// </summary>
        public bool IsOn(int index)
        {
            return m_layers.GetItemChecked(index);
        }
    }
}
