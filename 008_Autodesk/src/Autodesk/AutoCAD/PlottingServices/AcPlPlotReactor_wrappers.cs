/*
 * Holds the data that `PlotReactorManager` passes to plot event handlers, one argument class per
 * begin or end event of a plot, document or page. Each class takes all its values in one public
 * constructor and exposes them through read-only properties. A private parameterless constructor
 * means no instance can be built with default fields from outside. Nothing is validated or copied:
 * values are stored and returned exactly as given, null included.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.PlottingServices
{
    /// <summary>
    /// BeginPlotEventArgs
    /// </summary>
    public class BeginPlotEventArgs : EventArgs
    {
        /// <summary>
        /// Set only by the public constructor; no member changes these fields afterward.
        /// </summary>
        PlotProgress m_pProgress;
        PlotType     m_plotType;
        private BeginPlotEventArgs()
        {
        }

        /// <summary>
        /// BeginPlotEventArgs
        /// </summary>
        public BeginPlotEventArgs(PlotProgress progress, PlotType plotType)
        {
            // Stored as passed. A null progress object is not rejected and is handed back
            // unchanged by `PlotProgress`.
            this.m_pProgress = progress;
            this.m_plotType = plotType;
        }

        /// <summary>
        /// PlotProgress
        /// </summary>
        public PlotProgress PlotProgress
        {
            get
            {
                return this.m_pProgress;
            }
        }

        /// <summary>
        /// PlotType
        /// </summary>
        public PlotType PlotType
        {
            get
            {
                return this.m_plotType;
            }
        }
    }

    /// <summary>
    /// BeginDocumentEventArgs
    /// </summary>
    public class BeginDocumentEventArgs : EventArgs
    {
        /// <summary>
        /// The five values describe one document about to be plotted; all are fixed at
        /// construction.
        /// </summary>
        PlotInfo    m_pPlotInfo;
        string      m_pDocName;
        int         m_nCopies;
        bool        m_bPlotToFile;
        string      m_pFileName;

        /// <summary>
        /// Private, so every instance carries the full set of document values.
        /// </summary>
        private BeginDocumentEventArgs()
        {
        }

        /// <summary>
        /// BeginDocumentEventArgs
        /// </summary>
        public BeginDocumentEventArgs(
                    PlotInfo plotInfo,
                    string documentName,
                    int copies,
                    [MarshalAs(UnmanagedType.U1)] bool plotToFile,
                    string fileName
                )
        {
            // No check ties `fileName` to `plotToFile`; both are kept exactly as given, and
            // `copies` is not range-checked.
            this.m_pPlotInfo = plotInfo;
            this.m_pDocName = documentName;
            this.m_nCopies = copies;
            this.m_bPlotToFile = plotToFile;
            this.m_pFileName = fileName;
        }

        /// <summary>
        /// PlotInfo
        /// </summary>
        public PlotInfo PlotInfo
        {
            get
            {
                return this.m_pPlotInfo;
            }
        }

        /// <summary>
        /// DocumentName
        /// </summary>
        public string DocumentName
        {
            get
            {
                return this.m_pDocName;
            }
        }

        /// <summary>
        /// Copies
        /// </summary>
        public int Copies
        {
            get
            {
                return this.m_nCopies;
            }
        }
        /// <summary>
        /// PlotToFile
        /// </summary>
        public bool PlotToFile
        {
            // Marshals the flag as a single byte when this getter is reached through interop.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_bPlotToFile;
            }
        }

        /// <summary>
        /// FileName
        /// </summary>
        public string FileName
        {
            get
            {
                return this.m_pFileName;
            }
        }
    }

    /// <summary>
    /// BeginPageEventArgs
    /// </summary>
    public class BeginPageEventArgs : EventArgs
    {
        /// <summary>
        /// Describes one page: the page-specific data, the whole-plot data, and whether this is the
        /// final page.
        /// </summary>
        PlotInfo        m_pPlotInfo;
        PlotPageInfo    m_pPlotPageInfo;
        bool            m_bLastPage;

        private BeginPageEventArgs()
        {
        }

        /// <summary>
        /// BeginPageEventArgs
        /// </summary>
        public BeginPageEventArgs(
                    PlotPageInfo plotPageInfo,
                    PlotInfo plotInfo,
                    [MarshalAs(UnmanagedType.U1)] bool lastPage
                )
        {
            // The constructor takes page info before plot info; the fields are assigned by name,
            // so the order of the parameters does not matter here.
            this.m_pPlotInfo = plotInfo;
            this.m_pPlotPageInfo = plotPageInfo;
            this.m_bLastPage = lastPage;
        }

        /// <summary>
        /// PlotInfo
        /// </summary>
        public PlotInfo PlotInfo
        {
            get
            {
                return this.m_pPlotInfo;
            }
        }

        /// <summary>
        /// PlotPageInfo
        /// </summary>
        public PlotPageInfo PlotPageInfo
        {
            get
            {
                return this.m_pPlotPageInfo;
            }
        }

        /// <summary>
        /// LastPage
        /// </summary>
        public bool LastPage
        {
            // Single-byte marshaling of the flag, as in the constructor parameter.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_bLastPage;
            }
        }
    }

    /// <summary>
    /// EndPageEventArgs
    /// </summary>
    public class EndPageEventArgs : EventArgs
    {
        /// <summary>
        /// A sheet-level status, unlike the plot-level `PlotCancelStatus` used by the document and
        /// plot end events.
        /// </summary>
        SheetCancelStatus    m_status;

        private EndPageEventArgs()
        {
        }

        /// <summary>
        /// EndPageEventArgs
        /// </summary>
        public EndPageEventArgs(SheetCancelStatus status)
        {
            // Stored unchanged; the value is not interpreted.
            this.m_status = status;
        }

        /// <summary>
        /// Status
        /// </summary>
        public SheetCancelStatus Status
        {
            get
            {
                return this.m_status;
            }
        }
    }

    /// <summary>
    /// EndDocumentEventArgs
    /// </summary>
    public class EndDocumentEventArgs : EventArgs
    {
        /// <summary>
        /// Shares its status type with `EndPlotEventArgs`, so handlers for both events read the
        /// same kind of status.
        /// </summary>
        PlotCancelStatus    m_status;

        private EndDocumentEventArgs()
        {
        }

        /// <summary>
        /// EndDocumentEventArgs
        /// </summary>
        public EndDocumentEventArgs(PlotCancelStatus status)
        {
            // Stored unchanged; the value is not interpreted.
            this.m_status = status;
        }
        /// <summary>
        /// Status
        /// </summary>
        public PlotCancelStatus Status
        {
            get
            {
                return this.m_status;
            }
        }
    }
    /// <summary>
    /// EndPlotEventArgs
    /// </summary>
    public class EndPlotEventArgs : EventArgs
    {
        /// <summary>
        /// Same shape as `EndDocumentEventArgs`, kept as a separate type so each event has its own
        /// argument class.
        /// </summary>
        PlotCancelStatus    m_status;

        private EndPlotEventArgs()
        {
        }

        /// <summary>
        /// EndPlotEventArgs
        /// </summary>
        public EndPlotEventArgs(PlotCancelStatus status)
        {
            // Stored unchanged; the value is not interpreted.
            this.m_status = status;
        }
        /// <summary>
        /// Status
        /// </summary>
        public PlotCancelStatus Status
        {
            get
            {
                return this.m_status;
            }
        }
    }
}
