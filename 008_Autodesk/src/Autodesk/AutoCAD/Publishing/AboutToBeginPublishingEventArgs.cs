using System;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.PlottingServices;

namespace Autodesk.AutoCAD.Publishing
{
	/// <summary>
	/// EventArgs for the publishing AboutToBeginPublishing event
	/// </summary>
	public class AboutToBeginPublishingEventArgs : EventArgs
	{
		private DsdData m_dsddata;
		private PlotLogger m_plotlogger;
		private bool m_jobwillpublishinbackground;
		private IntPtr m_pPublishBeginJobInfo;
		internal AboutToBeginPublishingEventArgs(DsdData dsddata, IntPtr publishBeginJobInfo, PlotLogger plotlogger, bool jobwillpublishinbackground)
		{
			m_dsddata = dsddata;
			m_plotlogger = plotlogger;
			m_jobwillpublishinbackground = jobwillpublishinbackground;
			// The pointer is kept without being owned or released here, so the native job info
			// must outlive these args.
			m_pPublishBeginJobInfo = publishBeginJobInfo;
		}
		/// <summary>
		/// With this constructor, DsdData and PlotLogger return null and the flag is false.
		/// </summary>
		internal AboutToBeginPublishingEventArgs()
		{
		}


		/// <summary>
		/// DSD data associated with the publishing job
		/// </summary>
		public DsdData DsdData
		{
			get { return m_dsddata; }
		}

		/// <summary>
		/// Will the job be initiated as a background publishing job.  Modifications can be made to the
		/// DSD/DSD Data object model to alter this behaviour since it may be the case that during
		/// the BeforeJob Publish UI, the user altered the publishing options.
		/// </summary>
		public bool JobWillPublishInBackground
		{
			get { return m_jobwillpublishinbackground; }
		}

		/// <summary>
		/// PlotLogger associated with the publishing job
		/// </summary>
		public PlotLogger PlotLogger
		{
			get { return m_plotlogger; }
		}
		private unsafe AcPublishBeginJobInfo* GetImpObj()
		{
			// Zero unless the full constructor ran; callers must not dereference it in that case.
			return (AcPublishBeginJobInfo*)((IntPtr)m_pPublishBeginJobInfo).ToPointer();
		}
	}
}
