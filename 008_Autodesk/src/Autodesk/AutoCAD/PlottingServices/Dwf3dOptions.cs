using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.PlottingServices
{
    [Wrapper("AcPublish3DDwfOptions")]
    public class Dwf3dOptions
    {
        private DsdData m_dsdData;

        /// <summary>
        /// Keeps the DsdData it was created from. Each read of DsdData.Dwf3dOptions builds a new
        /// instance.
        /// </summary>
        internal Dwf3dOptions(DsdData value)
        {
            m_dsdData = value;
        }
    }
}
