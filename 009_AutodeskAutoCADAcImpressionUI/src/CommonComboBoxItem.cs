using System;
using System.Drawing;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    /// <summary>
    /// A common class represent item for a combo box
    /// </summary>
    public class CommonComboBoxItem : ICommonComboBoxItem
    {
        private Image mImage;
        /// <summary>
        /// Image of the item
        /// </summary>
        public Image Image
        {
            get { return mImage; }
            set { mImage = value; }
        }
        private String mText;
        /// <summary>
        /// Text of the item
        /// </summary>
        public String Text
        {
            get { return mText; }
            set { mText = value; }
        }
        private String mToolTipText;
        /// <summary>
        /// Tool tip text for the item
        /// </summary>
        public String ToolTipText
        {
            get { return mToolTipText; }
            set { mToolTipText = value; }
        }
        private Object mTag;
        /// <summary>
        /// Tag object allows user to associate any kind of object with this item
        /// </summary>
        public Object Tag
        {
            get { return mTag; }
            set { mTag = value; }
        }
        /// <summary>
        /// Default constructor
        /// </summary>
        public CommonComboBoxItem()
        {
        }

        /// <summary>
        /// Constructor with manual set text
        /// </summary>
        /// <param name="text"></param>
        public CommonComboBoxItem(string text):this(null, text, null)
        {
        }

        /// <summary>
        /// Constructor with manual set text and tag
        /// </summary>
        /// <param name="text"></param>
        /// <param name="tag"></param>
        public CommonComboBoxItem(string text, object tag):this(null, text, tag)
        {
        }

        /// <summary>
        /// Constructor with manual set image and text
        /// </summary>
        /// <param name="image"></param>
        /// <param name="text"></param>
        public CommonComboBoxItem(Image image, string text) : this(image, text, null)
        {
        }

        /// <summary>
        /// Constructor with manual set image, text and tag
        /// </summary>
        /// <param name="image"></param>
        /// <param name="text"></param>
        /// <param name="tag"></param>
        public CommonComboBoxItem(Image image, string text, object tag)
        {
            // Image, text and tag may each be null; the shorter constructors pass null for
            // whatever they leave out.
            mImage = image;
            mText = text;
            mTag = tag;
        }
        
        /// <summary>
        /// Returns the stored text as is, so it is null for an item built with the default
        /// constructor.
        /// </summary>
        public override String ToString()
        {
            return mText;
        }

        /// <summary>
        /// Method allows subclass to draw current item's image, text and styles.
        /// </summary>
        /// <param name="e"></param>
        public virtual void DrawItem(System.Windows.Forms.DrawItemEventArgs e)
        {
        }

        /// <summary>
        /// Method allows subclass judge whether the item can be selected.
        /// </summary>
        /// <param name="droppedDown">indicate current state of the combox</param>
        /// <returns>True indicates the item can be selected, false otherwise.</returns>
        public virtual bool CanSelected(bool droppedDown)
        {
            // Base items are always selectable; a subclass returns false to block selection, as
            // the separator item does.
            return true;
        }

        /// <summary>
        /// Method used by CommonComboBox to invoke OnClick method
        /// </summary>
        internal void Invoke()
        {
            // Goes through the overridable OnClick, so a subclass that overrides OnClick without
            // calling base stops Click from being raised.
            OnClick(EventArgs.Empty);
        }

        //***********************************************************************
        #region Event Related Code
        /// <summary>
        /// Event handler called when the item is clicked.
        /// </summary>
        public event EventHandler Click;

        /// <summary>
        /// Method called when the item is clicked, subclass can override the method to get item go well.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnClick(EventArgs e)
        {
            // The event is null until a handler is attached, so it is checked before raising.
            if(Click!=null)
            {
                Click(this, e);
            }
        }
        #endregion
        //***********************************************************************
    }
}
