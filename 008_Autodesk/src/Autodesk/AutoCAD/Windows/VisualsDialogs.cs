/*
 * Lets the user choose files, a folder, a colour, a linetype, a lineweight, a plot style or a
 * layer transparency through Windows Forms. File and colour choices use the standard dialogs; the
 * other choices fill ChoiceDialog, a small modal form with one input above OK and Cancel. Most
 * ShowDialog methods copy the current value into the dialog, show it modally and write the chosen
 * value back into the wrapper's field only on OK, so Cancel leaves the field as it was. The
 * linetype and plot style lists are read from the working database inside a transaction.
 */
namespace Autodesk.AutoCAD.Windows
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using Autodesk.AutoCAD.DatabaseServices;

    /// <summary>
    /// The plain dialog the AcUi choices are made in: one input control above OK and Cancel.
    /// </summary>
    internal static class ChoiceDialog
    {
        internal static DialogResult Show(string title, Control input)
        {
            using (Form form = new Form())
            {
                form.Text = title;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.StartPosition = FormStartPosition.CenterScreen;
                // Sizes are in pixels. The client area is 260 wide and the input sits at x 8 with
                // width 244, which leaves 8 on each side. For an input of height h, the buttons
                // start 10 below the input's bottom (8+h) and are 25 tall, so they end at h+43, 5
                // above the client height of h+48.
                form.ClientSize = new System.Drawing.Size(260, input.Height + 48);
                input.SetBounds(8, 8, 244, input.Height);
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Name = "OK" };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Name = "Cancel" };
                ok.SetBounds(96, input.Bottom + 10, 75, 25);
                // Cancel's right edge, 177+75=252, lines up with the input's right edge (8+244),
                // and OK ends 6 to its left.
                cancel.SetBounds(177, input.Bottom + 10, 75, 25);
                form.Controls.AddRange(new Control[] { input, ok, cancel });
                // Enter clicks OK and Esc clicks Cancel. Each button's DialogResult closes the
                // modal form and becomes what ShowDialog returns, and closing the form from its
                // title bar returns Cancel.
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog();
            }
        }

        /// <summary>
        /// A list of names; on OK the index chosen (-1 for none) comes back in selected.
        /// </summary>
        internal static DialogResult ShowList(string title, IList<string> names, ref int selected)
        {
            ListBox list = new ListBox { Height = 160, Name = "Choices" };
            foreach (string name in names)
            {
                list.Items.Add(name);
            }
            // A starting index past the end selects nothing: selected 3 with two names shows no
            // selection, and pressing OK without a pick then sets selected to -1.
            list.SelectedIndex = selected < names.Count ? selected : -1;
            DialogResult result = Show(title, list);
            if (result == DialogResult.OK)
            {
                selected = list.SelectedIndex;
            }
            return result;
        }

        /// <summary>
        /// "dwg;dxf" gives one filter per extension, and all files when any extension is allowed.
        /// </summary>
        internal static string Filter(string extensions, bool anyExtension)
        {
            List<string> filters = new List<string>();
            // Both ';' and ',' separate entries and empty entries are dropped, so "dwg;;dxf" and
            // "dwg, dxf" give the same two filters.
            foreach (string ext in extensions.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Spaces and leading '*' and '.' are stripped, so "*.dwg" becomes "dwg" and yields
                // "dwg (*.dwg)|*.dwg".
                string e = ext.Trim().TrimStart('*', '.');
                filters.Add(e + " (*." + e + ")|*." + e);
            }
            // The all-files filter is also added when no usable extension is left, so "" gives
            // "All files (*.*)|*.*" and the filter is never empty.
            if (anyExtension || filters.Count == 0)
            {
                filters.Add("All files (*.*)|*.*");
            }
            // "dwg;dxf" without anyExtension gives "dwg (*.dwg)|*.dwg|dxf (*.dxf)|*.dxf".
            return string.Join("|", filters);
        }
    }

    public sealed partial class OpenFileDialog
    {
        /// <summary>
        /// Folders only gives a folder browser; otherwise the file dialog, with several files when
        /// AllowMultiple is set. The chosen names are kept only on OK.
        /// </summary>
        public DialogResult ShowDialog()
        {
            // With AllowFoldersOnly, the extension, AllowMultiple and DefaultIsFolder settings are
            // not read, and the default name is the starting folder.
            if ((m_flags & OpenFileDialogFlags.AllowFoldersOnly) != 0)
            {
                using (FolderBrowserDialog folders = new FolderBrowserDialog())
                {
                    folders.Description = m_title;
                    folders.SelectedPath = m_defaultName;
                    DialogResult folderResult = folders.ShowDialog();
                    if (folderResult == DialogResult.OK)
                    {
                        m_files = new string[] { folders.SelectedPath };
                    }
                    return folderResult;
                }
            }
            using (System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog())
            {
                dialog.Title = m_title;
                dialog.Filter = ChoiceDialog.Filter(m_ext, (m_flags & OpenFileDialogFlags.AllowAnyExtension) != 0);
                dialog.Multiselect = (m_flags & OpenFileDialogFlags.AllowMultiple) != 0;
                // DefaultIsFolder makes the default name the folder the dialog opens in; otherwise
                // it is the file name the dialog proposes.
                if ((m_flags & OpenFileDialogFlags.DefaultIsFolder) != 0)
                {
                    dialog.InitialDirectory = m_defaultName;
                }
                else
                {
                    dialog.FileName = m_defaultName;
                }
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // FileNames is an array in both modes, one name long when Multiselect is off.
                    m_files = dialog.FileNames;
                }
                return result;
            }
        }
    }

    public sealed partial class OpenFileOrFolderDialog
    {
        public DialogResult ShowDialog()
        {
            DialogResult result = m_pDialog.ShowDialog();
            GC.KeepAlive(this);
            return result;
        }
    }

    public sealed partial class SaveFileDialog
    {
        /// <summary>
        /// Overwriting an existing file is asked about unless DoNotWarnIfFileExist is set.
        /// </summary>
        public DialogResult ShowDialog()
        {
            using (System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog())
            {
                dialog.Title = m_title;
                dialog.Filter = ChoiceDialog.Filter(m_ext, (m_flags & SaveFileDialogFlags.AllowAnyExtension) != 0);
                dialog.OverwritePrompt = (m_flags & SaveFileDialogFlags.DoNotWarnIfFileExist) == 0;
                // The default name is read the same way as in OpenFileDialog.
                if ((m_flags & SaveFileDialogFlags.DefaultIsFolder) != 0)
                {
                    dialog.InitialDirectory = m_defaultName;
                }
                else
                {
                    dialog.FileName = m_defaultName;
                }
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    m_file = dialog.FileName;
                }
                return result;
            }
        }
    }

    public sealed partial class ColorDialog
    {
        /// <summary>
        /// The colour picker opens on the current colour; the true-colour tab shows the full
        /// picker.
        /// </summary>
        public DialogResult ShowDialog()
        {
            using (System.Windows.Forms.ColorDialog dialog = new System.Windows.Forms.ColorDialog())
            {
                dialog.FullOpen = (m_tabs & ColorTabs.TrueColorTab) != 0;
                if (m_color != null)
                {
                    // With no current colour, the picker opens on its own default colour.
                    dialog.Color = m_color.ColorValue;
                }
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // Only red, green and blue are kept, so whatever kind of colour m_color held
                    // before, a choice made here is stored as an RGB colour.
                    m_color = Autodesk.AutoCAD.Colors.Color.FromRgb(dialog.Color.R, dialog.Color.G, dialog.Color.B);
                }
                return result;
            }
        }
    }

    public sealed partial class LinetypeDialog
    {
        /// <summary>
        /// Lists the working drawing's linetypes; ByLayer and ByBlock only when they are offered.
        /// </summary>
        public DialogResult ShowDialog()
        {
            Database db = HostApplicationServices.WorkingDatabase;
            List<ObjectId> ids = new List<ObjectId>();
            List<string> names = new List<string>();
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // The table and its records are opened for read only; the commit just ends the
                // transaction.
                LinetypeTable table = (LinetypeTable)tr.GetObject(db.LinetypeTableId, OpenMode.ForRead);
                foreach (ObjectId id in table)
                {
                    if (!m_bIncludeByBlockByLayer && (id == db.ByLayerLinetype || id == db.ByBlockLinetype))
                    {
                        continue;
                    }
                    // ids and names are filled in step, so a list box index is also an index into
                    // ids.
                    ids.Add(id);
                    names.Add(((LinetypeTableRecord)tr.GetObject(id, OpenMode.ForRead)).Name);
                }
                tr.Commit();
            }
            // This is -1 when the current linetype is not listed (for example ByLayer when those
            // entries are left out), and the list then opens with nothing selected.
            int selected = ids.IndexOf(m_linetype);
            DialogResult result = ChoiceDialog.ShowList("Select Linetype", names, ref selected);
            // Pressing OK with nothing picked keeps the current linetype.
            if (result == DialogResult.OK && selected >= 0)
            {
                m_linetype = ids[selected];
            }
            return result;
        }
    }

    public sealed partial class LineWeightDialog
    {
        public DialogResult ShowDialog()
        {
            List<LineWeight> weights = new List<LineWeight>();
            List<string> names = new List<string>();
            // Enum.GetValues returns the members sorted by the unsigned size of their values, and
            // each member is shown by its name.
            foreach (LineWeight weight in Enum.GetValues(typeof(LineWeight)))
            {
                if (!m_bIncludeByBlockByLayer && (weight == LineWeight.ByLayer || weight == LineWeight.ByBlock))
                {
                    continue;
                }
                weights.Add(weight);
                names.Add(weight.ToString());
            }
            int selected = weights.IndexOf(m_lineWeight);
            DialogResult result = ChoiceDialog.ShowList("Lineweight", names, ref selected);
            if (result == DialogResult.OK && selected >= 0)
            {
                m_lineWeight = weights[selected];
            }
            return result;
        }
    }

    public sealed partial class PlotStyleDialog
    {
        /// <summary>
        /// Lists the working drawing's named plot styles, after ByLayer and ByBlock when they are
        /// offered.
        /// </summary>
        public DialogResult ShowDialog()
        {
            Database db = HostApplicationServices.WorkingDatabase;
            List<string> names = new List<string>();
            if (m_bIncludeByBlockByLayer)
            {
                // ByLayer and ByBlock take indexes 0 and 1, so when they are offered every
                // dictionary style's list index is shifted by two.
                names.Add("ByLayer");
                names.Add("ByBlock");
            }
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                DBDictionary styles = (DBDictionary)tr.GetObject(db.PlotStyleNameDictionaryId, OpenMode.ForRead);
                foreach (DBDictionaryEntry entry in styles)
                {
                    names.Add(entry.Key);
                }
                tr.Commit();
            }
            // List.IndexOf compares names case-sensitively, so a style held as "normal" is not
            // matched to "Normal" and the list opens with nothing selected.
            int selected = m_plotstyle == null ? -1 : names.IndexOf(m_plotstyle);
            DialogResult result = ChoiceDialog.ShowList("Select Plot Style", names, ref selected);
            if (result == DialogResult.OK && selected >= 0)
            {
                m_plotstyle = names[selected];
            }
            return result;
        }
    }

    public sealed partial class LayerTransparencyDialog
    {
        /// <summary>
        /// A layer's transparency runs from 0 to 90 percent.
        /// </summary>
        public DialogResult ShowDialog()
        {
            NumericUpDown percent = new NumericUpDown { Minimum = 0, Maximum = 90, Name = "Percent" };
            // NumericUpDown throws when Value is set outside its range, so a stored 95 is shown as
            // 90, and it stays 95 unless OK is pressed.
            percent.Value = Math.Min(m_percent, 90u);
            DialogResult result = ChoiceDialog.Show("Layer Transparency", percent);
            if (result == DialogResult.OK)
            {
                m_percent = (uint)percent.Value;
            }
            return result;
        }
    }
}
