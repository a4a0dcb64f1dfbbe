using System;

using Autodesk.AutoCAD.DatabaseServices;

using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.Runtime;
using PlotType = Autodesk.AutoCAD.DatabaseServices.PlotType; // the layout's plot area, not the plot engine's PlotType

namespace Autodesk.AutoCAD.Publishing
{
	/// <summary>
	/// EventArgs for the the publishing PublishSheet event
	/// </summary>
	public class PublishSheetEventArgs : EventArgs
	{
		private PlotRotation m_plotrotation;
        private PlotPaperUnit m_plotpaperunit;
		private PlotLogger m_plotlogger;
		private PlotType m_plottype;
		private Database m_database;
		private ObjectId m_plotlayoutid;
		private DsdData m_dsddata;
		private IntPtr m_pDMMSheetReactorInfo;

        /// <summary>
        /// The native sheet info is stored without being owned. DsdData is never set by this
        /// constructor, so that field stays null.
        /// </summary>
        internal PublishSheetEventArgs(IntPtr dmmSheetReactorInfo, PlotRotation plotrotation, PlotPaperUnit plotpaperunit,
                                       PlotLogger plotlogger, PlotType plottype, Database database, ObjectId plotlayoutid)
        {
            m_plotrotation = plotrotation;
            m_plotpaperunit = plotpaperunit;
            m_plotlogger = plotlogger;
            m_plottype = plottype;
            m_database = database;
            m_plotlayoutid = plotlayoutid;
            // The native pointer is kept for GetImpObj and is not released here.
            m_pDMMSheetReactorInfo = dmmSheetReactorInfo;
        }

		/// <summary>
		/// Leaves references null and enums and the layout id at their defaults.
		/// </summary>
		internal PublishSheetEventArgs()
		{
		}

		/// <summary>
		/// PlotLogger object associated with the publishing job
		/// </summary>
		public PlotLogger PlotLogger
		{
			get { return m_plotlogger; }
		}

		/// <summary>
		/// Database object associated with the publishing job
		/// </summary>
		public Database Database
		{
			get { return m_database; }
		}

		/// <summary>
		/// ObjectId of the layout which is being published
		/// </summary>
		public ObjectId PlotLayoutId
		{
			get { return m_plotlayoutid; }
		}

		/// <summary>
		/// PlotType associated with the layout which is being published
		/// </summary>
		public PlotType PlotType
		{
			get { return m_plottype; }
		}

		/// <summary>
		/// PlotRotation associated with the layout which is being published
		/// </summary>
		public PlotRotation PlotRotation
		{
			get { return m_plotrotation; }
		}

        /// <summary>
        /// PlotPaperUnit associated with the layout which is being published
        /// </summary>
        public PlotPaperUnit PlotPaperUnit
        {
            get { return m_plotpaperunit; }
        }
        /// <summary>
        /// Adds the bag's properties to the sheet being published.
        /// </summary>
        public unsafe void AddPropertyBag(EPlotPropertyBag bag)
        {
            PlottingServices.Interop.AcDMMReactorInfo_AddProperties(GetImpObj(), bag.Id, bag.Properties);
        }
        private unsafe AcDMMSheetReactorInfo* GetImpObj()
		{
			return (AcDMMSheetReactorInfo*)((IntPtr)m_pDMMSheetReactorInfo).ToPointer();
		}
	}
}
