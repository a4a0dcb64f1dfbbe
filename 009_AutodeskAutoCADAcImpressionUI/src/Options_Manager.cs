/*
 * Gives the options UI one shared place to fetch the current export-area, plot-style-table and
 * stroke-type choices. Export-area and plot-style collections are cached per document and then per
 * layout id. They are created on first request and dropped when their document is about to be
 * destroyed, while one stroke-type collection serves every document. Commit, Discard, layout
 * switches, layout renames and document activation all raise OptionsChanged. Raising first
 * refreshes the current collections, and is skipped while suspended or when nobody listens.
 */
using System;
using System.Collections.Generic;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.AcImpressionUI
{
	/// <summary>
	/// Carries the number of open documents at the moment the options changed.
	/// </summary>
	public class OptionsChangedEventArgs : EventArgs
	{
		#region Fields

		private int mDocumentCount;

		#endregion

		#region Constructor

		public OptionsChangedEventArgs(int docCount)
		{
			mDocumentCount = docCount;
		}

		#endregion

		#region Properties

		public int DocumentCount
		{
			get
			{
				return mDocumentCount;
			}
		}

		#endregion
	}

	public class OptionsManager
	{
		#region Private Fields

		private Dictionary<Document, Dictionary<ObjectId, ExportAreaCollection>> mExportAreaDictionary;

		private Dictionary<Document, Dictionary<ObjectId, PlotStyleTableOptionCollection>> mPlotStyleTableOptionDictionary;

		private StrokeTypeOptionCollection mStrokeTypeOptionCollection;

		/// <summary>
		/// Single instance, created lazily by Manager on first access.
		/// </summary>
		private static OptionsManager msManager;

		/// <summary>
		/// Set by SuspendOptionsChanged and cleared by ResumeOptionsChanged; calls are not counted,
		/// so one Resume ends any number of Suspends.
		/// </summary>
		private bool mIgnoreOptionsChanged;

		#endregion

		#region Public Events

		public event OptionsChangedHandler OptionsChanged;

		#endregion

		#region Constructor

		private OptionsManager()
		{
			Initialize();
		}

		#endregion

		#region Public Properties

		public static OptionsManager Manager
		{
			get
			{
				if (msManager == null)
				{
					msManager = new OptionsManager();
				}

				return msManager;
			}
		}

		#endregion

		#region Public Methods

		public ExportAreaCollection GetCurrentExportAreaCollection()
		{
			var doc = AcadUtility.ActiveDocument;

			Dictionary<ObjectId, ExportAreaCollection> current = null;

			// The active document is the outer key; a missing entry is created empty.
			mExportAreaDictionary.TryGetValue(doc, out current);

			if (current == null)
			{
				current = new Dictionary<ObjectId, ExportAreaCollection>();
				mExportAreaDictionary.Add(doc, current);
			}

			// The inner key is the current layout id.
			var id = AcadUtility.CurrentLayoutId;

			ExportAreaCollection mgr = null;

			current.TryGetValue(id, out mgr);

			// For a null layout id InitializeExportAreaCollection returns null, so this branch
			// runs again on each call and null is stored and returned.
			if (mgr == null)
			{
				mgr = InitializeExportAreaCollection(id);
				current[id] = mgr;
			}

			return mgr;
		}

		public PlotStyleTableOptionCollection GetCurrentPlotStyleTableOptionCollection(bool needUpdateCollection)
		{
			var doc = AcadUtility.ActiveDocument;
			Dictionary<ObjectId, PlotStyleTableOptionCollection> current = null;

			mPlotStyleTableOptionDictionary.TryGetValue(doc, out current);

			if (current == null)
			{
				current = new Dictionary<ObjectId, PlotStyleTableOptionCollection>();
				mPlotStyleTableOptionDictionary.Add(doc, current);
			}

			// This cache is keyed by the layout named by the default export area, not the current
			// layout, so choosing another layout area switches which plot-style collection is
			// returned.
			var name = GetCurrentExportAreaCollection().DefaultItem.LayoutName;
			var id = AcadUtility.GetLayoutId(name);
			PlotStyleTableOptionCollection mgr = null;

			current.TryGetValue(id, out mgr);

			if (mgr == null)
			{
				mgr = new PlotStyleTableOptionCollection(id);
				// An existing entry is refreshed only when the caller asks; a new one is already
				// built by its constructor.
				current.Add(id, mgr);
			}
			else if (needUpdateCollection)
			{
				mgr.UpdateCollection();
			}

			return mgr;
		}

		public PlotStyleTableOptionCollection GetCurrentPlotStyleTableOptionCollection()
		{
			return GetCurrentPlotStyleTableOptionCollection(false);
		}

		public StrokeTypeOptionCollection GetCurrentStrokeTypeOptionCollection()
		{
			if (mStrokeTypeOptionCollection == null)
			{
				mStrokeTypeOptionCollection = new StrokeTypeOptionCollection();
			}

			return mStrokeTypeOptionCollection;
		}

		public void Commit()
		{
			// Export area goes first because the plot-style lookup on the next line depends on its
			// default item.
			GetCurrentExportAreaCollection().Commit();
			GetCurrentPlotStyleTableOptionCollection().Commit();
			GetCurrentStrokeTypeOptionCollection().Commit();
			OnOptionsChanged(Application.DocumentManager.Count);
		}

		public void Discard()
		{
			GetCurrentExportAreaCollection().Discard();
			GetCurrentPlotStyleTableOptionCollection().Discard();
			GetCurrentStrokeTypeOptionCollection().Discard();
			OnOptionsChanged(Application.DocumentManager.Count);
		}

		public void SuspendOptionsChanged()
		{
			mIgnoreOptionsChanged = true;
		}

		public void ResumeOptionsChanged()
		{
			mIgnoreOptionsChanged = false;
		}

		/// <summary>
		/// Raises the event even while suspended, and without refreshing the collections first.
		/// </summary>
		public void ForceOptionChanged(object sender)
		{
			if (OptionsChanged != null)
			{
				OptionsChanged(sender, new OptionsChangedEventArgs(Application.DocumentManager.Count));
			}
		}

		#endregion

		#region Private Methods

		private void Initialize()
		{
			mExportAreaDictionary = new Dictionary<Document, Dictionary<ObjectId, ExportAreaCollection>>();
			mPlotStyleTableOptionDictionary = new Dictionary<Document, Dictionary<ObjectId, PlotStyleTableOptionCollection>>();

			// Handlers are attached once, when the singleton is built.
			Application.DocumentManager.DocumentToBeDestroyed += new DocumentCollectionEventHandler(DocumentManagerDocumentToBeDestroyed);
			Application.DocumentManager.DocumentActivated += new DocumentCollectionEventHandler(DocumentManagerDocumentActivated);
			LayoutManager.Current.LayoutSwitched += new LayoutEventHandler(CurrentLayoutSwitched);
			LayoutManager.Current.LayoutRenamed += new LayoutRenamedEventHandler(CurrentLayoutRenamed);
		}

		private void OnOptionsChanged(int docCount)
		{
			if (OptionsChanged != null && !mIgnoreOptionsChanged)
			{
				// Collections are rebuilt before listeners are told, so handlers read fresh lists
				// and defaults.
				UpdateCollections();
				OptionsChanged(this, new OptionsChangedEventArgs(docCount));
			}
		}

		private void CurrentLayoutSwitched(object sender, LayoutEventArgs e)
		{
			OnOptionsChanged(Application.DocumentManager.Count);
		}

		private void DocumentManagerDocumentActivated(object sender, DocumentCollectionEventArgs e)
		{
			OnOptionsChanged(Application.DocumentManager.Count);
		}

		private void CurrentLayoutRenamed(object sender, LayoutRenamedEventArgs e)
		{
			OnOptionsChanged(Application.DocumentManager.Count);
		}

		private void UpdateCollections()
		{
			GetCurrentExportAreaCollection().UpdateCollection();
			GetCurrentPlotStyleTableOptionCollection().UpdateCollection();
		}

		private ExportAreaCollection InitializeExportAreaCollection(ObjectId owner)
		{
			if (owner.IsNull)
			{
				return null;
			}

			var collection = new ExportAreaCollection(owner);

			return collection;
		}

		private void DocumentManagerDocumentToBeDestroyed(object sender, DocumentCollectionEventArgs e)
		{
			var doc = e.Document;

			if (doc == null)
			{
				return;
			}

			// Removes both per-document caches so a closed document leaves no entries behind.
			mExportAreaDictionary.Remove(doc);
			mPlotStyleTableOptionDictionary.Remove(doc);
		}

		#endregion
	}
}
