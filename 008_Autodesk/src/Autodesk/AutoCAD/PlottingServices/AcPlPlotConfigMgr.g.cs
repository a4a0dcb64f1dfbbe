namespace Autodesk.AutoCAD.PlottingServices
{
    /// <summary>
    /// PlotConfigManager
    /// </summary>
    [Autodesk.AutoCAD.Runtime.Wrapper("AcPlPlotConfigManager")]
    public sealed partial class PlotConfigManager
    {
        #region Hidden Constructors
        private PlotConfigManager()
        {
        }
        #endregion
    }
}
