/*
 * Lists plot-style-table choices for one layout and tracks which one is selected. The list always
 * starts with a None entry whose file name is empty, followed by one entry per name the
 * application reports; which list is read depends on the working database's PlotStyleMode. The
 * default comes from the committed copy if there is one, else from the layout's own table, matched
 * by file or display name, and falls back to None. Commit records the current default as the copy
 * that a later Discard or rebuild returns to.
 */
using System.Collections.Generic;
using System.IO;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.PlottingServices;

namespace Autodesk.AutoCAD.AcImpressionUI
{
	public class APlotStyleTableOption
	{
		#region Fields

		private string mUIName;

		private string mFileName;

		#endregion

		#region Constructor

		public APlotStyleTableOption(string fileName, string uiName)
		{
			mFileName = fileName;
			mUIName = uiName;
		}

		#endregion

		#region Public Properties

		public string FileName
		{
			get
			{
				return mFileName;
			}
		}

		public string UIName
		{
			get
			{
				return mUIName;
			}
		}

		/// <summary>
		/// The None option has an empty file name and so is never editable.
		/// </summary>
		public bool IsEditable
		{
			get
			{
				return !string.IsNullOrEmpty(mFileName);
			}
		}

		#endregion

		#region Public Methods

		public void Edit()
		{
			if (IsEditable)
			{
			}
		}

		public bool IsEqual(object obj)
		{
			var that = obj as APlotStyleTableOption;

			if (that == null)
			{
				return false;
			}

			// Equal file names or equal display names each count as a match, so an option built
			// from a path and one whose display name is that path's file-name part match each
			// other.
			return that.FileName == mFileName || that.UIName == mUIName;
		}

		public APlotStyleTableOption Click()
		{
			return ClickInternal();
		}

		public void Commit()
		{
			CommitInternal();
		}

		#endregion

		#region Overriden Methods

		public override string ToString()
		{
			return mUIName;
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// The base click returns the option itself; UpdateCollection treats a different returned
		/// object as a request to rebuild the list and re-find the selection.
		/// </summary>
		protected virtual APlotStyleTableOption ClickInternal()
		{
			return this;
		}

		protected virtual void CommitInternal()
		{
		}

		#endregion
	}

	public class NormalPlotStyleTableOption : APlotStyleTableOption
	{
		#region Constructor

		/// <summary>
		/// The display name is the file-name part of the given string, for example "styles/x.ctb"
		/// shows as "x.ctb".
		/// </summary>
		public NormalPlotStyleTableOption(string fileName)
			: base(fileName, Path.GetFileName(fileName))
		{
		}

		#endregion

		#region Protected Methods

		protected override APlotStyleTableOption ClickInternal()
		{
            return this;
		}

		protected override void CommitInternal()
		{
		}

		#endregion
	}

	public class NonePlotStyleTableOption : APlotStyleTableOption
	{
		#region Constructor

		public NonePlotStyleTableOption()
			: base(string.Empty, StringTable.NoneOption)
		{
		}

		#endregion

		#region Protected Methods

		protected override void CommitInternal()
		{
		}

		#endregion
	}

	public class PlotStyleTableOptionCollection
	{
		#region Fields

		private List<APlotStyleTableOption> mList;

		private ObjectId mLayout;

		private APlotStyleTableOption mDefaultItem;

		private APlotStyleTableOption mDefaultItemCopy;

		#endregion

		#region Constructor

		public PlotStyleTableOptionCollection(ObjectId layout)
		{
			mLayout = layout;
			mList = new List<APlotStyleTableOption>();

			InitializeCollection();
			InitializeDefaultItem();
		}

		#endregion

		#region Public Properties

		public APlotStyleTableOption DefaultItem
		{
			get
			{
				return mDefaultItem;
			}
		}

		public List<APlotStyleTableOption> Items
		{
			get
			{
				return mList;
			}
		}

		#endregion

		#region Public Methods

		public void UpdateCollection(APlotStyleTableOption toBeSelectedItem)
		{
			if (toBeSelectedItem == null)
			{
				return;
			}

			// A null item or a null click result leaves the selection unchanged.
			var newItem = toBeSelectedItem.Click();

			if (newItem == null)
			{
				return;
			}

			var item = toBeSelectedItem;

			if (item != newItem)
			{
				// When the click returns another object the list is rebuilt and the matching new
				// entry is selected; if none matches, the clicked item stays selected though it is
				// no longer in the list.
				InitializeCollection();

				var found = mList.Find(delegate(APlotStyleTableOption option)
				{
					return option.IsEqual(newItem);
				});

				if (found != null)
				{
					item = found;
				}
			}

			mDefaultItem = item;
		}

		public void UpdateCollection()
		{
			InitializeCollection();
			InitializeDefaultItem();
		}

		public void Commit()
		{
			// Only records the copy here; anything else is left to the option's own Commit.
			mDefaultItemCopy = mDefaultItem;
			mDefaultItem.Commit();
		}

		public void Discard()
		{
			// Restoring the copy before UpdateCollection makes InitializeDefaultItem pick the
			// committed option again by its file name; a committed None has an empty name and
			// falls back to index 0, which is None.
			mDefaultItem = mDefaultItemCopy;
			UpdateCollection();
		}

		#endregion

		#region Private Methods

		private void InitializeCollection()
		{
			mList.Clear();

			var none = new NonePlotStyleTableOption();

			mList.Add(none);

			string[] plotStyles = null;

			// The style list is refreshed before reading, so table files added since the last
			// build appear.
			PlotConfigManager.RefreshList(RefreshCode.RefreshStyleList);

			if (AcadUtility.WorkingDatabase.PlotStyleMode)
			{
				plotStyles = AcadUtility.GetAllPlotStyleTables();
			}
			else
			{
				plotStyles = AcadUtility.GetAllNamedPlotStyles();
			}

			if (plotStyles != null && plotStyles.Length > 0)
			{
				foreach (var plotStyle in plotStyles)
				{
					mList.Add(new NormalPlotStyleTableOption(plotStyle));
				}
			}
		}

		private void InitializeDefaultItem()
		{
			string plotStyleTable;

			if (mDefaultItemCopy != null)
			{
				plotStyleTable = mDefaultItemCopy.FileName;
			}
			else
			{
				plotStyleTable = AcadUtility.GetPlotStyleTable(mLayout);
			}

			// None sits at index 0, so it is the default whenever no name is found or matched.
			var item = mList[0];

			if (!string.IsNullOrEmpty(plotStyleTable))
			{
				var defaultOption = new NormalPlotStyleTableOption(plotStyleTable);

				var found = mList.Find(delegate(APlotStyleTableOption option)
				{
					return option.IsEqual(defaultOption);
				});

				if (found != null)
				{
					item = found;
				}
			}

			mDefaultItem = item;
			// Each rebuild also resets the copy to the chosen default.
			mDefaultItemCopy = mDefaultItem;
		}

		#endregion
	}
}
