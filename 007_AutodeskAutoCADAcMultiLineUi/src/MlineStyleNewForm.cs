using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.AcMultiLineUi
{
    /// <summary>
    /// The create new multiline style dialog: a new style's name and the style it starts with.
    /// </summary>
    public class MlineStyleNewForm : Form
    {
        private TextBox nameBox_;
        private ComboBox startWithBox_;
        private string[] sortedStyleNames_;

        /// <param name="styleNames">The drawing's styles, in order.</param>
        /// <param name="sortedStyleNames">Their names upper-cased and sorted, for the duplicate check.</param>
        /// <param name="startWith">The index of the style offered to start with.</param>
        public MlineStyleNewForm(string[] styleNames, string[] sortedStyleNames, int startWith)
        {
            sortedStyleNames_ = sortedStyleNames;
            Text = "Create New Multiline Style";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(340, 110);
            nameBox_ = new TextBox { Location = new Point(120, 10), Size = new Size(210, 20) };
            startWithBox_ = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(120, 40), Size = new Size(210, 20) };
            startWithBox_.Items.AddRange(styleNames);
            startWithBox_.SelectedIndex = styleNames.Length == 0 ? -1 : startWith;
            Button continueButton = new Button { Text = "Continue", Location = new Point(85, 75), Size = new Size(75, 25) };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(170, 75), Size = new Size(75, 25) };
            Button helpButton = new Button { Text = "Help", Location = new Point(255, 75), Size = new Size(75, 25) };
            continueButton.Click += (sender, e) => Continue();
            helpButton.Click += (sender, e) => HelpUtil.InvokeMlstyleNewHelp();
            Controls.AddRange(new Control[] { new Label { Text = "New style name:", Location = new Point(10, 13), AutoSize = true }, nameBox_,
                new Label { Text = "Start With:", Location = new Point(10, 43), AutoSize = true }, startWithBox_, continueButton, cancelButton, helpButton });
            AcceptButton = continueButton;
            CancelButton = cancelButton;
        }

        /// <summary>The name typed for the new style.</summary>
        public string StyleName
        {
            get { return nameBox_.Text; }
        }

        /// <summary>The index of the style the new one starts with.</summary>
        public int StartWith
        {
            get { return startWithBox_.SelectedIndex; }
        }

        // An invalid name, or one the drawing already has, is refused and the dialog stays open.
        private void Continue()
        {
            if (startWithBox_.SelectedIndex < 0 || !Util.IsValidName(nameBox_.Text, sortedStyleNames_))
            {
                MessageBox.Show(this, "\"" + nameBox_.Text + "\" is not a valid name for a new multiline style, or the drawing has a style of that name.", Text);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
