/*
 * Holds role, MIME type and path strings for one resource item of a DWF file. The three-argument
 * constructor and every setter store String.Copy of their input, so null throws
 * ArgumentNullException there. The parameterless constructor leaves all three null.
 */
using System;

namespace Autodesk.AutoCAD.Publishing
{
	/// <summary>
	/// A resource/meta-data item for the dwf file.
	/// </summary>
	public sealed class EPlotResource
	{
        private string m_role;
        private string m_mime;
        private string m_path;

        public EPlotResource(string role, string mime, string path)
        {
            m_role = String.Copy(role);
            m_mime = String.Copy(mime);
            m_path = String.Copy(path);
        }

        public EPlotResource()
        {
            m_role = null;
            m_mime = null;
            m_path = null;
        }

		public string Role
		{
            get { return m_role; }
            set { m_role = String.Copy( value ); }
		}

        public string Mime
        {
            get { return m_mime; }
            set { m_mime = String.Copy(value); }
        }

        public string Path
        {
            get { return m_path; }
            set { m_path = String.Copy( value ); }
        }
	}
}
