/*
 * Defines the fixed set of seven stroke types offered to the user and tracks which one is
 * selected. Each option carries an internal name, a display name, a small image and a large WPF
 * image that is looked up by resource key only on first read. The collection builds its list once
 * in the constructor and selects the first entry. It keeps a committed copy so that Discard
 * returns to the last committed choice.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Media.Imaging;

namespace Autodesk.AutoCAD.AcImpressionUI
{
	public class StrokeTypeOption
	{
		#region Fields

		private string mInternalName;

		private string mUIName;

		private Image mImage;

        // A BitmapImage, or until first read the key of one in Module.Resources: no field of a WPF
        // type, so the class loads where WPF is absent (the export commands use it there).
        private object mLargeImage;

		#endregion

		#region Constructor

		public StrokeTypeOption(string internalName, string uiName)
		{
			mInternalName = internalName;
			mUIName = uiName;
		}

		#endregion

		#region Public Properties

		public string InternalName
		{
			get
			{
				return mInternalName;
			}
		}

		public Image Image
		{
			get
			{
				return mImage;
			}
			set
			{
				mImage = value;
			}
		}

        public BitmapImage LargeImage
        {
            get
            {
                // First read replaces the stored key with the resource it names; a resource that
                // is not a BitmapImage becomes null and that null is kept.
                if (mLargeImage is string)
                {
                    mLargeImage = Module.Resources[(string)mLargeImage] as BitmapImage;
                }
                return (BitmapImage)mLargeImage;
            }
            set
            {
                mLargeImage = value;
            }
        }

        /// <summary>
        /// Write-only; lets the collection set a key at build time that the LargeImage getter
        /// resolves later.
        /// </summary>
        internal string LargeImageKey
        {
            set
            {
                mLargeImage = value;
            }
        }

		public string UIName
		{
			get
			{
				return mUIName;
			}
		}

		#endregion
	}

	public class StrokeTypeOptionCollection
	{
		#region Fields

		private List<StrokeTypeOption> mList;

		private StrokeTypeOption mDefaultItem;

		private StrokeTypeOption mDefaultItemCopy;

		#endregion

		#region Constructor

		public StrokeTypeOptionCollection()
		{
			mList = new List<StrokeTypeOption>();

			InitializeCollection();
		}

		#endregion

		#region Public Properties

		public List<StrokeTypeOption> Items
		{
			get
			{
				return mList;
			}
		}

		public StrokeTypeOption DefaultItem
		{
			get
			{
				return mDefaultItem;
			}
		}

		public int DefaultItemIndex
		{
			get
			{
				// Returns -1 when the default has been set to something not in the list, such as
				// null.
				return mList.IndexOf(mDefaultItem);
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Accepts any item without checking that it belongs to the list; the choice lasts only
		/// until Discard unless Commit is called first.
		/// </summary>
		public void UpdateCollection(StrokeTypeOption toBeSelected)
		{
			mDefaultItem = toBeSelected;
		}

		public void Commit()
		{
			mDefaultItemCopy = mDefaultItem;
		}

		public void Discard()
		{
			mDefaultItem = mDefaultItemCopy;
		}

		#endregion

		#region Private Methods

		private void InitializeCollection()
		{
			// Internal names are fixed strings kept apart from the localized display names.
			var option = new StrokeTypeOption("Heavy wiggle pencil stroke", StringTable.WigglePencilHeavy);
			option.Image = StringTable.Wiggle_Pencil_Heavy;
			option.LargeImageKey = "PencilWiggleHeavy";
			mList.Add(option);

			option = new StrokeTypeOption("Wiggle pencil stroke", StringTable.WigglePencil);
			option.Image = StringTable.Wiggle_Pencil;
            option.LargeImageKey = "PencilWiggleSlight";
			mList.Add(option);

			option = new StrokeTypeOption("Brown pencil stroke", StringTable.BrownPencil);
			option.Image = StringTable.Brown_Pencil;
            option.LargeImageKey = "PencilBrown";
			mList.Add(option);

			option = new StrokeTypeOption("Hard pencil stroke", StringTable.PencilHard);
			option.Image = StringTable.Pencil_Hard;
			option.LargeImageKey = "PencilHard";
			mList.Add(option);

			option = new StrokeTypeOption("Soft pencil stroke", StringTable.PencilSoft);
			option.Image = StringTable.Pencil_Soft;
			option.LargeImageKey = "PencilSoft";
			mList.Add(option);

            option = new StrokeTypeOption("Heavy wiggle pen stroke", StringTable.PenWiggleHeavy);
            option.Image = StringTable.Pen_Wiggle_Heavy;
            option.LargeImageKey = "PenWiggleHeavy";
            mList.Add(option);

			option = new StrokeTypeOption("Wiggle pen stroke", StringTable.PenWiggleSlight);
			option.Image = StringTable.Pen_Wiggle_Slight;
			option.LargeImageKey = "PenWiggleSlight";
			mList.Add(option);

			// The first entry, the heavy wiggle pencil, starts as both the selection and the
			// committed copy, so a Discard before any Commit returns to it.
			mDefaultItem = mList[0];
			mDefaultItemCopy = mDefaultItem;
		}

		#endregion
	}
}
