/*
 * A named string value with optional type, units and category, plus its own
 * EPlotAttributeCollection. The string setters and the two-argument constructor store copies made
 * by String.Copy, so they reject null, while type, units and category start null in both
 * constructors. The attribute collection is created once per property and has no setter, so
 * attributes are added through it or through the two helpers.
 */
using System;

namespace Autodesk.AutoCAD.Publishing
{
	/// <summary>
	/// DWF EPlot Property Object. This includes additional optional info such as type, units and category
	/// </summary>
	public sealed class EPlotProperty
	{
        private string m_name;
        private string m_value;
        private string m_type;
        private string m_units;
        private string m_category;
        private EPlotAttributeCollection m_attributes;

        public EPlotProperty(string name, string val)
        {
            m_name = String.Copy(name);
            m_value = String.Copy( val );
            m_type = null;
            m_units = null;
            m_category = null;
            m_attributes = new EPlotAttributeCollection();
        }

        public EPlotProperty()
        {
			m_name       = null;
			m_value      = null;
			m_type       = null;
			m_units      = null;
			m_category   = null;
	        m_attributes = new EPlotAttributeCollection();
		}

        public string Type
        {
            get { return m_type; }
            set { m_type = String.Copy(value); }
        }

        public string Units
        {
            get { return m_units; }
            set { m_units = String.Copy(value); }
        }

        public string Category
        {
            get { return m_category; }
            set { m_category = String.Copy(value); }
        }

		public string Name
        {
            get { return m_name; }
            set { m_name = String.Copy( value ); }
        }

		public string Value
        {
            get { return m_value; }
            set { m_value = String.Copy( value ); }
        }


        public EPlotAttributeCollection Attributes
        {
			get { return m_attributes; }
        }

		public void AddEplotAttribute(EPlotAttribute att)
		{
		    // A null att is dropped silently by the collection's Add.
		    m_attributes.Add(att);
		}

	    public void AddEPlotAttribute(string ns, string nsUrl, string attName, string attValue)
		{
			// Builds the attribute with its four-argument constructor, so any null string throws
			// before anything is added.
			m_attributes.Add(new EPlotAttribute(ns,nsUrl,attName,attValue));
		}
	}
}
