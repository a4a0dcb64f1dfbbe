using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.PlottingServices
{
    /// <summary>
    /// What a document of a plot shows: a layout, and the plot settings and device that override the
    /// layout's own. An engine validates it when the document begins; changing it makes it unvalidated
    /// again.
    /// </summary>
    [Wrapper("AcPlPlotInfo")]
    public sealed class PlotInfo : RXObject
    {
        private ObjectId m_layout;
        private PlotSettings m_overrideSettings;
        private PlotConfig m_deviceOverride;
        private PlotSettings m_validatedSettings;
        private PlotConfig m_validatedConfig;

        public PlotInfo()
        {
        }

        public ObjectId Layout
        {
            get { return m_layout; }
            set { m_layout = value; m_validatedSettings = null; }
        }

        public PlotSettings OverrideSettings
        {
            get { return m_overrideSettings; }
            set { m_overrideSettings = value; m_validatedSettings = null; }
        }

        public PlotConfig DeviceOverride
        {
            get { return m_deviceOverride; }
            set { m_deviceOverride = value; m_validatedSettings = null; }
        }

        public PlotSettings ValidatedSettings
        {
            get { return m_validatedSettings; }
        }

        public PlotConfig ValidatedConfig
        {
            get { return m_validatedConfig; }
        }

        public bool IsValidated
        {
            get { return m_validatedSettings != null; }
        }

        /// <summary>The settings and device the engine plots with: the overrides, else the layout's own.</summary>
        internal void Validate(PlotSettings settings, PlotConfig config)
        {
            m_validatedSettings = settings;
            m_validatedConfig = config;
        }
    }
}
