namespace Autodesk.AutoCAD.Publishing
{
    /// <summary>
    /// Attaches the native publish reactor once the module that raises the publishing events is
    /// loaded.
    /// </summary>
    internal partial class PublishEventConnection
    {
        internal PublishEventConnection(string moduleName) : base(moduleName)
        {
        }

        public override unsafe void ConnectToEventSource()
        {
            if (m_pPublishReactor == null)
            {
                m_pPublishReactor = (MgPublishReactor*)StandIn.Native.ToPointer(this);
            }
        }

        public override unsafe void DisconnectFromEventSource()
        {
            StandIn.Native.Release(new System.IntPtr(m_pPublishReactor));
            m_pPublishReactor = null;
        }
    }
}
