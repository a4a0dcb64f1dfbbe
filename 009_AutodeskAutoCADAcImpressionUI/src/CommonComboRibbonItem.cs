using System;
using System.ComponentModel;
using System.Windows.Media;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    /// <summary>
    /// Item shown in a ribbon combo box, holds a text, an image, a tool tip and a tag object
    /// </summary>
    internal class CommonComboRibbonItem : INotifyPropertyChanged
    {
        private string mText;
        /// <summary>
        /// Text of the item
        /// </summary>
        public string Text
        {
            get { return mText; }
            set
            {
                // Raised only on an actual change, so bound ribbon templates refresh without
                // redundant notifications.
                if (mText != value)
                {
                    mText = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Text"));
                }
            }
        }

        private ImageSource mImage;
        /// <summary>
        /// Image of the item
        /// </summary>
        public ImageSource Image
        {
            get { return mImage; }
            set
            {
                // Compared by reference; assigning a distinct but equal image still raises the
                // event.
                if (mImage != value)
                {
                    mImage = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Image"));
                }
            }
        }

        private Object mToolTip;
        /// <summary>
        /// Tool tip for the item
        /// </summary>
        public Object ToolTip
        {
            get { return mToolTip; }
            set
            {
                // Compared by reference, as with Image.
                if (mToolTip != value)
                {
                    mToolTip = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ToolTip"));
                }
            }
        }

        private Object mTag;
        /// <summary>
        /// Tag object allows user to associate any kind of object with this item
        /// </summary>
        public Object Tag
        {
            get { return mTag; }
            set
            {
                // Compared by reference, as with Image.
                if (mTag != value)
                {
                    mTag = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Tag"));
                }
            }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public CommonComboRibbonItem()
        {
        }

        /// <summary>
        /// Raised when a property value changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Method called when a property value changes
        /// </summary>
        /// <param name="args"></param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, args);
            }
        }
    }
}
