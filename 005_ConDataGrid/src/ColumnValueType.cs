namespace ConDataGrid {
    /// <summary>
    /// The kind of data a column holds. The grid shows every kind as text; Numeric is
    /// right-aligned.
    /// </summary>
    public enum ColumnValueType {
        Text,
        Numeric,
        DateTime,
        Binary,
    }
}
