using System;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using System.Text;

namespace Autodesk.AutoCAD.EditorInput
{
	/// <summary>Encapsulates additional information about a selection</summary>
	public class SelectionDetails {

		/// <summary>Returns the transform matrix</summary>
		public Matrix3d Transform {
			get {
				return m_mat;
			}
   		}

		/// <summary>Returns the containers</summary>
		public ObjectId[] GetContainers() 
		{
			return m_containers;
		}

		/// <summary>Returns a string representation of the object.</summary>
		public string ToString(IFormatProvider provider) 
		{
			// Output is the matrix followed directly by every container id, with no separators
			// between them.
			StringBuilder buf = new StringBuilder();
			buf.Append("(");
			buf.Append(m_mat.ToString( provider ));
			for (int i = 0; i < m_containers.Length; i++) 
			{
				buf.Append(m_containers[i].ToString());
		   	}
			buf.Append(")");
			return buf.ToString();
		}
		/// <summary>Returns a string representation of the object.</summary>
		public override string ToString() {
			return ToString(null);
		}

   		// Member data
    	private Matrix3d m_mat;
		private ObjectId[] m_containers = new ObjectId[0];
	}
}
