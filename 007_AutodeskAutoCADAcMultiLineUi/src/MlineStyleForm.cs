/*
 * Lists the active drawing's multiline styles in the order Util.GetOrderedStyleIds returns,
 * keeping parallel id and name arrays indexed like the list rows, and previews the selected one.
 * New and Modify hand a copy made outside the database to MlineStyleModifyForm, then either add it
 * to the style dictionary or write it back. Load brings styles in from an .mln file. Each change
 * ends by refilling the list, and Initialize must run before showing, since the constructor leaves
 * the list empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Internal.UiHandlers;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Autodesk.AutoCAD.AcMultiLineUi
{
    /// <summary>
    /// The multiline styles dialog of MLSTYLE: the drawing's styles in order with a preview of the
    /// selected one; New, Modify and Load change the drawing's styles.
    /// </summary>
    public class MlineStyleForm : Form
    {
        private ListBox stylesList_;
        private Label descriptionLabel_;
        private Label previewLabel_;
        private MlineStylePreviewControl preview_;
        /// <summary>
        /// Parallel to styleNames_ and to the list rows; both start empty and are replaced by each
        /// FillStyles.
        /// </summary>
        private ObjectId[] styleIds_ = new ObjectId[0];
        private string[] styleNames_ = new string[0];

        public MlineStyleForm()
        {
            Text = "Multiline Style";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 330);
            stylesList_ = new ListBox { Location = new Point(10, 30), Size = new Size(290, 120) };
            stylesList_.SelectedIndexChanged += (sender, e) => ShowSelectedStyle();
            descriptionLabel_ = new Label { Location = new Point(10, 160), Size = new Size(400, 20) };
            previewLabel_ = new Label { Location = new Point(10, 185), Size = new Size(400, 20) };
            preview_ = new MlineStylePreviewControl { Location = new Point(10, 205), Size = new Size(400, 80) };
            Button newButton = new Button { Text = "New...", Location = new Point(315, 30), Size = new Size(95, 25) };
            Button modifyButton = new Button { Text = "Modify...", Location = new Point(315, 60), Size = new Size(95, 25) };
            Button loadButton = new Button { Text = "Load...", Location = new Point(315, 90), Size = new Size(95, 25) };
            Button closeButton = new Button { Text = "Close", DialogResult = DialogResult.OK, Location = new Point(250, 295), Size = new Size(75, 25) };
            Button helpButton = new Button { Text = "Help", Location = new Point(335, 295), Size = new Size(75, 25) };
            newButton.Click += (sender, e) => NewStyle();
            modifyButton.Click += (sender, e) => ModifyStyle();
            loadButton.Click += (sender, e) => LoadStyles();
            helpButton.Click += (sender, e) => HelpUtil.InvokeMlstyleHelp();
            Controls.AddRange(new Control[] { new Label { Text = "Styles:", Location = new Point(10, 10), AutoSize = true }, stylesList_,
                descriptionLabel_, previewLabel_, preview_, newButton, modifyButton, loadButton, closeButton, helpButton });
            AcceptButton = CancelButton = closeButton;
        }

        /// <summary>
        /// The .mln file the Load dialog starts with; the file last loaded from when the dialog closes.
        /// </summary>
        public string CurrentMlnFilename { get; set; }

        /// <summary>
        /// Lists the drawing's styles and selects the current one.
        /// </summary>
        public void Initialize()
        {
            FillStyles(null);
        }

        private static Database Database
        {
            // Read on each use, so every call works on whichever document is active at that
            // moment.
            get { return AcApp.DocumentManager.MdiActiveDocument.Database; }
        }

        // Lists the styles in order and selects the named one (the current style when null).
        private void FillStyles(string select)
        {
            Util.GetOrderedStyleIds(Database, out styleIds_, out styleNames_);
            stylesList_.Items.Clear();
            stylesList_.Items.AddRange(styleNames_);
            // A null select looks up the current style's id; otherwise names match ignoring case.
            // A miss gives -1, which Math.Max turns into the first row: with names STANDARD and
            // WALL, "wall" selects row 1 and "DOOR" selects row 0.
            int index = select == null
                ? Array.IndexOf(styleIds_, Database.CmlStyleID)
                : Array.FindIndex(styleNames_, name => string.Equals(name, select, StringComparison.OrdinalIgnoreCase));
            // Setting the index raises SelectedIndexChanged, which runs ShowSelectedStyle; an
            // empty style list leaves no selection.
            stylesList_.SelectedIndex = styleNames_.Length == 0 ? -1 : Math.Max(0, index);
        }

        private void ShowSelectedStyle()
        {
            int index = stylesList_.SelectedIndex;
            MlineStyle style = index < 0 ? null : (MlineStyle)styleIds_[index].Open(OpenMode.ForRead);
            descriptionLabel_.Text = "Description: " + (style == null ? "" : style.Description);
            previewLabel_.Text = "Preview of: " + (style == null ? "" : style.Name);
            preview_.PreviewStyle = style;
        }

        private void NewStyle()
        {
            // The names are upper-cased with the resource culture and sorted for the new-name
            // dialog's duplicate check, while the unsorted array fills its Start With list.
            string[] sortedNames = new string[styleNames_.Length];
            for (int i = 0; i < styleNames_.Length; i++)
                sortedNames[i] = styleNames_[i].ToUpper(ResourceUtil.GetCultureInfo());
            Array.Sort(sortedNames);
            MlineStyle style;
            // The selected style is offered as the base, or the first one when nothing is
            // selected.
            using (MlineStyleNewForm form = new MlineStyleNewForm(styleNames_, sortedNames, Math.Max(0, stylesList_.SelectedIndex)))
            {
                if (AcApp.ShowModalDialog(this, form) != DialogResult.OK)
                    return;
                // StartWith indexes styleIds_ because the dialog's list was filled from
                // styleNames_ in the same order.
                style = CopyOf(styleIds_[form.StartWith]);
                style.Name = form.StyleName;
            }
            // Cancelling here, or in the dialog before, leaves the drawing unchanged, since the
            // copy was never added to it.
            using (MlineStyleModifyForm form = new MlineStyleModifyForm(style, true))
            {
                if (AcApp.ShowModalDialog(this, form) != DialogResult.OK)
                    return;
            }
            using (Transaction transaction = Database.TransactionManager.StartTransaction())
            {
                DBDictionary dict = (DBDictionary)transaction.GetObject(Database.MLStyleDictionaryId, OpenMode.ForWrite);
                // The new style goes into the multiline style dictionary under its name and is
                // registered with the transaction so the commit keeps it.
                dict.SetAt(style.Name, style);
                transaction.AddNewlyCreatedDBObject(style, true);
                transaction.Commit();
            }
            // Refilling re-reads the arrays, which now include the new style, and selects it by
            // name.
            FillStyles(style.Name);
        }

        // The dialog edits a copy; the style takes the copy's settings (its name kept) on OK.
        private void ModifyStyle()
        {
            int index = stylesList_.SelectedIndex;
            if (index < 0)
                return;
            // The dialog changes elements as they are edited, so it works on a copy and the
            // drawing is touched only after OK.
            MlineStyle copy = CopyOf(styleIds_[index]);
            using (MlineStyleModifyForm form = new MlineStyleModifyForm(copy, false))
            {
                if (AcApp.ShowModalDialog(this, form) != DialogResult.OK)
                    return;
            }
            using (Transaction transaction = Database.TransactionManager.StartTransaction())
            {
                MlineStyle style = (MlineStyle)transaction.GetObject(styleIds_[index], OpenMode.ForWrite);
                // The stored style is opened for write and takes the edited settings from the
                // copy.
                style.Set(copy, true);
                transaction.Commit();
            }
            // The argument is read from the old names array before FillStyles replaces it, so the
            // same style is selected again.
            FillStyles(styleNames_[index]);
            ShowSelectedStyle();
        }

        // A style outside the database with the settings (and name) of a drawing's style.
        private static MlineStyle CopyOf(ObjectId styleId)
        {
            MlineStyle copy = new MlineStyle();
            using (Transaction transaction = Database.TransactionManager.StartTransaction())
            {
                copy.Set((MlineStyle)transaction.GetObject(styleId, OpenMode.ForRead), false);
                transaction.Commit();
            }
            return copy;
        }

        private void LoadStyles()
        {
            // Holds the last style that loaded; if none did, it stays null and the list falls back
            // to the current style.
            string loaded = null;
            using (MlineStyleLoadForm form = new MlineStyleLoadForm(CurrentMlnFilename))
            {
                if (AcApp.ShowModalDialog(this, form) != DialogResult.OK)
                    return;
                CurrentMlnFilename = form.FileName;
                foreach (string name in form.SelectedStyles)
                {
                    // Each style is loaded on its own, so a failure shows a message and the loop
                    // goes on with the next one.
                    try
                    {
                        Database.LoadMlineStyleFile(name, CurrentMlnFilename);
                        loaded = name;
                    }
                    catch (Autodesk.AutoCAD.Runtime.Exception)
                    {
                        MessageBox.Show(this, "The style " + name + " could not be loaded: it is already in the drawing or not in the file.", Text);
                    }
                }
            }
            FillStyles(loaded);
        }
    }
}
