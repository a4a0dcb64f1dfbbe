using System;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.PlottingServices
{
    /// <summary>
    ///The manager for the AcPlPlotReactors.
    ///</summary>
    [Autodesk.AutoCAD.Runtime.Wrapper("AcPlPlotReactorMgr")]
    public sealed partial class PlotReactorManager
    {
        /// <summary>
        /// PlotReactorManager
        /// </summary>
        public PlotReactorManager()
        {
        }

        // EVENT METHODS
        /// <summary>
        ///<para>
        ///Raise the BeginPlot event
        ///</para>
        ///</summary>
        /// <param name="sender">Object that is raising the event.</param>
        /// <param name="arguments">Event arguments.</param>
        protected internal void raise_BeginPlot(object sender, BeginPlotEventArgs arguments)
        {
            if (m_beginPlot != null)
            {
                m_beginPlot(this, arguments);
            }
        }

        /// <summary>
        ///<para>
        ///Raise the BeginDocument event
        ///</para>
        ///</summary>
        /// <param name="sender">Object that is raising the event.</param>
        /// <param name="arguments">Event arguments.</param>
        protected internal void raise_BeginDocument(object sender, BeginDocumentEventArgs arguments)
        {
            if (m_beginDocument != null)
            {
                m_beginDocument(this, arguments);
            }
        }

        /// <summary>
        ///<para>
        ///Raise the BeginPage event
        ///</para>
        ///</summary>
        /// <param name="sender">Object that is raising the event.</param>
        /// <param name="arguments">Event arguments.</param>
        protected internal void raise_BeginPage(object sender, BeginPageEventArgs arguments)
        {
            if (m_beginPage != null)
            {
                m_beginPage(this, arguments);
            }
        }

        /// <summary>
        ///<para>
        ///Raise the EndPlot event
        ///</para>
        ///</summary>
        /// <param name="sender">Object that is raising the event.</param>
        /// <param name="arguments">Event arguments.</param>
        protected internal void raise_EndPlot(object sender, EndPlotEventArgs arguments)
        {
            if (m_endPlot != null)
            {
                m_endPlot(this, arguments);
            }
        }
        /// <summary>
        ///<para>
        ///Raise the EndDocument event
        ///</para>
        ///</summary>
        /// <param name="sender">Object that is raising the event.</param>
        /// <param name="arguments">Event arguments.</param>
        protected internal void raise_EndDocument(object sender, EndDocumentEventArgs arguments)
        {
            if (m_endDocument != null)
            {
                m_endDocument(this, arguments);
            }
        }
        /// <summary>
        ///<para>
        ///Raise the EndPage event
        ///</para>
        ///</summary>
        /// <param name="sender">Object that is raising the event.</param>
        /// <param name="arguments">Event arguments.</param>
        protected internal void raise_EndPage(object sender, EndPageEventArgs arguments)
        {
            if (m_endPage != null)
            {
                m_endPage(this, arguments);
            }
        }
        /// <summary>
        ///<para>
        ///Raise the PlotCancelled event
        ///</para>
        ///</summary>
        /// <param name="sender">Object that is raising the event.</param>
        /// <param name="arguments">Event arguments.</param>
        protected internal void raise_PlotCancelled(object sender, EventArgs arguments)
        {
            if (m_plotCancelled != null)
            {
                m_plotCancelled(this, arguments);
            }
        }
        /// <summary>
        ///<para>
        ///Raise the PageCancelled event
        ///</para>
        ///</summary>
        /// <param name="sender">Object that is raising the event.</param>
        /// <param name="arguments">Event arguments.</param>
        protected internal void raise_PageCancelled(object sender, EventArgs arguments)
        {
            if (m_pageCancelled != null)
            {
                m_pageCancelled(this, arguments);
            }
        }

        #region Fields
        private static BeginPlotEventHandler m_beginPlot = null;
        private static BeginDocumentEventHandler m_beginDocument = null;
        private static BeginPageEventHandler m_beginPage = null;
        private static EndPageEventHandler m_endPage = null;
        private static EndDocumentEventHandler m_endDocument = null;
        private static EndPlotEventHandler m_endPlot = null;
        private static PlotCancelledEventHandler m_plotCancelled = null;
        private static PageCancelledEventHandler m_pageCancelled = null;
        private static int m_nHandlers = 0;
        #endregion
    }
}
