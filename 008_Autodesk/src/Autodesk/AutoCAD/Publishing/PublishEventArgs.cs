using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Publishing
{
	/// <summary>
	/// Arguments passed to the publish reactor Publish and CancelPublish events
	/// </summary>
	public class PublishEventArgs : EventArgs
	{
		private string m_dwfpassword;
		private string m_dwffilename;
        private bool m_ismultisheetdwf;
        private string m_temporarydwffilename;
		internal PublishEventArgs(string dwfpassword, string dwffilename, bool ismultisheetdwf, string temporarydwffilename)
		{
			m_dwfpassword = dwfpassword;
			m_dwffilename = dwffilename;
			m_ismultisheetdwf = ismultisheetdwf;
			// Both file names are stored as given; either may be null.
			m_temporarydwffilename = temporarydwffilename;
		}
		/// <summary>
		/// Names are null and the multisheet flag is false when built this way.
		/// </summary>
		internal PublishEventArgs()
		{
		}


		/// <summary>
		/// Filename of the published DWF file.  This is not available while the Publish event (non background publishing)
		/// is being executed so the TemporaryDwfFileName property should be used to determine the filename of what is currently being published.
		/// </summary>
		public string DwfFileName
		{
			get { return m_dwffilename; }
		}

        /// <summary>
        /// Const or temporary Filename of the DWF file when publishing is being executed
        /// </summary>
        public string TemporaryDwfFileName
        {
            get { return m_temporarydwffilename; }
        }

		/// <summary>
		/// Password of the published DWF file
		/// </summary>
		public string DwfPassword
		{
			get { return m_dwfpassword; }
		}

		/// <summary>
		/// Whether or not this DWF publish is a multisheet dwf publish
		/// </summary>
		public bool IsMultiSheetDwf
		{
			get { return m_ismultisheetdwf; }
		}
	}
}
