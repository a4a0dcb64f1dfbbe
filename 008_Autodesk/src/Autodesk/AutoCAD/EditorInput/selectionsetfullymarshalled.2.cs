/*
 * Selection set whose items live in the inner collection m_imp. Count, indexing and enumeration
 * all forward to it.
 */
using System.Collections;

namespace Autodesk.AutoCAD.EditorInput
{
	internal sealed partial class SelectionSetFullyMarshalled : SelectionSet
	{
		public override int Count
		{
			get
			{
				return m_imp.Count;
			}
		}
  
		public override SelectedObject this[int index]
		{
			get
			{
				return (SelectedObject)m_imp[index];
			}
		}
		public override System.Collections.IEnumerator GetEnumerator()
		{
			return m_imp.GetEnumerator();
		}
		public override Autodesk.AutoCAD.DatabaseServices.ObjectId[] GetObjectIds()
		{
			// Builds a new array on each call from the ObjectId of each item, in index order.
			Autodesk.AutoCAD.DatabaseServices.ObjectId[] array = new Autodesk.AutoCAD.DatabaseServices.ObjectId[m_imp.Count];
			for (int i = 0; i < m_imp.Count; i++)
			{
				array[i] = this[i].ObjectId;
			}
			return array;
		}
	}
}
