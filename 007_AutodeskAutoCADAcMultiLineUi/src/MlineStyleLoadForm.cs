/*
 * Lists the style names found in the .mln file whose path is in the text box, and re-reads the
 * file on every change of that text. The File button only writes a picked path into the box, which
 * triggers the same reload. Several styles can be selected, and after OK the caller reads FileName
 * and SelectedStyles.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.AcMultiLineUi
{
    /// <summary>
    /// The load multiline styles dialog: an .mln file and the styles in it to load.
    /// </summary>
    public class MlineStyleLoadForm : Form
    {
        private TextBox fileBox_;
        private ListBox stylesList_;

        public MlineStyleLoadForm(string fileName)
        {
            Text = "Load Multiline Styles";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 230);
            fileBox_ = new TextBox { Location = new Point(10, 10), Size = new Size(255, 20) };
            fileBox_.TextChanged += (sender, e) => ListStyles();
            Button fileButton = new Button { Text = "File...", Location = new Point(275, 8), Size = new Size(75, 25) };
            stylesList_ = new ListBox { SelectionMode = SelectionMode.MultiExtended, Location = new Point(10, 40), Size = new Size(340, 145) };
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(105, 195), Size = new Size(75, 25) };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(190, 195), Size = new Size(75, 25) };
            Button helpButton = new Button { Text = "Help", Location = new Point(275, 195), Size = new Size(75, 25) };
            fileButton.Click += (sender, e) => ChooseFile();
            helpButton.Click += (sender, e) => HelpUtil.InvokeMlstyleLoadHelp();
            Controls.AddRange(new Control[] { fileBox_, fileButton, stylesList_, okButton, cancelButton, helpButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
            // Set last, after the list exists, so the resulting TextChanged fills it for the
            // starting file; a null name becomes empty and lists nothing.
            fileBox_.Text = fileName ?? "";
        }

        /// <summary>The .mln file whose styles are listed.</summary>
        public string FileName
        {
            // The text as typed, which need not name an existing file.
            get { return fileBox_.Text; }
        }

        /// <summary>The names of the styles chosen to load.</summary>
        public string[] SelectedStyles
        {
            get
            {
                List<string> names = new List<string>();
                foreach (object name in stylesList_.SelectedItems)
                    names.Add((string)name);
                return names.ToArray();
            }
        }

        private void ChooseFile()
        {
            // The picker starts at the box's current path.
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Multiline style files (*.mln)|*.mln", FileName = fileBox_.Text })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    fileBox_.Text = dialog.FileName;
        }

        // Each style of an .mln file starts with a line "MLSTYLE" followed by code 2 and its name.
        private void ListStyles()
        {
            stylesList_.Items.Clear();
            // Clearing first means a missing file leaves an empty list.
            if (!File.Exists(fileBox_.Text))
                return;
            string[] lines = File.ReadAllLines(fileBox_.Text);
            // i + 2 < Length keeps the name line inside the array. For the lines MLSTYLE, 2, WALL
            // the name WALL is listed; lines are trimmed, MLSTYLE matches in any case, and the
            // code line must be exactly 2.
            for (int i = 0; i + 2 < lines.Length; i++)
                if (lines[i].Trim().Equals("MLSTYLE", StringComparison.OrdinalIgnoreCase) && lines[i + 1].Trim() == "2")
                    stylesList_.Items.Add(lines[i + 2].Trim());
            // Preselecting the first name means OK alone loads one style.
            if (stylesList_.Items.Count > 0)
                stylesList_.SelectedIndex = 0;
        }
    }
}
