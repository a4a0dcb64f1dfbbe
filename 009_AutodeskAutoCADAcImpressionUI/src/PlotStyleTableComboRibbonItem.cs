/*
 * A ribbon combo lists the plot style tables of the current options collection, shows the default
 * one as current, and writes the user's pick back. Picking an entry finds the option by its
 * display name, makes it the collection's choice, commits, and tells the options manager so other
 * ribbon items refresh. Option changes raised elsewhere rebuild the list.
 */
using System;
using Autodesk.Windows;
using Autodesk.Internal.Windows;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    public class PlotStyleTableComboRibbonItem : RibbonCombo
    {
        private OptionsManager mOptionsManager;
        /// <summary>
        /// Set only while InitializeItems assigns Current, so that the programmatic selection is
        /// not written back to the options as if the user had chosen it.
        /// </summary>
        private bool mIgnoreChange;

        public PlotStyleTableComboRibbonItem()
        {
            mOptionsManager = OptionsManager.Manager;
            mOptionsManager.OptionsChanged += ManagerOptionsChanged;
            InitializeItems();
            ToolTip = GenerateToolTip("Impression");
            SelectionBoxItemTemplate = (System.Windows.DataTemplate)Module.Generic["PlotStyleTableSelectionBoxItemTemplate"];

            CurrentChanged += new EventHandler<RibbonPropertyChangedEventArgs>(PlotStyleTableComboRibbonItem_CurrentChanged);
            CommandRibbonItemBinding.Binding.RibbonItem = this;
        }

        private void ManagerOptionsChanged(object sender, OptionsChangedEventArgs args)
        {
            // Rebuilds only when at least one document is open and the change was not raised with
            // this combo as sender.
            if (args.DocumentCount > 0 && sender != this)
            {
                InitializeItems();
            }
        }

        private void PlotStyleTableComboRibbonItem_CurrentChanged(object sender, RibbonPropertyChangedEventArgs e)
        {
            if (mIgnoreChange)
            {
                return;
            }

            RibbonItem ribbonItem = e.NewValue as RibbonItem;

            if (ribbonItem == null)
            {
                return;
            }

            PlotStyleTableOptionCollection col = mOptionsManager.GetCurrentPlotStyleTableOptionCollection();
            // Matches by display text, so two options sharing a UIName resolve to the first one in
            // the list; no match leaves pst null.
            APlotStyleTableOption pst = col.Items.Find(delegate(APlotStyleTableOption option)
            {
                return option.UIName == ribbonItem.Text;
            });
            col.UpdateCollection(pst);
            col.Commit();

            mOptionsManager.ForceOptionChanged(this);
        }

        /// <summary>
        /// Initialize these items ui when current drawing changed.
        /// </summary>
        internal void InitializeItems()
        {
            Items.Clear();

            PlotStyleTableOptionCollection col = mOptionsManager.GetCurrentPlotStyleTableOptionCollection(true);
            RibbonItem tableItem = null;
            foreach (APlotStyleTableOption tableOption in col.Items)
            {
                RibbonItem item = new RibbonItem();
                item.Text = tableOption.UIName;
                // If no option equals the default item, tableItem stays null and Current is
                // cleared.
                if (tableOption == col.DefaultItem)
                {
                    tableItem = item;
                }
                Items.Add(item);
            }

            mIgnoreChange = true;
            Current = tableItem;
            mIgnoreChange = false;
        }

        internal static RibbonToolTip GenerateToolTip(string helpTopic)
        {
            string szTitle = (string)Module.Resources["PlotStyleComboToolTipContent"];
            string szDescripiton = (string)Module.Resources["PlotStyleComboToolTipTitle"];

            RibbonToolTip rtip = AcadUtility.GenerateRibbonToolTip(szTitle, szDescripiton, helpTopic);
            return rtip;
        }
    }
}
