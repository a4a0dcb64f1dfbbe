using System;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.PlottingServices;

namespace Autodesk.AutoCAD.Publishing
{
	public class AboutToBeginBackgroundPublishingEventArgs : EventArgs
	{
		private DsdData m_dsddata;
		private bool m_jobwillpublishinbackground;
		private IntPtr m_pPublishBeforeJobInfo;
		internal AboutToBeginBackgroundPublishingEventArgs(DsdData dsddata, IntPtr publishBeforeJobInfo, bool jobwillpublishinbackground)
		{
			m_dsddata = dsddata;
			m_jobwillpublishinbackground = jobwillpublishinbackground;
			// The native pointer is stored unchanged and used only through GetImpObj; it must
			// outlive these args.
			m_pPublishBeforeJobInfo = publishBeforeJobInfo;
		}
		/// <summary>
		/// Leaves every field at its default: null data, a zero pointer and false.
		/// </summary>
		internal AboutToBeginBackgroundPublishingEventArgs()
		{
		}

		/// <summary>
		/// The DSD data associated with the background publishing job.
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
		private unsafe AcPublishBeforeJobInfo* GetImpObj()
		{
			// A zero pointer, as left by the parameterless constructor, yields a null native
			// pointer.
			return (AcPublishBeforeJobInfo*)((IntPtr)m_pPublishBeforeJobInfo).ToPointer();
		}
	}
}
