/*
 * Extends the WinForms DataGridView with find and replace, edit-menu commands, modified-row
 * glyphs, row marking, frozen-column handling, pixel-based scroll metrics and paged printing.
 * Callers add columns through AddColumn, which keeps a ColumnInfo list in the same order as
 * Columns. They then call Init, which hooks the grid's layout events and sizes the per-column
 * sort-state array; Term undoes both and empties the grid. Rows are created in bulk from
 * RowTemplate, and the scroll and paging arithmetic uses row 0's height for every row. Sorting,
 * deleting, committing, row-selection changes, blank-area redraws and scrollbar range or position
 * changes are reported through the grid's own events. Print state lives from InitPrint until
 * TermPrint, and DrawPage renders one 1-based page per call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Resources;
using System.Windows.Forms;

namespace ConDataGrid {
    /// <summary>
    /// Signature for UserSortingOnColumn handlers; the args carry the column index and the sort
    /// order proposed by OnUserSortingOnColumn.
    /// </summary>
    public delegate void UserSortingOnColumnEventHandler(object sender, UserSortingOnColumnEventArgs e);

    public partial class ConDataGridView : DataGridView {
        /// <summary>
        /// Outcome of FindNext, ReplaceCurrent and ReplaceAll: Find when a match was selected or
        /// replaced, NotFind when the scan ran out of rows, Exception for null input or a failed
        /// move of the current cell, ReadOnly when a replace is refused for the grid or column.
        /// </summary>
        public enum FindReplaceResult {
            Find,
            NotFind,
            Exception,
            ReadOnly,
        }

        /// <summary>
        /// Set by Init and cleared by Term; both return early when the grid is already in the
        /// requested state, so repeated calls do nothing.
        /// </summary>
        private bool isInit = false;

        /// <summary>
        /// Handlers are wired once for the control's lifetime. The two EditingControlShowing
        /// handlers run in subscription order: the first hooks Escape on the editor, and the second
        /// sets the editor's read-only state.
        /// </summary>
        public ConDataGridView() {
            this.CellPainting += new DataGridViewCellPaintingEventHandler(ConDataGridView_CellPainting);
            this.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(ConDataGridView_EditingControlShowing);
            this.CellEndEdit += new DataGridViewCellEventHandler(ConDataGridView_CellEndEdit);
            this.KeyDown += new KeyEventHandler(ConDataGridView_KeyDown);
            this.ColumnHeaderMouseDoubleClick += new DataGridViewCellMouseEventHandler(ConDataGridView_ColumnHeaderMouseDoubleClick);
            this.MouseDoubleClick += new MouseEventHandler(ConDataGridView_MouseDoubleClick);
            this.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(ConDataGridView_EditingControlShowing1);
        }

        public bool IsInit {
            get {
                return this.isInit;
            }
        }

        /// <summary>
        /// Returns the grid to an empty, uninitialized state. Marked-row styles are restored while
        /// their rows still exist, modified flags are cleared and scroll tracking is unhooked.
        /// Rows, columns and the ColumnInfo list are then removed together, so GetColumnInfo cannot
        /// return an entry for a column that is gone.
        /// </summary>
        public void Term() {
            if (!this.isInit) {
                return;
            }
            this.ClearMarkedRows();
            this.ClearModifiedRows();
            this.GridHeaderModified = false;
            if (this.IsScrollBarsInit) {
                this.TermScrollBars();
            }
            this.Rows.Clear();
            this.Columns.Clear();
            this.ClearColumnsInfo();
            this.isInit = false;
        }

        /// <summary>
        /// Columns must already be added before Init, because InitColumnSortStates sizes the
        /// sort-state array from ColumnCount. Columns added later get no slot: GetColumnSortState
        /// reports None for them and SetColumnSortState ignores them.
        /// </summary>
        public void Init() {
            if (this.isInit) {
                return;
            }
            if (this.modifiedRows != null) {
                this.modifiedRows.Clear();
            }
            if (this.gridHeaderModified) {
                this.gridHeaderModified = false;
            }
            if (this.markedRows != null) {
                this.markedRows.Clear();
            }
            if (this.oldStyleOfMarkedRows != null) {
                this.oldStyleOfMarkedRows.Clear();
            }
            // Unhooking first makes InitScrollBars subscribe afresh and raise its initial
            // range-changed events, even if tracking was already on.
            if (this.IsScrollBarsInit) {
                this.TermScrollBars();
            }
            this.InitScrollBars();
            this.InitColumnSortStates();
            this.isInit = true;
        }

        /// <summary>
        /// Backing delegate for UserSortingOnColumn; the public accessors only forward add and
        /// remove.
        /// </summary>
        private event UserSortingOnColumnEventHandler userSortingOnColumn;

        public event UserSortingOnColumnEventHandler UserSortingOnColumn {
            add {
                this.userSortingOnColumn += value;
            }
            remove {
                this.userSortingOnColumn -= value;
            }
        }

        /// <summary>
        /// Proposes the next order for a column: Ascending becomes Descending, and None or
        /// Descending becomes Ascending. The proposal travels only in the event args; the stored
        /// state and header glyph change only through SetColumnSortState. Indexes out of range,
        /// such as -1 for the row-header column, raise nothing.
        /// </summary>
        private void OnUserSortingOnColumn(int columnIndex) {
            if (columnIndex < 0 || columnIndex >= this.ColumnCount) {
                return;
            }
            SortOrder sortState = this.GetColumnSortState(columnIndex);
            if (sortState == SortOrder.Ascending) {
                sortState = SortOrder.Descending;
            }
            else {
                sortState = SortOrder.Ascending;
            }
            UserSortingOnColumnEventArgs e = new UserSortingOnColumnEventArgs(columnIndex, sortState);
            if (this.userSortingOnColumn != null && e != null) {
                this.userSortingOnColumn(this, e);
            }
        }

        /// <summary>
        /// Columns use programmatic sort mode, so a left double-click on a header only raises the
        /// sorting request and never sorts by itself.
        /// </summary>
        private void ConDataGridView_ColumnHeaderMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                this.OnUserSortingOnColumn(e.ColumnIndex);
            }
        }

        private event HandledEventHandler userDeletingMultipleRows;

        public event HandledEventHandler UserDeletingMultipleRows {
            add {
                this.userDeletingMultipleRows += value;
            }
            remove {
                this.userDeletingMultipleRows -= value;
            }
        }

        /// <summary>
        /// Raises UserDeletingMultipleRows with fresh HandledEventArgs; no rows are removed by this
        /// grid code.
        /// </summary>
        private void OnUserDeletingMultipleRows() {
            HandledEventArgs e = new HandledEventArgs();
            if (this.userDeletingMultipleRows != null && e != null) {
                this.userDeletingMultipleRows(this, e);
            }
        }

        private void ConDataGridView_KeyDown(object sender, KeyEventArgs e) {
            // The delete request is raised only while IsGridReadOnly is false.
            if (e.KeyCode == Keys.Delete && !this.IsGridReadOnly) {
                this.OnUserDeletingMultipleRows();
            }
        }

        private event HandledEventHandler commit;

        public event HandledEventHandler Commit {
            add {
                this.commit += value;
            }
            remove {
                this.commit -= value;
            }
        }

        /// <summary>
        /// Raises Commit for subscribers; nothing is saved by the grid itself.
        /// </summary>
        private void OnCommit() {
            HandledEventArgs e = new HandledEventArgs();
            if (this.commit != null && e != null) {
                this.commit(this, e);
            }
        }

        private void ConDataGridView_MouseDoubleClick(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                // A left double-click on the top-left header cell is the trigger for Commit;
                // double-clicks elsewhere do nothing here.
                DataGridView.HitTestInfo hitTest = this.HitTest(e.X, e.Y);
                if (hitTest.Type == DataGridViewHitTestType.TopLeftHeader) {
                    this.OnCommit();
                }
            }
        }

        /// <summary>
        /// The editor currently hooked for Escape handling, and one cached PreviewKeyDown delegate,
        /// so CellEndEdit removes the exact instance that was added.
        /// </summary>
        private Control editingControl = null;
        private PreviewKeyDownEventHandler evtHandler = null;

        /// <summary>
        /// Runs first of the two EditingControlShowing handlers. It remembers the editor and adds
        /// the Escape hook, which CellEndEdit removes when the edit finishes.
        /// </summary>
        private void ConDataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e) {
            this.editingControl = e.Control;
            if (this.editingControl != null) {
                if (this.evtHandler == null) {
                    this.evtHandler = new PreviewKeyDownEventHandler(editingControl_PreviewKeyDown);
                }
                this.editingControl.PreviewKeyDown += this.evtHandler;
            }
        }

        /// <summary>
        /// Escape while editing: CancelEdit reverts the editor to the cell's stored value, then
        /// EndEdit leaves edit mode, so the typed text is dropped rather than committed.
        /// </summary>
        private void editingControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
            if (e.KeyCode == Keys.Escape) {
                this.CancelEdit();
                this.EndEdit();
            }
        }

        /// <summary>
        /// Removes the Escape hook and forgets the editor at the end of every edit.
        /// </summary>
        private void ConDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
            if (this.editingControl != null) {
                if (this.evtHandler != null) {
                    this.editingControl.PreviewKeyDown -= this.evtHandler;
                }
                this.editingControl = null;
            }
        }

        /// <summary>
        /// Takes over painting in two cases and leaves everything else to default painting. Row
        /// headers can show ModifiedImage, and the current cell outside edit mode is drawn in its
        /// normal colors with a black frame instead of the selection colors.
        /// </summary>
        private void ConDataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e) {
            if (e.Handled) {
                return;
            }
            // Column -1 is the row-header column; with no ModifiedImage set, headers always get
            // default painting.
            if (e.ColumnIndex == -1) {
                if (this.ModifiedImage == null) {
                    return;
                }
                bool drawModified = false;
                // Row -1 here is the top-left header cell, which shows the image while
                // GridHeaderModified is set.
                if (e.RowIndex == -1) {
                    if (this.GridHeaderModified) {
                        drawModified = true;
                    }
                }
                else {
                    // The current row and the new-row placeholder are skipped so they keep the
                    // grid's own header painting; any other row shows the image only if
                    // IsRowModified lists it.
                    int currentRowIndex = -1;
                    DataGridViewRow currentRow = this.CurrentRow;
                    if (currentRow != null) {
                        currentRowIndex = currentRow.Index;
                    }
                    int newRowIndex = -1;
                    if (this.AllowUserToAddRows) {
                        newRowIndex = this.RowCount - 1;
                    }
                    if (currentRowIndex != e.RowIndex && newRowIndex != e.RowIndex && this.IsRowModified(e.RowIndex)) {
                        drawModified = true;
                    }
                }
                if (drawModified) {
                    Graphics g = e.Graphics;
                    e.PaintBackground(e.CellBounds, true);
                    Image image = this.ModifiedImage;
                    // The image is centered vertically and inset 2 pixels from the left, e.g. a
                    // 22-pixel header and a 16-pixel image give top = Top + 3.
                    int top = e.CellBounds.Top + (e.CellBounds.Height - image.Height) / 2;
                    int left = e.CellBounds.Left + 2;
                    g.DrawImage(image, new Point(left, top));
                    e.Handled = true;
                }
                return;
            }
            // Applies only to the current cell outside edit mode; the editor paints itself while
            // editing.
            if (this.CurrentCell != null && this.CurrentCell.RowIndex == e.RowIndex &&
                this.CurrentCell.ColumnIndex == e.ColumnIndex && !this.CurrentCell.IsInEditMode) {
                // Copying the normal colors into the selection colors makes PaintBackground and
                // PaintContent draw the selected current cell as if it were unselected.
                Color oldSelBackColor = new Color();
                Color oldSelForeColor = new Color();
                if (e.CellStyle != null) {
                    oldSelBackColor = e.CellStyle.SelectionBackColor;
                    oldSelForeColor = e.CellStyle.SelectionForeColor;
                    e.CellStyle.SelectionBackColor = e.CellStyle.BackColor;
                    e.CellStyle.SelectionForeColor = e.CellStyle.ForeColor;
                }
                try {
                    e.PaintBackground(e.CellBounds, true);
                    Rectangle rect = e.CellBounds;
                    using (Pen pen = new Pen(Color.Black, 1f)) {
                        // Shrinking by 2 keeps the frame's right and bottom lines inside the cell,
                        // because DrawRectangle covers Width+1 by Height+1 pixels.
                        rect.Width -= 2;
                        rect.Height -= 2;
                        e.Graphics.DrawRectangle(pen, rect);
                    }
                    e.PaintContent(e.CellBounds);
                    // Handled is set only after a full repaint; if painting throws earlier, the
                    // catch below lets default painting run instead.
                    e.Handled = true;
                }
                catch (System.Exception) {
                }
                finally {
                    // The selection colors are put back in all cases, so the style object is left
                    // as it was found.
                    if (e.CellStyle != null) {
                        e.CellStyle.SelectionBackColor = oldSelBackColor;
                        e.CellStyle.SelectionForeColor = oldSelForeColor;
                    }
                }
            }
        }

        /// <summary>
        /// Backing flag for IsGridReadOnly; the setter recolors the grid as well as storing the
        /// flag.
        /// </summary>
        private bool isGridReadOnly = false;

        /// <summary>
        /// Setting this only recolors the background, ButtonFace when read-only and Window
        /// otherwise. Edits are blocked elsewhere: EditingControlShowing1 makes the editor
        /// read-only, KeyDown stops raising the delete request, and replace operations return
        /// ReadOnly.
        /// </summary>
        public bool IsGridReadOnly {
            get {
                return this.isGridReadOnly;
            }
            set {
                this.isGridReadOnly = value;
                Color color;
                if (this.isGridReadOnly) {
                    color = SystemColors.ButtonFace;
                }
                else {
                    color = SystemColors.Window;
                }
                this.StyleBackColor = color;
                return;
            }
        }

        private bool isGridCanAppend = false;

        /// <summary>
        /// Mirrors AllowUserToAddRows. While it is true, LoadAllRows and SetRowCount add one row
        /// for the placeholder, and search, print and mark code leave that last row out.
        /// </summary>
        public bool IsGridCanAppend {
            get {
                return this.isGridCanAppend;
            }
            set {
                this.isGridCanAppend = value;
                this.AllowUserToAddRows = this.isGridCanAppend;
            }
        }

        /// <summary>
        /// ColumnInfo entries kept in the same order as Columns and appended only by AddColumn.
        /// GetColumnInfo looks them up by column Index, so the two lists must be added to and
        /// cleared together.
        /// </summary>
        private ArrayList columnsInfo = new ArrayList();

        /// <summary>
        /// Every ColumnValueType, unknown ones included, produces a text-box column holding
        /// strings; Numeric only adds right alignment. Name and HeaderText both come from
        /// ColumnName, and MaxInputLength from MaxEditLength. SortMode is Programmatic, so the grid
        /// never sorts on a header click. Returns false without adding anything when the ColumnInfo
        /// list is null.
        /// </summary>
        public bool AddColumn(ColumnInfo columnInfo) {
            if (this.columnsInfo == null) {
                return false;
            }
            DataGridViewColumn dataGridViewColumn = null;
            Type columnValueType = null;
            switch (columnInfo.ValueType) {
                case ColumnValueType.Text:
                    dataGridViewColumn = new DataGridViewTextBoxColumn();
                    columnValueType = typeof(System.String);
                    break;
                case ColumnValueType.Numeric:
                    dataGridViewColumn = new DataGridViewTextBoxColumn();
                    columnValueType = typeof(System.String);
                    DataGridViewCellStyle numberStyle = (dataGridViewColumn != null ? dataGridViewColumn.DefaultCellStyle : null);
                    if (numberStyle != null) {
                        numberStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    }
                    break;
                case ColumnValueType.DateTime:
                    dataGridViewColumn = new DataGridViewTextBoxColumn();
                    columnValueType = typeof(System.String);
                    break;
                case ColumnValueType.Binary:
                    dataGridViewColumn = new DataGridViewTextBoxColumn();
                    columnValueType = typeof(System.String);
                    break;
                default:
                    dataGridViewColumn = new DataGridViewTextBoxColumn();
                    columnValueType = typeof(System.String);
                    break;
            }
            if (dataGridViewColumn == null || columnValueType == null) {
                return false;
            }
            dataGridViewColumn.HeaderText = columnInfo.ColumnName;
            dataGridViewColumn.Name = columnInfo.ColumnName;
            dataGridViewColumn.ValueType = columnValueType;
            dataGridViewColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
            if (dataGridViewColumn is DataGridViewTextBoxColumn) {
                ((DataGridViewTextBoxColumn)dataGridViewColumn).MaxInputLength = columnInfo.MaxEditLength;
            }
            // Column and ColumnInfo are appended in the same step so their indexes stay paired.
            this.Columns.Add(dataGridViewColumn);
            this.columnsInfo.Add(columnInfo);
            return true;
        }

        /// <summary>
        /// Empties only the ColumnInfo list; Term pairs it with Columns.Clear so the pairing by
        /// index stays valid.
        /// </summary>
        public void ClearColumnsInfo() {
            if (this.columnsInfo == null) {
                return;
            }
            this.columnsInfo.Clear();
        }

        /// <summary>
        /// Returns true with the stored entry only when columnIndex is valid for both Columns and
        /// the ColumnInfo list. Otherwise the result is false and the out value is a newly
        /// constructed ColumnInfo, so callers should check the result before relying on its fields.
        /// </summary>
        public bool GetColumnInfo(int columnIndex, out ColumnInfo columnInfo) {
            columnInfo = new ColumnInfo();
            if (this.columnsInfo == null) {
                return false;
            }
            if (columnIndex < 0 || columnIndex >= this.ColumnCount) {
                return false;
            }
            if (columnIndex >= this.columnsInfo.Count) {
                return false;
            }
            object tmp = this.columnsInfo[columnIndex];
            if (tmp is ColumnInfo) {
                columnInfo = (ColumnInfo)tmp;
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only while FindNext, ReplaceCurrent or ReplaceAll run. It lets their BeginEdit
        /// calls open cells of read-only columns without the notice in OnCellBeginEdit and without
        /// the immediate EndEdit in ConDataGridView_EditingControlShowing1.
        /// </summary>
        private bool isInFindReplaceEdit = false;

        /// <summary>
        /// For an edit the user starts in a column whose ColumnInfo is ReadOnly, shows a localized
        /// notice taken from ConDataGridControl's resources. The edit is not cancelled here;
        /// ConDataGridView_EditingControlShowing1 then makes the editor read-only and ends it.
        /// </summary>
        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e) {
            if (!this.isInFindReplaceEdit) {
                ColumnInfo columnInfo = new ColumnInfo();
                bool bGetColumnInfo = this.GetColumnInfo(e.ColumnIndex, out columnInfo);
                if (!bGetColumnInfo) {
                    return;
                }
                if (columnInfo.ReadOnly == true) {
                    ResourceManager resManager = new ResourceManager(typeof(ConDataGridControl));

                    string caption = resManager.GetString("IDS_DV_MESSAGE_CAPTION");
                    string message = resManager.GetString("IDS_DV_MESSAGE_COLUMNREADONLY");
                    MessageBox.Show(message, caption);
                }
            }
            base.OnCellBeginEdit(e);
        }

        /// <summary>
        /// Sets the text editor's read-only state in priority order: IsGridReadOnly first, then the
        /// column's ColumnInfo.ReadOnly, then the cell's own ReadOnly when there is no ColumnInfo.
        /// Outside find and replace, a ReadOnly column ends the edit at once, which pairs with the
        /// notice shown in OnCellBeginEdit.
        /// </summary>
        private void ConDataGridView_EditingControlShowing1(object sender, DataGridViewEditingControlShowingEventArgs e) {
            DataGridViewCell currentCell = this.CurrentCell;
            if (currentCell == null) {
                return;
            }
            if (!(currentCell is System.Windows.Forms.DataGridViewTextBoxCell)) {
                return;
            }
            DataGridViewTextBoxEditingControl editingTextBox = e.Control as DataGridViewTextBoxEditingControl;
            if (editingTextBox == null) {
                return;
            }
            ColumnInfo columnInfo = new ColumnInfo();
            bool result = this.GetColumnInfo(currentCell.ColumnIndex, out columnInfo);
            if (this.IsGridReadOnly) {
                editingTextBox.ReadOnly = true;
            }
            else {
                if (result) {
                    editingTextBox.ReadOnly = columnInfo.ReadOnly;
                }
                else {
                    editingTextBox.ReadOnly = currentCell.ReadOnly;
                }
            }
            if (!this.isInFindReplaceEdit) {
                if (columnInfo.ReadOnly) {
                    this.EndEdit();
                }
            }

            // Keeps a find match highlighted after focus leaves the editor.
            editingTextBox.HideSelection = false;
        }

        /// <summary>
        /// Index of the selected column that appears leftmost on screen, or -1 when no column is
        /// selected. For example, selected columns with Index 4 at DisplayIndex 1 and Index 0 at
        /// DisplayIndex 3 give 4.
        /// </summary>
        public int FirstDisplaySelectedColumnIndex {
            get {
                if (this.SelectedColumns.Count > 0) {
                    int index = 0;
                    int displayIndex = this.SelectedColumns[0].DisplayIndex;
                    for (int i = 1; i < this.SelectedColumns.Count; i++) {
                        if (this.SelectedColumns[i].DisplayIndex < displayIndex) {
                            index = i;
                            displayIndex = this.SelectedColumns[i].DisplayIndex;
                        }
                    }
                    return this.SelectedColumns[index].Index;
                }
                return -1;
            }
        }

        /// <summary>
        /// Text to search for, taken from the current cell. While editing it is the editor's
        /// selected text, or all of its text when nothing is selected; otherwise it is the cell
        /// Value's string. Empty when there is no current cell, no value or no text-box editor.
        /// </summary>
        public String CurrentFindString {
            get {
                String st = String.Empty;
                if (this.CurrentCell != null) {
                    if (this.CurrentCell.IsInEditMode) {
                        DataGridViewTextBoxEditingControl editingTextBox = this.EditingControl as DataGridViewTextBoxEditingControl;
                        if (editingTextBox != null) {
                            if (editingTextBox.SelectionLength == 0) {
                                st = (String)editingTextBox.Text;
                            }
                            else {
                                st = (String)editingTextBox.SelectedText;
                            }
                        }
                    }
                    else {
                        if (this.CurrentCell.Value != null) {
                            st = (String)this.CurrentCell.Value.ToString();
                        }
                    }
                }
                return st;
            }
        }

        /// <summary>
        /// Finds findBody in one cell and returns its position, or -1 when the indexes are out of
        /// range, findBody is empty, the cell is read-only during a replace, or its editor is not a
        /// text box. A cell in edit mode is searched in the live editor text from the caret; any
        /// other cell is searched in its whole Value string from the start.
        /// </summary>
        private int CellFindString(int columnIndex, int rowIndex, string findBody, StringComparison comparison, bool bReplace) {
            if (columnIndex < 0 || columnIndex >= this.Columns.Count) {
                return -1;
            }
            if (rowIndex < 0 || rowIndex >= this.Rows.Count) {
                return -1;
            }
            if (findBody == null || findBody.Length == 0) {
                return -1;
            }
            DataGridViewCell currentCell = this[columnIndex, rowIndex];
            if (currentCell == null) {
                return -1;
            }
            if (bReplace == true && currentCell.ReadOnly) {
                return -1;
            }
            if (!currentCell.EditType.Equals(typeof(DataGridViewTextBoxEditingControl)) &&
                !currentCell.EditType.IsSubclassOf(typeof(DataGridViewTextBoxEditingControl))) {
                return -1;
            }
            int index = -1;
            if (currentCell.IsInEditMode) {
                DataGridViewTextBoxEditingControl editingTextBox = this.EditingControl as DataGridViewTextBoxEditingControl;
                if (editingTextBox == null) {
                    return -1;
                }
                int beginIndex;
                // When finding, a selection means the previous match is still highlighted, so the
                // search starts one past its start; with a bare caret it starts at the caret. For
                // example, in "abcabc" with 0..3 selected, the search for "abc" starts at 1 and
                // returns 3.
                if (bReplace == false) {
                    beginIndex = editingTextBox.SelectionStart + 1;
                    if (beginIndex != 0 && editingTextBox.SelectionLength == 0) {
                        beginIndex--;
                    }
                }
                else {
                    // When replacing, the search starts at the selection start, so the highlighted
                    // match is found again and becomes the one replaced.
                    beginIndex = editingTextBox.SelectionStart;
                }

                String editingText = (String)editingTextBox.Text;
                // IndexOf throws for a start beyond the text length, so that case leaves index at
                // -1.
                if (beginIndex <= editingText.Length) {
                    index = editingText.IndexOf(findBody, beginIndex, comparison);
                }
            }
            else {
                if (currentCell.Value == null) {
                    return -1;
                }
                String strCell = currentCell.Value.ToString();
                index = strCell.IndexOf(findBody, comparison);
            }
            return index;
        }

        /// <summary>
        /// Scans the current column row by row from the current row, downward to the last data row
        /// or upward to row 0, and stops at the first cell that holds findBody. Inside a cell the
        /// search always runs forward; the direction only sets the order of rows. On a hit the
        /// current cell moves there, edit mode starts and the match is selected. In replace mode
        /// the selected match is rewritten first, then the next match is sought the same way.
        /// </summary>
        private FindReplaceResult FindReplace(string findBody, string replaceString, StringComparison comparison, bool isSearchDown, bool bReplace) {
            if (this.CurrentCell == null || findBody == null) {
                return FindReplaceResult.Exception;
            }
            int columnIndex = this.CurrentCell.ColumnIndex;
            if (bReplace) {
                if (replaceString == null) {
                    return FindReplaceResult.Exception;
                }
                // Only replacing checks read-only state; finding works in any column.
                if (this.IsGridReadOnly || this.Columns[columnIndex].ReadOnly) {
                    return FindReplaceResult.ReadOnly;
                }
            }
            int rowIndex = this.CurrentCell.RowIndex;
            // The new-row placeholder is excluded from the scan.
            int rows = (this.AllowUserToAddRows == true ? this.Rows.Count - 1 : this.Rows.Count);
            int r = rowIndex;
            int subIndex = -1;
            if (isSearchDown == true) {
                while (r < rows) {
                    subIndex = this.CellFindString(columnIndex, r, findBody, comparison, bReplace);
                    if (subIndex != -1) {
                        break;
                    }
                    r++;
                }
            }
            else {
                while (r >= 0) {
                    subIndex = this.CellFindString(columnIndex, r, findBody, comparison, bReplace);
                    if (subIndex != -1) {
                        break;
                    }
                    r--;
                }
            }
            if (subIndex == -1) {
                return FindReplaceResult.NotFind;
            }
            // Moving only when the row differs keeps the editor and its caret in place for a match
            // in the same cell; forceDisplay scrolls the new cell into view.
            if (r != rowIndex) {
                if (!this.SetCurrentCellAndKeepSelection(columnIndex, r, true)) {
                    return FindReplaceResult.Exception;
                }
            }
            FindReplaceResult result = FindReplaceResult.Find;
            if (!this.IsCurrentCellInEditMode) {
                // BeginEdit(false) opens the editor without selecting all of its text, so the
                // Select call below decides the highlight.
                this.BeginEdit(false);
            }
            DataGridViewTextBoxEditingControl editingTextBox = this.EditingControl as DataGridViewTextBoxEditingControl;
            if (editingTextBox != null) {
                if (!bReplace) {
                    int length = findBody.Length;
                    editingTextBox.Select(subIndex, length);
                    editingTextBox.Focus();
                }
                else {
                    String editingText = editingTextBox.Text;
                    // The match is cut out and replaceString inserted at the same spot, e.g. "foo
                    // bar foo" with "foo" → "x" at 0 gives "x bar foo".
                    String stNew = editingText.Remove(subIndex, findBody.Length);
                    stNew = stNew.Insert(subIndex, replaceString);
                    // Text over the editor's MaxLength is cut from the end, so part of the
                    // replacement itself can be lost.
                    if (stNew.Length > editingTextBox.MaxLength) {
                        stNew = stNew.Substring(0, editingTextBox.MaxLength);
                    }
                    editingTextBox.Text = stNew;

                    // Placing the caret just after the replacement (1 in the example above, capped
                    // at MaxLength) makes the follow-up find start past the new text and select
                    // "foo" at 6.
                    int len = replaceString.Length;
                    int pos = subIndex + len;
                    if (pos > editingTextBox.MaxLength) {
                        pos = editingTextBox.MaxLength;
                    }
                    editingTextBox.SelectionStart = pos;
                    editingTextBox.SelectionLength = 0;
                    // The follow-up runs in find mode, where replaceString is not used, so null is
                    // passed; its result becomes this call's result.
                    result = this.FindReplace(findBody, null, comparison, isSearchDown, false);
                }
            }
            return result;
        }

        /// <summary>
        /// Sets isInFindReplaceEdit for the scan and clears it in finally. An exception is
        /// swallowed and the result then stays NotFind. String.Empty fills the replace argument,
        /// which find mode does not use.
        /// </summary>
        public FindReplaceResult FindNext(string findBody, StringComparison comparison, bool isSearchDown) {
            this.isInFindReplaceEdit = true;
            FindReplaceResult result = FindReplaceResult.NotFind;
            try {
                result = this.FindReplace(findBody, String.Empty, comparison, isSearchDown, false);
            }
            catch (System.Exception) {
            }
            finally {
                this.isInFindReplaceEdit = false;
            }
            return result;
        }

        /// <summary>
        /// Replaces the highlighted match in the current cell, or the next match found by scanning
        /// rows, then selects the following match. Uses the same flag handling and exception
        /// swallowing as FindNext.
        /// </summary>
        public FindReplaceResult ReplaceCurrent(string findBody, string replaceString, StringComparison comparison, bool isSearchDown) {
            this.isInFindReplaceEdit = true;
            FindReplaceResult result = FindReplaceResult.NotFind;
            try {
                result = this.FindReplace(findBody, replaceString, comparison, isSearchDown, true);
            }
            catch (System.Exception) {
            }
            finally {
                this.isInFindReplaceEdit = false;
            }
            return result;
        }

        /// <summary>
        /// Replaces occurrences of oldValue from index to the end of the text. Each following
        /// search starts after the text just inserted, so the new text is never rescanned: "aaa"
        /// with "a" → "aa" from 0 gives "aaaaaa", not an endless loop.
        /// </summary>
        private String ReplaceString(string strCell, string oldValue, string newValue, int index, StringComparison comparison) {
            String newString = strCell;
            while (index != -1) {
                newString = newString.Remove(index, oldValue.Length);
                newString = newString.Insert(index, newValue);
                index = newString.IndexOf(oldValue, index + newValue.Length, comparison);
            }
            return newString;
        }

        /// <summary>
        /// Replaces every occurrence in the current column from the current row down to the last
        /// data row. Each matching row becomes the current cell without scrolling, enters edit
        /// mode, has its text rewritten by ReplaceString from the first match on, is cut to
        /// MaxLength, and is committed by EndEdit before the next row. The result is Find if any
        /// row changed and NotFind otherwise. Call it through ReplaceAll, which sets
        /// isInFindReplaceEdit around it.
        /// </summary>
        public FindReplaceResult ReplaceAllImp(string findBody, string replaceString, StringComparison comparison, bool isSearchDown) {
            FindReplaceResult result = FindReplaceResult.NotFind;
            if (this.CurrentCell == null || findBody == null || replaceString == null) {
                return FindReplaceResult.Exception;
            }
            int columnIndex = this.CurrentCell.ColumnIndex;
            if (this.IsGridReadOnly || this.Columns[columnIndex].ReadOnly) {
                return FindReplaceResult.ReadOnly;
            }
            int rowIndex = this.CurrentCell.RowIndex;
            int rows = (this.AllowUserToAddRows == true ? this.Rows.Count - 1 : this.Rows.Count);
            int r = rowIndex;
            for (int i = r; i < rows; i++) {
                // In the starting row, if that cell is already being edited, the search begins at
                // the editor's caret, so text before the caret in that cell is left unchanged.
                int subIndex = this.CellFindString(columnIndex, i, findBody, comparison, true);
                if (subIndex != -1) {
                    // Ends the loop if an earlier EndEdit left no current cell.
                    if (this.CurrentCell == null) {
                        break;
                    }
                    if (i != this.CurrentCell.RowIndex) {
                        if (!this.SetCurrentCellAndKeepSelection(columnIndex, i, false)) {
                            return FindReplaceResult.Exception;
                        }
                    }
                    if (!this.IsCurrentCellInEditMode) {
                        this.BeginEdit(false);
                    }
                    DataGridViewTextBoxEditingControl editingTextBox = this.EditingControl as DataGridViewTextBoxEditingControl;
                    if (editingTextBox != null) {
                        String editingText = editingTextBox.Text;
                        String stNew = ReplaceString(editingText, findBody, replaceString, subIndex, comparison);
                        if (stNew.Length > editingTextBox.MaxLength) {
                            stNew = stNew.Substring(0, editingTextBox.MaxLength);
                        }
                        editingTextBox.Text = stNew;
                    }
                    // Committing each row before moving on means the next row is searched in its
                    // Value rather than in an editor.
                    this.EndEdit();
                    result = FindReplaceResult.Find;
                }
            }
            return result;
        }

        /// <summary>
        /// Sets isInFindReplaceEdit around ReplaceAllImp and clears it in finally; an exception is
        /// swallowed and the result then stays NotFind.
        /// </summary>
        public FindReplaceResult ReplaceAll(string findBody, string replaceString, StringComparison comparison, bool isSearchDown) {
            this.isInFindReplaceEdit = true;
            FindReplaceResult result = FindReplaceResult.NotFind;
            try {
                result = this.ReplaceAllImp(findBody, replaceString, comparison, isSearchDown);
            }
            catch (System.Exception) {
            }
            finally {
                this.isInFindReplaceEdit = false;
            }
            return result;
        }

        /// <summary>
        /// Copies the selected cells to the clipboard, then opens the current text cell's editor
        /// with empty text. Only the current cell is emptied, even when more cells are selected,
        /// and the change is not committed until the edit ends.
        /// </summary>
        public void OnEditCut() {
            if (this.CurrentCell == null) {
                return;
            }
            // Both this check and the ones in OnEditPaste, OnEditClear and OnEditEdit accept a
            // text-box editor type or any subclass of it, and return for every other cell type.
            if (!this.CurrentCell.EditType.Equals(typeof(DataGridViewTextBoxEditingControl)) &&
                !this.CurrentCell.EditType.IsSubclassOf(typeof(DataGridViewTextBoxEditingControl))) {
                return;
            }
            if (this.GetCellCount(DataGridViewElementStates.Selected) > 0) {
                try {
                    // Passing true keeps the data on the clipboard after the application exits;
                    // clipboard failures, such as another process holding it, are swallowed.
                    System.Windows.Forms.Clipboard.SetDataObject(this.GetClipboardContent(), true);
                }
                catch (System.Exception) {
                }
            }
            this.BeginEdit(false);
            DataGridViewTextBoxEditingControl editingTextBox = this.EditingControl as DataGridViewTextBoxEditingControl;
            if (editingTextBox != null) {
                editingTextBox.Text = String.Empty;
                editingTextBox.Focus();
            }
        }

        /// <summary>
        /// Copies the selected cells in the format chosen by the grid's ClipboardCopyMode; nothing
        /// happens with an empty selection.
        /// </summary>
        public void OnEditCopy() {
            if (this.GetCellCount(DataGridViewElementStates.Selected) > 0) {
                try {
                    System.Windows.Forms.Clipboard.SetDataObject(this.GetClipboardContent(), true);
                }
                catch (System.Exception) {
                }
            }
        }

        /// <summary>
        /// Pastes clipboard text into the current cell's editor, replacing its whole text. Works
        /// only when the selection is at most one cell, with no whole rows or columns selected.
        /// </summary>
        public void OnEditPaste() {
            if (this.CurrentCell == null) {
                return;
            }
            if (!this.CurrentCell.EditType.Equals(typeof(DataGridViewTextBoxEditingControl)) &&
                !this.CurrentCell.EditType.IsSubclassOf(typeof(DataGridViewTextBoxEditingControl))) {
                return;
            }
            if (this.SelectedRows.Count != 0 || this.SelectedColumns.Count != 0 || this.SelectedCells.Count > 1) {
                return;
            }
            this.BeginEdit(false);
            DataGridViewTextBoxEditingControl editingTextBox = this.EditingControl as DataGridViewTextBoxEditingControl;
            if (editingTextBox != null) {
                String st;
                // Unicode text is preferred over ANSI text. An empty or non-text clipboard leaves
                // the editor untouched, and longer text is cut to MaxLength.
                if (Clipboard.ContainsText(TextDataFormat.UnicodeText)) {
                    st = (String)Clipboard.GetText(TextDataFormat.UnicodeText);
                }
                else if (Clipboard.ContainsText(TextDataFormat.Text)) {
                    st = (String)Clipboard.GetText(TextDataFormat.Text);
                }
                else {
                    st = String.Empty;
                }
                if (st != null && st.Length > 0) {
                    if (st.Length > editingTextBox.MaxLength) {
                        st = st.Substring(0, editingTextBox.MaxLength);
                    }
                    editingTextBox.Text = st;
                    editingTextBox.Focus();
                }
            }
        }

        /// <summary>
        /// Opens the current text cell's editor and empties it; the cleared value is stored only
        /// when the edit ends.
        /// </summary>
        public void OnEditClear() {
            if (this.CurrentCell == null) {
                return;
            }
            if (!this.CurrentCell.EditType.Equals(typeof(DataGridViewTextBoxEditingControl)) &&
                !this.CurrentCell.EditType.IsSubclassOf(typeof(DataGridViewTextBoxEditingControl))) {
                return;
            }
            this.BeginEdit(false);
            DataGridViewTextBoxEditingControl editingTextBox = this.EditingControl as DataGridViewTextBoxEditingControl;
            if (editingTextBox != null) {
                editingTextBox.Text = String.Empty;
                editingTextBox.Focus();
            }
        }

        /// <summary>
        /// BeginEdit(true) opens the editor with all of its text selected.
        /// </summary>
        public void OnEditEdit() {
            if (this.CurrentCell == null) {
                return;
            }
            if (!this.CurrentCell.EditType.Equals(typeof(DataGridViewTextBoxEditingControl)) &&
                !this.CurrentCell.EditType.IsSubclassOf(typeof(DataGridViewTextBoxEditingControl))) {
                return;
            }
            this.BeginEdit(true);
        }

        /// <summary>
        /// Columns frozen by the last OnFreezeColumns call; OnUnFreezeColumns unfreezes and forgets
        /// exactly these.
        /// </summary>
        private List<DataGridViewColumn> frozenColumns = new List<DataGridViewColumn>();

        /// <summary>
        /// Moves the selected columns to the front in their current on-screen order and freezes
        /// them. For example, selected columns at display positions 3 and 5 move to positions 0 and
        /// 1. CanFreezeCols reports whether the selection qualifies.
        /// </summary>
        public void OnFreezeColumns() {
            this.frozenColumns.Clear();
            foreach (DataGridViewColumn column in this.SelectedColumns) {
                this.frozenColumns.Add(column);
            }
            ColumnDisplayIndexComparer comparer = new ColumnDisplayIndexComparer();
            this.frozenColumns.Sort(comparer);
            int i;
            for (i = 0; i < this.frozenColumns.Count; i++) {
                this.frozenColumns[i].DisplayIndex = i;
                this.frozenColumns[i].Frozen = true;
            }
        }

        /// <summary>
        /// Unfreezes the columns frozen by OnFreezeColumns and sets each one's DisplayIndex back to
        /// its Index, working from the highest Index down. Columns frozen in other ways stay
        /// frozen.
        /// </summary>
        public void OnUnFreezeColumns() {
            int i;
            for (i = 0; i < this.frozenColumns.Count; i++) {
                this.frozenColumns[i].Frozen = false;
            }
            ColumnIndexComparer comparer = new ColumnIndexComparer();
            this.frozenColumns.Sort(comparer);
            for (i = this.frozenColumns.Count - 1; i >= 0; i--) {
                this.frozenColumns[i].DisplayIndex = this.frozenColumns[i].Index;
            }
            this.frozenColumns.Clear();
        }

        /// <summary>
        /// True when at least one column has Visible false.
        /// </summary>
        public bool AreAnyColumnsHidden() {
            bool result = false;
            foreach (DataGridViewColumn column in this.Columns) {
                if (!column.Visible) {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// True only when no column is frozen yet and the selected columns form one unbroken run on
        /// screen. Hidden or frozen columns between them do not break the run. For example, display
        /// positions 1, 2 and 4 qualify if position 3 is hidden, but 1 and 3 do not if position 2
        /// is visible. An empty selection gives false.
        /// </summary>
        public bool CanFreezeCols() {
            bool result = false;
            foreach (DataGridViewColumn column in this.Columns) {
                if (column.Frozen) {
                    return result;
                }
            }
            List<int> indexes = new List<int>();
            foreach (DataGridViewColumn column in this.SelectedColumns) {
                indexes.Add(column.DisplayIndex);
            }
            indexes.Sort();
            if (indexes.Count == 0) {
                return result;
            }
            bool shouldInit = true;
            int prevIndex = 0;
            int i;
            for (i = 0; i < indexes.Count; i++) {
                int curIndex = indexes[i];
                if (shouldInit) {
                    prevIndex = curIndex;
                    shouldInit = false;
                }
                else {
                    // NextVisableUnfrozenColumn of the previous selected column must be the
                    // current one, which is how gaps of hidden or frozen columns are skipped.
                    if (this.NextVisableUnfrozenColumn(this.FromDispIndex(prevIndex)) != this.FromDispIndex(curIndex)) {
                        return result;
                    }
                    prevIndex = curIndex;
                }
            }
            return true;
        }

        /// <summary>
        /// True when any column is frozen, including columns not frozen through OnFreezeColumns.
        /// </summary>
        public bool CanUnfreezeCols() {
            bool result = false;
            foreach (DataGridViewColumn column in this.Columns) {
                if (column.Frozen) {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Width left for the scrolling columns: client width minus visible row headers, visible
        /// frozen columns with their dividers, and a visible vertical scrollbar, clamped at 0. For
        /// example, 500 - 40 - (100 + 1) - 17 = 342.
        /// </summary>
        public int AvailDispWidth {
            get {
                int rowHeaderWidth = 0;
                if (this.RowHeadersVisible) {
                    rowHeaderWidth = this.RowHeadersWidth;
                }
                foreach (DataGridViewColumn column in this.Columns) {
                    if (column.Visible && column.Frozen) {
                        rowHeaderWidth += column.Width;
                        // The divider is counted for every column except the one at the last
                        // display position.
                        if (column.DisplayIndex < this.ColumnCount - 1) {
                            rowHeaderWidth += column.DividerWidth;
                        }
                    }
                }
                if (this.VerticalScrollBar != null && this.VerticalScrollBar.Visible) {
                    rowHeaderWidth += this.VerticalScrollBar.Width;
                }
                int availWidth = this.ClientSize.Width - rowHeaderWidth;
                if (availWidth < 0) {
                    return 0;
                }
                return availWidth;
            }
        }

        /// <summary>
        /// Total width of the visible unfrozen columns and their dividers, i.e. what the scrolling
        /// area would need to show everything.
        /// </summary>
        public int RequestedDispWidth {
            get {
                int requestedWidth = 0;
                foreach (DataGridViewColumn column in this.Columns) {
                    if (column.Visible && !column.Frozen) {
                        requestedWidth += column.Width;
                        if (column.DisplayIndex < this.ColumnCount - 1) {
                            requestedWidth += column.DividerWidth;
                        }
                    }
                }
                return requestedWidth;
            }
        }

        /// <summary>
        /// How far the scrolling columns can move sideways: requested width minus available width,
        /// or 0 when everything fits or nothing is available. For example, 600 requested and 342
        /// available gives 258.
        /// </summary>
        public int ScrollDispWidth {
            get {
                int scrollDispWidth = 0;
                int availDispWidth = this.AvailDispWidth;
                int requestedDispWidth = this.RequestedDispWidth;
                if (availDispWidth > 0) {
                    int width = requestedDispWidth - availDispWidth;
                    if (width > 0) {
                        scrollDispWidth = width;
                    }
                }
                return scrollDispWidth;
            }
        }

        /// <summary>
        /// Client height minus visible column headers and a visible horizontal scrollbar, clamped
        /// at 0.
        /// </summary>
        public int AvailDispHeight {
            get {
                int availableHeight = this.ClientSize.Height;
                if (this.ColumnHeadersVisible) {
                    availableHeight -= this.ColumnHeadersHeight;
                }
                if (this.HorizontalScrollBar != null && this.HorizontalScrollBar.Visible) {
                    availableHeight -= this.HorizontalScrollBar.Height;
                }
                if (availableHeight < 0) {
                    return 0;
                }
                return availableHeight;
            }
        }

        /// <summary>
        /// Total height of the row area if every row were shown: the visible height plus the part
        /// that can be scrolled away.
        /// </summary>
        public int RequestedDispHeight {
            get {
                return this.AvailDispHeight + this.ScrollDispHeight;
            }
        }

        /// <summary>
        /// Scrollable height, taking row 0's height plus divider as every row's. The last visible
        /// row needs no divider, so one divider is added before dividing. For example, 200 pixels
        /// with 22-pixel rows and no divider shows 9 rows; 30 rows then give (30 - 9) × 22 = 462.
        /// Returns 0 with no rows.
        /// </summary>
        public int ScrollDispHeight {
            get {
                int result = 0;
                int dispHeight = this.AvailDispHeight;
                if (this.RowCount > 0) {
                    int perRowHeight = (this.Rows[0].Height + this.Rows[0].DividerHeight);
                    if (perRowHeight > 0) {
                        int dispRows = (dispHeight + this.Rows[0].DividerHeight) / perRowHeight;
                        int scrollDispRows = this.RowCount - dispRows;
                        if (scrollDispRows < 0) {
                            scrollDispRows = 0;
                        }
                        result = scrollDispRows * perRowHeight;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Client area below the last row when the last row is fully displayed, for painting the
        /// blank space; otherwise an empty rectangle. For example, headers 25, 5 rows of 22 and no
        /// divider give top 135, running to the client bottom minus a visible horizontal scrollbar.
        /// </summary>
        public Rectangle BlankBounds {
            get {
                Rectangle result = new Rectangle();
                if (this.RowCount > 0) {
                    int perRowHeight = (this.Rows[0].Height + this.Rows[0].DividerHeight);
                    if (perRowHeight > 0) {
                        int count = this.DisplayedRowCount(false);
                        // The rectangle is computed only when the fully displayed rows end at the
                        // last row.
                        if (this.FirstDisplayedScrollingRowIndex + count - 1 == this.RowCount - 1) {
                            int top = 0;
                            if (this.ColumnHeadersVisible) {
                                top += this.ColumnHeadersHeight;
                            }
                            top += count * perRowHeight - this.Rows[0].DividerHeight;
                            int bottom = this.ClientSize.Height;
                            if (this.HorizontalScrollBar != null && this.HorizontalScrollBar.Visible) {
                                bottom -= this.HorizontalScrollBar.Height;
                            }
                            if (bottom - top > 0 && this.ClientSize.Width > 0) {
                                result = new Rectangle(0, top, this.ClientSize.Width, bottom - top);
                            }
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Scrolls one row down unless the last row is already first on screen.
        /// FirstDisplayedScrollingRowIndex is -1 when no rows are shown, and all the scroll helpers
        /// below return in that case.
        /// </summary>
        public void ScrollToNextRow() {
            if (this.FirstDisplayedScrollingRowIndex < 0) {
                return;
            }
            int screenRow = this.FirstDisplayedScrollingRowIndex;
            if (screenRow < this.RowCount - 1) {
                this.FirstDisplayedScrollingRowIndex = screenRow + 1;
            }
        }

        /// <summary>
        /// Scrolls one row up unless row 0 is already first on screen.
        /// </summary>
        public void ScrollToPrevRow() {
            if (this.FirstDisplayedScrollingRowIndex < 0) {
                return;
            }
            int screenRow = this.FirstDisplayedScrollingRowIndex;
            if (screenRow > 0) {
                this.FirstDisplayedScrollingRowIndex = screenRow - 1;
            }
        }

        /// <summary>
        /// Advances the first displayed row by one page of fully displayed rows, capped at the last
        /// row.
        /// </summary>
        public void ScrollToNextPage() {
            if (this.FirstDisplayedScrollingRowIndex < 0) {
                return;
            }
            int screenRow = this.FirstDisplayedScrollingRowIndex;
            int displayedRowCount = this.DisplayedRowCount(false);
            screenRow += displayedRowCount;
            if (screenRow >= this.RowCount - 1) {
                screenRow = this.RowCount - 1;
            }
            this.FirstDisplayedScrollingRowIndex = screenRow;
        }

        /// <summary>
        /// Moves the first displayed row back by one page of fully displayed rows, not below row 0.
        /// </summary>
        public void ScrollToPrevPage() {
            if (this.FirstDisplayedScrollingRowIndex < 0) {
                return;
            }
            int screenRow = this.FirstDisplayedScrollingRowIndex;
            int displayedRowCount = this.DisplayedRowCount(false);
            screenRow -= displayedRowCount;
            if (screenRow < 0) {
                screenRow = 0;
            }
            this.FirstDisplayedScrollingRowIndex = screenRow;
        }

        /// <summary>
        /// Turns a pixel offset into a first displayed row using row 0's height, the inverse of
        /// VScrolBarPos. For example, pos 100 with 22-pixel rows scrolls to row 4; offsets past the
        /// end go to the last row.
        /// </summary>
        public void ScrollToRowAtPos(int pos) {
            if (this.FirstDisplayedScrollingRowIndex < 0) {
                return;
            }
            if (pos < 0) {
                return;
            }
            if (this.RowCount > 0) {
                int perRowHeight = (this.Rows[0].Height + this.Rows[0].DividerHeight);
                if (perRowHeight > 0) {
                    int rowIndex = pos / perRowHeight;
                    if (rowIndex > this.RowCount - 1) {
                        rowIndex = this.RowCount - 1;
                    }
                    this.FirstDisplayedScrollingRowIndex = rowIndex;
                }
            }
        }

        /// <summary>
        /// Pixel offset of the first displayed row, with every row taken as row 0's height plus
        /// divider, e.g. row 4 with 22-pixel rows gives 88; 0 when there are no rows.
        /// </summary>
        public int VScrolBarPos {
            get {
                int result = 0;
                if (this.RowCount > 0) {
                    int perRowHeight = (this.Rows[0].Height + this.Rows[0].DividerHeight);
                    if (this.FirstDisplayedScrollingRowIndex >= 0) {
                        result = this.FirstDisplayedScrollingRowIndex * perRowHeight;
                    }
                }
                if (result < 0) {
                    return 0;
                }
                return result;
            }
        }

        /// <summary>
        /// True for a valid column index whose column is visible and not frozen, i.e. one that
        /// takes part in horizontal scrolling.
        /// </summary>
        private bool IsVisableUnfrozenColumn(int colIndex) {
            if (colIndex < 0 || colIndex >= this.ColumnCount) {
                return false;
            }
            DataGridViewColumn column = this.Columns[colIndex];
            bool result = (column.Visible && !column.Frozen);
            return result;
        }

        /// <summary>
        /// Walks left in display order from colIndex and returns the Index of the nearest visible
        /// unfrozen column, or -1 if there is none or colIndex is out of range.
        /// </summary>
        private int PrevVisableUnfrozenColumn(int colIndex) {
            int index = (-1);
            if (colIndex < 0 || colIndex >= this.ColumnCount) {
                return index;
            }
            int curDisplayIndex = this.Columns[colIndex].DisplayIndex;
            while (curDisplayIndex > 0) {
                curDisplayIndex--;
                colIndex = this.FromDispIndex(curDisplayIndex);
                if (this.IsVisableUnfrozenColumn(colIndex)) {
                    index = colIndex;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Walks right in display order from colIndex and returns the Index of the nearest visible
        /// unfrozen column, or -1 if there is none or colIndex is out of range.
        /// </summary>
        private int NextVisableUnfrozenColumn(int colIndex) {
            int index = (-1);
            if (colIndex < 0 || colIndex >= this.ColumnCount) {
                return index;
            }
            int curDisplayIndex = this.Columns[colIndex].DisplayIndex;
            while (curDisplayIndex < this.ColumnCount - 1) {
                curDisplayIndex++;
                colIndex = this.FromDispIndex(curDisplayIndex);
                if (this.IsVisableUnfrozenColumn(colIndex)) {
                    index = colIndex;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Scrolls left by one column. If the first scrolling column is partly cut off, its hidden
        /// part is revealed first; otherwise the offset drops by the previous visible unfrozen
        /// column's width plus divider. The offset never goes below 0.
        /// </summary>
        public void ScrollToPrevColumn() {
            int colIndex = this.FirstDisplayedScrollingColumnIndex;
            if (colIndex < 0 || colIndex >= this.ColumnCount) {
                return;
            }
            int hor = 0;
            if (this.FirstDisplayedScrollingColumnHiddenWidth > 0) {
                hor = this.HorizontalScrollingOffset - this.FirstDisplayedScrollingColumnHiddenWidth;
                this.HorizontalScrollingOffset = (hor >= 0 ? hor : 0);
                return;
            }
            int prevViewColIndex = this.PrevVisableUnfrozenColumn(colIndex);
            if (prevViewColIndex != (-1)) {
                int width = this.Columns[prevViewColIndex].Width + this.Columns[prevViewColIndex].DividerWidth;
                if (width < 0) {
                    width = 0;
                }
                hor = this.HorizontalScrollingOffset - width;
                this.HorizontalScrollingOffset = (hor >= 0 ? hor : 0);
            }
        }

        /// <summary>
        /// Scrolls right so the next column becomes first, by adding the part of the current first
        /// column still shown. For example, offset 30 with a 120-pixel column, 1-pixel divider and
        /// 30 hidden pixels gives 30 + 121 - 30 = 121. Without a next column it scrolls to the end
        /// instead.
        /// </summary>
        public void ScrollToNextColumn() {
            int colIndex = this.FirstDisplayedScrollingColumnIndex;
            if (colIndex < 0 || colIndex >= this.ColumnCount) {
                return;
            }
            int nextViewColIndex = this.NextVisableUnfrozenColumn(colIndex);
            int hor = 0;
            if (nextViewColIndex != (-1)) {
                DataGridViewColumn column = this.Columns[colIndex];
                hor = this.HorizontalScrollingOffset + column.Width + column.DividerWidth - this.FirstDisplayedScrollingColumnHiddenWidth;
                this.HorizontalScrollingOffset = (hor >= 0 ? hor : 0);
            }
            else {
                // Maximum - LargeChange + 1 is the largest value a scrollbar can be dragged to,
                // i.e. the end of the scroll range.
                hor = this.HorizontalScrollBar.Maximum - this.HorizontalScrollBar.LargeChange + 1;
                this.HorizontalScrollingOffset = (hor >= 0 ? hor : 0);
            }
        }

        /// <summary>
        /// Index of the visible column shown leftmost, whatever its Index, or -1 when no column is
        /// visible.
        /// </summary>
        public int FirstVisibleColumn {
            get {
                DataGridViewColumn column = null;
                foreach (DataGridViewColumn col in this.Columns) {
                    if (col.Visible) {
                        if (column == null) {
                            column = col;
                        }
                        else if (col.DisplayIndex < column.DisplayIndex) {
                            column = col;
                        }
                    }
                }
                if (column != null) {
                    return column.Index;
                }
                return -1;
            }
        }

        /// <summary>
        /// Backing delegate for BlankAreaNeedRedrawed, raised during left-button drags and on
        /// left-button release.
        /// </summary>
        private event HandledEventHandler blankAreaNeedRedrawed;

        public event HandledEventHandler BlankAreaNeedRedrawed {
            add {
                this.blankAreaNeedRedrawed += value;
            }
            remove {
                this.blankAreaNeedRedrawed -= value;
            }
        }

        private void OnBlankAreaNeedRedrawed() {
            HandledEventArgs e = new HandledEventArgs();
            if (e != null && this.blankAreaNeedRedrawed != null) {
                this.blankAreaNeedRedrawed(this, e);
            }
        }

        /// <summary>
        /// Reorder mode covers a press-drag-release on an already selected column header;
        /// isInRowSelection marks a row-header drag whose RowSelectionChanged is held back until
        /// mouse up.
        /// </summary>
        private bool isInColumnReorderMode = false;
        private int indexOfColumnReordering = -1;
        private bool isInRowSelection = false;

        /// <summary>
        /// Before the base handling, the selection mode follows what the left button pressed: cells
        /// select cells, row and top-left headers select rows, and column headers select columns.
        /// The current cell is remembered so it can be put back afterwards.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e) {
            DataGridViewCell pendingCurrentCell = this.CurrentCell;
            if (e.Button == MouseButtons.Left) {
                DataGridView.HitTestInfo hitTest = this.HitTest(e.X, e.Y);
                switch (hitTest.Type) {
                    case DataGridViewHitTestType.Cell:
                        this.SetSelectionMode(DataGridViewSelectionMode.CellSelect);
                        break;
                    case DataGridViewHitTestType.ColumnHeader: {
                            // The first press on a column header only switches to column
                            // selection; a later one can start reordering.
                            if (this.SelectionMode != DataGridViewSelectionMode.ColumnHeaderSelect) {
                                this.SetSelectionMode(DataGridViewSelectionMode.ColumnHeaderSelect);
                            }
                            else {
                                int columnIndex = hitTest.ColumnIndex;
                                // A plain press, without Ctrl or Shift, on the one selected column
                                // enters reorder mode. The grid switches to cell selection and the
                                // column is marked selected again so it stays highlighted.
                                if (columnIndex >= 0 && columnIndex < this.ColumnCount &&
                                    this.SelectedColumns.Count == 1 && this.Columns[columnIndex].Selected &&
                                    (Control.ModifierKeys & Keys.Control) != Keys.Control && (Control.ModifierKeys & Keys.Shift) != Keys.Shift) {
                                    this.isInColumnReorderMode = true;
                                    this.indexOfColumnReordering = columnIndex;
                                    this.SelectionMode = DataGridViewSelectionMode.CellSelect;
                                    this.SetSelectedColumnCore(columnIndex, true);
                                }
                            }
                        }
                        break;
                    case DataGridViewHitTestType.RowHeader:
                        this.SetSelectionMode(DataGridViewSelectionMode.RowHeaderSelect);
                        break;
                    case DataGridViewHitTestType.TopLeftHeader:
                        this.SetSelectionMode(DataGridViewSelectionMode.RowHeaderSelect);
                        break;
                }
            }
            base.OnMouseDown(e);
            // In column selection or reorder mode a header press must not move the current cell,
            // so if the base handler moved it, SetCurrentCellAddressCore puts it back without
            // validating or changing the anchor.
            if (this.SelectionMode == DataGridViewSelectionMode.ColumnHeaderSelect || this.isInColumnReorderMode) {
                if (pendingCurrentCell != null && pendingCurrentCell != this.CurrentCell) {
                    this.SetCurrentCellAddressCore(pendingCurrentCell.ColumnIndex, pendingCurrentCell.RowIndex, false, false, false);
                }
            }
        }
        /// <summary>
        /// A right click with no other button held moves focus before the base raises MouseClick. A
        /// cell becomes current without losing the selection; a column header or row header
        /// switches selection mode and selects the clicked column or row if nothing is selected. A
        /// row header also moves the current cell to that row's first visible column. If the move
        /// fails, base.OnMouseClick is skipped.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                if ((int)Control.MouseButtons == 0 || Control.MouseButtons == MouseButtons.Right) {
                    DataGridView.HitTestInfo hitTest = this.HitTest(e.X, e.Y);
                    switch (hitTest.Type) {
                        case DataGridViewHitTestType.TopLeftHeader:
                            break;
                        case DataGridViewHitTestType.Cell:
                            if (!this.SetCurrentCellAndKeepSelection(hitTest.ColumnIndex, hitTest.RowIndex, true)) {
                                return;
                            }
                            break;
                        case DataGridViewHitTestType.ColumnHeader:
                            if (this.SelectionMode != DataGridViewSelectionMode.ColumnHeaderSelect) {
                                this.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
                            }
                            if (this.SelectedColumns.Count == 0) {
                                this.Columns[hitTest.ColumnIndex].Selected = true;
                            }
                            break;
                        case DataGridViewHitTestType.RowHeader:
                            if (this.SelectionMode != DataGridViewSelectionMode.RowHeaderSelect) {
                                this.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
                            }
                            if (this.SelectedRows.Count == 0) {
                                this.Rows[hitTest.RowIndex].Selected = true;
                            }
                            int firstVisibleColumn = this.FirstVisibleColumn;
                            if (firstVisibleColumn == -1) {
                                return;
                            }
                            if (!this.SetCurrentCellAndKeepSelection(firstVisibleColumn, hitTest.RowIndex, true)) {
                                return;
                            }
                            break;
                    }
                }
            }
            base.OnMouseClick(e);
        }

        /// <summary>
        /// Same current-cell restore as OnMouseDown while dragging over headers; during any
        /// left-button drag the blank area is flagged for redrawing.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e) {
            DataGridViewCell pendingCurrentCell = this.CurrentCell;
            base.OnMouseMove(e);
            if (this.SelectionMode == DataGridViewSelectionMode.ColumnHeaderSelect || this.isInColumnReorderMode) {
                if (pendingCurrentCell != null && pendingCurrentCell != this.CurrentCell) {
                    this.SetCurrentCellAddressCore(pendingCurrentCell.ColumnIndex, pendingCurrentCell.RowIndex, false, false, false);
                }
            }
            if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left) {
                this.OnBlankAreaNeedRedrawed();
            }
        }
        /// <summary>
        /// Ends reorder mode by going back to column selection and reselecting the column that was
        /// dragged. It also raises the one RowSelectionChanged that OnSelectionChanged held back
        /// during a row-header drag.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);
            if (this.isInColumnReorderMode) {
                this.isInColumnReorderMode = false;
                this.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
                if (this.indexOfColumnReordering >= 0 && this.indexOfColumnReordering < this.ColumnCount) {
                    this.Columns[this.indexOfColumnReordering].Selected = true;
                }
                this.indexOfColumnReordering = -1;
            }
            if (this.isInRowSelection) {
                if (this.SelectionMode == DataGridViewSelectionMode.RowHeaderSelect) {
                    this.OnRowSelectionChanged(new EventArgs());
                }
                this.isInRowSelection = false;
            }
            if (e.Button == MouseButtons.Left) {
                this.OnBlankAreaNeedRedrawed();
            }
        }

        /// <summary>
        /// Backing delegate for RowSelectionChanged; raised only through OnRowSelectionChanged,
        /// which checks the lock counter and the reentrancy flag.
        /// </summary>
        private event EventHandler rowSelectionChanged;

        public event EventHandler RowSelectionChanged {
            add {
                this.rowSelectionChanged += value;
            }
            remove {
                this.rowSelectionChanged -= value;
            }
        }

        /// <summary>
        /// Lock counter for RowSelectionChanged: each disable adds one, each enable takes one away,
        /// and the event fires only at 0, so calls must be paired.
        /// </summary>
        private int cbRSCLocks = 0;

        /// <summary>
        /// Returns the counter after the change, e.g. disable, disable, enable leaves 1 and the
        /// event still blocked.
        /// </summary>
        public int EnableRowSelectionChangedEvent(bool enabled) {
            if (enabled == true) {
                this.cbRSCLocks--;
            }
            else {
                this.cbRSCLocks++;
            }
            return this.cbRSCLocks;
        }

        /// <summary>
        /// Set while RowSelectionChanged handlers run, so a selection change made inside a handler
        /// does not raise the event again.
        /// </summary>
        private bool isHandlingRowSelectionChanged = false;

        /// <summary>
        /// Raises RowSelectionChanged unless locked or already inside a handler; exceptions from
        /// handlers are swallowed.
        /// </summary>
        public void OnRowSelectionChanged(EventArgs e) {
            if (this.cbRSCLocks != 0) {
                return;
            }
            if (!this.isHandlingRowSelectionChanged) {
                this.isHandlingRowSelectionChanged = true;
                try {
                    if (this.rowSelectionChanged != null && e != null) {
                        this.rowSelectionChanged(this, e);
                    }
                }
                catch (System.Exception) {
                }
                finally {
                    this.isHandlingRowSelectionChanged = false;
                }
            }
        }

        /// <summary>
        /// In row selection mode the change is reported at once for keyboard or code changes. While
        /// the left button is held it is deferred to OnMouseUp, so a drag across rows raises one
        /// event instead of one per row.
        /// </summary>
        protected override void OnSelectionChanged(EventArgs e) {
            base.OnSelectionChanged(e);
            if (this.SelectionMode == DataGridViewSelectionMode.RowHeaderSelect) {
                if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left) {
                    this.isInRowSelection = true;
                }
                else {
                    this.OnRowSelectionChanged(new EventArgs());
                }
            }
        }

        /// <summary>
        /// Raises the row validation events for the current row by calling OnRowValidating and then
        /// OnRowValidated only if it was not cancelled. Returns false when cancelled, and true when
        /// it was not or when there is no current cell.
        /// </summary>
        public bool ValidateCurrentRow() {
            DataGridViewCell currentCell = this.CurrentCell;
            if (currentCell != null) {
                DataGridViewCellCancelEventArgs ce = new DataGridViewCellCancelEventArgs(currentCell.ColumnIndex, currentCell.RowIndex);
                this.OnRowValidating(ce);
                if (!ce.Cancel) {
                    DataGridViewCellEventArgs dce = new DataGridViewCellEventArgs(currentCell.ColumnIndex, currentCell.RowIndex);
                    this.OnRowValidated(dce);
                }
                return (!ce.Cancel);
            }
            return true;
        }

        /// <summary>
        /// Maps a display position to a column Index by linear search; -1 when out of range or not
        /// found.
        /// </summary>
        public int FromDispIndex(int dispIndex) {
            if (dispIndex < 0 || dispIndex >= this.ColumnCount) {
                return (-1);
            }
            int index = (-1);
            foreach (DataGridViewColumn column in this.Columns) {
                if (column.DisplayIndex == dispIndex) {
                    index = column.Index;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Scrolls the fewest rows needed to bring rowIndex fully into view. A row above the view
        /// becomes the first row; a row below becomes the last fully displayed one, e.g. 10
        /// displayed rows and row 25 make 16 the first.
        /// </summary>
        public void DisplayRow(int rowIndex) {
            if (rowIndex < 0 || rowIndex >= this.RowCount) {
                return;
            }
            int screenRow = this.FirstDisplayedScrollingRowIndex;
            if (screenRow < 0) {
                return;
            }
            int displayedRowCount = this.DisplayedRowCount(false);
            if (rowIndex >= screenRow && rowIndex < screenRow + displayedRowCount) {
                return;
            }
            if (rowIndex < screenRow) {
                this.FirstDisplayedScrollingRowIndex = rowIndex;
            }
            else {
                int r = (rowIndex - displayedRowCount + 1);
                if (r < 0) {
                    r = 0;
                }
                this.FirstDisplayedScrollingRowIndex = r;
            }
        }

        /// <summary>
        /// Scrolls horizontally until the column is fully visible, doing nothing for hidden, frozen
        /// or already fully shown columns. A column left of the first scrolling column becomes
        /// first; one to the right becomes the rightmost fully visible column, or first when it is
        /// wider than the available width.
        /// </summary>
        public void DisplayColumn(int columnIndex) {
            if (columnIndex < 0 || columnIndex >= this.ColumnCount) {
                return;
            }
            if (!this.Columns[columnIndex].Visible || this.Columns[columnIndex].Frozen) {
                return;
            }
            if (this.FirstDisplayedScrollingColumnIndex < 0) {
                return;
            }
            int hor;
            int availableWidth = this.AvailDispWidth;
            if (availableWidth <= 0) {
                return;
            }
            Rectangle rect = this.GetColumnDisplayRectangle(columnIndex, true);
            // With cutOverflow true the display rectangle is clipped to the visible area, so a
            // full-width rectangle means the column is already entirely shown.
            if (rect.Width == this.Columns[columnIndex].Width) {
                return;
            }
            // For a first column that is partly cut off, removing its hidden width brings its left
            // edge into view.
            if (columnIndex == this.FirstDisplayedScrollingColumnIndex) {
                hor = this.HorizontalScrollingOffset - this.FirstDisplayedScrollingColumnHiddenWidth;
                this.HorizontalScrollingOffset = (hor >= 0 ? hor : 0);
                return;
            }
            int tmpViewColIndex = this.FirstDisplayedScrollingColumnIndex;
            // Walks back column by column from the first one, subtracting each width and divider,
            // until the target is reached; the offset then puts the target's left edge at the left
            // of the scrolling area.
            if (this.Columns[columnIndex].DisplayIndex < this.Columns[tmpViewColIndex].DisplayIndex) {
                hor = this.HorizontalScrollingOffset - this.FirstDisplayedScrollingColumnHiddenWidth;
                bool bFlag = false;
                do {
                    tmpViewColIndex = this.PrevVisableUnfrozenColumn(tmpViewColIndex);
                    if (tmpViewColIndex < 0) {
                        bFlag = true;
                        break;
                    }
                    hor -= this.Columns[tmpViewColIndex].Width + this.Columns[tmpViewColIndex].DividerWidth;
                } while (tmpViewColIndex != columnIndex);
                if (bFlag == true) {
                    return;
                }
                this.HorizontalScrollingOffset = (hor >= 0 ? hor : 0);
            }
            else if (this.Columns[columnIndex].DisplayIndex > this.Columns[tmpViewColIndex].DisplayIndex) {
                // Finds the offset that would make the target the first column, then pulls it back
                // so the target ends at the right edge. For example, offset 0, A 100+1, B 150+1,
                // target C 200+1 and 300 available: 252 - (300 - 201) = 153, so C spans 99 to 300.
                hor = this.HorizontalScrollingOffset;
                hor += this.Columns[tmpViewColIndex].Width + this.Columns[tmpViewColIndex].DividerWidth - this.FirstDisplayedScrollingColumnHiddenWidth;
                bool bFlag = false;
                while (true) {
                    tmpViewColIndex = this.NextVisableUnfrozenColumn(tmpViewColIndex);
                    if (tmpViewColIndex < 0) {
                        bFlag = true;
                        break;
                    }
                    if (tmpViewColIndex == columnIndex) {
                        break;
                    }
                    hor += this.Columns[tmpViewColIndex].Width;
                    if (this.Columns[tmpViewColIndex].DisplayIndex < this.ColumnCount - 1) {
                        hor += this.Columns[tmpViewColIndex].DividerWidth;
                    }
                }
                if (bFlag == true) {
                    return;
                }
                int cellTotalDispWidth = this.Columns[columnIndex].Width;
                if (this.Columns[columnIndex].DisplayIndex < this.ColumnCount - 1) {
                    cellTotalDispWidth += this.Columns[tmpViewColIndex].DividerWidth;
                }
                if (cellTotalDispWidth >= availableWidth) {
                    this.HorizontalScrollingOffset = (hor >= 0 ? hor : 0);
                    return;
                }
                hor -= (availableWidth - cellTotalDispWidth);
                this.HorizontalScrollingOffset = (hor >= 0 ? hor : 0);
            }
        }

        /// <summary>
        /// Brings the cell into view both ways, with layout suspended between the column and row
        /// scrolls; hidden cells and invalid indexes are ignored.
        /// </summary>
        public void DisplayCell(int columnIndex, int rowIndex) {
            if (columnIndex < 0 || columnIndex >= this.ColumnCount ||
                rowIndex < 0 || rowIndex >= this.RowCount) {
                return;
            }
            if (!this[columnIndex, rowIndex].Visible) {
                return;
            }
            this.SuspendLayout();
            this.DisplayColumn(columnIndex);
            this.DisplayRow(rowIndex);
            this.ResumeLayout();
        }

        /// <summary>
        /// Scrolls the current cell into view; nothing happens without one.
        /// </summary>
        public void DisplayCurrentCell() {
            if (this.CurrentCell != null) {
                this.DisplayCell(this.CurrentCell.ColumnIndex, this.CurrentCell.RowIndex);
            }
        }

        /// <summary>
        /// Reports the current cell's column and row, or -1 for both and false when there is none.
        /// </summary>
        public bool GetCurrentCell(out int columnIndex, out int rowIndex) {
            columnIndex = (-1);
            rowIndex = (-1);
            DataGridViewCell currentCell = this.CurrentCell;
            if (currentCell != null) {
                columnIndex = currentCell.ColumnIndex;
                rowIndex = currentCell.RowIndex;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Makes the cell current through the CurrentCell property, which scrolls it into view and
        /// can raise validation; an exception there gives false. forceDisplay only matters when the
        /// cell is already current.
        /// </summary>
        public bool SetCurrentCell(int columnIndex, int rowIndex, bool forceDisplay) {
            bool result = false;
            if (columnIndex < 0 || columnIndex >= this.ColumnCount) {
                return result;
            }
            if (rowIndex < 0 || rowIndex >= this.RowCount) {
                return result;
            }
            try {
                DataGridViewCell currentCell = this[columnIndex, rowIndex];
                if (this.CurrentCell != currentCell) {
                    this.CurrentCell = currentCell;
                }
                else if (forceDisplay == true) {
                    this.DisplayCell(columnIndex, rowIndex);
                }
                result = true;
            }
            catch (System.Exception) {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Moves the current cell, with validation, without touching the selection anchor, so
        /// existing row or column selections survive. When the selection was at most one cell, that
        /// single selected cell moves along with the current cell. Returns false for invalid
        /// indexes or a failed move.
        /// </summary>
        public bool SetCurrentCellAndKeepSelection(int columnIndex, int rowIndex, bool forceDisplay) {
            bool result = false;
            if (columnIndex < 0 || columnIndex >= this.ColumnCount) {
                return result;
            }
            if (rowIndex < 0 || rowIndex >= this.RowCount) {
                return result;
            }
            DataGridViewCell currentCell = this[columnIndex, rowIndex];
            if (currentCell == this.CurrentCell) {
                result = true;
            }
            else {
                try {
                    result = this.SetCurrentCellAddressCore(columnIndex, rowIndex, false, true, false);
                }
                catch (System.Exception) {
                    result = false;
                }
            }
            if (result == true) {
                if (forceDisplay == true) {
                    this.DisplayCurrentCell();
                }
                if (this.SelectedColumns.Count <= 0 && this.SelectedRows.Count <= 0 && this.SelectedCells.Count <= 1) {
                    if (this.SelectedCells.Count == 1) {
                        this.SelectedCells[0].Selected = false;
                    }
                    if (this.CurrentCell != null) {
                        this.CurrentCell.Selected = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Assigns SelectionMode only on a change, because assigning it can also change the
        /// selection.
        /// </summary>
        public void SetSelectionMode(DataGridViewSelectionMode m) {
            if (this.SelectionMode != m) {
                this.SelectionMode = m;
            }
        }

        /// <summary>
        /// Re-measures row 0. If its height changed, the new height goes into RowTemplate and every
        /// row is recreated by ReloadAllRows; if that fails, the template and row 0 get their old
        /// heights back. Returns false with no rows or no template.
        /// </summary>
        public bool ResizeAllRows() {
            if (this.RowCount <= 0) {
                return false;
            }
            DataGridViewRow rowTemplate = this.RowTemplate;
            if (rowTemplate == null) {
                return false;
            }
            int oldH = this.Rows[0].Height;
            this.AutoResizeRow(0);
            if (oldH != this.Rows[0].Height) {
                int oldRowTemplateHeight = rowTemplate.Height;
                rowTemplate.Height = this.Rows[0].Height;
                bool resized = this.ReloadAllRows();
                if (!resized) {
                    rowTemplate.Height = oldRowTemplateHeight;
                    this.Rows[0].Height = oldH;
                }
                return resized;
            }
            return true;
        }
        /// <summary>
        /// Sets top and bottom header padding adding up to the gap between row 0's height and the
        /// header height without padding. For example, row 25 and header 20 give top 2 and bottom
        /// 3; a header as tall as the row gets no padding.
        /// </summary>
        public void SetColumnHeadersHeight() {
            if (this.RowCount <= 0) {
                return;
            }
            if (!this.ColumnHeadersVisible) {
                return;
            }
            DataGridViewCellStyle columnHeadersDefaultCellStyle = this.ColumnHeadersDefaultCellStyle;
            if (columnHeadersDefaultCellStyle != null) {
                int rowH = this.Rows[0].Height;
                int headerH = this.ColumnHeadersHeight;
                Padding padding = columnHeadersDefaultCellStyle.Padding;
                headerH -= (padding.Top + padding.Bottom);
                if (rowH <= headerH) {
                    padding.Top = padding.Bottom = 0;
                }
                else {
                    padding.Top = (rowH - headerH) / 2;
                    padding.Bottom = rowH - headerH - padding.Top;
                }
                columnHeadersDefaultCellStyle.Padding = padding;
            }
        }
        /// <summary>
        /// Sets the row header width to 1.4 times row 0's height, or the column header height when
        /// there are no rows, e.g. 22 × 1.4 = 30.8, which Convert.ToInt32 rounds to 31.
        /// </summary>
        public void SetRowHeadersWidth() {
            if (!this.RowHeadersVisible) {
                return;
            }
            int h = 0;
            if (this.RowCount > 0) {
                h = this.Rows[0].Height;
            }
            else {
                h = this.ColumnHeadersHeight;
            }
            int newWidth = Convert.ToInt32(h * 1.4f);
            this.RowHeadersWidth = newWidth;
        }

        /// <summary>
        /// Guards ReloadAllRows against being entered again while it is recreating rows.
        /// </summary>
        private bool isRowsReloading = false;

        /// <summary>
        /// Recreates all rows at the current count so they pick up RowTemplate changes, keeping the
        /// current cell, scroll position and marked rows. Scroll tracking is unhooked during the
        /// clear and refill, so listeners get one range-changed event at the end. Returns false if
        /// it is already running or the current cell cannot be cleared, for example when a pending
        /// edit fails to commit.
        /// </summary>
        public bool ReloadAllRows() {
            if (this.isRowsReloading) {
                return false;
            }
            this.isRowsReloading = true;
            int oldCurCol, oldCurRow;
            this.GetCurrentCell(out oldCurCol, out oldCurRow);
            try {
                this.CurrentCell = null;
            }
            catch (System.Exception) {
                this.isRowsReloading = false;
                return false;
            }
            int recCount = this.RowCount;
            if (recCount > 0) {
                int oldDispRow = this.FirstDisplayedScrollingRowIndex;
                int[] savedMarkedRows;
                // Marks are held as row objects that Rows.Clear discards, so they are saved by
                // index and applied again to the new rows.
                this.SaveAllMarkedRows(out savedMarkedRows);
                if (this.IsScrollBarsInit) {
                    this.TermScrollBars();
                }
                this.Rows.Clear();
                // recCount already includes any new-row placeholder, so the same number of rows is
                // recreated.
                this.RowCount = recCount;
                this.InitScrollBars();
                if (oldDispRow >= 0) {
                    this.FirstDisplayedScrollingRowIndex = oldDispRow;
                }
                this.OnVScrollBarRangeChanged();
                this.SetCurrentCellAndKeepSelection(oldCurCol, oldCurRow, false);
                this.RestoreAllMarkedRows(savedMarkedRows);
            }
            this.isRowsReloading = false;
            return true;
        }

        /// <summary>
        /// Creates a single row and auto-sizes it to measure its height, stores that height in
        /// RowTemplate, then creates recCount rows, plus one when the placeholder is on. Returns
        /// false for a negative count, for zero rows in all, or if setting RowCount throws.
        /// </summary>
        public bool LoadAllRows(int recCount) {
            if (recCount < 0) {
                return false;
            }
            int rows = (this.AllowUserToAddRows == true ? recCount + 1 : recCount);
            if (rows <= 0) {
                return false;
            }
            this.RowCount = 1;
            this.AutoResizeRow(0);
            int rowH = this.Rows[0].Height;
            DataGridViewRow rowTemplate = this.RowTemplate;
            if (rowTemplate != null) {
                rowTemplate.Height = rowH;
            }
            this.Rows.Clear();
            try {
                this.RowCount = rows;
            }
            catch (System.Exception) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Like LoadAllRows but without re-measuring the height; existing rows stay, and rows are
        /// added or removed to reach the count.
        /// </summary>
        public bool SetRowCount(int recCount) {
            if (recCount < 0) {
                return false;
            }
            int rows = (this.AllowUserToAddRows == true ? recCount + 1 : recCount);
            if (rows <= 0) {
                return false;
            }
            try {
                this.RowCount = rows;
            }
            catch (System.Exception) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The Move methods clamp to the valid row range and keep the current column; MoveTo does
        /// the work.
        /// </summary>
        public void MoveFirst() {
            if (this.RowCount <= 0) {
                return;
            }
            this.MoveTo(0);
        }

        public void MoveLast() {
            if (this.RowCount <= 0) {
                return;
            }
            this.MoveTo(this.RowCount - 1);
        }

        public void MovePrev() {
            if (this.RowCount <= 0) {
                return;
            }
            int rowIndex = (-1);
            if (this.CurrentCell != null) {
                rowIndex = this.CurrentCell.RowIndex;
            }
            // Without a current cell both MovePrev and MoveNext go to row 0; MovePrev from row 0
            // stays there after MoveTo clamps.
            int rowIndexDest = (rowIndex == -1 ? 0 : rowIndex - 1);
            this.MoveTo(rowIndexDest);
        }

        public void MoveNext() {
            if (this.RowCount <= 0) {
                return;
            }
            int rowIndex = (-1);
            if (this.CurrentCell != null) {
                rowIndex = this.CurrentCell.RowIndex;
            }
            int rowIndexDest = (rowIndex == -1 ? 0 : rowIndex + 1);
            this.MoveTo(rowIndexDest);
        }

        /// <summary>
        /// Makes the given row current in the same column as the current cell, or column 0 when
        /// there is none, and scrolls it into view; a row that is already current is only scrolled
        /// into view.
        /// </summary>
        public void MoveTo(int rowIndex) {
            if (this.RowCount <= 0) {
                return;
            }
            if (rowIndex < 0) {
                rowIndex = 0;
            }
            if (rowIndex >= this.RowCount) {
                rowIndex = this.RowCount - 1;
            }
            int iSelRow = (-1);
            int iSelCol = 0;
            if (this.CurrentCell != null) {
                iSelRow = this.CurrentCell.RowIndex;
                iSelCol = this.CurrentCell.ColumnIndex;
            }
            if (iSelRow == rowIndex) {
                this.DisplayCurrentCell();
            }
            else {
                DataGridViewCell tmpCurrentCell = this[iSelCol, rowIndex];
                if (tmpCurrentCell != null) {
                    this.CurrentCell = tmpCurrentCell;
                    this.DisplayCurrentCell();
                }
            }
        }

        /// <summary>
        /// Glyph drawn in row headers of modified rows and in the top-left cell while
        /// GridHeaderModified is set; null turns the glyphs off.
        /// </summary>
        private Image modifiedImage = null;

        /// <summary>
        /// A Bitmap is changed in place: the color of its top-left pixel becomes transparent
        /// everywhere in the image. The visible headers and the top-left cell are then repainted.
        /// </summary>
        public Image ModifiedImage {
            get {
                return this.modifiedImage;
            }
            set {
                if (this.modifiedImage == value) {
                    return;
                }
                this.modifiedImage = value;
                if (this.modifiedImage is Bitmap) {
                    Bitmap bmp = (this.modifiedImage as Bitmap);
                    if (bmp != null) {
                        Color background = bmp.GetPixel(0, 0);
                        bmp.MakeTransparent(background);
                    }
                }
                this.InvalidateRowHeaders();
                this.InvalidateCell(-1, -1);
            }
        }

        /// <summary>
        /// Row indexes marked as modified, stored as boxed ints without duplicates; IndexOf
        /// compares them by value.
        /// </summary>
        private ArrayList modifiedRows = new ArrayList();

        public void ClearModifiedRows() {
            if (this.modifiedRows == null) {
                return;
            }
            this.modifiedRows.Clear();
            this.InvalidateRowHeaders();
        }

        /// <summary>
        /// Adds a valid index once and repaints its header; repeated or out-of-range calls do
        /// nothing.
        /// </summary>
        public void AddModifiedRow(int rowIndex) {
            if (this.modifiedRows == null) {
                return;
            }
            if (rowIndex < 0 || rowIndex >= this.RowCount) {
                return;
            }
            if (this.IsRowModified(rowIndex) == true) {
                return;
            }
            this.modifiedRows.Add(rowIndex);
            this.InvalidateCell(-1, rowIndex);
        }

        /// <summary>
        /// Unmarks a row and repaints its header; unknown rows are ignored.
        /// </summary>
        public void RemoveModifedRow(int rowIndex) {
            if (this.modifiedRows == null) {
                return;
            }
            if (rowIndex < 0 || rowIndex >= this.RowCount) {
                return;
            }
            int index = this.modifiedRows.IndexOf(rowIndex);
            if (index >= 0) {
                this.modifiedRows.RemoveAt(index);
                this.InvalidateCell(-1, rowIndex);
            }
        }

        /// <summary>
        /// False for indexes out of range, so a mark left beyond the current row count reads as
        /// unmodified.
        /// </summary>
        public bool IsRowModified(int rowIndex) {
            if (this.modifiedRows == null) {
                return false;
            }
            if (rowIndex < 0 || rowIndex >= this.RowCount) {
                return false;
            }
            int index = this.modifiedRows.IndexOf(rowIndex);
            return (index >= 0);
        }

        /// <summary>
        /// Updates the stored indexes after rows are deleted: deleted rows lose their mark and
        /// later rows move up. Deletions are handled from the highest index down. For example,
        /// marks {2,5,7} with deletions {3,5}: 7 becomes 6 and 5 is removed, then 6 becomes 5,
        /// leaving {2,5}. The caller's array is sorted in place.
        /// </summary>
        public void ChangeModifiedRows(int[] deletedRows) {
            if (deletedRows == null) {
                return;
            }
            if (this.modifiedRows == null) {
                return;
            }
            Array.Sort(deletedRows);
            for (int i = deletedRows.Length - 1; i >= 0; i--) {
                for (int j = 0; j < this.modifiedRows.Count; j++) {
                    object tmp = this.modifiedRows[j];
                    if (tmp is int) {
                        int oldRow = (int)tmp;
                        if (oldRow > deletedRows[i]) {
                            this.modifiedRows[j] = oldRow - 1;
                        }
                        else if (oldRow == deletedRows[i]) {
                            // Stepping j back after RemoveAt makes the loop look at the entry that
                            // moved into slot j.
                            this.modifiedRows.RemoveAt(j);
                            j--;
                        }
                    }
                }
            }
            this.InvalidateRowHeaders();
        }

        /// <summary>
        /// Repaints the header of every row on screen, partly shown rows included, so modified
        /// glyphs follow the current marks.
        /// </summary>
        public void InvalidateRowHeaders() {
            int index = this.FirstDisplayedScrollingRowIndex;
            if (index < 0) {
                return;
            }
            int count = this.DisplayedRowCount(true);
            for (int i = 0; i < count; i++) {
                if (index + i < this.RowCount) {
                    this.InvalidateCell(-1, index + i);
                }
            }
        }

        /// <summary>
        /// Flag for the glyph in the top-left header cell; the setter repaints that cell only when
        /// the value changes.
        /// </summary>
        private bool gridHeaderModified = false;

        public bool GridHeaderModified {
            get {
                return this.gridHeaderModified;
            }
            set {
                if (this.gridHeaderModified != value) {
                    this.gridHeaderModified = value;
                    this.InvalidateCell(-1, -1);
                }
            }
        }

        /// <summary>
        /// Style given to marked rows; changing it restyles every row already marked.
        /// </summary>
        private DataGridViewCellStyle markedRowStyle = null;

        public DataGridViewCellStyle MarkedRowStyle {
            get {
                return this.markedRowStyle;
            }
            set {
                if (this.markedRowStyle != value) {
                    this.markedRowStyle = value;
                    this.PopulateMarkedRowStyle();
                }
            }
        }

        /// <summary>
        /// Marked rows as row objects, with each row's previous own style at the same position in
        /// oldStyleOfMarkedRows, null when the row had none.
        /// </summary>
        private ArrayList markedRows = new ArrayList();
        private ArrayList oldStyleOfMarkedRows = new ArrayList();

        /// <summary>
        /// Gives every marked row back its previous style, null meaning the inherited style, then
        /// forgets all marks.
        /// </summary>
        public void ClearMarkedRows() {
            if (this.markedRows == null || this.oldStyleOfMarkedRows == null) {
                return;
            }
            for (int i = 0; i < this.markedRows.Count; i++) {
                DataGridViewRow row = this.markedRows[i] as DataGridViewRow;
                if (row != null) {
                    DataGridViewCellStyle backUpStyle =
                        (i < this.oldStyleOfMarkedRows.Count ? this.oldStyleOfMarkedRows[i] as DataGridViewCellStyle : null);
                    row.DefaultCellStyle = backUpStyle;
                }
            }
            this.markedRows.Clear();
            this.oldStyleOfMarkedRows.Clear();
        }

        /// <summary>
        /// Applies the current MarkedRowStyle to every marked row without touching the saved
        /// previous styles.
        /// </summary>
        private void PopulateMarkedRowStyle() {
            if (this.markedRows == null || this.oldStyleOfMarkedRows == null) {
                return;
            }
            for (int i = 0; i < this.markedRows.Count; i++) {
                DataGridViewRow row = this.markedRows[i] as DataGridViewRow;
                if (row != null) {
                    row.DefaultCellStyle = this.markedRowStyle;
                }
            }
        }
        /// <summary>
        /// Saves the row's own style, if it has one, and applies MarkedRowStyle.
        /// HasDefaultCellStyle is checked so that reading DefaultCellStyle does not create an empty
        /// style to save. The new-row placeholder cannot be marked.
        /// </summary>
        public void AddMarkedRow(int rowIndex) {
            if (this.markedRows == null || this.oldStyleOfMarkedRows == null) {
                return;
            }
            if (rowIndex < 0 || rowIndex >= this.RowCount) {
                return;
            }
            if (this.AllowUserToAddRows && rowIndex == (this.RowCount - 1)) {
                return;
            }
            DataGridViewRow row = this.Rows[rowIndex];
            DataGridViewCellStyle backUpStyle = null;
            if (row.HasDefaultCellStyle) {
                backUpStyle = row.DefaultCellStyle;
            }
            this.markedRows.Add(row);
            this.oldStyleOfMarkedRows.Add(backUpStyle);
            row.DefaultCellStyle = this.MarkedRowStyle;
        }

        /// <summary>
        /// Restores the row's saved style and drops it from both lists; unmarked rows are ignored.
        /// </summary>
        public void RemoveMarkedRow(int rowIndex) {
            if (this.markedRows == null || this.oldStyleOfMarkedRows == null) {
                return;
            }
            if (rowIndex < 0 || rowIndex >= this.RowCount) {
                return;
            }
            DataGridViewRow row = this.Rows[rowIndex];
            int index = this.markedRows.IndexOf(row);
            if (index >= 0) {
                DataGridViewCellStyle backUpStyle =
                    (index < this.oldStyleOfMarkedRows.Count ? this.oldStyleOfMarkedRows[index] as DataGridViewCellStyle : null);
                row.DefaultCellStyle = backUpStyle;
                this.markedRows.RemoveAt(index);
                this.oldStyleOfMarkedRows.RemoveAt(index);
            }
        }

        /// <summary>
        /// Recomputes marks after rows are deleted: marked rows are turned into indexes and shifted
        /// the same way as in ChangeModifiedRows, with deleted ones becoming -1. The marks are then
        /// rebuilt, and AddMarkedRow rejects every -1. The deleteRows array is sorted in place.
        /// </summary>
        public void ChangeMarkedRows(int[] deleteRows) {
            if (this.markedRows == null || this.oldStyleOfMarkedRows == null) {
                return;
            }
            if (this.markedRows.Count <= 0) {
                return;
            }
            int[] tmpRows = new int[this.markedRows.Count];
            for (int i = 0; i < this.markedRows.Count; i++) {
                DataGridViewRow row = this.markedRows[i] as DataGridViewRow;
                tmpRows[i] = (row != null ? row.Index : -1);
            }
            Array.Sort(deleteRows);
            for (int i = deleteRows.Length - 1; i >= 0; i--) {
                for (int j = 0; j < tmpRows.Length; j++) {
                    if (tmpRows[j] == deleteRows[i]) {
                        tmpRows[j] = -1;
                    }
                    else if (tmpRows[j] > deleteRows[i]) {
                        tmpRows[j]--;
                    }
                }
            }
            this.ClearMarkedRows();
            for (int i = 0; i < tmpRows.Length; i++) {
                this.AddMarkedRow(tmpRows[i]);
            }
        }
        /// <summary>
        /// Number of marked rows.
        /// </summary>
        public int MarkedRowsCount {
            get {
                return this.markedRows.Count;
            }
        }

        /// <summary>
        /// Repaints every marked row still in range, e.g. after MarkedRowStyle was changed from
        /// outside.
        /// </summary>
        public void RedrawAllMarkedRows() {
            if (this.markedRows == null) {
                return;
            }
            for (int i = 0; i < this.markedRows.Count; i++) {
                DataGridViewRow row = this.markedRows[i] as DataGridViewRow;
                if (row != null && row.Index >= 0 && row.Index < this.RowCount) {
                    this.InvalidateRow(row.Index);
                }
            }
        }

        /// <summary>
        /// Snapshot of the marks as row indexes for RestoreAllMarkedRows; an empty array when
        /// nothing is marked.
        /// </summary>
        public void SaveAllMarkedRows(out int[] rows) {
            rows = new int[0];
            if (this.markedRows == null || this.oldStyleOfMarkedRows == null) {
                return;
            }
            if (this.markedRows.Count <= 0) {
                return;
            }
            rows = new int[this.markedRows.Count];
            for (int i = 0; i < this.markedRows.Count; i++) {
                DataGridViewRow row = this.markedRows[i] as DataGridViewRow;
                rows[i] = (row != null ? row.Index : -1);
            }
        }

        /// <summary>
        /// Clears all marks and marks the given indexes again; indexes that are out of range or the
        /// placeholder are skipped.
        /// </summary>
        public void RestoreAllMarkedRows(int[] rows) {
            if (rows == null) {
                return;
            }
            if (this.markedRows == null || this.oldStyleOfMarkedRows == null) {
                return;
            }
            this.ClearMarkedRows();
            for (int i = 0; i < rows.Length; i++) {
                this.AddMarkedRow(rows[i]);
            }
        }

        /// <summary>
        /// Page margins: HeaderSpace and FooterSpace sit above and below the table, each besides
        /// one FontHeight line for the title and the footer; LeftSpace and RigthSpace are taken off
        /// the table width.
        /// </summary>
        private const int HeaderSpace = 30;
        private const int FooterSpace = 30;
        private const int LeftSpace = 10;
        private const int RigthSpace = 10;

        /// <summary>
        /// Print state set by InitPrint. colPages holds the last display position of each column
        /// page; rowPages and rowsPerPage split the data rows vertically.
        /// </summary>
        private Rectangle rectPaper = new Rectangle();
        private bool isPrintInit = false;
        private String tableName = null;
        private ArrayList colPages = new ArrayList();

        private int rowPages;
        private int rowsPerPage;

        public bool IsPrintInit {
            get {
                return this.isPrintInit;
            }
        }

        /// <summary>
        /// Splits the grid into pages; it does nothing if already initialized, so TermPrint must
        /// come before another layout. Visible columns are packed left to right into pages the
        /// table width can hold, and data rows are divided by how many of row 0's height fit under
        /// the column headers. Nothing is set when the paper leaves no width or height after the
        /// margins.
        /// </summary>
        public void InitPrint(Rectangle rectPaper, string tableName) {
            if (this.isPrintInit) {
                return;
            }
            int availableWidth = rectPaper.Width - LeftSpace - RigthSpace;
            int availableHeight = rectPaper.Height - this.FontHeight * 2 - HeaderSpace - FooterSpace;
            if (availableWidth <= 0 || availableHeight <= 0) {
                return;
            }
            if (this.colPages == null) {
                return;
            }
            this.colPages.Clear();
            int accWidth = 0;
            int startPos = -1;
            int totalCols = this.ColumnCount;
            for (int curCol = 0; curCol < totalCols; curCol++) {
                int curColIndex = this.FromDispIndex(curCol);
                if (curColIndex == -1) {
                    continue;
                }
                if (this.Columns[curColIndex].Visible == false) {
                    continue;
                }
                int curWidth = this.Columns[curColIndex].Width;
                // A column that begins a page and alone fills the width gets a page to itself;
                // otherwise it opens a new page.
                if (startPos == -1) {
                    if (curWidth >= availableWidth) {
                        this.colPages.Add(curCol);
                    }
                    else {
                        accWidth = curWidth;
                        startPos = curCol;
                    }
                }
                else if (accWidth + curWidth < availableWidth) {
                    accWidth += curWidth;
                }
                else if (accWidth + curWidth == availableWidth) {
                    this.colPages.Add(curCol);
                    startPos = -1;
                    accWidth = 0;
                }
                else {
                    // On overflow the page ends at the previous position and curCol is stepped
                    // back so the same column opens the next page. For example, 300 available and
                    // widths 100, 150, 120 give colPages {1, 2}.
                    this.colPages.Add(curCol - 1);
                    startPos = -1;
                    accWidth = 0;
                    curCol--;
                }
            }
            if (startPos != -1) {
                this.colPages.Add(totalCols - 1);
            }

            // The new-row placeholder is not printed.
            int totalRows = (this.AllowUserToAddRows == true ? this.RowCount - 1 : this.RowCount);
            int rowHeaderHeight = this.ColumnHeadersHeight;
            // When the column headers take all the height, no data rows fit; an exact fit still
            // gives one page of headers only.
            if ((availableHeight - rowHeaderHeight) <= 0) {
                this.rowsPerPage = 0;
                if (availableHeight == rowHeaderHeight) {
                    this.rowPages = 1;
                }
                else {
                    this.rowPages = 0;
                }
            }
            else {
                if (totalRows > 0) {
                    int rowHeight = this.Rows[0].Height;
                    if (rowHeight <= 0) {
                        this.rowPages = 1;
                        this.rowsPerPage = 0;
                    }
                    else {
                        this.rowsPerPage = (availableHeight - rowHeaderHeight) / rowHeight;
                        if (this.rowsPerPage == 0) {
                            this.rowPages = 1;
                        }
                        else {
                            // Rounds up, e.g. 30 rows per page and 95 rows give 4 row pages.
                            this.rowPages = (totalRows + this.rowsPerPage - 1) / this.rowsPerPage;
                        }
                    }
                }
                else {
                    this.rowPages = 1;
                    this.rowsPerPage = 0;
                }
            }
            this.isPrintInit = true;
            this.tableName = tableName;
            this.rectPaper = rectPaper;
            // A layout change makes any cached preview page stale, so it is thrown away.
            if (this.cacheGraphics != null) {
                this.cacheGraphics.Dispose();
                this.cacheGraphics = null;
            }
            this.cachePage = (-1);
        }

        /// <summary>
        /// Clears the page layout and the preview cache so InitPrint can run again.
        /// </summary>
        public void TermPrint() {
            if (!this.isPrintInit) {
                return;
            }
            this.isPrintInit = false;
            this.tableName = null;
            this.rowPages = 0;
            this.rowsPerPage = 0;
            if (this.colPages != null) {
                this.colPages.Clear();
            }
            if (this.cacheGraphics != null) {
                this.cacheGraphics.Dispose();
                this.cacheGraphics = null;
            }
            this.cachePage = (-1);
        }

        /// <summary>
        /// Pages run across the column pages first, then down the row pages; 0 before InitPrint.
        /// </summary>
        public int NumPages {
            get {
                if (!this.isPrintInit) {
                    return 0;
                }
                return (this.colPages.Count * this.rowPages);
            }
        }

        /// <summary>
        /// Cache for preview: the page number and the buffer it was rendered into, so repeated
        /// previews of the same page skip redrawing. It is kept by page number only and dropped by
        /// InitPrint, TermPrint or a failed render.
        /// </summary>
        private int cachePage = -1;
        private BufferedGraphics cacheGraphics = null;
        /// <summary>
        /// Draws page curPage, counting from 1. Printing draws straight onto g. Preview first tries
        /// the cached buffer; otherwise it renders into a new white buffer the size of the paper,
        /// copies that to g, and on success keeps the buffer as the cache.
        /// </summary>
        public bool DrawPage(Graphics g, Rectangle rectClip, int curPage, bool bPreview) {
            if (g == null) {
                return false;
            }
            int numPages = this.NumPages;
            if (numPages == 0) {
                return false;
            }
            if (curPage <= 0 || curPage > numPages) {
                return false;
            }
            bool result = false;
            if (!bPreview) {
                result = this.DrawPageHelper(g, rectClip, curPage);
            }
            else {
                bool bOK = false;
                if (this.cachePage == (int)curPage) {
                    try {
                        this.cacheGraphics.Render(g);
                        bOK = true;
                    }
                    catch (System.Exception) {
                        bOK = false;
                    }
                    if (bOK == true) {
                        return true;
                    }
                    else {
                        if (this.cacheGraphics != null) {
                            this.cacheGraphics.Dispose();
                            this.cacheGraphics = null;
                        }
                        this.cachePage = (-1);
                    }
                }
                BufferedGraphicsContext currentContext = BufferedGraphicsManager.Current;
                if (currentContext == null) {
                    return false;
                }
                // MaximumBuffer is set to cover the paper rectangle before Allocate requests a
                // buffer of that size.
                currentContext.MaximumBuffer = new Size(this.rectPaper.Width + 1, this.rectPaper.Height + 1);
                BufferedGraphics bufferedGraphics = currentContext.Allocate(g, this.rectPaper);
                if (bufferedGraphics == null) {
                    return false;
                }
                if (bufferedGraphics.Graphics == null) {
                    return false;
                }
                bufferedGraphics.Graphics.Clear(Color.White);
                // The buffer uses the target's page unit so paper coordinates mean the same on
                // both.
                bufferedGraphics.Graphics.PageUnit = g.PageUnit;
                bOK = false;
                try {
                    bOK = this.DrawPageHelper(bufferedGraphics.Graphics, rectClip, curPage);
                    if (bOK == true) {
                        bufferedGraphics.Render(g);
                    }
                }
                catch (System.Exception) {
                    bOK = false;
                }
                finally {
                    // On success the new buffer replaces and disposes the old cache; on failure it
                    // is disposed and the cache stays as it was.
                    if (bOK == true) {
                        this.cachePage = curPage;
                        if (this.cacheGraphics != null) {
                            this.cacheGraphics.Dispose();
                        }
                        this.cacheGraphics = bufferedGraphics;
                        bufferedGraphics = null;
                    }
                    else {
                        bufferedGraphics.Dispose();
                        bufferedGraphics = null;
                    }
                }
                result = bOK;
            }
            return result;
        }

        /// <summary>
        /// Draws the title, the footer and the page's part of the table, clipped to rectClip and
        /// then to the table area plus 2 pixels so edge borders show. Each cell width is clipped at
        /// the table's right edge. A cell that cannot be drawn makes the whole call return false.
        /// </summary>
        private bool DrawPageHelper(Graphics g, Rectangle rectClip, int curPage) {
            if (g == null) {
                return false;
            }
            if (this.colPages == null) {
                return false;
            }
            int numPages = this.NumPages;
            if (numPages <= 0) {
                return false;
            }
            if (curPage <= 0 || curPage > numPages) {
                return false;
            }
            g.SetClip(rectClip);
            bool bOK = this.DrawHeader(g, this.rectPaper, this.tableName);
            if (bOK == false) {
                return false;
            }
            bOK = this.DrawFooter(g, this.rectPaper, curPage, numPages);
            if (bOK == false) {
                return false;
            }
            Rectangle rectTable = new Rectangle();
            rectTable.X = this.rectPaper.X + RigthSpace;
            rectTable.Y = this.rectPaper.Y + this.FontHeight + HeaderSpace;
            rectTable.Width = this.rectPaper.Width - LeftSpace - RigthSpace;
            rectTable.Height = this.rectPaper.Height - (this.FontHeight * 2 + HeaderSpace + FooterSpace);
            if (rectTable.Width <= 0 || rectTable.Height <= 0) {
                return false;
            }
            Rectangle rectRect = rectTable;
            rectRect.Inflate(new Size(2, 2));
            g.IntersectClip(rectRect);
            int colStart, colEnd;
            int rowStart, rowEnd;
            bOK = this.GetCurPageInfo(curPage, out colStart, out colEnd,
                out rowStart, out rowEnd);
            if (bOK == false) {
                return false;
            }
            // First pass: adds up the clipped widths of the page's visible columns so the table
            // can be centered, e.g. 300 wide in a 500-wide area at left 10 starts at 110.
            int total = rectTable.Left;
            int i, j;
            for (i = colStart; i >= 0 && i <= colEnd; i++) {
                j = this.FromDispIndex(i);
                if (j < 0 || j >= this.ColumnCount) {
                    break;
                }
                if (this.Columns[j].Visible && this.Columns[j].Width > 0) {
                    int curW = this.Columns[j].Width;
                    if (curW > rectTable.Right - total) {
                        curW = rectTable.Right - total;
                    }
                    total += curW;
                }
            }
            int tableW = total - rectTable.Left;
            int startX = (rectTable.Width - tableW) / 2 + rectTable.Left;
            bool bError = false;

            total = startX;
            int startY = rectTable.Top;
            // Second pass draws the header cells at the top of the table area; data rows follow
            // below them.
            for (i = colStart; i >= 0 && i <= colEnd; i++) {
                j = this.FromDispIndex(i);
                if (j < 0 || j >= this.ColumnCount) {
                    break;
                }
                if (this.Columns[j].Visible && this.Columns[j].Width > 0) {
                    bool bFlag = DrawColumnHeader(g, rectTable, j, total, startY);
                    if (bFlag == false) {
                        bError = true;
                        break;
                    }
                    int curW = this.Columns[j].Width;
                    if (curW > rectTable.Right - total) {
                        curW = rectTable.Right - total;
                    }
                    total += curW;
                }
            }
            if (bError == true) {
                return false;
            }
            startY += this.ColumnHeadersHeight;
            for (i = rowStart; i >= 0 && i <= rowEnd; i++) {
                total = startX;
                int curH = this.Rows[i].Height;
                // A row is cut at the table bottom; one that would start at or below the bottom
                // ends drawing with a false result.
                if (curH > rectTable.Bottom - startY) {
                    curH = rectTable.Bottom - startY;
                }
                if (curH <= 0) {
                    bError = true;
                    break;
                }
                for (j = colStart; j >= 0 && j <= colEnd; j++) {
                    int k = this.FromDispIndex(j);
                    if (k < 0 || k >= this.ColumnCount) {
                        break;
                    }
                    if (this.Columns[k].Visible && this.Columns[k].Width > 0) {
                        bool bFlag = DrawCell(g, rectTable, k, i, total, startY);
                        if (bFlag == false) {
                            bError = true;
                            break;
                        }
                        int curW = this.Columns[k].Width;
                        if (curW > rectTable.Right - total) {
                            curW = rectTable.Right - total;
                        }
                        total += curW;
                    }
                }
                if (bError == true) {
                    break;
                }
                startY += curH;
            }
            bOK = !bError;
            return bOK;
        }

        /// <summary>
        /// Turns a 1-based page number into display-column and row ranges. For example, with 2
        /// column pages, page 3 is column page 0 of row page 1. The last row page ends at the last
        /// data row; when rowsPerPage is 0 both row bounds stay -1 and only headers are drawn.
        /// </summary>
        private bool GetCurPageInfo(int curPage, out int colStart, out int colEnd, out int rowStart, out int rowEnd) {
            colStart = -1;
            colEnd = -1;
            rowStart = -1;
            rowEnd = -1;
            if (this.colPages == null) {
                return false;
            }
            if (this.colPages.Count <= 0) {
                return false;
            }
            if (curPage <= 0 || curPage > this.NumPages) {
                return false;
            }
            int pagePos = (curPage - 1) % this.colPages.Count;
            int rowPos = (curPage - 1) / this.colPages.Count;
            if (rowPos >= this.rowPages) {
                return false;
            }
            int totalRows = (this.AllowUserToAddRows == true ? this.RowCount - 1 : this.RowCount);
            colStart = (pagePos == 0 ? 0 : (int)this.colPages[pagePos - 1] + 1);
            colEnd = (int)this.colPages[pagePos];
            if (this.rowsPerPage > 0) {
                rowStart = rowPos * this.rowsPerPage;
                rowEnd = (rowPos == this.rowPages - 1 ? totalRows - 1 : rowStart + this.rowsPerPage - 1);
            }
            return true;
        }

        /// <summary>
        /// Draws tableName centered on one line at the top of the paper, with an ellipsis if it is
        /// too long; an empty name draws nothing and still succeeds.
        /// </summary>
        private bool DrawHeader(Graphics g, Rectangle rectPaper, String tableName) {
            if (g == null) {
                return false;
            }
            if (tableName == null || tableName.Length <= 0) {
                return true;
            }
            int x = rectPaper.X + 2;
            int w = rectPaper.Width - 4;
            int y = rectPaper.Y + 2;
            int h = this.FontHeight + 4;
            Rectangle rect = new Rectangle(x, y, w, h);
            TextFormatFlags flag =
                TextFormatFlags.EndEllipsis | TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix |
                TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter;
            System.Windows.Forms.TextRenderer.DrawText(g, tableName, this.Font, rect, Color.Black, flag);
            return true;
        }

        /// <summary>
        /// Draws the current date on the left half of the bottom line and the page text on the
        /// right half. The page text comes from a resource string used as a format with curPage and
        /// numPages as arguments; a missing resource makes the page fail.
        /// </summary>
        private bool DrawFooter(Graphics g, Rectangle rectPaper, int curPage, int numPages) {
            if (g == null) {
                return false;
            }
            ResourceManager resManager = new ResourceManager(typeof(ConDataGridControl));
            if (resManager == null) {
                return false;
            }
            String st = null;
            try {
                st = resManager.GetString("IDS_DV_PRINT_PAGEINFO");
            }
            catch (System.Exception) {
                st = null;
            }
            if (st == null) {
                return false;
            }
            String pageInfo = String.Format(st, curPage, numPages);
            String curDateTime = System.DateTime.Now.ToLongDateString();
            int x = rectPaper.X + 2;
            int halfW = (rectPaper.Width - 4) / 2;
            int h = this.FontHeight + 4;
            int y = rectPaper.Bottom - h - 2;
            TextFormatFlags flag =
                TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter;
            Rectangle rect = new Rectangle(x, y, halfW, h);
            System.Windows.Forms.TextRenderer.DrawText(g, curDateTime, this.Font, rect, Color.Black, flag);
            flag =
                TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.Right |
                TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter;
            rect = new Rectangle(x + halfW, y, halfW, h);
            System.Windows.Forms.TextRenderer.DrawText(g, pageInfo, this.Font, rect, Color.Black, flag);
            return true;
        }

        /// <summary>
        /// Header cells print like text cells, with row -1 selecting the column's header cell.
        /// </summary>
        private bool DrawColumnHeader(Graphics g, Rectangle rectTable, int columnIndex, int x, int y) {
            return this.DrawTextBoxCell(g, rectTable, columnIndex, (-1), x, y);
        }

        /// <summary>
        /// Prints one data cell; only text-box cells can be printed, and any other cell type or an
        /// exception returns false, which fails the page.
        /// </summary>
        private bool DrawCell(Graphics g, Rectangle rectTable, int columnIndex, int rowIndex, int x, int y) {
            if (columnIndex < 0 || columnIndex >= this.ColumnCount) {
                return false;
            }
            if (rowIndex < 0 || rowIndex >= this.RowCount) {
                return false;
            }
            DataGridViewCell cell = this[columnIndex, rowIndex];
            if (cell == null) {
                return false;
            }
            bool bOK = false;
            try {
                if (cell is System.Windows.Forms.DataGridViewTextBoxCell) {
                    bOK = this.DrawTextBoxCell(g, rectTable, columnIndex, rowIndex, x, y);
                }
                else {
                    bOK = false;
                }
            }
            catch (System.Exception) {
                bOK = false;
            }
            return bOK;
        }

        /// <summary>
        /// Outlines the cell in the grid line color.
        /// </summary>
        private void DrawCellBorder(Graphics g, Rectangle bounds) {
            if (g == null) {
                return;
            }
            g.DrawRectangle(new Pen(this.GridColor), bounds);
        }

        /// <summary>
        /// Splits the cell's inherited Alignment into vertical and horizontal TextFormatFlags.
        /// Default stands for top and left, since TextFormatFlags.Default is top-left.
        /// </summary>
        private bool GetCellTextAlignment(DataGridViewCell cell, out TextFormatFlags horzAlgn, out TextFormatFlags vertAlgn) {
            horzAlgn = TextFormatFlags.Default;
            vertAlgn = TextFormatFlags.Default;
            if (cell == null) {
                return false;
            }
            DataGridViewCellStyle userStyle = cell.InheritedStyle;
            DataGridViewContentAlignment alignment = userStyle.Alignment;
            switch (alignment) {
                case DataGridViewContentAlignment.TopLeft:
                case DataGridViewContentAlignment.TopCenter:
                case DataGridViewContentAlignment.TopRight:
                    vertAlgn = TextFormatFlags.Default;
                    break;
                case DataGridViewContentAlignment.MiddleLeft:
                case DataGridViewContentAlignment.MiddleCenter:
                case DataGridViewContentAlignment.MiddleRight:
                    vertAlgn = TextFormatFlags.VerticalCenter;
                    break;
                case DataGridViewContentAlignment.BottomLeft:
                case DataGridViewContentAlignment.BottomCenter:
                case DataGridViewContentAlignment.BottomRight:
                    vertAlgn = TextFormatFlags.Bottom;
                    break;
                default:
                    vertAlgn = TextFormatFlags.Default;
                    break;
            }
            alignment = userStyle.Alignment;
            switch (alignment) {
                case DataGridViewContentAlignment.BottomCenter:
                case DataGridViewContentAlignment.TopCenter:
                case DataGridViewContentAlignment.MiddleCenter:
                    horzAlgn = TextFormatFlags.HorizontalCenter;
                    break;
                case DataGridViewContentAlignment.BottomRight:
                case DataGridViewContentAlignment.MiddleRight:
                case DataGridViewContentAlignment.TopRight:
                    horzAlgn = TextFormatFlags.Right;
                    break;
                default:
                    horzAlgn = TextFormatFlags.Default;
                    break;
            }
            return true;
        }

        /// <summary>
        /// Places a cell at (x, y) on paper with its column width and its row or header height, cut
        /// at the table's right and bottom edges. An uncut cell keeps its on-screen content
        /// rectangle shifted to (x, y). A cut cell gets its content re-fitted: non-text cells
        /// shrink within their margins, while text and header cells are placed again by alignment.
        /// Returns false if (x, y) lies outside the table.
        /// </summary>
        private bool GetCellBounds(DataGridViewCell cell, Rectangle rectTable, int x, int y,
            out Rectangle cellBounds, out Rectangle contentBounds) {
            cellBounds = new Rectangle();
            contentBounds = new Rectangle();
            if (cell == null) {
                return false;
            }
            if (cell.DataGridView != this) {
                return false;
            }
            if (rectTable.Width <= 0 || rectTable.Height <= 0) {
                return false;
            }
            if (x < rectTable.Left || x > rectTable.Right ||
                y < rectTable.Top || y > rectTable.Bottom) {
                return false;
            }
            int width = this.Columns[cell.ColumnIndex].Width;
            int height = 0;
            if (cell.RowIndex == -1) {
                height = this.ColumnHeadersHeight;
            }
            else {
                height = this.Rows[cell.RowIndex].Height;
            }

            // ContentBounds is relative to the cell, so l, r, t and b are the margins around the
            // content on screen.
            contentBounds = cell.ContentBounds;
            int l = contentBounds.X;
            int r = width - contentBounds.Right;
            int t = contentBounds.Y;
            int b = height - contentBounds.Bottom;
            bool bRightSpecial = false;
            bool bBottomSpecial = false;
            if (width > rectTable.Right - x) {
                bRightSpecial = true;
                width = rectTable.Right - x;
            }
            if (height > rectTable.Bottom - y) {
                bBottomSpecial = true;
                height = rectTable.Bottom - y;
            }

            cellBounds = new Rectangle(x, y, width, height);
            if (cellBounds.Width <= 0 || cellBounds.Height <= 0) {
                contentBounds = new Rectangle(x, y, 0, 0);
                return true;
            }

            if (bRightSpecial == false && bBottomSpecial == false) {
                contentBounds.Offset(x, y);
                return true;
            }
            int w = contentBounds.Width;
            int h = contentBounds.Height;
            if (cell.RowIndex >= 0 && !(cell is DataGridViewTextBoxCell)) {
                int tmpDispWidth, tmpDispHeight;
                if (bRightSpecial == true) {
                    tmpDispWidth = width - l - r;
                    if (tmpDispWidth <= 0) {
                        tmpDispWidth = 0;
                    }
                    if (w > tmpDispWidth) {
                        w = tmpDispWidth;
                    }
                }
                if (bBottomSpecial == true) {
                    tmpDispHeight = height - t - b;
                    if (tmpDispHeight <= 0) {
                        tmpDispHeight = 0;
                    }
                    if (h > tmpDispHeight) {
                        h = tmpDispHeight;
                    }
                }
                contentBounds = new Rectangle(x + l, y + t, w, h);
                return true;
            }
            TextFormatFlags horzAlgn, vertAlgn;
            bool bOK = this.GetCellTextAlignment(cell, out horzAlgn, out vertAlgn);
            if (bOK == false) {
                return false;
            }
            // Horizontal fit for a cut text cell: left-aligned text keeps its left margin and 1
            // pixel on the right; right-aligned text keeps its right margin and moves left;
            // centered text is centered in width - 1. For example, width cut to 80, right-aligned,
            // r = 3 and w = 100 give w = 77 and l = 0.
            if (bRightSpecial == true) {
                if (horzAlgn == TextFormatFlags.Default) {
                    int v = width - l - 1;
                    if (v <= 0) {
                        w = 0;
                    }
                    else {
                        if (w > v) {
                            w = v;
                        }
                    }
                }
                else if (horzAlgn == TextFormatFlags.Right) {
                    int v = width - r;
                    if (v <= 0) {
                        l = 0;
                        w = 0;
                    }
                    else {
                        if (w > v) {
                            w = v;
                        }
                        l = width - w - r;
                    }
                }
                else if (horzAlgn == TextFormatFlags.HorizontalCenter) {
                    int v = width - 1;
                    if (v <= 0) {
                        l = 0;
                        w = 0;
                    }
                    else {
                        if (w > v) {
                            w = v;
                        }
                        l = (v - w) / 2;
                    }
                }
            }
            // Vertical fit uses the same idea: top-aligned text keeps its top margin and 2 pixels
            // below, bottom-aligned text keeps both margins, and centered text is centered with 2
            // pixels above and below.
            if (bBottomSpecial == true) {
                if (vertAlgn == TextFormatFlags.Default) {
                    int v = height - t - 2;
                    if (v <= 0) {
                        h = 0;
                    }
                    else {
                        if (h > v) {
                            h = v;
                        }
                    }
                }
                else if (vertAlgn == TextFormatFlags.Bottom) {
                    int v = height - t - b;
                    if (v <= 0) {
                        h = 0;
                    }
                    else {
                        if (h > v) {
                            h = v;
                        }
                    }
                }
                else if (vertAlgn == TextFormatFlags.VerticalCenter) {
                    int v = height - 2 - 2;
                    if (v <= 0) {
                        h = 0;
                        t = 2;
                    }
                    else {
                        if (h > v) {
                            h = v;
                        }
                        t = 2 + (v - h) / 2;
                    }
                }
            }
            contentBounds = new Rectangle(x + l, y + t, w, h);
            return true;
        }

        /// <summary>
        /// Provides a Graphics for the control's screen so text can be measured as the grid shows
        /// it; it is disposed even if drawing throws.
        /// </summary>
        private bool DrawTextBoxCell(Graphics g, Rectangle rectTable, int columnIndex, int rowIndex, int x, int y) {
            Graphics formG = null;
            bool bOK = false;
            try {
                formG = this.CreateGraphics();
                if (formG == null) {
                    return false;
                }
                bOK = DrawTextBoxCellHelper(g, rectTable, formG, columnIndex, rowIndex, x, y);
            }
            catch (System.Exception) {
                bOK = false;
            }
            finally {
                if (formG != null) {
                    formG.Dispose();
                    formG = null;
                }
            }
            return bOK;
        }

        /// <summary>
        /// Draws one text or header cell: border first, then its text, or only the border when
        /// there is nothing to show. The text is first cut to fit the on-screen content size as the
        /// grid would show it, then measured on the printer Graphics and re-placed by alignment
        /// inside the cell.
        /// </summary>
        private bool DrawTextBoxCellHelper(Graphics g, Rectangle rectTable, Graphics gGrid, int columnIndex, int rowIndex, int x, int y) {
            if (g == null) {
                return false;
            }
            if (gGrid == null) {
                return false;
            }
            if (columnIndex < 0 || columnIndex >= this.ColumnCount) {
                return false;
            }
            if (rowIndex < (-1) || rowIndex >= this.RowCount) {
                return false;
            }
            DataGridViewCell cell = null;
            if (rowIndex == -1) {
                cell = this.Columns[columnIndex].HeaderCell;
            }
            else {
                cell = this[columnIndex, rowIndex];
                if (cell == null || !(cell is DataGridViewTextBoxCell)) {
                    return false;
                }
            }
            Rectangle cellBounds, contentBounds;
            bool bOK = this.GetCellBounds(cell, rectTable, x, y,
                out cellBounds, out contentBounds);
            if (bOK == false) {
                return false;
            }
            if (cellBounds.Width <= 0 || cellBounds.Height <= 0) {
                return true;
            }
            this.DrawCellBorder(g, cellBounds);
            if (contentBounds.Width <= 0 || contentBounds.Height <= 0) {
                return true;
            }
            if (cell.Value == null) {
                return true;
            }
            // Private copies are needed because MeasureText with ModifyString may rewrite the
            // measured string in place; stBack keeps the full text for when re-fitting is needed.
            String stText = String.Copy(cell.Value.ToString());
            if (stText.Length == 0) {
                return true;
            }
            TextFormatFlags horzAlgn, vertAlgn;
            bOK = this.GetCellTextAlignment(cell, out horzAlgn, out vertAlgn);
            if (bOK == false) {
                return false;
            }
            TextFormatFlags flag =
                vertAlgn | horzAlgn | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;
            String stBack = String.Copy(stText);
            // This measure rewrites stText to its ellipsized on-screen form; its returned size is
            // not needed.
            System.Windows.Forms.TextRenderer.MeasureText(gGrid, stText, cell.InheritedStyle.Font,
                                                            new Size(contentBounds.Width, contentBounds.Height),
                                                            flag | TextFormatFlags.EndEllipsis | TextFormatFlags.ModifyString);
            Size textSize =
                System.Windows.Forms.TextRenderer.MeasureText(g, stText, cell.InheritedStyle.Font,
                                                            new Size(cellBounds.Width, cellBounds.Height),
                                                            flag);
            // If the printed text is wider than its content box, the box is widened up to the cell
            // less 1 pixel. If the text still does not fit, the full text is used with EndEllipsis
            // so the cut happens at print resolution.
            if (textSize.Width > contentBounds.Width) {
                int realWidth;
                switch (horzAlgn) {
                    case TextFormatFlags.Default:
                        realWidth = cellBounds.Width - (contentBounds.X - cellBounds.X) - 1;
                        if (realWidth <= 0) {
                            contentBounds.Width = 0;
                        }
                        else {
                            if (textSize.Width <= realWidth) {
                                contentBounds.Width = textSize.Width;
                            }
                            else {
                                contentBounds.Width = realWidth;
                                stText = stBack;
                                flag |= TextFormatFlags.EndEllipsis;
                            }
                        }
                        break;
                    case TextFormatFlags.HorizontalCenter:
                        realWidth = cellBounds.Width - 1;
                        if (realWidth <= 0) {
                            contentBounds.Width = 0;
                        }
                        else if (textSize.Width <= realWidth) {
                            contentBounds.X = (realWidth - textSize.Width) / 2 + cellBounds.Left;
                            contentBounds.Width = textSize.Width;
                        }
                        else {
                            contentBounds.X = cellBounds.Left;
                            contentBounds.Width = realWidth;
                            stText = stBack;
                            flag |= TextFormatFlags.EndEllipsis;
                        }
                        break;
                    case TextFormatFlags.Right:
                        realWidth = cellBounds.Width - (cellBounds.Right - contentBounds.Right);
                        if (realWidth <= 0) {
                            contentBounds.Width = 0;
                        }
                        else if (textSize.Width <= realWidth) {
                            contentBounds.X = contentBounds.Right - textSize.Width;
                            contentBounds.Width = textSize.Width;
                        }
                        else {
                            contentBounds.X = cellBounds.Left;
                            contentBounds.Width = realWidth;
                            stText = stBack;
                            flag |= TextFormatFlags.EndEllipsis;
                        }
                        break;
                    default:
                        break;
                }
            }
            if (contentBounds.Width <= 0 || contentBounds.Height <= 0) {
                return true;
            }
            System.Windows.Forms.TextRenderer.DrawText(g, stText, cell.InheritedStyle.Font, contentBounds,
                                                        cell.InheritedStyle.ForeColor, flag);
            return true;
        }

        /// <summary>
        /// Sort state per column, sized by Init for the columns present at that time and mirrored
        /// into the header sort glyphs.
        /// </summary>
        SortOrder[] columnSortStates = null;

        /// <summary>
        /// Resets every column to None and clears its glyph; with no columns the array stays null
        /// and every sort call becomes a no-op.
        /// </summary>
        private void InitColumnSortStates() {
            this.columnSortStates = null;
            if (this.ColumnCount <= 0) {
                return;
            }
            this.columnSortStates = new SortOrder[this.ColumnCount];
            if (this.columnSortStates == null) {
                return;
            }
            for (int i = 0; i < this.columnSortStates.Length; i++) {
                this.columnSortStates[i] = SortOrder.None;
                DataGridViewColumnHeaderCell columnHeaderCell = this.Columns[i].HeaderCell;
                if (columnHeaderCell != null) {
                    columnHeaderCell.SortGlyphDirection = this.columnSortStates[i];
                }
            }
        }

        /// <summary>
        /// Stores the order and updates the header glyph only when it changes; columns without a
        /// slot are ignored.
        /// </summary>
        public void SetColumnSortState(int columnIndex, SortOrder sortOrder) {
            if (this.columnSortStates == null) {
                return;
            }
            if (columnIndex < 0 || columnIndex >= this.ColumnCount) {
                return;
            }
            if (columnIndex >= this.columnSortStates.Length) {
                return;
            }
            if (this.columnSortStates[columnIndex] != sortOrder) {
                this.columnSortStates[columnIndex] = sortOrder;
                DataGridViewColumnHeaderCell columnHeaderCell = this.Columns[columnIndex].HeaderCell;
                if (columnHeaderCell != null) {
                    columnHeaderCell.SortGlyphDirection = sortOrder;
                }
            }
        }

        /// <summary>
        /// None for any column without a stored state.
        /// </summary>
        public SortOrder GetColumnSortState(int columnIndex) {
            SortOrder sortOrder = SortOrder.None;
            if (this.columnSortStates == null) {
                return sortOrder;
            }
            if (columnIndex < 0 || columnIndex >= this.ColumnCount) {
                return sortOrder;
            }
            if (columnIndex >= this.columnSortStates.Length) {
                return sortOrder;
            }
            return this.columnSortStates[columnIndex];
        }

        /// <summary>
        /// Sets every column back to None through SetColumnSortState, so glyphs are cleared as
        /// well.
        /// </summary>
        public void ClearColumnSortStates() {
            for (int i = 0; i < this.ColumnCount; i++) {
                this.SetColumnSortState(i, SortOrder.None);
            }
        }

        /// <summary>
        /// Selects or deselects rows rowStart through rowEnd inclusive and returns how many
        /// actually changed, e.g. rows 2 to 5 with row 3 already selected give 3. Per-row events
        /// are locked out during the loop and one RowSelectionChanged follows if anything changed.
        /// Row selection mode is switched on just before the first change.
        /// </summary>
        public int SelectRange(int rowStart, int rowEnd, bool selected) {
            if (rowStart < 0 || rowStart >= this.RowCount ||
                rowEnd < 0 || rowEnd >= this.RowCount ||
                rowStart > rowEnd) {
                return 0;
            }
            int count = 0;
            this.EnableRowSelectionChangedEvent(false);
            for (int i = rowStart; i <= rowEnd; i++) {
                if (this.Rows[i].Selected != selected) {
                    if (count == 0) {
                        this.SetSelectionMode(DataGridViewSelectionMode.RowHeaderSelect);
                    }
                    this.Rows[i].Selected = selected;
                    count++;
                }
            }
            this.EnableRowSelectionChangedEvent(true);
            if (count > 0) {
                EventArgs e = new EventArgs();
                this.OnRowSelectionChanged(e);
            }
            return count;
        }

        /// <summary>
        /// Sets the normal cell background and gives cells and both header kinds a selection
        /// background of the inverted RGB color, with full alpha, e.g. (240,240,240) becomes
        /// (15,15,15). Color.Empty is ignored.
        /// </summary>
        public Color StyleBackColor {
            get {
                DataGridViewCellStyle defaultStyle = this.DefaultCellStyle;
                Color color = (defaultStyle != null ? defaultStyle.BackColor : new Color());
                return color;
            }
            set {
                if (!value.IsEmpty) {
                    Color backColor = value;
                    byte r = backColor.R;
                    byte g = backColor.G;
                    byte b = backColor.B;
                    byte newR = (byte)(r ^ (byte)0xff);
                    byte newG = (byte)(g ^ (byte)0xff);
                    byte newB = (byte)(b ^ (byte)0xff);
                    Color selBackColor = Color.FromArgb(newR, newG, newB);
                    DataGridViewCellStyle defaultCellStyle = this.DefaultCellStyle;
                    if (defaultCellStyle != null) {
                        defaultCellStyle.BackColor = backColor;
                        defaultCellStyle.SelectionBackColor = selBackColor;
                    }
                    defaultCellStyle = this.RowHeadersDefaultCellStyle;
                    if (defaultCellStyle != null) {
                        defaultCellStyle.SelectionBackColor = selBackColor;
                    }
                    defaultCellStyle = this.ColumnHeadersDefaultCellStyle;
                    if (defaultCellStyle != null) {
                        defaultCellStyle.SelectionBackColor = selBackColor;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the foreground of cells and column headers, with the inverted RGB color as
        /// selection foreground, e.g. black becomes white. Color.Empty is ignored.
        /// </summary>
        public Color StyleForeColor {
            get {
                DataGridViewCellStyle defaultStyle = this.DefaultCellStyle;
                Color color = (defaultStyle != null ? defaultStyle.ForeColor : new Color());
                return color;
            }
            set {
                Color backColor = this.StyleForeColor;
                if (!value.IsEmpty) {
                    Color foreColor = value;
                    byte r = foreColor.R;
                    byte g = foreColor.G;
                    byte b = foreColor.B;
                    byte newR = (byte)(~r);
                    byte newG = (byte)(~g);
                    byte newB = (byte)(~b);
                    Color selForeColor = Color.FromArgb(newR, newG, newB);
                    DataGridViewCellStyle defaultCellStyle = this.DefaultCellStyle;
                    if (defaultCellStyle != null) {
                        defaultCellStyle.ForeColor = foreColor;
                        defaultCellStyle.SelectionForeColor = selForeColor;
                    }
                    defaultCellStyle = this.ColumnHeadersDefaultCellStyle;
                    if (defaultCellStyle != null) {
                        defaultCellStyle.ForeColor = foreColor;
                        defaultCellStyle.SelectionForeColor = selForeColor;
                    }
                }
            }
        }

        /// <summary>
        /// Cells get the font as given; column headers get a bold version, created only when the
        /// font is not already bold. Null is ignored.
        /// </summary>
        public Font StyleFont {
            get {
                DataGridViewCellStyle defaultStyle = this.DefaultCellStyle;
                Font font = defaultStyle != null ? defaultStyle.Font : null;
                return font;
            }
            set {
                if (value != null) {
                    Font font = value;
                    Font fontBold = font;
                    if (!font.Bold) {
                        fontBold = new Font(font, font.Style | FontStyle.Bold);
                    }
                    DataGridViewCellStyle defaultCellStyle = this.DefaultCellStyle;
                    if (defaultCellStyle != null) {
                        defaultCellStyle.Font = font;
                    }
                    defaultCellStyle = this.ColumnHeadersDefaultCellStyle;
                    if (defaultCellStyle != null && fontBold != null) {
                        defaultCellStyle.Font = fontBold;
                    }
                }
            }
        }

        /// <summary>
        /// Font kept for SetDefaultStyleFont; storing it changes nothing on screen.
        /// </summary>
        private Font defaultStyleFont = null;
        public Font DefaultStyleFont {
            get {
                return this.defaultStyleFont;
            }
            set {
                this.defaultStyleFont = value;
            }
        }

        /// <summary>
        /// Applies DefaultStyleFont through StyleFont when one is stored.
        /// </summary>
        public void SetDefaultStyleFont() {
            Font defaultStyleFont = this.DefaultStyleFont;
            if (defaultStyleFont != null) {
                this.StyleFont = defaultStyleFont;
            }
        }
    }

    /// <summary>
    /// Signature for HScrollBarRangeChanged handlers; the args carry the reason the horizontal
    /// range may have changed.
    /// </summary>
    public delegate void HScrollBarRangeChangedEventHandler(object sender, HScrollBarRangeChangedEventArgs e);

    public partial class ConDataGridView : DataGridView {
        /// <summary>
        /// Raised when the vertical range may have changed: rows added or removed, size changes,
        /// divider or header height changes, and horizontal scrollbar visibility changes. The pixel
        /// properties in the other part of the class derive the range from these quantities.
        /// </summary>
        public event EventHandler VScrollBarRangeChanged;

        private void OnVScrollBarRangeChanged() {
            EventArgs e = new EventArgs();
            if (this.VScrollBarRangeChanged != null && e != null) {
                this.VScrollBarRangeChanged(this, e);
            }
        }

        /// <summary>
        /// Raised from the grid's Scroll event for vertical scrolling.
        /// </summary>
        public event EventHandler VScrollBarPosChanged;

        private void OnVScrollBarPosChanged() {
            EventArgs e = new EventArgs();
            if (this.VScrollBarPosChanged != null && e != null) {
                this.VScrollBarPosChanged(this, e);
            }
        }

        /// <summary>
        /// Internal event; the reason tells which layout change triggered it, from column size,
        /// state or order, row header width, client size or initialization.
        /// </summary>
        internal event HScrollBarRangeChangedEventHandler HScrollBarRangeChanged;

        private void OnHScrollBarRangeChanged(HScrollBarRangeChangedReason reason) {
            HScrollBarRangeChangedEventArgs e = new HScrollBarRangeChangedEventArgs(reason);
            if (this.HScrollBarRangeChanged != null && e != null) {
                this.HScrollBarRangeChanged(this, e);
            }
        }

        /// <summary>
        /// Raised from the grid's Scroll event for horizontal scrolling.
        /// </summary>
        public event EventHandler HScrollBarPosChanged;

        private void OnHScrollBarPosChanged() {
            EventArgs e = new EventArgs();
            if (this.HScrollBarPosChanged != null && e != null) {
                this.HScrollBarPosChanged(this, e);
            }
        }

        /// <summary>
        /// Exposes the grid's protected horizontal scrollbar to outside code.
        /// </summary>
        public ScrollBar HScrollBar {
            get {
                return this.HorizontalScrollBar;
            }
        }

        /// <summary>
        /// Handlers created once and kept, so TermScrollBars can remove the same delegate instances
        /// that InitScrollBars added.
        /// </summary>
        private ScrollEventHandler ehScroll = null;
        private EventHandler ehClientSizeChanged = null;
        private DataGridViewRowsAddedEventHandler ehRowsAdded = null;
        private DataGridViewRowsRemovedEventHandler ehRowsRemoved = null;
        private DataGridViewRowEventHandler ehRowDividerHeightChanged = null;
        private EventHandler ehHScrollBarVisibleChanged = null;
        private EventHandler ehColumnHeadersHeightChanged = null;
        private DataGridViewColumnEventHandler ehColumnWidthChanged = null;
        private DataGridViewColumnEventHandler ehColumnDividerWidthChanged = null;
        private DataGridViewColumnStateChangedEventHandler ehColumnStateChanged = null;
        private DataGridViewColumnEventHandler ehColumnDisplayIndexChanged = null;
        private EventHandler ehRowHeadersWidthChanged = null;

        /// <summary>
        /// Guards against subscribing the handlers twice or removing them when they were never
        /// added.
        /// </summary>
        private bool isScrollBarsInit = false;

        /// <summary>
        /// Hooks the layout events that affect the scroll ranges, then raises both range-changed
        /// events so listeners start in step. Init, ReloadAllRows and the delete handling call it
        /// in pairs with TermScrollBars.
        /// </summary>
        public void InitScrollBars() {
            if (this.isScrollBarsInit) {
                return;
            }
            if (this.ehScroll == null) {
                this.ehScroll = new ScrollEventHandler(ConDataGridView_Scroll);
            }
            if (this.ehClientSizeChanged == null) {
                this.ehClientSizeChanged = new EventHandler(ConDataGridView_ClientSizeChanged);
            }
            if (this.ehRowsAdded == null) {
                this.ehRowsAdded = new DataGridViewRowsAddedEventHandler(ConDataGridView_RowsAdded);
            }
            if (this.ehRowsRemoved == null) {
                this.ehRowsRemoved = new DataGridViewRowsRemovedEventHandler(ConDataGridView_RowsRemoved);
            }
            if (this.ehRowDividerHeightChanged == null) {
                this.ehRowDividerHeightChanged = new DataGridViewRowEventHandler(ConDataGridView_RowDividerHeightChanged);
            }
            if (this.ehHScrollBarVisibleChanged == null) {
                this.ehHScrollBarVisibleChanged = new EventHandler(HorizontalScrollBar_VisibleChanged);
            }
            if (this.ehColumnHeadersHeightChanged == null) {
                this.ehColumnHeadersHeightChanged = new EventHandler(ConDataGridView_ColumnHeadersHeightChanged);
            }
            if (this.ehColumnWidthChanged == null) {
                this.ehColumnWidthChanged = new DataGridViewColumnEventHandler(ConDataGridView_ColumnWidthChanged);
            }
            if (this.ehColumnDividerWidthChanged == null) {
                this.ehColumnDividerWidthChanged = new DataGridViewColumnEventHandler(ConDataGridView_ColumnDividerWidthChanged);
            }
            if (this.ehColumnStateChanged == null) {
                this.ehColumnStateChanged = new DataGridViewColumnStateChangedEventHandler(ConDataGridView_ColumnStateChanged);
            }
            if (this.ehColumnDisplayIndexChanged == null) {
                this.ehColumnDisplayIndexChanged = new DataGridViewColumnEventHandler(ConDataGridView_ColumnDisplayIndexChanged);
            }
            if (this.ehRowHeadersWidthChanged == null) {
                this.ehRowHeadersWidthChanged = new EventHandler(ConDataGridView_RowHeadersWidthChanged);
            }

            this.Scroll += this.ehScroll;
            this.ClientSizeChanged += this.ehClientSizeChanged;
            this.RowsAdded += this.ehRowsAdded;
            this.RowsRemoved += this.ehRowsRemoved;
            this.RowDividerHeightChanged += this.ehRowDividerHeightChanged;
            this.HorizontalScrollBar.VisibleChanged += this.ehHScrollBarVisibleChanged;
            this.ColumnHeadersHeightChanged += this.ehColumnHeadersHeightChanged;
            this.ColumnWidthChanged += this.ehColumnWidthChanged;
            this.ColumnDividerWidthChanged += this.ehColumnDividerWidthChanged;
            this.ColumnStateChanged += this.ehColumnStateChanged;
            this.ColumnDisplayIndexChanged += this.ehColumnDisplayIndexChanged;
            this.RowHeadersWidthChanged += this.ehRowHeadersWidthChanged;

            this.isScrollBarsInit = true;
            this.OnVScrollBarRangeChanged();
            this.OnHScrollBarRangeChanged(HScrollBarRangeChangedReason.InitScrollBars);
        }

        /// <summary>
        /// Removes every handler InitScrollBars added; no range events fire after this until
        /// tracking is hooked again.
        /// </summary>
        public void TermScrollBars() {
            if (!this.isScrollBarsInit) {
                return;
            }

            this.Scroll -= this.ehScroll;
            this.ClientSizeChanged -= this.ehClientSizeChanged;
            this.RowsAdded -= this.ehRowsAdded;
            this.RowsRemoved -= this.ehRowsRemoved;
            this.RowDividerHeightChanged -= this.ehRowDividerHeightChanged;
            this.HorizontalScrollBar.VisibleChanged -= this.ehHScrollBarVisibleChanged;
            this.ColumnHeadersHeightChanged -= this.ehColumnHeadersHeightChanged;
            this.ColumnWidthChanged -= this.ehColumnWidthChanged;
            this.ColumnDividerWidthChanged -= this.ehColumnDividerWidthChanged;
            this.ColumnStateChanged -= this.ehColumnStateChanged;
            this.ColumnDisplayIndexChanged -= this.ehColumnDisplayIndexChanged;
            this.RowHeadersWidthChanged -= this.ehRowHeadersWidthChanged;

            this.isScrollBarsInit = false;
        }

        public bool IsScrollBarsInit {
            get {
                return this.isScrollBarsInit;
            }
        }

        /// <summary>
        /// Only vertical and horizontal scroll orientations are forwarded, each as a
        /// position-changed event.
        /// </summary>
        private void ConDataGridView_Scroll(object sender, ScrollEventArgs e) {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll) {
                this.OnVScrollBarPosChanged();
            }
            else if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll) {
                this.OnHScrollBarPosChanged();
            }
        }

        /// <summary>
        /// A client size change affects both the visible height and width, so both ranges are
        /// reported.
        /// </summary>
        private void ConDataGridView_ClientSizeChanged(object sender, EventArgs e) {
            this.OnVScrollBarRangeChanged();
            this.OnHScrollBarRangeChanged(HScrollBarRangeChangedReason.ClientSizeChanged);
        }

        private void ConDataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e) {
            this.OnVScrollBarRangeChanged();
        }

        private void ConDataGridView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e) {
            this.OnVScrollBarRangeChanged();
        }

        private void ConDataGridView_RowDividerHeightChanged(object sender, DataGridViewRowEventArgs e) {
            this.OnVScrollBarRangeChanged();
        }

        private void HorizontalScrollBar_VisibleChanged(object sender, EventArgs e) {
            this.OnVScrollBarRangeChanged();
        }

        private void ConDataGridView_ColumnHeadersHeightChanged(object sender, EventArgs e) {
            this.OnVScrollBarRangeChanged();
        }

        private void ConDataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e) {
            this.OnHScrollBarRangeChanged(HScrollBarRangeChangedReason.ColumnWidthChanged);
        }

        private void ConDataGridView_ColumnDividerWidthChanged(object sender, DataGridViewColumnEventArgs e) {
            this.OnHScrollBarRangeChanged(HScrollBarRangeChangedReason.ColumnDividerWidthChanged);
        }
        /// <summary>
        /// Only frozen, visibility and default-state changes are reported; other state changes,
        /// such as selection, raise nothing.
        /// </summary>
        private void ConDataGridView_ColumnStateChanged(object sender, DataGridViewColumnStateChangedEventArgs e) {
            if (e.StateChanged == DataGridViewElementStates.Frozen) {
                if (e.Column.Frozen) {
                    this.OnHScrollBarRangeChanged(HScrollBarRangeChangedReason.ColumnFrozen);
                }
                else {
                    this.OnHScrollBarRangeChanged(HScrollBarRangeChangedReason.ColumnUnfrozen);
                }
            }
            else if (e.StateChanged == DataGridViewElementStates.Visible) {
                if (e.Column.Visible) {
                    this.OnHScrollBarRangeChanged(HScrollBarRangeChangedReason.ColumnVisibled);
                }
                else {
                    this.OnHScrollBarRangeChanged(HScrollBarRangeChangedReason.ColumnUnvisibled);
                }
            }
            else if (e.StateChanged == DataGridViewElementStates.None) {
                this.OnHScrollBarRangeChanged(HScrollBarRangeChangedReason.ColumnInDefaultState);
            }
        }
        private void ConDataGridView_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e) {
            this.OnHScrollBarRangeChanged(HScrollBarRangeChangedReason.ColumnIndexChanged);
        }
        private void ConDataGridView_RowHeadersWidthChanged(object sender, EventArgs e) {
            this.OnHScrollBarRangeChanged(HScrollBarRangeChangedReason.RowHeadersWidthChanged);
        }
    }
}
