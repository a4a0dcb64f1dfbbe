/*
 * Lets managed code subscribe to the native plot events. Every add and remove accessor counts
 * through AddHandler and RemoveHandler. The single static reactor pointer is registered when the
 * count leaves zero and removed when it returns to zero.
 */
using System;

namespace Autodesk.AutoCAD.PlottingServices
{
    /// <summary>
    /// The handlers are shared by every PlotReactorManager. While there is at least one, a native plot
    /// reactor is registered with the engine, and it calls the raise_ methods of the manager that
    /// registered it.
    /// </summary>
    public sealed partial class PlotReactorManager
    {
        private static unsafe UnmanagedPlotReactor* m_pReactor = null;

        public event BeginPlotEventHandler BeginPlot
        {
            // AddHandler runs before the delegate is stored and RemoveHandler after it is dropped,
            // so the reactor exists whenever any delegate is attached; every other event keeps the
            // same order.
            add { AddHandler(); m_beginPlot += value; }
            remove { m_beginPlot -= value; RemoveHandler(); }
        }

        public event BeginDocumentEventHandler BeginDocument
        {
            add { AddHandler(); m_beginDocument += value; }
            remove { m_beginDocument -= value; RemoveHandler(); }
        }

        public event BeginPageEventHandler BeginPage
        {
            add { AddHandler(); m_beginPage += value; }
            remove { m_beginPage -= value; RemoveHandler(); }
        }

        public event EndPageEventHandler EndPage
        {
            add { AddHandler(); m_endPage += value; }
            remove { m_endPage -= value; RemoveHandler(); }
        }

        public event EndDocumentEventHandler EndDocument
        {
            add { AddHandler(); m_endDocument += value; }
            remove { m_endDocument -= value; RemoveHandler(); }
        }

        public event EndPlotEventHandler EndPlot
        {
            add { AddHandler(); m_endPlot += value; }
            remove { m_endPlot -= value; RemoveHandler(); }
        }

        public event PlotCancelledEventHandler PlotCancelled
        {
            add { AddHandler(); m_plotCancelled += value; }
            remove { m_plotCancelled -= value; RemoveHandler(); }
        }

        public event PageCancelledEventHandler PageCancelled
        {
            add { AddHandler(); m_pageCancelled += value; }
            remove { m_pageCancelled -= value; RemoveHandler(); }
        }

        private unsafe void AddHandler()
        {
            // The count is tested before it rises, so only the call that takes it from 0 to 1
            // registers this manager.
            if (m_nHandlers++ == 0)
                m_pReactor = acplPlotReactorMgrAddReactor(this);
        }

        private unsafe void RemoveHandler()
        {
            // The > 0 test stops a remove without a matching add from driving the count negative.
            // The call that brings it to 0 unregisters the reactor and nulls the pointer.
            if (m_nHandlers > 0 && --m_nHandlers == 0)
            {
                acplPlotReactorMgrRemoveReactor(m_pReactor);
                m_pReactor = null;
            }
        }
    }
}
