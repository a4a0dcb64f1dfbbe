namespace ConDataGrid {
    /// <summary>
    /// Describes one column for ConDataGridView.AddColumn: its name (also the header text), its
    /// value type, the longest text an edit may enter, and whether edits are refused with a
    /// message.
    /// </summary>
    public class ColumnInfo {
        private string columnName = string.Empty;
        private ColumnValueType valueType = ColumnValueType.Text;
        // The text box column's own default, so an unset length does not cut the text.
        private int maxEditLength = 32767;
        private bool readOnly = false;

        public string ColumnName {
            get {
                return this.columnName;
            }
            set {
                this.columnName = value;
            }
        }

        public ColumnValueType ValueType {
            get {
                return this.valueType;
            }
            set {
                this.valueType = value;
            }
        }

        public int MaxEditLength {
            get {
                return this.maxEditLength;
            }
            set {
                this.maxEditLength = value;
            }
        }

        public bool ReadOnly {
            get {
                return this.readOnly;
            }
            set {
                this.readOnly = value;
            }
        }
    }
}
