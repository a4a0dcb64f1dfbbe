using System;
using System.Windows.Forms;

namespace ConDataGrid {
    /// <summary>
    /// Raised when the user double-clicks a column header. SortOrder is the order the grid
    /// proposes; the handler sorts the data and confirms it with SetColumnSortState.
    /// </summary>
    public class UserSortingOnColumnEventArgs : EventArgs {
        private int columnIndex;
        private SortOrder sortOrder;

        public UserSortingOnColumnEventArgs(int columnIndex, SortOrder sortOrder) {
            this.columnIndex = columnIndex;
            this.sortOrder = sortOrder;
        }

        public int ColumnIndex {
            get {
                return this.columnIndex;
            }
        }

        public SortOrder SortOrder {
            get {
                return this.sortOrder;
            }
        }
    }
}
