/*
 * Holds a namespace prefix, namespace URL, name and value for one attribute attached to an
 * EPlotProperty. The four-argument constructor and every setter store String.Copy of their input,
 * so passing null to any of them throws ArgumentNullException. Only the parameterless constructor
 * leaves the fields null.
 */
using System;

namespace Autodesk.AutoCAD.Publishing
{
	/// <summary>
	/// An Attribute that can be attached to an EPlotProperty object 
	/// </summary>
	public sealed class EPlotAttribute
	{
        private string m_ns;
        private string m_nsUrl;
        private string m_name;
        private string m_value;

        public EPlotAttribute(string ns, string nsUrl, string name, string value)
        {
            m_ns = String.Copy(ns);
            m_nsUrl = String.Copy(nsUrl);
            m_name = String.Copy(name);
            m_value = String.Copy(value);
        }

        public EPlotAttribute()
        {
            m_ns = null;
            m_nsUrl = null;
            m_name = null;
            m_value = null;
        }

        public string Ns
        {
            get { return m_ns; }
            set { m_ns = String.Copy(value); }
        }

        public string NsUrl
        {
            get { return m_nsUrl; }
            set { m_nsUrl = String.Copy(value); }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = String.Copy(value); }
        }

        public string Value
        {
            get { return m_value; }
            set { m_value = String.Copy(value); }
        }

        /// <summary>
        /// Resets all four fields to null, the state the parameterless constructor produces,
        /// without going through the setters that reject null.
        /// </summary>
        private void setNull()
        {
            m_ns = null;
            m_nsUrl = null;
            m_name = null;
            m_value = null;
        }
    }
}
