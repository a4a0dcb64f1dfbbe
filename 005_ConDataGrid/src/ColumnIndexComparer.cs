using System.Collections.Generic;
using System.Windows.Forms;

namespace ConDataGrid {
    /// <summary>
    /// Orders columns by their position in the Columns collection (Index).
    /// </summary>
    public class ColumnIndexComparer : IComparer<DataGridViewColumn> {
        public int Compare(DataGridViewColumn x, DataGridViewColumn y) {
            return x.Index.CompareTo(y.Index);
        }
    }
}
