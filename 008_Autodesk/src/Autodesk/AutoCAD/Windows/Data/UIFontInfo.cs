/*
 * Pairs a font name with a TrueType flag and offers static lookups over font lists.
 * GetFontInfoCollection builds one shared collection on its first call and returns that same
 * instance after that. GetFontInfo does not read that cached field; it searches the collection
 * exposed through Application.UIBindings instead.
 */
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Windows.Data
{
    public class UIFontInfo
    {
        /// <summary>
        /// The flag is marshalled as a single byte.
        /// </summary>
        public UIFontInfo(string fontName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool isTrueType)
        {
            mFontName = fontName;
            mbTrueType = isTrueType;
        }
        public string Name
        {
            get
            {
                return mFontName;
            }
        }

        public bool IsTrueType
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]

            get
            {
                return mbTrueType;
            }
        }

        public static Collection<UIFontInfo> GetFontInfoCollection()
        {
            if (mFontInfoCollection == null)
            {
                mFontInfoCollection = new UIFontInfoCollection();

            }

            return mFontInfoCollection;
        }

        public static UIFontInfo GetFontInfo(string fontName)
        {
            foreach (UIFontInfo uiFontInfo in Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.UIFontInfoCollection)
            {
                // The comparison ignores case, so "arial" matches "Arial", and the first match
                // found is returned.
                if (string.Compare(uiFontInfo.mFontName, fontName, true) == 0)
                {
                    return uiFontInfo;
                }
            }
            // Returned when no entry's name matches.
            return null;
        }

        /// <summary>
        /// Typed as ObservableCollection so the UIFontInfoCollection subclass can be stored here,
        /// and exposed as a plain Collection.
        /// </summary>
        private static ObservableCollection<UIFontInfo> mFontInfoCollection = null;

        private string mFontName;

        private bool mbTrueType;
    }
}
