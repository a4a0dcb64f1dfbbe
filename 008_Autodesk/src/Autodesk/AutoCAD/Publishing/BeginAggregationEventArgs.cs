using System;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.PlottingServices;

namespace Autodesk.AutoCAD.Publishing
{
	/// <summary>
	/// EventArgs for the publishing BeginAggregation event
	/// </summary>
	public class BeginAggregationEventArgs : EventArgs
	{
		private string m_dwfpassword;
		private string m_dwffilename;
		private PlotLogger m_plotlogger;
		private System.IntPtr m_pPublishAggregationInfo;
		internal BeginAggregationEventArgs(System.IntPtr publishAggregationInfo, string dwfpassword, string dwffilename, PlotLogger plotlogger)
		{
			m_dwfpassword = dwfpassword;
			m_dwffilename = dwffilename;
			m_plotlogger = plotlogger;
			// The aggregation info pointer is stored without being owned.
			m_pPublishAggregationInfo = publishAggregationInfo;
		}
		/// <summary>
		/// Every value is null or zero when built this way.
		/// </summary>
		internal BeginAggregationEventArgs()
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
		/// The filename and path of the DWF that is being published
		/// </summary>
		public string DwfFileName
		{
			get { return m_dwffilename; }
		}

		/// <summary>
		/// The password that was used to publish this dwf file 
		/// </summary>
		public string DwfPassword
		{
			// Returns the password string as it was supplied, possibly null or empty.
			get { return m_dwfpassword; }
		}
		/// <summary>
		/// Adds properties that belong to the whole published file.
		/// </summary>
		public unsafe void AddGlobalProperties(EPlotPropertyCollection properties)
		{
			PlottingServices.Interop.AcDMMReactorInfo_AddProperties(GetImpObj(), "global", properties);
		}
		private unsafe AcPublishAggregationInfo* GetImpObj()
		{
			return (AcPublishAggregationInfo*)((System.IntPtr)m_pPublishAggregationInfo).ToPointer();
		}
	}
}
