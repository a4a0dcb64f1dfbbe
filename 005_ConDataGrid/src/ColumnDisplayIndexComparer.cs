using System.Collections.Generic;
using System.Windows.Forms;

namespace ConDataGrid {
    /// <summary>
    /// Orders columns by where they are shown (DisplayIndex).
    /// </summary>
    public class ColumnDisplayIndexComparer : IComparer<DataGridViewColumn> {
        public int Compare(DataGridViewColumn x, DataGridViewColumn y) {
            return x.DisplayIndex.CompareTo(y.DisplayIndex);
        }
    }
}
