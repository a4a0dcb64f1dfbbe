using System.Windows.Forms;
using Autodesk.AutoCAD.PlottingServices;

namespace Autodesk.AutoCAD.Publishing
{
    /// <summary>
    /// returned results from #ShowOptionsDialog
    /// </summary>
    public struct OptionsDialogResult
    {
        /// <summary>
        /// Publish status result
        /// </summary>
        public DialogResult Status
        {
            get { return m_dlgRes; }
        }

        /// <summary>
        /// DSD Data of the current publishing job
        /// </summary>
        public DsdData DsdData
        {
            get { return m_dsdData; }
        }

        /// <summary>
        /// PlotConfig associated with current publish job
        /// </summary>
        public PlotConfig PlotConfig
        {
            get { return m_plotConfig; }
        }


        // vars
        internal DialogResult m_dlgRes;
        internal DsdData m_dsdData;
        internal PlotConfig m_plotConfig;
    }
}
