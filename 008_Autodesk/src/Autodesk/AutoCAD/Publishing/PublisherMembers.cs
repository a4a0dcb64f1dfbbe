using System;
using Autodesk.AutoCAD.PlottingServices;

namespace Autodesk.AutoCAD.Publishing
{
    /// <summary>
    /// Publishing a sheet list: each sheet is plotted through a publish engine, so the plot reactors'
    /// events come with the publisher's. Each event group has a native reactor that is registered while
    /// one of its events has a handler and forwards only the events that have one.
    /// </summary>
    public sealed partial class Publisher
    {
        /// <summary>Publishes the sheets to plotConfig, or to each layout's own device when it is null.</summary>
        public void PublishExecute(DsdData dsdData, PlotConfig plotConfig)
        {
            PlottingServices.Interop.AcPublishExecute(dsdData, plotConfig, null);
        }

        /// <summary>Publishes the sheet list of a DSD file, showing its progress in progressDialog.</summary>
        public void PublishDsd(string dsdFilePath, PlotProgressDialog progressDialog)
        {
            DsdData dsdData = new DsdData();
            dsdData.ReadDsd(dsdFilePath);
            PlottingServices.Interop.AcPublishExecute(dsdData, null, progressDialog);
        }

        private PublishEventConnection m_publishConnection;

        /// <summary>
        /// The publish reactor is added to the publishing module's reactor manager by its connection:
        /// at once when the module is loaded, else when it loads.
        /// </summary>
        private unsafe void addPublishEvent(MG_PublisherEventsFlag flag)
        {
            m_publishReactor = (MgPublishReactor*)PlottingServices.Interop.MgReactor_Add(m_publishReactor, this, 0, (int)flag);
            if (m_publishConnection == null)
            {
                m_publishConnection = new PublishEventConnection(m_publishReactor);
                m_publishConnection.Init();
            }
        }

        private unsafe void removePublishEvent(MG_PublisherEventsFlag flag)
        {
            m_publishReactor = (MgPublishReactor*)PlottingServices.Interop.MgReactor_Remove(m_publishReactor, (int)flag);
            if (m_publishReactor == null && m_publishConnection != null)
            {
                m_publishConnection.Term();
                m_publishConnection = null;
            }
        }

        private unsafe void addPublishUIEvent(MG_PublisherUIEventsFlag flag)
        {
            m_publishUIReactor = (MgPublishUIReactor*)PlottingServices.Interop.MgReactor_Add(m_publishUIReactor, this, 1, (int)flag);
        }

        private unsafe void removePublishUIEvent(MG_PublisherUIEventsFlag flag)
        {
            m_publishUIReactor = (MgPublishUIReactor*)PlottingServices.Interop.MgReactor_Remove(m_publishUIReactor, (int)flag);
        }

        private unsafe void addDwfMetadataManagerReactorEvent(MG_DwfMetadataManagerEventsFlag flag)
        {
            m_dwfMetadataManagerReactor = (MgDwfMetadataManagerReactor*)PlottingServices.Interop.MgReactor_Add(m_dwfMetadataManagerReactor, this, 2, (int)flag);
        }

        private unsafe void removeDwfMetadataManagerReactorEvent(MG_DwfMetadataManagerEventsFlag flag)
        {
            m_dwfMetadataManagerReactor = (MgDwfMetadataManagerReactor*)PlottingServices.Interop.MgReactor_Remove(m_dwfMetadataManagerReactor, (int)flag);
        }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    public sealed partial class Application
    {
        private static Publishing.Publisher s_publisher;

        public static Publishing.Publisher Publisher
        {
            get
            {
                if (s_publisher == null)
                    s_publisher = new Publishing.Publisher();
                return s_publisher;
            }
        }
    }
}
