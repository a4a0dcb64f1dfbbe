/*
 * Ribbon item that holds a text box's text and read-only flag, raising a property-change
 * notification only when either value actually changes.
 */
using System;
using Autodesk.Windows;
using System.ComponentModel;

namespace Autodesk.AutoCAD.Ribbon
{
    class RibbonTextBoxItem : RibbonItem
    {
        private Boolean mIsReadOnly;
        /// <summary>
        /// DefaultValue("") only describes the default value, so this field still starts as null.
        /// </summary>
        private String mTextBoxText;
            
        public RibbonTextBoxItem()
        {
            // Default do nothing
        }

        /// <summary>
        /// Gets/Sets the TextBoxString
        /// </summary>
        [DefaultValue("")]
        public String TextBoxText
        {
            get
            {
                return mTextBoxText;
            }
            set
            {
                // Skips the notification when the value is unchanged, so listeners are not
                // refreshed needlessly.
                if (mTextBoxText == value) return;

                mTextBoxText = value;
                NotifyPropertyChanged("TextBoxText");
            }
        }

        
        /// <summary>
        /// Gets/Sets if the textbox is read only
        /// </summary>
        [DefaultValue(false)]
        public Boolean IsReadOnly
        {
            get
            {
                return mIsReadOnly;
            }
            set
            {
                if (mIsReadOnly == value) return;

                mIsReadOnly = value;
                NotifyPropertyChanged("IsReadOnly");
            }
        }
    }
}
