namespace Autodesk.AutoCAD.Publishing
{
    /// <summary>
    /// Adds a Publisher's publish reactor to the reactor manager of the module that raises the
    /// publishing events, once that module is loaded, and removes it again.
    /// </summary>
    internal partial class PublishEventConnection
    {
        internal unsafe PublishEventConnection(MgPublishReactor* reactor) : base("AcPublish.crx")
        {
            m_pPublishReactor = reactor;
        }

        public override unsafe void ConnectToEventSource()
        {
            PlottingServices.Interop.AcPublishReactorManager_AddReactor(m_pPublishReactor);
        }

        public override unsafe void DisconnectFromEventSource()
        {
            PlottingServices.Interop.AcPublishReactorManager_RemoveReactor(m_pPublishReactor);
            m_pPublishReactor = null;
        }
    }
}
