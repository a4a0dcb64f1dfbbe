using System;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.PlottingServices;

using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Publishing
{
	public class PublishUIEventArgs : EventArgs
	{
		private DsdData m_dsddata;
		private bool m_jobwillpublishinbackground;
		private unsafe IUnknown** m_pUnk;
		private IntPtr m_pPublishUIReactorInfo;

		internal unsafe PublishUIEventArgs(IUnknown** pUnk, DsdData dsddata, IntPtr publishUIReactorInfo, bool jobwillpublishinbackground)
		{
			m_dsddata = dsddata;
			m_jobwillpublishinbackground = jobwillpublishinbackground;
			// The pointer-to-pointer is held without taking a COM reference or releasing one.
			m_pUnk = pUnk;
			m_pPublishUIReactorInfo = publishUIReactorInfo;
		}
		internal PublishUIEventArgs()
		{
		}

		/// <summary>
		/// Gives callers the raw pointer unchanged; its lifetime is governed by the native side.
		/// Internal: C# cannot show the assembly's native IUnknown type in a public signature.
		/// </summary>
		internal unsafe IUnknown** IUnknown
		{
			get { return m_pUnk; }
		}

		/// <summary>
		/// DSD Data associated with the publishing job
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
		private unsafe AcPublishUIReactorInfo* GetImpObj()
		{
			// Zero after the parameterless constructor.
			return (AcPublishUIReactorInfo*)((IntPtr)m_pPublishUIReactorInfo).ToPointer();
		}
	}
}
