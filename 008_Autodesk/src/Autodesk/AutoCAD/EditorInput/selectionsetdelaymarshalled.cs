/*
 * Selection set backed by an object id array and a service handle. Count and GetObjectIds read the
 * array, and Dispose clears both fields.
 */
using System.Collections;

namespace Autodesk.AutoCAD.EditorInput
{
	internal sealed partial class SelectionSetDelayMarshalled : SelectionSet
	{
		unsafe internal void Dispose()
		{
			m_selSetService = 0L;
			m_ids = null;
		}

		public override int Count
		{
			get
			{
				return m_ids.Length;
			}
		}
  
		public override System.Collections.IEnumerator GetEnumerator()
		{
			return new SelectedObjectEnumerator(this);
		}
		public override Autodesk.AutoCAD.DatabaseServices.ObjectId[] GetObjectIds()
		{
			// Returns the stored array itself, not a copy.
			return m_ids;
		}
	}
}
