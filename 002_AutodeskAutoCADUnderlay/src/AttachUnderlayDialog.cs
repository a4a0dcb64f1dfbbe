/*
 * Builds the whole dialog in code and turns its input into underlay definitions plus shared attach
 * parameters. The caller constructs it with sheets already read, calls SetInitialState with the
 * settings to start from, and then shows it. Browse can swap in another file's sheets, which the
 * dialog then owns and disposes. On OK, every number is checked and one definition is added per
 * selected entry inside the active document's top transaction. Insertion point, scale, rotation
 * and prompt flags go to static members of UnderlayAttachDlgParameters, and the scale and rotation
 * text is saved per file type for the next time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Autodesk.AutoCAD.Underlay
{
    /// <summary>
    /// The attach dialog of DWF, DGN and PDF underlays: the file, its sheets (several pages of a
    /// PDF may be chosen), and the insertion point, scale and rotation, each given here or
    /// specified on screen afterwards. OK makes a definition of each chosen sheet in the
    /// transaction of the attach; the last scale and rotation are kept for the next time.
    /// </summary>
    public class AttachUnderlayDialog : Form
    {
        /// <summary>
        /// Keys under which the scale and rotation text are stored in the dialog data named by
        /// DialogName.
        /// </summary>
        private const string ScaleValue = "Scale";
        private const string RotationValue = "Rotation";

        private readonly UnderlayHost m_host;
        private readonly UnderlayFileDescriptor m_desc;
        /// <summary>
        /// The sheets the list shows; the set given to the constructor belongs to the caller, while
        /// m_ownSheets holds only sets read by Browse, which this dialog disposes.
        /// </summary>
        private UnderlaySheets m_sheets;
        private UnderlaySheets m_ownSheets;
        private UnderlayAttachDlgSettings m_settings;
        /// <summary>
        /// Stays null until OK, and also stays null after OK when the document has no top
        /// transaction.
        /// </summary>
        private UnderlayAttachDlgParameters[] m_result;

        private TextBox m_fileName, m_insertX, m_insertY, m_insertZ, m_scale, m_rotation;
        private Button m_browse;
        private ListBox m_sheetList;
        private CheckBox m_insertOnScreen, m_scaleOnScreen, m_rotateOnScreen;

        public AttachUnderlayDialog(string file, UnderlayHost host, UnderlaySheets sheets, UnderlayFileDescriptor desc)
        {
            m_host = host;
            m_desc = desc;
            m_sheets = sheets;
            // A default that SetInitialState replaces.
            m_settings = new UnderlayAttachDlgSettings(UnderlayAttachDlgSettings.AttachDlgStyle.ScaleAndInsertCheck, 0);

            Text = "Attach " + desc.DisplayName + " Underlay";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(460, 300);

            m_fileName = AddTextBox("fileName", file, 12, 12, 340);
            m_fileName.ReadOnly = true;
            m_browse = new Button { Name = "browse", Text = "Browse...", Location = new Point(362, 10), Width = 86 };
            m_browse.Click += OnBrowse;
            Controls.Add(m_browse);

            // DGN files list models and the other types list sheets; a resource string supplies
            // the word.
            string word = desc.DefinitionType == typeof(DgnDefinition) ? LocalResources.GetString("IDS_MODEL") : LocalResources.GetString("IDS_SHEET");
            AddLabel("Select a " + word + ":", 12, 44);
            m_sheetList = new ListBox { Name = "sheetList", Location = new Point(12, 64), Size = new Size(200, 190), IntegralHeight = false };
            // Only PDF lets several entries be chosen; the other types allow exactly one.
            m_sheetList.SelectionMode = desc.DefinitionType == typeof(PdfDefinition) ? SelectionMode.MultiExtended : SelectionMode.One;
            Controls.Add(m_sheetList);
            FillSheets();

            m_insertOnScreen = AddCheckBox("insertOnScreen", "Insertion point: specify on-screen", 44);
            AddLabel("X:", 240, 70);
            m_insertX = AddTextBox("insertX", "0", 262, 68, 50);
            AddLabel("Y:", 316, 70);
            m_insertY = AddTextBox("insertY", "0", 338, 68, 50);
            AddLabel("Z:", 392, 70);
            m_insertZ = AddTextBox("insertZ", "0", 412, 68, 36);
            m_scaleOnScreen = AddCheckBox("scaleOnScreen", "Scale: specify on-screen", 104);
            m_scale = AddTextBox("scale", "1", 262, 128, 100);
            m_rotateOnScreen = AddCheckBox("rotateOnScreen", "Rotation: specify on-screen", 164);
            m_rotation = AddTextBox("rotation", "0", 262, 188, 100);
            AddLabel("degrees", 368, 190);

            // OK has no DialogResult of its own, so the form stays open when OnOK finds a bad
            // value; Cancel closes the form at once.
            Button ok = new Button { Name = "ok", Text = "OK", Location = new Point(282, 264), Width = 80 };
            ok.Click += OnOK;
            Button cancel = new Button { Name = "cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(368, 264), Width = 80 };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;

            // Each on-screen check box disables the value boxes it replaces.
            m_insertOnScreen.CheckedChanged += (s, e) => EnableValues();
            m_scaleOnScreen.CheckedChanged += (s, e) => EnableValues();
            m_rotateOnScreen.CheckedChanged += (s, e) => EnableValues();
        }

        /// <summary>
        /// The chosen sheets, or null until OK.
        /// </summary>
        public UnderlayAttachDlgParameters[] Result
        {
            get { return m_result; }
        }

        public UnderlayAttachDlgSettings Settings
        {
            get { return m_settings; }
        }

        /// <summary>
        /// Reads the sheets of the file; a file that can't be read gives null (its error written
        /// to the command line when showErrors is set), or the error when throwErrors is set.
        /// </summary>
        public static UnderlaySheets GetSheets(string file, UnderlayHost host, UnderlayFileDescriptor desc, bool throwErrors, bool showErrors)
        {
            try
            {
                UnderlayFile underlayFile = host.GetFile(file, null);
                // A file with no items counts as unreadable; the exception thrown here is caught
                // below like any other read error.
                if (underlayFile.ItemCount == 0)
                    throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput, "No " + desc.DisplayName + " content found in " + file);
                return new UnderlaySheets(file, underlayFile);
            }
            catch (Runtime.Exception err)
            {
                if (throwErrors)
                    throw;
                if (showErrors)
                    Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\n" + err.Message + "\n");
                return null;
            }
        }

        public void SetInitialState(UnderlayAttachDlgSettings settings)
        {
            m_settings = settings;
            m_fileName.Enabled = m_browse.Enabled = !settings.DisableFileControls;
            if (m_sheetList.Items.Count > 0)
                m_sheetList.SelectedIndex = settings.SelectedSheet < m_sheetList.Items.Count ? settings.SelectedSheet : 0;
            m_insertOnScreen.Checked = settings.PromptInsertion;
            m_scaleOnScreen.Checked = settings.PromptScale;
            m_rotateOnScreen.Checked = settings.PromptRotation;
            // The saved text is restored exactly as it was typed; with nothing saved, the boxes
            // get 1 and 0.
            m_scale.Text = Commands.GetDialogData(DialogName, ScaleValue) as string ?? "1";
            m_rotation.Text = Commands.GetDialogData(DialogName, RotationValue) as string ?? "0";
            // Setting Checked raises CheckedChanged only when the value changes, so this call
            // makes the enabled state right in every case.
            EnableValues();
        }

        protected override void Dispose(bool disposing)
        {
            // Only sheets this dialog read itself are disposed; the caller's set is left to the
            // caller.
            if (disposing && m_ownSheets != null)
                m_ownSheets.Dispose();
            base.Dispose(disposing);
        }

        private string DialogName
        {
            // One store per file type; for example, a display name of PDF gives AttachUnderlayPDF.
            get { return "AttachUnderlay" + m_desc.DisplayName; }
        }

        private void FillSheets()
        {
            m_sheetList.Items.Clear();
            for (int i = 0; i < m_sheets.Count; i++)
                m_sheetList.Items.Add(m_sheets.GetItem(i).Name);
            // The first entry is selected so that OK has a selection even when the user picks
            // nothing.
            if (m_sheetList.Items.Count > 0)
                m_sheetList.SelectedIndex = 0;
        }

        private void EnableValues()
        {
            m_insertX.Enabled = m_insertY.Enabled = m_insertZ.Enabled = !m_insertOnScreen.Checked;
            m_scale.Enabled = !m_scaleOnScreen.Checked;
            m_rotation.Enabled = !m_rotateOnScreen.Checked;
        }

        private void OnBrowse(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = LocalResources.GetString("ID_SELECTFILESDIA_TITLE");
                dlg.Filter = LocalResources.GetString(m_desc.FilterId);
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                // On error the message is written to the command line and null comes back, so the
                // old file and sheets stay in place.
                UnderlaySheets sheets = GetSheets(dlg.FileName, m_host, m_desc, false, true);
                if (sheets == null)
                    return;
                // The previous set read by Browse is freed before it is replaced; the caller's
                // original set is never disposed here.
                if (m_ownSheets != null)
                    m_ownSheets.Dispose();
                m_sheets = m_ownSheets = sheets;
                m_fileName.Text = dlg.FileName;
                FillSheets();
            }
        }

        private void OnOK(object sender, EventArgs e)
        {
            double x, y, z, scale, degrees;
            // Checks run left to right and stop at the first failure, whose box Number focuses; an
            // empty selection returns with no message, and boxes disabled for on-screen input must
            // still hold a number.
            if (m_sheetList.SelectedIndices.Count == 0
                || !Number(m_insertX, out x) || !Number(m_insertY, out y) || !Number(m_insertZ, out z)
                || !Number(m_scale, out scale) || !Number(m_rotation, out degrees))
                return;
            // A zero or negative scale is refused by putting the focus on the scale box.
            if (scale <= 0)
            {
                m_scale.Focus();
                return;
            }

            // Definitions are made only inside an existing top transaction; without one Result
            // stays null, but the parameters below are still written and the dialog still closes
            // with OK.
            Transaction trans = Application.DocumentManager.MdiActiveDocument.TransactionManager.TopTransaction;
            if (trans != null)
            {
                List<UnderlayAttachDlgParameters> result = new List<UnderlayAttachDlgParameters>();
                // One definition per selected index, in ascending index order.
                foreach (int index in m_sheetList.SelectedIndices)
                    result.Add(m_sheets.AddDefinition(index, m_desc.DefinitionType, trans));
                m_result = result.ToArray();
            }

            // These are static, so one insertion point, scale and rotation apply to every sheet of
            // this attach and remain until the next OK.
            UnderlayAttachDlgParameters.InsertionPoint = new Point3d(x, y, z);
            UnderlayAttachDlgParameters.ScaleFactor = new Scale3d(scale);
            // Degrees become radians; for example, 90 gives about 1.5708.
            UnderlayAttachDlgParameters.RotationFactor = degrees * Math.PI / 180.0;
            UnderlayAttachDlgParameters.PromptInsertion = m_insertOnScreen.Checked;
            UnderlayAttachDlgParameters.PromptScale = m_scaleOnScreen.Checked;
            UnderlayAttachDlgParameters.PromptRotation = m_rotateOnScreen.Checked;
            // The text is stored rather than the parsed value, so what the user typed comes back
            // next time.
            Commands.SetDialogData(DialogName, ScaleValue, m_scale.Text);
            Commands.SetDialogData(DialogName, RotationValue, m_rotation.Text);

            // With several entries selected, SelectedIndex is the lowest selected index, so that
            // entry is the one preselected next time.
            m_settings = new UnderlayAttachDlgSettings(m_settings.Style, m_sheetList.SelectedIndex)
            {
                DisableFileControls = m_settings.DisableFileControls,
                PromptInsertion = m_insertOnScreen.Checked,
                PromptScale = m_scaleOnScreen.Checked,
                PromptRotation = m_rotateOnScreen.Checked
            };
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The number in a box; a box that holds none gets the focus.
        /// </summary>
        private static bool Number(TextBox box, out double value)
        {
            // Invariant culture with NumberStyles.Float: the decimal separator is a period,
            // exponents such as 1e3 are accepted and thousands separators are not.
            if (double.TryParse(box.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return true;
            box.Focus();
            box.SelectAll();
            return false;
        }

        private void AddLabel(string text, int x, int y)
        {
            Controls.Add(new Label { Text = text, Location = new Point(x, y), AutoSize = true });
        }

        private TextBox AddTextBox(string name, string text, int x, int y, int width)
        {
            TextBox box = new TextBox { Name = name, Text = text, Location = new Point(x, y), Width = width };
            Controls.Add(box);
            return box;
        }

        private CheckBox AddCheckBox(string name, string text, int y)
        {
            // Every check box sits in the right-hand column at x 240; only its row varies.
            CheckBox box = new CheckBox { Name = name, Text = text, Location = new Point(240, y), AutoSize = true };
            Controls.Add(box);
            return box;
        }
    }
}
