using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using System.Drawing;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using Autodesk.Internal.Windows;
using System.Windows.Forms;
using System.Collections;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    // A Windows Forms control that hosts a WPF combo box and provides item management
    // for items made of an image and a text.
    public class CommonComboBox: ElementHost
    {
        #region Accessors
        /// <summary>
        /// whether display text first or image first
        /// </summary>
        /// <value>we only support TextBeforeImage and ImageBeforeText relation</value>
		public TextImageRelation TextImageRelation
        {
            // Only ImageBeforeText and TextBeforeImage are handled. The field starts at the enum's
            // zero value, Overlay, so it must be set before EndAddItems builds any non-separator
            // item, or GenerateContent throws.
            get { return mTextImageRelation; }
            set { mTextImageRelation = value; }
        }

        /// <summary>
        /// Items in the combo box
        /// </summary>
		public ICommonComboBoxItem[] Items
        {
            get
            {
                // Returns a copy of the logical list, so edits to the array do not change the
                // combo box. It includes items added since the last Clear even before EndAddItems
                // shows them.
                return mItems.ToArray();
            }
        }

        /// <summary>
        /// Tool tip associated with the combo box
        /// </summary>
        public Autodesk.Windows.RibbonToolTip ToolTip
        {
            set
            {
                // Each assignment wraps the ribbon tool tip in a new tool tip control and replaces
                // the previous one.
                Autodesk.Internal.Windows.ToolTip toolTip = new Autodesk.Internal.Windows.ToolTip();
                toolTip.Content = value;
                mComboBox.ToolTip = toolTip;
            }
        }

        /// <summary>
        /// Index of the selected item
        /// </summary>
		public int SelectedIndex
        {
            get { return mComboBox.SelectedIndex; }
            // Indexes the WPF entries. These line up with Items only when EndAddItems has run
            // exactly once since the last Clear.
            set { mComboBox.SelectedIndex = value; }
        }

        /// <summary>
        /// Currently selected item
        /// To make you code runs well, please do not write codes like this ComboBox.SelectedItem.Text, 
        /// You should always get tag value first ComboBox.SelectedItem.Tag and then cast to the type
        /// you want to cast. The reason is wpf runs with a delay, SelectedItem returns the wpf control 
        /// ComboBoxItem, so you will get a null exception in some cases. 
        /// Please write like this: string s = ComboBox.SelectedItem.Tag as string;
        /// Make sure about that to prevent unexcepted error.
        /// </summary>
		public object SelectedItem
        {
            get
            {
                object value = null;
                ComboBoxItem wpfItem = mComboBox.SelectedItem as ComboBoxItem;
                if(wpfItem != null)
                {
                    // Non-separator WPF entries carry their CommonComboBoxItem in Tag, so this
                    // returns that item and not the WPF container.
                    value = wpfItem.Tag;
                }
                return value;
            }
        }
        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
		public CommonComboBox()
        {
            mComboBox = new System.Windows.Controls.ComboBox();
            mItems = new List<ICommonComboBoxItem>();
            // The WPF combo is the hosted child, and all selection state lives in it.
            Child = mComboBox;

            // WPF selection changes are raised again through SelectionChanged, with the WPF combo
            // as sender.
            mComboBox.SelectionChanged += new SelectionChangedEventHandler(ComboBoxSelectionChanged);
        }

        //*************************************************************
        #region Public Interface
        /// <summary>
        /// Tell common combo box we have done with adding items, pass information for ribbon combo box to draw item base on this information
        /// </summary>
        public void EndAddItems()
        {
            // Measured over all items first so that, with TextBeforeImage, every image can start
            // at the same x position.
            int maxTextWidth = GetMaxTextWidth();
            // Appends WPF entries for the whole logical list without clearing existing ones, so
            // call it once after adding items or after Clear.
            foreach (ICommonComboBoxItem item in Items)
            {
                // Every item must be a CommonComboBoxItem; any other ICommonComboBoxItem
                // implementation throws InvalidCastException here.
                CommonComboBoxItem commonItem = (CommonComboBoxItem)item;
                CommonComboBoxSeparatorItem separatorItem = commonItem as CommonComboBoxSeparatorItem;
                if(separatorItem != null)
                {
                    System.Windows.Controls.Separator wpfSeparator = new System.Windows.Controls.Separator();

                    // A separator item becomes a plain WPF Separator with no tag; its own DrawItem
                    // is not used here.
                    mComboBox.Items.Add(wpfSeparator);
                }
                else
                {
                    // Create a combo box item instance in order to hold image and text
                    ComboBoxItem wpfItem = new ComboBoxItem();
                    wpfItem.Content = GenerateContent(commonItem, maxTextWidth);
                    // A tool tip is attached only when the text is non-empty.
                    if(!string.IsNullOrEmpty(commonItem.ToolTipText))
                    {
                        Autodesk.Internal.Windows.ToolTip toolTip = new Autodesk.Internal.Windows.ToolTip();
                        toolTip.Content = commonItem.ToolTipText;
                        wpfItem.ToolTip = toolTip;
                    }
                    // Links the WPF entry back to its item, which SelectedItem reads.
                    wpfItem.Tag = commonItem;
                    mComboBox.Items.Add(wpfItem);
                }
            }
        }

        /// <summary>
        /// Add an item to the common combo box
        /// </summary>
        /// <param name="item"></param>
		public void Add(ICommonComboBoxItem item)
        {
            // Null is rejected before it reaches the overridable AddItem.
            ThrowHelper.CheckArgumentNull(item, "item");
            // The item is only stored here; it appears in the WPF combo after EndAddItems.
            AddItem(item);
        }

        /// <summary>
        /// Add an array of items to the common combo box
        /// </summary>
        /// <param name="items"></param>
		public void AddRange(ICommonComboBoxItem[] items)
        {
            throw new Exception("Not Implemented yet");
        }

        /// <summary>
        /// Clear all the items in common combo box
        /// </summary>
		public void Clear()
        {
            // Routed through the overridable ClearItems so subclasses see clears too.
            ClearItems();
        }

        /// <summary>
        /// Remove common combo box item from a common combo box
        /// </summary>
        /// <param name="item"></param>
		public void Remove(ICommonComboBoxItem item)
        {
            throw new Exception("Not Implemented yet");
        }

        /// <summary>
        /// Remove an item from common combo box at certain index
        /// </summary>
        /// <param name="index"></param>
		public void RemoveAt(int index)
        {
            throw new Exception("Not Implemented yet");
        }

        /// <summary>
        /// Insert an item into certain index in the common combo box
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
		public void Insert(int index, ICommonComboBoxItem item)
        {
            throw new Exception("Not Implemented yet");
        }

        /// <summary>
        /// Visit an item in a common combo box
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
		public ICommonComboBoxItem this[int index]
        {
            get
            {
                throw new Exception("Not Implemented yet");
            }
            set
            {
                throw new Exception("Not Implemented yet");
            }
        }

        /// <summary>
        /// Total number of items in common combo box
        /// </summary>
		public int Count
        {
            // Counts WPF entries, so it stays zero after Add until EndAddItems runs.
            get { return mComboBox.Items.Count;}
        }

        /// <summary>
        /// Get an enumerator over the items
        /// </summary>
        /// <returns></returns>
		public System.Collections.IEnumerator GetEnumerator()
        {
            throw new Exception("Not Implemented yet");
        }
        #endregion
        //***************************************************************
        
        //***************************************************************
        #region Private/Protected Area
        internal static BitmapSource ConvertBitmapToBitmapSource(System.Drawing.Image src)
        {
            // This function can convert .NET framwork Bitmap class to Wpf BitmapSource class
            Bitmap btmp = new Bitmap(src);            
            // GetHbitmap creates a GDI bitmap that managed code has to free; the handle is deleted
            // once the BitmapSource has been created from it.
            IntPtr hBitmap = btmp.GetHbitmap();
            BitmapSource srcBitmap = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                                                                  hBitmap, IntPtr.Zero, Int32Rect.Empty,
                                                                  BitmapSizeOptions.FromEmptyOptions());
            Win32.DeleteObject(hBitmap);
            return srcBitmap;
        }

        /// <summary>
        /// Method allows subclass override the AddItem() method to do additional work after item is added.
        /// </summary>
        /// <param name="item"></param>
        protected virtual void AddItem(ICommonComboBoxItem item)
        {
            // An override should call base, or the item never reaches Items or EndAddItems.
            mItems.Add(item);
        }

        /// <summary>
        /// Method allows subclass to override the ClearItems() method to do additional work after item is cleared.
        /// </summary>
        protected virtual void ClearItems()
        {
            // Both lists are cleared together, so Items, Count and the WPF entries all start empty
            // again.
            mItems.Clear();
            mComboBox.Items.Clear();
        }

        private void ComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(SelectionChanged != null)
            {
                SelectionChanged(mComboBox, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Get text that has longest display length
        /// </summary>
        /// <returns></returns>
        private int GetMaxTextWidth()
        {
            int maxWidth = 0;
            foreach (ICommonComboBoxItem item in Items)
            {
                CommonComboBoxItem commonItem = (CommonComboBoxItem)item;
                // Width is measured in WinForms pixels with the host control's Font.
                int length = TextRenderer.MeasureText(commonItem.Text, Font).Width;
                if(length > maxWidth)
                {
                    maxWidth = length;
                }
            }

            return maxWidth;
        }

        /// <summary>
        /// Create a wpf control hold an image and text as one unit
        /// </summary>
        /// <param name="item"></param>
        /// <param name="maxTextWidth"></param>
        /// <returns></returns>
        private UIElement GenerateContent(ICommonComboBoxItem item, int maxTextWidth)
        {
            StackPanel panel = new StackPanel();
            panel.Orientation = System.Windows.Controls.Orientation.Horizontal;
            TextBlock textBlock = null;
            System.Windows.Controls.Image image = null;

            // A null text or image leaves that part out of the panel.
            if(item.Text != null)
            {
                textBlock = new TextBlock();
                textBlock.Text = item.Text;
            }
            if(item.Image != null)
            {
                image = new System.Windows.Controls.Image();
                image.Source = ConvertBitmapToBitmapSource(item.Image);
            }
            if(mTextImageRelation == TextImageRelation.ImageBeforeText)
            {
                if(image != null)
                {
                    panel.Children.Add(image);
                    // Leaves a 5-pixel gap between the image and the text after it.
                    image.Margin = new System.Windows.Thickness(0.0, 0.0, 5.0, 0.0);
                }
                if(textBlock != null)
                {
                    panel.Children.Add(textBlock);
                }
            }
            else if(mTextImageRelation == TextImageRelation.TextBeforeImage)
            {
                if(textBlock != null)
                {
                    panel.Children.Add(textBlock);
                }
                if(image != null)
                {
                    int len = TextRenderer.MeasureText(item.Text, Font).Width;
                    // Pads each image so all images start 5 pixels past the widest text. For
                    // example, a widest text of 80 and this text of 50 give a left margin of 35.
                    int margin = maxTextWidth - len + 5;
                    image.Margin = new System.Windows.Thickness(
                        margin, 0.0, 0.0, 0.0);
                    panel.Children.Add(image);
                }
            }
            else
            {
                throw new Exception("TextImageRelation just supports ImageBeforeText and TextBeforeImage now");
            }

            return panel;
        }
        #endregion
        //***********************************************************

        //***********************************************************
        #region Data members
        private System.Windows.Controls.ComboBox mComboBox;
        private TextImageRelation mTextImageRelation;
        private List<ICommonComboBoxItem> mItems;
        #endregion
        //***********************************************************

        //***********************************************************
        #region Event related code
        /// <summary>
        /// Raised when the selected item of the combo box changes
        /// </summary>
        public event EventHandler SelectionChanged;

        #endregion
        //***********************************************************
    }
}
