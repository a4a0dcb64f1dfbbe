using System;

namespace Autodesk.AutoCAD.Internal.PreviousInput
{
    public partial class CommandLineMonitor
    {
        /// <summary>
        /// Takes a reference on the native reactor for one kind of event; the reactor is made on the
        /// first reference and from then on calls this monitor's Fire methods for each kind that is
        /// referenced.
        /// </summary>
        internal unsafe void reactorAddRef(AcPiMonitorReactorImpl.ReactorFlags flag)
        {
            if (m_reactorImpl == (AcPiMonitorReactorImpl*)0)
                m_reactorImpl = Module1.acedCreatePiMonitorReactor(m_pDoc, this);
            Module1.acedPiMonitorReactorAddRef(m_reactorImpl, flag);
            GC.KeepAlive(this);
        }

        internal unsafe void reactorRelease(AcPiMonitorReactorImpl.ReactorFlags flag)
        {
            if (m_reactorImpl != (AcPiMonitorReactorImpl*)0)
                Module1.acedPiMonitorReactorRelease(m_reactorImpl, flag);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The document goes away: the reactor is deleted and no event is fired any more.
        /// </summary>
        internal unsafe void GoodBye()
        {
            if (m_reactorImpl != (AcPiMonitorReactorImpl*)0)
                Module1.acedDeletePiMonitorReactor(m_reactorImpl);
            m_reactorImpl = (AcPiMonitorReactorImpl*)0;
            m_pDoc = (AcApDocument*)0;
        }
    }
}
