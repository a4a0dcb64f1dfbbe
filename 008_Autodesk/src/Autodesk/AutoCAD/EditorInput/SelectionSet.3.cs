using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;

using AsDbId = Autodesk.AutoCAD.Internal.AsDbId;
using PromptStatusSDK = Autodesk.AutoCAD.Internal.PromptStatusSDK;

namespace Autodesk.AutoCAD.EditorInput
{
	using Autodesk.AutoCAD.Internal; // For SelectionSetService

	/// <summary>
	/// Represents a set of entities returned by a select method on the AutoCAD editor.
	/// </summary>
	public abstract partial class SelectionSet : System.Collections.ICollection
	{
		#region ICollection Members

		/// <summary>
		/// Casting to IList lets any one-dimensional array be filled, but the target must have room
		/// for Count items starting at index or the indexer throws.
		/// </summary>
		void System.Collections.ICollection.CopyTo(Array array, int index)
		{
			for(int itor=0; itor<Count; ++itor)
			{
				((IList)array)[itor+index] = this[itor];
			}
		}

		#endregion

		/// <summary>
		/// This is a constructor used only by the FromObjectIds method, i.e. by the
		/// internal derived class SelectionSetFullyMarshalled.
		/// </summary>
		protected SelectionSet()
		{
		}

		/// <summary>
		/// Builds a selection set from a set of ObjectIds provided by the caller.
		/// </summary>
		/// <param name="ids">
		/// The array of ObjectIds to initialize the selection set with.
		/// </param>
		/// <returns>
		/// The new instance of a selectionSet,
		/// initialized with the given array of ObjectIds.
		/// </returns>
		public static SelectionSet FromObjectIds(ObjectId[] ids)
		{
			// A null id array yields a null set rather than an exception, so callers must check
			// the result.
			if (null == ids)
			{
				return null;
			}
			return new SelectionSetFullyMarshalled(ids);
		}

		/// <summary>
		/// Copies the entire SelectionSet into an existing one-dimensional array,
		/// starting at the specified index of the target array.
		/// </summary>
		/// <param name="array">
		/// The one-dimensional array that is the destination
		/// of the elements copied from the SelectionSet.
		/// </param>
		/// <param name="index">
		/// The zero-based index in array at which copying begins.
		/// </param>
		/// <remarks>
		/// This routine is the same as ICollection.CopyTo,
		/// except that it operates on an array of SelectedObject instead of Object array.
		/// </remarks>
		public void CopyTo(SelectedObject[] array, int index)
		{
			// No bounds check is made beforehand; an array shorter than index plus Count fails
			// partway, leaving the earlier slots already written.
			for(int itor=0; itor<Count; ++itor)
			{
				array[itor+index] = this[itor];
			}
		}

		/// <summary>
		/// Gets an object that can be used to synchronize access to the SelectionSet; always null.
		/// </summary>
		public virtual object SyncRoot
		{
			get { return null; }
		}

		/// <summary>
		/// Gets whether access to the SelectionSet is synchronized; always false.
		/// </summary>
		public virtual bool IsSynchronized
		{
			[ return: MarshalAs(UnmanagedType.U1) ]
			get { return false; }
		}

		/// <summary>
		/// Formats this SelectionSet as a String.
		/// </summary>
		/// <param name="provider">
		/// The IFormatProvider used to format the output string.
		/// </param>
		/// <returns>
		/// The formatted string.
		/// </returns>
		public string ToString(IFormatProvider provider)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("(");
			// Items are appended with no separator, so two objects format as "(ab)" and an empty
			// set as "()".
			for(int itor=0; itor<Count; ++itor)
			{
				sb.Append(this[itor].ToString(provider));
			}
			sb.Append(")");
			return sb.ToString();
		}

		/// <summary>
		/// Formats this SelectionSet as a String.
		/// </summary>
		/// <returns>
		/// The formatted string, using the DefaultFormatProvider.
		/// </returns>
		public override string ToString()
		{
			// Passing null lets each SelectedObject choose its own default formatting.
			return ToString(null);
		}
	}

	/// <summary>
	/// This internal class is a SelectionSet created by a call to the FromObjectIds method,
	/// and whose managed array of SelectedObjects is created right away by copying
	/// all items from the incoming ObjectId[] parameter.
	/// </summary>
	/// <internal />
	internal sealed partial class SelectionSetFullyMarshalled : SelectionSet
	{
		public sealed override int Count
		{
			get { return m_imp.Count; }
		}

		public sealed override SelectedObject this[int index]
		{
			get { return (SelectedObject)m_imp[index]; }
		}

		#region IEnumerable Members

		public sealed override IEnumerator GetEnumerator()
		{
			return m_imp.GetEnumerator();
		}

		#endregion
		/// <summary>
		/// Builds a fresh array on each call, so changing it does not alter the set.
		/// </summary>
		public sealed override ObjectId[] GetObjectIds()
		{
			ObjectId[] imp = new ObjectId[m_imp.Count];
			for(int itor=0; itor<m_imp.Count; ++itor)
			{
				imp[itor] = this[itor].ObjectId;
			}
			return imp;
		}
	}

	/// <summary>
	/// Represents a selection set with lazily marshalled SelectedObjects.
	/// </summary>
	/// <internal />
	sealed partial class SelectionSetDelayMarshalled : SelectionSet
	{
		/// <summary>
		/// After this runs, Count and GetObjectIds no longer work, because the id array has been
		/// dropped.
		/// </summary>
		unsafe internal void Dispose()
		{
			m_selSetService = 0;
			m_ids = null;
		}

		public sealed override int Count
		{
			get { return this.m_ids.Length; }
		}

		#region IEnumerable Members

		public sealed override IEnumerator GetEnumerator()
		{
			return new SelectedObjectEnumerator(this);
		}

		#endregion
		/// <summary>
		/// Hands back the stored array itself, so any change the caller makes to it is seen by this
		/// set.
		/// </summary>
		public sealed override ObjectId[] GetObjectIds()
		{
			return this.m_ids;
		}
	}
}
