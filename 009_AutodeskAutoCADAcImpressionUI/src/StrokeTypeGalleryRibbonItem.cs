using System;
using Autodesk;
using Autodesk.Windows;
using System.Collections.Generic;
using System.Windows.Input;

namespace Autodesk.AutoCAD.AcImpressionUI
{
  /// <summary>
  /// Ribbon gallery shown as a combo box listing the stroke types of the current option collection.
  /// It is its own command handler, so clicking an item runs Execute here.
  /// </summary>
  public class StrokeTypeGalleryRibbonItem : RibbonGallery, ICommand
  {
    #region ICommand Members

    public event EventHandler CanExecuteChanged;

    #endregion

    #region Constructors

    public StrokeTypeGalleryRibbonItem()
    {
      this.DisplayMode = GalleryDisplayMode.ComboBox;

      this.mOptionsManager = OptionsManager.Manager;
      // This subscription is what rebuilds the items when options change for other reasons, such
      // as a document becoming active.
      this.mOptionsManager.OptionsChanged += ManagerOptionsChanged;

      InitializeItems();

      // generate tooltip
      ToolTip = GenerateToolTip("Impression");

      // activate keyboard commands for the ribbon item
      CommandHandler = this;

      // Bind the command to the ribbon item, this ensures correct behavior when the
      // CUI is reloaded (e.g. the item might get recreated after the CUI file is reloaded).
      CommandRibbonItemBinding.Binding.RibbonItem = this;
    }

    #endregion

    #region ICommand Implementation

    public bool CanExecute(object parameter)
    {
      // The item is always executable. Greying out while a command runs is done through IsEnabled
      // by CommandRibbonItemBinding, not through CanExecute.
      return true;
    }

    public void Execute(object parameter)
    {
      ItemsControlCommandParameter p = parameter as ItemsControlCommandParameter;
      if (p != null)
      {
        RibbonItem i = p.Item as RibbonItem;
        if (i != null)
        {
          // Get the stroke type that the user clicked on
          StrokeTypeOptionCollection optionCollection = OptionsManager.Manager.GetCurrentStrokeTypeOptionCollection();
          List<StrokeTypeOption> options = optionCollection.Items;
          // The clicked item is matched to its option by tooltip text, because InitializeItems
          // sets each tooltip to the option's UIName. Two options with the same UIName would
          // resolve to the first one found.
          StrokeTypeOption option = options.Find(delegate(StrokeTypeOption o) { return o.UIName == i.ToolTip.ToString(); });

          // If valid, set it as default
          if (option != null)
          {
            optionCollection.UpdateCollection(option);
            optionCollection.Commit();

            // Passing this as the sender lets ManagerOptionsChanged skip the rebuild that this
            // change would otherwise trigger.
            mOptionsManager.ForceOptionChanged(this);
          }
        }
      }
    }

    private void RaiseCanExecuteChanged()
    {
      if (CanExecuteChanged != null)
      {
        CanExecuteChanged(this, new EventArgs());
      }
    }

    #endregion

    #region Events

    // We need to listen for option changed events so we can update the items when documents become active/close.
    private void ManagerOptionsChanged(Object sender, OptionsChangedEventArgs args)
    {
      // The list is rebuilt only while at least one document is open, and never in response to
      // this item's own ForceOptionChanged call.
      if (args.DocumentCount > 0 && sender != this)
      {
        InitializeItems();
      }
    }

    #endregion

    #region Internal Implementation

    internal void InitializeItems()
    {
      // The items are rebuilt from scratch each time, so the list always mirrors the current
      // collection.
      Items.Clear();

      StrokeTypeOptionCollection optionCollection = mOptionsManager.GetCurrentStrokeTypeOptionCollection();

      RibbonItem ribbonItemSelected = null;
      foreach (StrokeTypeOption option in optionCollection.Items)
      {
        RibbonItem ribbonItem = new RibbonItem();
        ribbonItem.ToolTip = option.UIName;
        ribbonItem.Image = CommonComboBox.ConvertBitmapToBitmapSource(option.Image);
        ribbonItem.LargeImage = option.LargeImage;

        if (option == optionCollection.DefaultItem)
          ribbonItemSelected = ribbonItem;

        Items.Add(ribbonItem);
      }
      // Current stays null when no option equals DefaultItem.
      Current = ribbonItemSelected;

      // Modify the template that we show for a selected item so we only display the selected image
      SelectionBoxItemTemplate = (System.Windows.DataTemplate)Module.Generic["StrokeTypeSelectionBoxItemTemplate"];
    }

    internal static RibbonToolTip GenerateToolTip(string helpTopic)
    {
      string toolTipContent = (string)Module.Resources["StrokeTypeGalleryContent"];
      string title = (string)Module.Resources["StrokeTypeGalleryTitle"];

      RibbonToolTip tooltip = AcadUtility.GenerateRibbonToolTip(toolTipContent, title, helpTopic);

      return tooltip;
    }

    #endregion

    #region Data Members

    private OptionsManager mOptionsManager;

    #endregion
  }
}
