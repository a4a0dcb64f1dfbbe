namespace Autodesk.AutoCAD.AcImpressionUI
{
    /// <summary>
    /// Handles OptionsManager.OptionsChanged; sender is the manager, or the ribbon item that made the
    /// change.
    /// </summary>
    public delegate void OptionsChangedHandler(object sender, OptionsChangedEventArgs args);
}
