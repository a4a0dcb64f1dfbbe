/*
 * A ribbon combo lists the export areas of the current export-area collection, each with its name,
 * an optional image, a tooltip and the area itself as tag. Choosing an entry makes that area the
 * collection's choice and commits it; if the collection's default does not end up equal to the
 * chosen area, the selection snaps back to the matching entry. The options manager is then told so
 * other ribbon items update, and option changes raised elsewhere rebuild the list.
 */
using System;
using Autodesk.Windows;
using Autodesk.Internal.Windows;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    /// <summary>
    /// RibbonItem class represent a combobox can be insert into ribbon tab panel. The CommonComboBox control can not be used
    /// in the ribbon, so this class is written just for ribbon usage.
    /// </summary>
    public class WhatToOpenComboRibbonItem : RibbonCombo
    {
        private OptionsManager mManager;
        /// <summary>
        /// True only while InitializeItems assigns Current, so the rebuild's own selection is not
        /// treated as a user choice.
        /// </summary>
        private bool mbIgnoreChange;

        /// <summary>
        /// Class constructor
        /// </summary>
        public WhatToOpenComboRibbonItem()
        {
            ToolTip = GenerateToolTip("Impression");
            mManager = OptionsManager.Manager;
            mManager.OptionsChanged += ManagerOptionsChanged;
            InitializeItems();

            SelectionBoxItemTemplate = (System.Windows.DataTemplate)Module.Generic["WhatToOpenSelectionBoxItemTemplate"];
            ItemTemplate = (System.Windows.DataTemplate)Module.Generic["WhatToOpenItemTemplate"];

            CurrentChanged += new EventHandler<RibbonPropertyChangedEventArgs>(WhatToOpenComboRibbonItem_CurrentChanged);
            CommandRibbonItemBinding.Binding.RibbonItem = this;
        }

        private void ManagerOptionsChanged(object sender, OptionsChangedEventArgs args)
        {
            if (args.DocumentCount > 0 && sender != this)
            {
                InitializeItems();
            }
        }

        private void WhatToOpenComboRibbonItem_CurrentChanged(object sender, RibbonPropertyChangedEventArgs e)
        {
            if (mbIgnoreChange)
            {
                return;
            }

            // Anything that is not a CommonComboRibbonItem, including null, ends the handler here.
            CommonComboRibbonItem commonComboRibbonItem = e.NewValue as CommonComboRibbonItem;
            if (null == commonComboRibbonItem)
                return;
            AExportArea exportArea = commonComboRibbonItem.Tag as AExportArea;
            if (null == exportArea)
                return;
            ExportAreaCollection col = mManager.GetCurrentExportAreaCollection();
            col.UpdateCollection(exportArea);
            col.Commit();

            // IsEqual is used instead of reference comparison; when the commit left a different
            // default, Current is reset to the entry that matches it.
            if (!col.DefaultItem.IsEqual(exportArea))
            {
                // The selection was not taken over, restore the current item
                Current = FindCurrentItem();
            }
            // Update other ui ribbon items
            mManager.ForceOptionChanged(this);
        }

        /// <summary>
        /// Initialize these items ui when current drawing changed.
        /// </summary>
        internal void InitializeItems()
        {
            Items.Clear();
            ExportAreaCollection col = mManager.GetCurrentExportAreaCollection();
            int index = 0;
            foreach (AExportArea area in col.Items)
            {
                CommonComboRibbonItem commonComboRibbonItem = new CommonComboRibbonItem();
                commonComboRibbonItem.Tag = area;
                commonComboRibbonItem.Text = area.UIName;
                // Areas without an image are left with a null Image.
                if (area.Image != null)
                {
                    commonComboRibbonItem.Image = CommonComboBox.ConvertBitmapToBitmapSource(area.Image);
                }
                commonComboRibbonItem.ToolTip = GenerateSimpleToolTip(area.ToolTipText);
                Items.Add(commonComboRibbonItem);

                // Inserts one separator after the third area, and only when there are more than
                // three; with five areas the list reads area, area, area, separator, area, area,
                // while exactly three gets none.
                if (index == 2 && col.Items.Count > 3)
                {
                    Items.Add(new RibbonSeparator());
                }

                index++;
            }

            mbIgnoreChange = true;
            Current = FindCurrentItem();
            mbIgnoreChange = false;
        }

        /// <summary>
        /// Returns the first entry whose tag equals the collection's default area, skipping
        /// separators through the failed cast, or null when none matches.
        /// </summary>
        private CommonComboRibbonItem FindCurrentItem()
        {
            foreach (Object obj in Items)
            {
                CommonComboRibbonItem item = obj as CommonComboRibbonItem;
                if (item != null && mManager.GetCurrentExportAreaCollection().DefaultItem.IsEqual(item.Tag))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Plain tooltip holding just the area's text, unlike the titled ribbon tooltip used for
        /// the combo itself.
        /// </summary>
        private Autodesk.Internal.Windows.ToolTip GenerateSimpleToolTip(string text)
        {
            Autodesk.Internal.Windows.ToolTip toolTip = new Autodesk.Internal.Windows.ToolTip ();
            toolTip.Content = text;
            return toolTip;
        }

        internal static RibbonToolTip GenerateToolTip(string helpTopic)
        {
            string szTitle = (string)Module.Resources["WhatToOpenComboToolTipContent"];
            string szDescripiton = (string)Module.Resources["WhatToOpenComboToolTipTitle"];

            RibbonToolTip rtip = AcadUtility.GenerateRibbonToolTip(szTitle, szDescripiton, helpTopic);
            return rtip;
        }
    }
}
