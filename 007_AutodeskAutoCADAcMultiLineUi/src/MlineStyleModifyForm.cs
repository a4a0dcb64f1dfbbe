/*
 * Copies a multiline style's settings into controls and back. Caps, angles, description and joints
 * go into the style only in Apply, which OK runs. Each element edit removes, adds or changes an
 * element in style_.Elements at once and then rebuilds the list. The updating_ flag breaks the
 * loop in which refilling the list or the offset and colour boxes would fire their change handlers
 * and write back into the style.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Application;
using AcColor = Autodesk.AutoCAD.Colors.Color;

namespace Autodesk.AutoCAD.AcMultiLineUi
{
    /// <summary>
    /// The new/modify multiline style dialog: a style's description, its elements (offset, colour),
    /// its caps and their angles, and whether joints (miters) show. The elements change in the
    /// style as they are edited, the rest on OK; the caller gives a copy and keeps it on OK.
    /// </summary>
    public class MlineStyleModifyForm : Form
    {
        private MlineStyle style_;
        /// <summary>
        /// True while code, not the user, sets the element list or the offset and colour boxes; the
        /// change handlers return early then.
        /// </summary>
        private bool updating_;
        private TextBox descriptionBox_;
        private CheckBox startLine_, endLine_, startOuterArc_, endOuterArc_, startInnerArcs_, endInnerArcs_, showJoints_;
        private NumericUpDown startAngle_, endAngle_, offset_;
        private ListBox elementsList_;
        private ComboBox colorBox_;

        public MlineStyleModifyForm(MlineStyle style, bool isNew)
        {
            style_ = style;
            // isNew only changes the title.
            Text = (isNew ? "New Multiline Style: " : "Modify Multiline Style: ") + style.Name;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(520, 290);
            descriptionBox_ = new TextBox { Text = style.Description, Location = new Point(90, 10), Size = new Size(420, 20) };
            Controls.AddRange(new Control[] { new Label { Text = "Description:", Location = new Point(10, 13), AutoSize = true }, descriptionBox_ });

            GroupBox caps = new GroupBox { Text = "Caps", Location = new Point(10, 40), Size = new Size(240, 170) };
            startLine_ = CapBox(caps, 1, 0, style.StartSquareCap, "Line:");
            endLine_ = CapBox(caps, 1, 1, style.EndSquareCap, null);
            startOuterArc_ = CapBox(caps, 2, 0, style.StartRoundCap, "Outer arc:");
            endOuterArc_ = CapBox(caps, 2, 1, style.EndRoundCap, null);
            startInnerArcs_ = CapBox(caps, 3, 0, style.StartInnerArcs, "Inner arcs:");
            endInnerArcs_ = CapBox(caps, 3, 1, style.EndInnerArcs, null);
            startAngle_ = AngleBox(caps, 0, style.StartAngle);
            endAngle_ = AngleBox(caps, 1, style.EndAngle);
            caps.Controls.AddRange(new Control[] { new Label { Text = "Start", Location = new Point(90, 20), AutoSize = true },
                new Label { Text = "End", Location = new Point(160, 20), AutoSize = true }, new Label { Text = "Angle:", Location = new Point(10, 133), AutoSize = true } });
            showJoints_ = new CheckBox { Text = "Display joints", Checked = style.ShowMiters, Location = new Point(10, 220), AutoSize = true };

            GroupBox elements = new GroupBox { Text = "Elements", Location = new Point(260, 40), Size = new Size(250, 200) };
            elementsList_ = new ListBox { Location = new Point(10, 20), Size = new Size(230, 80) };
            elementsList_.SelectedIndexChanged += (sender, e) => ShowSelectedElement();
            Button addButton = new Button { Text = "Add", Location = new Point(10, 105), Size = new Size(75, 25) };
            Button deleteButton = new Button { Text = "Delete", Location = new Point(95, 105), Size = new Size(75, 25) };
            // Offsets are limited to ±10000 with three decimals, stepping by 0.1.
            offset_ = new NumericUpDown { Minimum = -10000, Maximum = 10000, DecimalPlaces = 3, Increment = 0.1m, Location = new Point(70, 138), Size = new Size(100, 20) };
            colorBox_ = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(70, 168), Size = new Size(170, 20) };
            // The list starts with ByLayer, ByBlock and the first seven index colours; other
            // colours are added when an element using one is shown.
            colorBox_.Items.Add(AcColor.FromColorIndex(ColorMethod.ByLayer, 256));
            colorBox_.Items.Add(AcColor.FromColorIndex(ColorMethod.ByBlock, 0));
            for (short i = 1; i <= 7; i++)
                colorBox_.Items.Add(AcColor.FromColorIndex(ColorMethod.ByAci, i));
            addButton.Click += (sender, e) => AddElement();
            deleteButton.Click += (sender, e) => DeleteElement();
            offset_.ValueChanged += (sender, e) => ChangeOffset();
            colorBox_.SelectedIndexChanged += (sender, e) => ChangeColor();
            elements.Controls.AddRange(new Control[] { elementsList_, addButton, deleteButton, new Label { Text = "Offset:", Location = new Point(10, 140), AutoSize = true },
                offset_, new Label { Text = "Color:", Location = new Point(10, 171), AutoSize = true }, colorBox_ });

            // OK has no DialogResult of its own: Apply copies the settings and then sets it, which
            // closes the dialog.
            Button okButton = new Button { Text = "OK", Location = new Point(265, 255), Size = new Size(75, 25) };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(350, 255), Size = new Size(75, 25) };
            Button helpButton = new Button { Text = "Help", Location = new Point(435, 255), Size = new Size(75, 25) };
            okButton.Click += (sender, e) => Apply();
            helpButton.Click += (sender, e) => HelpUtil.InvokeMlstyleModifyHelp();
            Controls.AddRange(new Control[] { caps, showJoints_, elements, okButton, cancelButton, helpButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
            // Selects the first element, which fills the offset and colour boxes.
            FillElements(0);
        }

        private static CheckBox CapBox(GroupBox caps, int row, int column, bool value, string label)
        {
            if (label != null)
                caps.Controls.Add(new Label { Text = label, Location = new Point(10, 18 + 25 * row), AutoSize = true });
            // Rows step 25 and columns 70 pixels: the box at row 2, column 1 sits at (165, 65),
            // and a row label for row 2 sits at (10, 68).
            CheckBox box = new CheckBox { Checked = value, Location = new Point(95 + 70 * column, 15 + 25 * row), Size = new Size(20, 20) };
            caps.Controls.Add(box);
            return box;
        }

        // Angles are shown in degrees; the style keeps radians.
        private static NumericUpDown AngleBox(GroupBox caps, int column, double radians)
        {
            NumericUpDown box = new NumericUpDown { Minimum = 10, Maximum = 170, DecimalPlaces = 2, Location = new Point(80 + 70 * column, 130), Size = new Size(65, 20) };
            // Radians become degrees, clamped to 10–170 because setting a NumericUpDown outside
            // its range throws; π/2 shows as 90, while 0 shows as 10.
            box.Value = Math.Max(box.Minimum, Math.Min(box.Maximum, (decimal)(radians * 180 / Math.PI)));
            caps.Controls.Add(box);
            return box;
        }

        private void FillElements(int select)
        {
            // Clearing the items changes the selection, so updating_ makes ShowSelectedElement
            // return during the refill.
            updating_ = true;
            elementsList_.Items.Clear();
            foreach (MlineStyleElement element in style_.Elements)
                elementsList_.Items.Add(element.Offset.ToString("0.000") + "    " + element.Color.ColorNameForDisplay);
            updating_ = false;
            // Set after updating_ is cleared so ShowSelectedElement runs. Math.Min keeps the index
            // inside the list: 5 with three elements gives 2, and no elements gives -1.
            elementsList_.SelectedIndex = Math.Min(select, style_.Elements.Count - 1);
        }

        private void ShowSelectedElement()
        {
            int index = elementsList_.SelectedIndex;
            if (updating_ || index < 0)
                return;
            MlineStyleElement element = style_.Elements[index];
            // Guarding the box updates keeps ChangeOffset and ChangeColor from writing the shown
            // values back.
            updating_ = true;
            // Clamped to the offset box's range so larger stored offsets do not throw.
            offset_.Value = Math.Max(offset_.Minimum, Math.Min(offset_.Maximum, (decimal)element.Offset));
            // A colour not in the list is appended so it can be selected.
            if (!colorBox_.Items.Contains(element.Color))
                colorBox_.Items.Add(element.Color);
            colorBox_.SelectedItem = element.Color;
            updating_ = false;
        }

        // The collection keeps its elements in order of offset, so a changed one is put in again.
        private void ChangeOffset()
        {
            int index = elementsList_.SelectedIndex;
            if (updating_ || index < 0)
                return;
            MlineStyleElement element = style_.Elements[index];
            // The element is rebuilt with the new offset and its old colour and linetype. The
            // index Add returns is selected, so the selection follows the element to its new
            // place.
            style_.Elements.RemoveAt(index);
            FillElements(style_.Elements.Add(new MlineStyleElement((double)offset_.Value, element.Color, element.LinetypeId), true));
        }

        private void ChangeColor()
        {
            int index = elementsList_.SelectedIndex;
            if (updating_ || index < 0 || colorBox_.SelectedItem == null)
                return;
            // The colour is changed in place and the list refilled so the row text shows it.
            style_.Elements[index].Color = (AcColor)colorBox_.SelectedItem;
            FillElements(index);
        }

        private void AddElement()
        {
            // A new element starts at offset 0 with the ByLayer colour and the active drawing's
            // ByLayer linetype, and is selected.
            FillElements(style_.Elements.Add(new MlineStyleElement(0, AcColor.FromColorIndex(ColorMethod.ByLayer, 256),
                AcApp.DocumentManager.MdiActiveDocument.Database.ByLayerLinetype), true));
        }

        // A style keeps at least one element.
        private void DeleteElement()
        {
            int index = elementsList_.SelectedIndex;
            if (index < 0 || style_.Elements.Count < 2)
                return;
            style_.Elements.RemoveAt(index);
            // The element above is selected, or the first when row 0 was deleted.
            FillElements(Math.Max(0, index - 1));
        }

        private void Apply()
        {
            style_.Description = descriptionBox_.Text;
            style_.StartSquareCap = startLine_.Checked;
            style_.EndSquareCap = endLine_.Checked;
            style_.StartRoundCap = startOuterArc_.Checked;
            style_.EndRoundCap = endOuterArc_.Checked;
            style_.StartInnerArcs = startInnerArcs_.Checked;
            style_.EndInnerArcs = endInnerArcs_.Checked;
            // Degrees go back to radians: 45 becomes π/4.
            style_.StartAngle = (double)startAngle_.Value * Math.PI / 180;
            style_.EndAngle = (double)endAngle_.Value * Math.PI / 180;
            style_.ShowMiters = showJoints_.Checked;
            // Setting DialogResult closes the dialog with OK.
            DialogResult = DialogResult.OK;
        }
    }
}
