/*
 * Groups an id, namespace URL, namespace location, a list of reference strings and an
 * EPlotPropertyCollection. Both collections are created in each constructor and never replaced, so
 * callers work on live references. The publishing event args pass bag.Properties to native code,
 * keyed by bag.Id for sheets and by the entity's unique id for entities.
 */
using System;
using System.Collections.Specialized;

namespace Autodesk.AutoCAD.Publishing
{
    /// <summary>
    /// A collection of EPlotProperties. Also contains a namespaceUrl, namespaceLocation and an id string
    /// These are all optional attributes in the dwf file format
    /// </summary>
    public sealed class EPlotPropertyBag
    {
        private string m_id;
        private string m_namespaceUrl;
        private string m_namespaceLocation;
        private StringCollection m_references;
        private EPlotPropertyCollection m_propertyCollection;

		public EPlotPropertyBag(string id, string namespaceUrl, string namespaceLocation)
		{
			// String.Copy throws ArgumentNullException if any of the three arguments is null.
			m_id = String.Copy(id);
			m_namespaceUrl = String.Copy(namespaceUrl);
			m_namespaceLocation = String.Copy(namespaceLocation);
			m_references        = new StringCollection();
			m_propertyCollection = new EPlotPropertyCollection();
		}

        public EPlotPropertyBag()
        {
            m_id                = null;
            m_namespaceUrl      = null;
            m_namespaceLocation = null;
			m_references        = new StringCollection();
			m_propertyCollection = new EPlotPropertyCollection();
		}

        public string Id
        {
            get { return m_id; }
            set { m_id = String.Copy(value); }
        }

        public string NamespaceUrl
        {
            get { return m_namespaceUrl; }
            set { m_namespaceUrl = String.Copy(value); }
        }

        public string NamespaceLocation
        {
            get { return m_namespaceLocation; }
            set { m_namespaceLocation = String.Copy(value); }
        }

        public StringCollection References
        {
            get { return m_references; }
            // Copies the incoming strings into the existing collection instead of adopting it, so
            // later edits to the passed collection do not reach the bag. Setting 2 strings over 5
            // old ones leaves exactly those 2. A null value throws after Clear has run, leaving
            // the bag empty.
            set { m_references.Clear(); for (int i = 0; i < value.Count; m_references.Add( value[i++] ) ){;} }
        }

        public EPlotPropertyCollection Properties
        {
            get { return m_propertyCollection; }
        }
    }
}
