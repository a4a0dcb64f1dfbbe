namespace Autodesk.AutoCAD.PlottingServices
{
    /// <summary>
    ///<para>
    ///A synchronization tool that sets up and coordinates submission of plot
    ///requests performed by different applications.
    ///</para>
    ///</summary>
    [Autodesk.AutoCAD.Runtime.Wrapper("AcPlPlotFactory")]
    public sealed partial class PlotFactory
    {
        #region Hidden Constructors
        private PlotFactory()
        {
        }
        #endregion
        #region Properties
        /// <summary>
        ///<para>
        ///Gets a value that indicates whether an existing plot of
        ///any kind (Foreground, Background, or Silent) exists.
        ///</para>
        ///</summary>
        public static global::Autodesk.AutoCAD.PlottingServices.ProcessPlotState ProcessPlotState
        {
            get
            {
                return (ProcessPlotState)(acplProcessPlotState());
            }
        }
        #endregion
    }
}
