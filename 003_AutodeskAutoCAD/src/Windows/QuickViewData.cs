using System;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>
    /// The default pictures of the quick view: no picture, model space, a layout.
    /// </summary>
    internal enum DefaultImageType
    {
        eXSymbol,
        eModel,
        eLayout
    }

    /// <summary>
    /// One picture of a quick view: its place (level, index), its name and picture, its two
    /// buttons, whether it has a next level, whether it is active, and the object it stands for.
    /// </summary>
    internal class QuickViewData : INotifyPropertyChanged
    {
        public delegate void ActiveChangedEventHandler(object sender, EventArgs e);

        public event ActiveChangedEventHandler ActiveChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        private string mImageName;
        private BitmapSource mImage;
        private string mImageToolTip;
        private bool mActive;

        public QuickViewData(int iLevel, int iIndex)
        {
            Level = iLevel;
            Index = iIndex;
        }

        public int Level { get; }
        public int Index { get; }
        public bool HasChild { get; set; }
        public object CustomData { get; set; }
        public bool IsImageNameEditable { get; set; }
        public ImageSource LeftButtonImage { get; set; }
        public ImageSource RightButtonImage { get; set; }
        public string LeftButtonToolTip { get; set; }
        public string RightButtonToolTip { get; set; }

        public string ImageName
        {
            get { return mImageName; }
            set { mImageName = value; OnPropertyChanged("ImageName"); }
        }

        public BitmapSource Image
        {
            get { return mImage; }
            set { mImage = value; OnPropertyChanged("Image"); }
        }

        public string ImageToolTip
        {
            get { return mImageToolTip; }
            set { mImageToolTip = value; OnPropertyChanged("ImageToolTip"); }
        }

        public bool Active
        {
            get { return mActive; }
            set
            {
                if (mActive == value)
                    return;
                mActive = value;
                OnPropertyChanged("Active");
                if (ActiveChanged != null)
                    ActiveChanged(this, EventArgs.Empty);
            }
        }

        public override string ToString()
        {
            return mImageName ?? "";
        }

        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
