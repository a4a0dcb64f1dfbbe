/*
 * Presents a selection held in a managed ArrayList through the SelectionSet API, including count,
 * indexing, enumeration and an ObjectId array built from every stored entry.
 */
using System.Collections;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.EditorInput
{
	internal sealed class SelectionSetFullyMarshalled : SelectionSet
	{
		private ArrayList m_imp;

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
				// ArrayList indexing throws ArgumentOutOfRangeException for an index outside
				// 0..Count-1, and the cast throws InvalidCastException if an element is not a
				// SelectedObject.
				return (SelectedObject)m_imp[index];
			}
		}

		public sealed override IEnumerator GetEnumerator()
		{
			return m_imp.GetEnumerator();
		}

		/// <summary>
		/// Returns a new array on each call, so callers may change it freely; an empty selection
		/// gives a zero-length array.
		/// </summary>
		public sealed override ObjectId[] GetObjectIds()
		{
			ObjectId[] array = new ObjectId[m_imp.Count];
			for (int i = 0; i < m_imp.Count; i++)
			{
				array[i] = this[i].ObjectId;
			}
			return array;
		}
	}
}
