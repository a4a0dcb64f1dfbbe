/*
 * Shows a fixed-size dialog with one button per multiline edit tool, built from a flat array that
 * alternates a command code and its label. Clicking a tool stores its code and closes the dialog
 * with OK. Close cancels and leaves the code at None, and Help opens help without closing. The
 * caller shows the form modally, then reads Selection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.AutoCAD.Internal;

namespace Autodesk.AutoCAD.AcMultiLineUi
{
    /// <summary>
    /// The multiline edit tools dialog of MLEDIT: a button per tool; the chosen tool is Selection.
    /// </summary>
    public class MlineEditForm : Form
    {
        // One button per tool, by column: crosses, tees, corner and vertices, cuts and weld.
        private static readonly object[] tools_ =
        {
            MlinesMgdServices.CommandCode.ClosedCross, "Closed Cross", MlinesMgdServices.CommandCode.ClosedTee, "Closed Tee",
            MlinesMgdServices.CommandCode.CornerJoint, "Corner Joint", MlinesMgdServices.CommandCode.CutSingle, "Cut Single",
            MlinesMgdServices.CommandCode.OpenCross, "Open Cross", MlinesMgdServices.CommandCode.OpenTee, "Open Tee",
            MlinesMgdServices.CommandCode.AddVertex, "Add Vertex", MlinesMgdServices.CommandCode.CutAll, "Cut All",
            MlinesMgdServices.CommandCode.MergedCross, "Merged Cross", MlinesMgdServices.CommandCode.MergedTee, "Merged Tee",
            MlinesMgdServices.CommandCode.DeleteVertex, "Delete Vertex", MlinesMgdServices.CommandCode.WeldAll, "Weld All",
        };

        /// <summary>
        /// Stays None unless a tool button is clicked, so a cancelled dialog reports None.
        /// </summary>
        private MlinesMgdServices.CommandCode selection_ = MlinesMgdServices.CommandCode.None;

        public MlineEditForm()
        {
            Text = "Multilines Edit Tools";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(460, 170);
            Controls.Add(new Label { Text = "To edit multilines, click a tool.", Location = new Point(10, 10), AutoSize = true });
            // The array holds code/label pairs, so its 24 entries give 12 buttons.
            for (int i = 0; i < tools_.Length / 2; i++)
            {
                // i % 4 picks the column and i / 4 the row, giving four columns of three buttons;
                // for example i = 6 (Add Vertex) lands at (230, 65).
                Button tool = new Button { Text = (string)tools_[2 * i + 1], Tag = tools_[2 * i], Location = new Point(10 + 110 * (i % 4), 35 + 30 * (i / 4)), Size = new Size(105, 25) };
                tool.Click += (sender, e) =>
                {
                    // The Tag holds the boxed command code, and setting DialogResult ends the
                    // modal loop.
                    selection_ = (MlinesMgdServices.CommandCode)((Button)sender).Tag;
                    DialogResult = DialogResult.OK;
                };
                Controls.Add(tool);
            }
            Button close = new Button { Text = "Close", DialogResult = DialogResult.Cancel, Location = new Point(290, 135), Size = new Size(75, 25) };
            Button help = new Button { Text = "Help", Location = new Point(375, 135), Size = new Size(75, 25) };
            // Help has no DialogResult, so the dialog stays open.
            help.Click += (sender, e) => HelpUtil.InvokeMleditHelp();
            Controls.AddRange(new Control[] { close, help });
            // Esc acts like Close.
            CancelButton = close;
        }

        /// <summary>
        /// The tool that was clicked, or None when the dialog was closed without one.
        /// </summary>
        public MlinesMgdServices.CommandCode Selection
        {
            get { return selection_; }
        }
    }
}
