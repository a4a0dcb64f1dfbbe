/*
 * Exercises ConDataGridView through a small subclass on a real, shown form: columns built from
 * ColumnInfo, virtual rows over a string table, find and replace, refusal to edit a read-only
 * column, header sort requests, modified and marked rows, scroll-range notices and paged printing.
 * Every test builds its grid through ShowGrid, which wires CellValueNeeded and CellValuePushed to
 * a jagged string array. That array is both what the grid shows and where a committed edit lands,
 * so tests read it to see what an edit stored. Each form sits in a using block, and disposing it
 * also disposes the grid it holds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using ConDataGrid;
using Xunit;

namespace Tests {
    public class ConDataGridTests {
        // Lets a test raise a header double-click the way a real one reaches the grid, and read
        // the font height a print page is laid out with.
        private class TestGrid : ConDataGridView {
            /// <summary>
            /// Control.FontHeight is protected, so it is exposed here for the page-height
            /// arithmetic in Print_SplitsColumnsAndRowsIntoPages.
            /// </summary>
            public int LineHeight {
                get {
                    return this.FontHeight;
                }
            }

            public void DoubleClickHeader(int columnIndex, MouseButtons button) {
                // Row index -1 addresses the header row, and a click count of 2 in the inner
                // MouseEventArgs makes it a double click. Calling the protected On method runs the
                // grid's own handling, as a real double click on the header would.
                this.OnColumnHeaderMouseDoubleClick(new DataGridViewCellMouseEventArgs(columnIndex, -1, 5, 5, new MouseEventArgs(button, 2, 0, 0, 0)));
            }
        }

        private static string[][] Table(params string[] names) {
            string[][] table = new string[names.Length][];
            for (int i = 0; i < names.Length; i++) {
                // Row i holds the name, i*10 as text and "H"+i, so for Table("Door", "Window",
                // "Wall") row 2 is {"Wall", "20", "H2"}. The third value fills the read-only
                // Handle column.
                table[i] = new string[] { names[i], (i * 10).ToString(), "H" + i };
            }
            return table;
        }

        // The grid as the example builds it: a virtual grid over table with a text, a numeric and
        // a read-only column, on a shown form.
        private static TestGrid ShowGrid(Form form, string[][] table) {
            TestGrid grid = new TestGrid();
            grid.Dock = DockStyle.Fill;
            // In virtual mode the grid asks CellValueNeeded for each value instead of storing
            // rows. With appending off, RowCount equals the loaded count: 3 rows give 3, not 4.
            grid.VirtualMode = true;
            grid.IsGridCanAppend = false;
            grid.AddColumn(new ColumnInfo { ColumnName = "Name", ValueType = ColumnValueType.Text, MaxEditLength = 20 });
            grid.AddColumn(new ColumnInfo { ColumnName = "Quantity", ValueType = ColumnValueType.Numeric, MaxEditLength = 6 });
            grid.AddColumn(new ColumnInfo { ColumnName = "Handle", ValueType = ColumnValueType.Text, ReadOnly = true });
            grid.CellValueNeeded += (s, e) => e.Value = table[e.RowIndex][e.ColumnIndex];
            // The cast means the editing control must push strings. A committed edit writes
            // straight into the shared table, which is where the find-and-replace test reads its
            // results.
            grid.CellValuePushed += (s, e) => table[e.RowIndex][e.ColumnIndex] = (string)e.Value;
            form.Controls.Add(grid);
            // The form is shown and the columns are added before Init and LoadAllRows run;
            // LoadAllRows takes its row count from the table's length.
            form.Show();
            grid.Init();
            grid.LoadAllRows(table.Length);
            return grid;
        }

        [Fact]
        public void Grid_ShowsColumnsFromColumnInfoAndLoadedRows() {
            using (Form form = new Form()) {
                TestGrid grid = ShowGrid(form, Table("Door", "Window", "Wall"));
                Assert.True(grid.IsInit);
                Assert.Equal(3, grid.ColumnCount);
                Assert.Equal("Quantity", grid.Columns[1].HeaderText);
                // A Numeric column is right-aligned, and MaxEditLength on a text column becomes
                // the TextBox column's MaxInputLength.
                Assert.Equal(DataGridViewContentAlignment.MiddleRight, grid.Columns[1].DefaultCellStyle.Alignment);
                Assert.Equal(20, ((DataGridViewTextBoxColumn)grid.Columns[0]).MaxInputLength);
                ColumnInfo info;
                Assert.True(grid.GetColumnInfo(2, out info));
                Assert.True(info.ReadOnly);
                Assert.Equal(3, grid.RowCount);
                // The indexer is [column, row]. Here grid[0, 1] is Name of row 1, and grid[1, 2]
                // is Quantity of row 2, 2*10 = 20, both read through CellValueNeeded.
                Assert.Equal("Window", grid[0, 1].Value);
                Assert.Equal("20", grid[1, 2].Value);
                // With appending allowed, one more row is the new-row placeholder.
                grid.IsGridCanAppend = true;
                Assert.True(grid.LoadAllRows(3));
                Assert.Equal(4, grid.RowCount);
                // Term undoes Init: the columns are removed, and GetColumnInfo then fails even for
                // index 0.
                grid.Term();
                Assert.Equal(0, grid.ColumnCount);
                Assert.False(grid.GetColumnInfo(0, out info));
            }
        }

        [Fact]
        public void FindAndReplace_WorkDownTheCurrentColumn() {
            using (Form form = new Form()) {
                string[][] table = Table("Door", "Window", "Wood door", "Stair");
                TestGrid grid = ShowGrid(form, table);
                // SetCurrentCell takes the column first, then the row, so the search starts at
                // Name of row 0.
                grid.SetCurrentCell(0, 0, false);
                // FindNext searches down the current column, puts the found cell in edit mode and
                // selects the match in its TextBox: "oo" in "Door" starts at index 1 with length
                // 2.
                Assert.Equal(ConDataGridView.FindReplaceResult.Find, grid.FindNext("oo", StringComparison.Ordinal, true));
                TextBox box = (TextBox)grid.EditingControl;
                Assert.Equal(1, box.SelectionStart);
                Assert.Equal(2, box.SelectionLength);
                // The next match skips the row without one, then stays in the same cell.
                Assert.Equal(ConDataGridView.FindReplaceResult.Find, grid.FindNext("oo", StringComparison.Ordinal, true));
                // Row 1, "Window", has no "oo", so the search lands on row 2, "Wood door", first
                // at index 1.
                Assert.Equal(2, grid.CurrentCell.RowIndex);
                Assert.Equal(ConDataGridView.FindReplaceResult.Find, grid.FindNext("oo", StringComparison.Ordinal, true));
                // The second "oo" of "Wood door" (W-o-o-d, space, d-o-o-r) starts at index 6.
                Assert.Equal(6, ((TextBox)grid.EditingControl).SelectionStart);
                // Row 3, "Stair", has no match. The result is NotFind, and the search does not
                // wrap back to row 0, although "Door" holds a match there.
                Assert.Equal(ConDataGridView.FindReplaceResult.NotFind, grid.FindNext("oo", StringComparison.Ordinal, true));
                // Replace changes the selected match; no further match follows it.
                Assert.Equal(ConDataGridView.FindReplaceResult.NotFind, grid.ReplaceCurrent("oo", "ee", StringComparison.Ordinal, true));
                grid.EndEdit();
                // EndEdit commits the edited cell, which the grid pushes into the table: the "oo"
                // at index 6 became "ee".
                Assert.Equal("Wood deer", table[2][0]);
                // Replace all runs from the current row down, every match of each cell; the
                // inserted text is not searched again.
                grid.SetCurrentCell(0, 1, false);
                // The search starts at row 1. "Window" has one "o", giving "Windoow"; "Wood deer"
                // has two, which become four; "Stair" has none. Row 0 keeps "Door" because it lies
                // above the start row.
                Assert.Equal(ConDataGridView.FindReplaceResult.Find, grid.ReplaceAll("o", "oo", StringComparison.Ordinal, true));
                Assert.Equal(new[] { "Door", "Windoow", "Wooood deer", "Stair" }, Array.ConvertAll(table, row => row[0]));
                grid.IsGridReadOnly = true;
                // With the whole grid read-only, ReplaceAll reports ReadOnly and leaves the table
                // as it was.
                Assert.Equal(ConDataGridView.FindReplaceResult.ReadOnly, grid.ReplaceAll("D", "d", StringComparison.Ordinal, true));
                Assert.Equal("Door", table[0][0]);
            }
        }

        [Fact]
        public void ReadOnlyColumn_RefusesEditWithItsMessage() {
            using (Form form = new Form())
            using (Timer closer = new Timer()) {
                TestGrid grid = ShowGrid(form, Table("Door", "Window"));
                // The list collects what the message box showed: its title first, then its string
                // fields.
                List<string> shown = new List<string>();
                // The message box runs its own loop; the timer reads and closes it.
                closer.Interval = 100;
                // MessageBox is modal, so BeginEdit does not return until the box closes. This
                // Windows Forms timer ticks on the same thread through the box's own loop, so it
                // can find the box among Application.OpenForms while the grid waits.
                closer.Tick += (s, e) => {
                    foreach (Form open in Application.OpenForms) {
                        if (open.GetType().Name == "MessageBoxForm") {
                            shown.Add(open.Text);
                            // Every non-public string field of the box is read by reflection, and
                            // one of them is expected to hold the message text.
                            foreach (FieldInfo field in open.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)) {
                                if (field.FieldType == typeof(string)) {
                                    shown.Add((string)field.GetValue(open));
                                }
                            }
                            // Closing the box lets BeginEdit return. The return leaves the loop at
                            // once after Close.
                            open.Close();
                            return;
                        }
                    }
                };
                closer.Start();
                // Column 1, Quantity, is editable: edit mode starts and no box appears.
                grid.SetCurrentCell(0, 1, false);
                grid.BeginEdit(false);
                Assert.True(grid.IsCurrentCellInEditMode);
                Assert.Empty(shown);
                grid.EndEdit();
                // Column 2 is Handle, which ShowGrid marked ReadOnly. BeginEdit is refused, and
                // the box was shown and closed during the call.
                grid.SetCurrentCell(2, 1, false);
                grid.BeginEdit(false);
                Assert.False(grid.IsCurrentCellInEditMode);
                // The title comes first in shown because the handler adds open.Text before the
                // fields.
                Assert.Equal("Data View", shown[0]);
                Assert.Contains("This column is read-only.", shown);
            }
        }

        [Fact]
        public void HeaderDoubleClick_ProposesTheOppositeOrder() {
            using (Form form = new Form()) {
                TestGrid grid = ShowGrid(form, Table("Wall", "Door"));
                List<SortOrder> proposed = new List<SortOrder>();
                // The grid only raises the request. The handler records the proposed order and
                // sets the sort state, and that state is what makes the next double click propose
                // the opposite order.
                grid.UserSortingOnColumn += (s, e) => {
                    proposed.Add(e.SortOrder);
                    grid.SetColumnSortState(e.ColumnIndex, e.SortOrder);
                };
                grid.DoubleClickHeader(0, MouseButtons.Left);
                grid.DoubleClickHeader(0, MouseButtons.Left);
                grid.DoubleClickHeader(0, MouseButtons.Left);
                // Three left double clicks give Ascending, Descending, Ascending. The right-button
                // double click proposes nothing, so the list keeps three entries.
                grid.DoubleClickHeader(0, MouseButtons.Right);
                Assert.Equal(new[] { SortOrder.Ascending, SortOrder.Descending, SortOrder.Ascending }, proposed.ToArray());
                // The glyph shows the last state the handler set.
                Assert.Equal(SortOrder.Ascending, grid.Columns[0].HeaderCell.SortGlyphDirection);
                // The grid only asks: its rows stay in their order.
                Assert.Equal("Wall", grid[0, 0].Value);
            }
        }

        [Fact]
        public void ModifiedAndMarkedRows_FollowDeletedRows() {
            using (Form form = new Form()) {
                TestGrid grid = ShowGrid(form, Table("a", "b", "c", "d", "e", "f", "g", "h"));
                grid.AddModifiedRow(2);
                grid.AddModifiedRow(5);
                grid.AddModifiedRow(7);
                // The argument lists deleted rows, not in sorted order. Row 2 lies above both
                // deleted rows and stays at 2; row 5 was deleted and drops out; row 7 has rows 3
                // and 5 deleted above it, so it becomes 5.
                grid.ChangeModifiedRows(new[] { 5, 3 });
                Assert.Equal(new[] { false, false, true, false, false, true, false, false }, Array.ConvertAll(new[] { 0, 1, 2, 3, 4, 5, 6, 7 }, grid.IsRowModified));
                grid.ClearModifiedRows();
                Assert.False(grid.IsRowModified(2));

                grid.MarkedRowStyle = new DataGridViewCellStyle { BackColor = Color.Yellow };
                // Row 4 is given its own blue style before it is marked, so the test can see the
                // mark replace that style and later hand it back.
                grid.Rows[4].DefaultCellStyle.BackColor = Color.Blue;
                grid.AddMarkedRow(1);
                grid.AddMarkedRow(4);
                // A marked row takes MarkedRowStyle's back color over the style it had.
                Assert.Equal(Color.Yellow, grid.Rows[4].DefaultCellStyle.BackColor);
                // Deleting row 0 moves the marks up one row; rows left unmarked get back the style
                // they had before.
                grid.ChangeMarkedRows(new[] { 0 });
                // The marks on rows 1 and 4 move to rows 0 and 3. The virtual row count is
                // unchanged, so rows 1 and 4 still exist and get back their earlier styles: none
                // for row 1, blue for row 4.
                Assert.Equal(2, grid.MarkedRowsCount);
                Assert.Equal(Color.Yellow, grid.Rows[0].DefaultCellStyle.BackColor);
                Assert.Equal(Color.Yellow, grid.Rows[3].DefaultCellStyle.BackColor);
                Assert.False(grid.Rows[1].HasDefaultCellStyle);
                Assert.Equal(Color.Blue, grid.Rows[4].DefaultCellStyle.BackColor);
                // Row 0 had no style of its own before its mark arrived, so removing the mark
                // leaves it with none.
                grid.RemoveMarkedRow(0);
                Assert.False(grid.Rows[0].HasDefaultCellStyle);
                Assert.Equal(1, grid.MarkedRowsCount);
            }
        }

        [Fact]
        public void ReloadAllRows_LeavesOneRangeNoticePerChange() {
            using (Form form = new Form()) {
                TestGrid grid = ShowGrid(form, Table("a", "b"));
                int notices = 0;
                grid.VScrollBarRangeChanged += (s, e) => notices++;
                // EnableResizing lets ColumnHeadersHeight be set by hand. The count is reset after
                // the reload, so only the height change below is counted.
                grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
                Assert.True(grid.ReloadAllRows());
                notices = 0;
                grid.ColumnHeadersHeight = 40;
                // One change of the header height gives exactly one notice, with ReloadAllRows run
                // before it.
                Assert.Equal(1, notices);
            }
        }

        [Fact]
        public void Print_SplitsColumnsAndRowsIntoPages() {
            using (Form form = new Form())
            using (Bitmap bitmap = new Bitmap(400, 800))
            using (Graphics g = Graphics.FromImage(bitmap)) {
                TestGrid grid = ShowGrid(form, Table("a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l"));
                // The widths are 200, 100 and 200. The first two together take 300; adding the
                // third would make 500, so the columns split into two bands of pages.
                grid.Columns[0].Width = 200;
                grid.Columns[1].Width = 100;
                grid.Columns[2].Width = 200;
                grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
                grid.ColumnHeadersHeight = 20;
                // 380 px of printable width: columns 0 and 1, then column 2. Room for 5 rows: 12
                // rows take 3 pages down.
                int height = grid.LineHeight * 2 + 30 + 30 + 20 + 5 * grid.Rows[0].Height;
                // Before InitPrint there are no pages.
                Assert.Equal(0, grid.NumPages);
                grid.InitPrint(new Rectangle(0, 0, 400, height), "Parts");
                // Two column bands times three row pages (5, 5 and 2 of the 12 rows) make 6 pages.
                Assert.Equal(6, grid.NumPages);
                // DrawPage accepts page 6 and answers false for page 7, one past NumPages.
                Assert.True(grid.DrawPage(g, new Rectangle(0, 0, 400, height), 6, false));
                Assert.False(grid.DrawPage(g, new Rectangle(0, 0, 400, height), 7, false));
                // TermPrint drops the page layout again.
                grid.TermPrint();
                Assert.Equal(0, grid.NumPages);
            }
        }
    }
}
