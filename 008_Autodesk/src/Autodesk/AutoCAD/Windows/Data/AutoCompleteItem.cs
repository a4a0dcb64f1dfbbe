/*
 * Holds a raw pointer to a native autocomplete item and hands that same pointer to a Module1
 * helper whenever AddRef or Release is called.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Windows.Data
{
	[Wrapper("AcApAutoCompleteItem")]
	public class AutoCompleteItem
	{
		/// <summary>
		/// Set only by the constructor and never checked for null.
		/// </summary>
		private unsafe global::AcApAutoCompleteItem* m_pItem;

		internal unsafe AutoCompleteItem(global::AcApAutoCompleteItem* pItem)
		{
			m_pItem = pItem;
		}

		public unsafe void AddRef()
		{
			Module1.grd(m_pItem);
		}

		public unsafe void Release()
		{
			Module1.grc(m_pItem);
		}
	}
}
