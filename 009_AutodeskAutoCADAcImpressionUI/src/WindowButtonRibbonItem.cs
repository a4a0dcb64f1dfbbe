/*
 * A ribbon button that acts as its own command: running it opens the editor of the current export
 * collection's default area. It is shown only while that default area reports itself editable,
 * checked at construction and again on every options change.
 */
using System;
using Autodesk.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using Autodesk.Internal.Windows;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    public class WindowButtonRibbonItem : RibbonButton, ICommand
    {
        private OptionsManager mOptionsManager;

        /// <summary>
        /// Get command can be execute
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool CanExecute(object parameter)
        {
            // The command is always enabled; visibility alone keeps it out of reach for areas that
            // cannot be edited.
            return true;
        }

        /// <summary>
        /// Edit the current default export area
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            // Reads the collection at click time, so it edits whatever area is the default then,
            // not the one seen at construction.
            ExportAreaCollection col = OptionsManager.Manager.GetCurrentExportAreaCollection();
            col.DefaultItem.Edit();
        }

        #region ICommand Members
        public event EventHandler CanExecuteChanged; 
        private void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, new EventArgs());
            }
        }
        #endregion

        /// <summary>
        /// Class constructor
        /// </summary>
        public WindowButtonRibbonItem()
        {
            mOptionsManager = OptionsManager.Manager;
            mOptionsManager.OptionsChanged += ManagerOptionsChanged;
            InitializeItem();
            CommandRibbonItemBinding.Binding.RibbonItem = this;
        }

        private void ManagerOptionsChanged(object sender, OptionsChangedEventArgs args)
        {
            // Reacts to every options change regardless of sender or document count, unlike the
            // combos, and only toggles visibility.
            IsVisible = mOptionsManager.GetCurrentExportAreaCollection().DefaultItem.IsEditable;
        }

        internal void InitializeItem()
        {
            Image = (BitmapImage)Module.Resources["Window_Button"];
            ToolTip = GenerateToolTip("Impression");
            // Assigning itself as handler routes clicks to Execute through the ICommand interface.
            CommandHandler = this;
            IsVisible = mOptionsManager.GetCurrentExportAreaCollection().DefaultItem.IsEditable;
        }

        internal static RibbonToolTip GenerateToolTip(string helpTopic)
        {
            string szTitle = (string)Module.Resources["WindowButtonToolTipContent"];
            string szDescripiton = (string)Module.Resources["WindowButtonToolTipTitle"];

            RibbonToolTip rtip = AcadUtility.GenerateRibbonToolTip(szTitle, szDescripiton, helpTopic);
            return rtip;
        }
    }
}
