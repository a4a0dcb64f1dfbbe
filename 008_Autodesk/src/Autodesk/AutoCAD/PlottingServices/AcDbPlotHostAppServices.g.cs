namespace Autodesk.AutoCAD.PlottingServices
{
    /// <summary>
    ///An SDS application may optionally supply its own hosting
    ///logic and resources by deriving from the
    ///AcPlHostAppServices class. The application may then instantiate this object
    ///and submit it to the AcPlPlotFactory using the
    ///setHostAppServices method.  When the SDS
    ///application is asked
    ///to do a task from the plot engine, the SDS implementation
    ///of this object will be invoked to handle it.  The callback
    ///must return AcPl::kPlCancelRequest if the plot engine should cancel.
    ///</summary>
    [Autodesk.AutoCAD.Runtime.Wrapper("AcPlHostAppServices")]
    public sealed class HostAppServices
    {
        #region Hidden Constructors
        private HostAppServices()
        {
        }
        #endregion
    }
}
