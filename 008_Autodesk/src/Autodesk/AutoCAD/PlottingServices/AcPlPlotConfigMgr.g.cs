namespace Autodesk.AutoCAD.PlottingServices
{
    /// <summary>
    /// PlotConfigManager
    /// </summary>
    [Autodesk.AutoCAD.Runtime.Wrapper("AcPlPlotConfigManager")]
    public sealed class PlotConfigManager
    {
        #region Hidden Constructors
        private PlotConfigManager()
        {
        }
        #endregion
    }
}
