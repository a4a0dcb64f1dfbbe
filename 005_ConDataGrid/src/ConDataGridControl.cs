namespace ConDataGrid {
    /// <summary>
    /// Owner of the grid's texts: ConDataGridView reads them through
    /// new ResourceManager(typeof(ConDataGridControl)), i.e. from the embedded resource
    /// "ConDataGrid.ConDataGridControl.resources" built from ConDataGridControl.resx.
    /// </summary>
    internal static class ConDataGridControl {
    }
}
