using System;

namespace Autodesk.AutoCAD.Publishing
{
	/// <summary>
	/// A node with an id and a name, used for the DWF3d node list
	/// </summary>
	public sealed class DwfNode
	{
        private int m_nodeId;
        private string m_nodeName;

        public DwfNode(int nodeId, string nodeName)
        {
            m_nodeId = nodeId;
            // A null name throws; the default constructor gives id 0 and a null name.
            m_nodeName = String.Copy(nodeName);
        }

        public DwfNode()
        {
            m_nodeId = 0;
            m_nodeName = null;
        }

        public int NodeId
        {
            get { return m_nodeId; }
            set { m_nodeId = value; }
        }


        public string NodeName
        {
            get { return m_nodeName; }
            set { m_nodeName = String.Copy(value); }
        }

	}
}
