/*
 * Builds the export dialog's controls in code and keeps them in step with the option collections
 * that OptionsManager holds for the current export. Each user choice goes straight to its
 * collection's UpdateCollection. For the export area, ShowExportArea then reads the collection's
 * default item back, so the combo, preview, window button and plot style list show what the
 * collection kept. The mIgnoreChange flag is raised around programmatic selections so the change
 * handlers don't feed them back into the collections.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    /// <summary>
    /// The export dialog: what to export, with its preview and (for a window) a button to pick the
    /// window again, the plot style table and the stroke type. Each choice goes to the current option
    /// collections at once; the caller commits or discards them.
    /// </summary>
    internal class ExportToImpressionDialog : Form
    {
        private ComboBox mWhatToExport = new ComboBox();
        private Button mWindowButton = new Button();
        private PictureBox mPreview = new PictureBox();
        private ComboBox mPlotStyleTable = new ComboBox();
        private ComboBox mStrokeType = new ComboBox();
        private Button mExportButton = new Button();
        private Button mCancelButton = new Button();
        private OptionsManager mManager = OptionsManager.Manager;
        /// <summary>
        /// Set while the code itself changes a selection; the three change handlers do nothing
        /// while it is set, so filling or resetting a combo neither writes to a collection nor
        /// re-enters ShowExportArea.
        /// </summary>
        private bool mIgnoreChange;

        public ExportToImpressionDialog()
        {
            Text = "Export to Impression";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(440, 250);

            // Rows sit 32 pixels apart (12, 44, 76, 108); AddLabel moves each label 3 pixels lower
            // to line up with the control's text.
            AddLabel("What to export:", 12);
            Place(mWhatToExport, "WhatToExport", 130, 12, 180);
            Place(mWindowButton, "WindowButton", 320, 11, 100);
            mWindowButton.Text = StringTable.WindowOption + " <";
            mWindowButton.Click += WindowButtonClick;
            AddLabel("Plot style table:", 44);
            Place(mPlotStyleTable, "PlotStyleTable", 130, 44, 180);
            AddLabel("Stroke type:", 76);
            Place(mStrokeType, "StrokeType", 130, 76, 180);
            Place(mPreview, "Preview", 130, 108, 180);
            mPreview.Height = 100;
            mPreview.BorderStyle = BorderStyle.FixedSingle;
            Place(mExportButton, "ExportButton", 254, 216, 80);
            mExportButton.Text = "Export";
            mExportButton.DialogResult = DialogResult.OK;
            Place(mCancelButton, "CancelButton", 340, 216, 80);
            mCancelButton.Text = "Cancel";
            mCancelButton.DialogResult = DialogResult.Cancel;
            AcceptButton = mExportButton;
            CancelButton = mCancelButton;

            mWhatToExport.SelectedIndexChanged += WhatToExportChanged;
            mPlotStyleTable.SelectedIndexChanged += PlotStyleTableChanged;
            mStrokeType.SelectedIndexChanged += StrokeTypeChanged;

            ExportAreaCollection areas = mManager.GetCurrentExportAreaCollection();
            // The items are the area objects themselves, so WhatToExportChanged can cast
            // SelectedItem back to AExportArea.
            mWhatToExport.Items.AddRange(areas.Items.ToArray());
            StrokeTypeOptionCollection strokeTypes = mManager.GetCurrentStrokeTypeOptionCollection();
            // The names are listed: the options' large images are of a WPF type.
            foreach (StrokeTypeOption option in strokeTypes.Items)
            {
                mStrokeType.Items.Add(option.UIName);
            }
            // The stroke type list is filled only here and never changes, so index i of the combo
            // matches index i of the collection's Items, which StrokeTypeChanged relies on.
            mIgnoreChange = true;
            mStrokeType.SelectedIndex = strokeTypes.DefaultItemIndex;
            mIgnoreChange = false;
            // The area chosen before is chosen again, which makes its preview.
            areas.UpdateCollection(areas.DefaultItem, this, mPreview.Size);
            ShowExportArea();
        }

        private void AddLabel(string text, int y)
        {
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;
            label.Location = new Point(12, y + 3);
            Controls.Add(label);
        }

        private void Place(Control control, string name, int x, int y, int width)
        {
            control.Name = name;
            control.Location = new Point(x, y);
            control.Width = width;
            ComboBox comboBox = control as ComboBox;
            if (comboBox != null)
            {
                // DropDownList allows no typed text, so a combo's selection is one of its listed
                // items or none.
                comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            }
            Controls.Add(control);
        }

        /// <summary>
        /// Shows the default export area, its preview, its window button, and the plot style tables of
        /// its layout.
        /// </summary>
        private void ShowExportArea()
        {
            AExportArea area = mManager.GetCurrentExportAreaCollection().DefaultItem;
            PlotStyleTableOptionCollection plotStyleTables = mManager.GetCurrentPlotStyleTableOptionCollection();
            mIgnoreChange = true;
            mWhatToExport.SelectedItem = area;
            // Both the clear and the new selection change the index while mIgnoreChange is set, so
            // PlotStyleTableChanged doesn't pass them on.
            mPlotStyleTable.Items.Clear();
            mPlotStyleTable.Items.AddRange(plotStyleTables.Items.ToArray());
            mPlotStyleTable.SelectedItem = plotStyleTables.DefaultItem;
            mIgnoreChange = false;
            // The preview and the window button follow the collection's default item, not the
            // combo's own selection.
            mPreview.Image = area.Preview;
            mWindowButton.Visible = area.IsEditable;
        }

        /// <summary>
        /// A chosen area is taken when its click succeeds (a window needs its two corners); otherwise
        /// the one before stays.
        /// </summary>
        private void WhatToExportChanged(object sender, EventArgs e)
        {
            if (mIgnoreChange)
            {
                return;
            }
            // The preview size is passed so the collection can make a preview of that size;
            // ShowExportArea then shows whichever area the collection kept, resetting the combo if
            // it kept the earlier one.
            mManager.GetCurrentExportAreaCollection().UpdateCollection((AExportArea)mWhatToExport.SelectedItem, this, mPreview.Size);
            ShowExportArea();
        }

        private void WindowButtonClick(object sender, EventArgs e)
        {
            // The button is visible only for an editable area; after the edit the preview and plot
            // style list are refreshed from the collection.
            mManager.GetCurrentExportAreaCollection().DefaultItem.Edit(this, mPreview.Size);
            ShowExportArea();
        }

        private void PlotStyleTableChanged(object sender, EventArgs e)
        {
            if (!mIgnoreChange)
            {
                // The combo holds the option objects, so the selection is cast back and handed to
                // the collection as its choice.
                mManager.GetCurrentPlotStyleTableOptionCollection().UpdateCollection((APlotStyleTableOption)mPlotStyleTable.SelectedItem);
            }
        }

        private void StrokeTypeChanged(object sender, EventArgs e)
        {
            if (!mIgnoreChange)
            {
                StrokeTypeOptionCollection strokeTypes = mManager.GetCurrentStrokeTypeOptionCollection();
                // The combo holds names only, so the option is found by its index in the
                // collection's Items.
                strokeTypes.UpdateCollection(strokeTypes.Items[mStrokeType.SelectedIndex]);
            }
        }
    }
}
