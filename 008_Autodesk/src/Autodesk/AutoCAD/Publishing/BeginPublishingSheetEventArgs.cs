using System;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.PlottingServices;

namespace Autodesk.AutoCAD.Publishing
{
	/// <summary>
	/// EventArgs for the publishing BeginPublishingSheet event
	/// </summary>
	public class BeginPublishingSheetEventArgs : EventArgs
	{
		private PlotLogger m_plotlogger;
		private DsdEntry m_dsdentry;
		private string m_uniqueid;
		internal BeginPublishingSheetEventArgs(PlotLogger plotlogger, DsdEntry dsdentry, string uniqueid)
		{
			m_plotlogger = plotlogger;
			m_dsdentry = dsdentry;
			// The id is stored as given and may be null.
			m_uniqueid = uniqueid;
		}
		/// <summary>
		/// All properties return null from args built this way.
		/// </summary>
		internal BeginPublishingSheetEventArgs()
		{
		}


		/// <summary>
		/// DSD Entry object associated with the current publishing job
		/// </summary>
		public DsdEntry DsdEntry
		{
			get { return m_dsdentry; }
		}

		/// <summary>
		/// Unique attribute associated with the publishing job.
		/// The Unique attribute is added to the DWF Ruleset for the 3d Navigation Tree
		/// </summary>
		public string UniqueId
		{
			get { return m_uniqueid; }
		}

		/// <summary>
		/// PlotLogger
		/// </summary>
		public PlotLogger PlotLogger
		{
			get { return m_plotlogger; }
		}
	}
}
