/*
 * Keeps, for one owner object, the list of export-area choices and which one is the default. It
 * stores the default's internal name in the owner's extension dictionary. The list is rebuilt from
 * three preset areas followed by one area per layout that has viewports. The stored name is then
 * looked up to pick the default, falling back to the first preset. Selection goes through each
 * area's Click, and a new default raises DefaultItemChanged. Commit writes the name back and
 * commits the chosen area, while Discard rebuilds everything from the stored data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.AcImpressionUI
{
	public class ExportAreaCollection
	{
		#region Fields

		/// <summary>
		/// Key under which the default area's internal name is kept in the owner's extension
		/// dictionary.
		/// </summary>
		private const string mkDefaultExportArea = "ImpressionDefaultExportArea";

		private List<AExportArea> mList;

		private AExportArea mDefaultItem;

		private ObjectId mOwner;

		#endregion

		#region Public Events

		public event EventHandler DefaultItemChanged;

		#endregion

		#region Contructors

		public ExportAreaCollection(ObjectId owner)
		{
			mOwner = owner;
			mList = new List<AExportArea>();

			InitializeCollection();
			InitializeData();
		}

		#endregion

		#region Properties

		public List<AExportArea> Items
		{
			get
			{
				return mList;
			}
		}

		public AExportArea DefaultItem
		{
			get
			{
				return mDefaultItem;
			}
			// Raises DefaultItemChanged only when the reference actually changes, so reassigning
			// the same item is silent.
			private set
			{
				if (mDefaultItem != value)
				{
					mDefaultItem = value;

					if (DefaultItemChanged != null)
					{
						DefaultItemChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		#endregion

		#region Methods

		public void UpdateCollection()
		{
			InitializeCollection();
			InitializeData();
		}

		/// <summary>
		/// Makes the item the default only when its Click with the form and preview size reports
		/// success; nothing is saved here, so Commit is still needed to store it.
		/// </summary>
		public void UpdateCollection(AExportArea toBeSelectedItem, Form form, Size previewSize)
		{
			if (toBeSelectedItem.Click(form, previewSize))
			{
				DefaultItem = toBeSelectedItem;
			}
		}

		/// <summary>
		/// On success the new default is saved at once; on failure the earlier default is
		/// reassigned, which raises no event because the reference is unchanged.
		/// </summary>
		public void UpdateCollection(AExportArea toBeSelectedItem)
		{
			var tmp = mDefaultItem;

			if (toBeSelectedItem.Click())
			{
				DefaultItem = toBeSelectedItem;
				SaveDefaultItem();
			}
			else
			{
				DefaultItem = tmp;
			}
		}

		public void Commit()
		{
			SaveDefaultItem();
			// SaveDefaultItem runs first, so the stored name already matches the area before its
			// own Commit.
			mDefaultItem.Commit();
		}

		public void Discard()
		{
			UpdateCollection();
		}

		#endregion

		#region Private Properties

		private bool IsModified
		{
			get
			{
				var dbValue = AcadUtility.GetDataFromExtensionDictionary(mOwner, mkDefaultExportArea).Value;
				// Compares the stored value's text with the current default's internal name; a
				// difference is what makes SaveDefaultItem write.
				return dbValue.ToString() != mDefaultItem.InternalName;
			}
		}

		#endregion

		#region Private Methods

		private void InitializeCollection()
		{
			// Presets are added first, so index 0 in InitializeData is always the first preset
			// area.
			mList.Clear();
			InitializePresetExportAreas();
			InitializeLayoutExportAreas();
		}

		private void InitializePresetExportAreas()
		{
			var display = new DisplayExportArea(mOwner);
			display.ToolTipText = StringTable.DisplayToolTipText;

			mList.Add(display);

			var extents = new ExtentsExportArea(mOwner);
			extents.ToolTipText = StringTable.ExtentsToolTipText;

			mList.Add(extents);

			var window = new WindowExportArea(mOwner);
			window.ToolTipText = StringTable.WindowToolTipText;

			mList.Add(window);
		}

		private void InitializeLayoutExportAreas()
		{
			ObjectIdCollection layoutIds = AcadUtility.GetAllLayouts();

			if (layoutIds != null && layoutIds.Count > 0)
			{
				foreach (ObjectId id in layoutIds)
				{
					// Filled only inside the delegate; if the delegate never runs it stays null
					// and the layout is skipped.
					ObjectIdCollection viewportIds = null;

					AcadUtility.OpenLayout(id, OpenMode.ForRead, delegate(Layout layout)
					{
                        viewportIds = layout.GetViewports();
					});

					// Layouts without viewports get no entry.
					if (viewportIds != null && viewportIds.Count > 0)
					{
						var area = new LayoutExportArea(id, mOwner);
						area.Image = StringTable.Layout_Icon;
						area.ToolTipText = StringTable.LayoutToolTipText;

						mList.Add(area);
					}
				}
			}
		}

		private void InitializeData()
		{
			var defaultItem = mList[0];
			var data = AcadUtility.GetDataFromExtensionDictionary(mOwner, mkDefaultExportArea);

			// A stored value with an Invalid type code counts as no saved choice, and a name
			// matching no entry also leaves the first item as default.
			if (data.TypeCode != (int)DxfCode.Invalid)
			{
				var found = mList.Find(delegate(AExportArea area)
				{
					return area.InternalName == data.Value.ToString();
				});

				if (found != null)
				{
					defaultItem = found;
				}
			}

			DefaultItem = defaultItem;

			// Init runs on every item only after the default has been chosen.
			foreach (var item in mList)
			{
				item.Init();
			}
		}

		private void SaveDefaultItem()
		{
			if (IsModified)
			{
				var value = new TypedValue((int)DxfCode.Text, mDefaultItem.InternalName);
				AcadUtility.SetDataToExtensionDictionary(mOwner, mkDefaultExportArea, value);
			}
		}

		#endregion
	}
}
