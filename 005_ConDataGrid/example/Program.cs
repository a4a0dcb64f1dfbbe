using System;
using System.Windows.Forms;
using ConDataGrid;

namespace ConDataGridExample {
    internal static class Program {
        // The table the grid shows: name, quantity, and a handle the user may not change.
        private static readonly string[][] table = {
            new string[] { "Door", "12", "1A2" },
            new string[] { "Window", "30", "1B7" },
            new string[] { "Wall", "8", "2C0" },
            new string[] { "Stair", "2", "2F4" },
        };

        [STAThread]
        private static void Main() {
            Application.EnableVisualStyles();
            Form form = new Form();
            form.Text = "ConDataGrid example";
            form.Width = 480;
            form.Height = 240;

            ConDataGridView grid = new ConDataGridView();
            grid.Dock = DockStyle.Fill;
            // The grid asks for the cell values and hands back the edited ones.
            grid.VirtualMode = true;
            grid.IsGridCanAppend = false;
            grid.AddColumn(new ColumnInfo { ColumnName = "Name", ValueType = ColumnValueType.Text, MaxEditLength = 20 });
            grid.AddColumn(new ColumnInfo { ColumnName = "Quantity", ValueType = ColumnValueType.Numeric, MaxEditLength = 6 });
            grid.AddColumn(new ColumnInfo { ColumnName = "Handle", ValueType = ColumnValueType.Text, ReadOnly = true });
            grid.CellValueNeeded += delegate (object sender, DataGridViewCellValueEventArgs e) {
                if (e.RowIndex < table.Length) {
                    e.Value = table[e.RowIndex][e.ColumnIndex];
                }
            };
            grid.CellValuePushed += delegate (object sender, DataGridViewCellValueEventArgs e) {
                table[e.RowIndex][e.ColumnIndex] = (string)e.Value;
                grid.AddModifiedRow(e.RowIndex);
            };
            // A header double-click proposes an order; the caller sorts and confirms it.
            grid.UserSortingOnColumn += delegate (object sender, UserSortingOnColumnEventArgs e) {
                int sign = (e.SortOrder == SortOrder.Ascending ? 1 : -1);
                Array.Sort(table, (a, b) => sign * string.Compare(a[e.ColumnIndex], b[e.ColumnIndex], StringComparison.CurrentCulture));
                grid.ClearColumnSortStates();
                grid.SetColumnSortState(e.ColumnIndex, e.SortOrder);
                grid.Invalidate();
            };
            // A double-click on the top-left header asks to save the edits.
            grid.Commit += delegate (object sender, System.ComponentModel.HandledEventArgs e) {
                grid.ClearModifiedRows();
            };
            grid.Init();
            grid.LoadAllRows(table.Length);

            form.Controls.Add(grid);
            Application.Run(form);
        }
    }
}
