/*
 * A recent-document action pairs an id and display text with two overridable hooks: the base
 * preview hook returns null and the base execute hook returns true, so subclasses override them to
 * act on the document string. Static state shared by all actions holds a current action, a lazily
 * created collection and a list of dynamic collections.
 */
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Internal
{
	public class RecentDocumentAction
	{
		public const string IdOpen = "ACAD.Open";

		public const string IdOpenReadOnly = "ACAD.OpenReadOnly";

		public const string IdRemove = "ACAD.Remove";

		internal static RecentDocumentAction _current;

		private static RecentDocumentActionCollection<RecentDocumentAction> _collection;

		internal static List<IRecentDocumentActionCollection> _dynamic;

		internal string _id;

		internal string _text;

		/// <summary>
		/// The static constructor leaves the collection null, so the first read creates the single
		/// instance and later reads return that same one.
		/// </summary>
		public static RecentDocumentActionCollection<RecentDocumentAction> Collection
		{
			get
			{
				if (RecentDocumentAction._collection == null)
				{
					RecentDocumentAction._collection = new RecentDocumentActionCollection<RecentDocumentAction>(true);
				}
				return RecentDocumentAction._collection;
			}
		}

		public string Id
		{
			get
			{
				return this._id;
			}
		}

		public string Text
		{
			get
			{
				return this._text;
			}
		}

		static RecentDocumentAction()
		{
			RecentDocumentAction._current = null;
			RecentDocumentAction._collection = null;
			RecentDocumentAction._dynamic = new List<IRecentDocumentActionCollection>();
		}

		protected internal virtual bool? OnPreviewExecute(string document)
		{
			return null;
		}

		protected internal virtual bool OnExecute(string document)
		{
			return true;
		}
	}
}
