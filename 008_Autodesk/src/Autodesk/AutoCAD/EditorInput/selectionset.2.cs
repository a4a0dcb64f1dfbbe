/*
 * Adds ICollection copying, a factory from object ids and a text form to the abstract
 * SelectionSet. Subclasses supply Count and the indexer that these loops read.
 */
using System;
using System.Collections;
using System.Text;

namespace Autodesk.AutoCAD.EditorInput
{
	public abstract partial class SelectionSet : ICollection
	{
		/// <summary>
		/// Copies Count items starting at position index, so the target needs room for index plus
		/// Count elements.
		/// </summary>
		void ICollection.CopyTo(Array array, int index)
		{
			for (int i = 0; i < Count; i++)
			{
				((IList)array)[i + index] = this[i];
			}
		}
		/// <summary>
		/// A null array gives null, not an empty set. Otherwise the ids go into the fully
		/// marshalled subclass.
		/// </summary>
		public static SelectionSet FromObjectIds(Autodesk.AutoCAD.DatabaseServices.ObjectId[] ids)
		{
			if (ids == null)
			{
				return null;
			}
			return new SelectionSetFullyMarshalled(ids);
		}

		protected SelectionSet()
		{
		}

		public void CopyTo(SelectedObject[] array, int index)
		{
			for (int i = 0; i < Count; i++)
			{
				array[i + index] = this[i];
			}
		}

		/// <summary>
		/// The items are joined with no separator, so two items render as "(" + first + second +
		/// ")".
		/// </summary>
		public string ToString(System.IFormatProvider provider)
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			stringBuilder.Append("(");
			for (int i = 0; i < Count; i++)
			{
				stringBuilder.Append(this[i].ToString(provider));
			}
			stringBuilder.Append(")");
			return stringBuilder.ToString();
		}

		public override string ToString()
		{
			return this.ToString(null);
		}

		/// <summary>
		/// Returns null with IsSynchronized false, so the set offers no lock object through
		/// ICollection.
		/// </summary>
		public virtual Object SyncRoot
		{
			get
			{
				return null;
			}
		}

		public virtual bool IsSynchronized
		{
			get
			{
				return false;
			}
		}
	}
}
