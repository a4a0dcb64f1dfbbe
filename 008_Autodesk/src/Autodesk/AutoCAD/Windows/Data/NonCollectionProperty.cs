/*
 * Maps the single property name "TRANSPARENCY", compared while ignoring case, to transparency
 * handling. The static helpers turn a native dynamic object into a value, turn a value back into a
 * native object, or report TransparencyItem as the value type, and each returns null for any other
 * name. TransparencyItem is the read-only value that holds a Transparency, an error text and a
 * layer value.
 */
using System;
using System.Windows;
using Autodesk.AutoCAD;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.Windows.Data
{
    partial class NonCollectionProperty : IDataItemCache
    {
        /// <summary>
        /// The name is stored as given and only compared when GetItem runs, so an unknown name
        /// still builds an instance.
        /// </summary>
        internal unsafe NonCollectionProperty(string propertyName)
        {
            mPropertyName = propertyName;
        }

        static unsafe NonCollectionProperty()
        {
        }

        /// <summary>
        /// String.Compare with ignoreCase true, so "transparency" or "Transparency" also match; any
        /// other name returns null rather than throwing, and getDiItem and getPropertyType follow
        /// the same rule.
        /// </summary>
        public static unsafe object getValue(string propertyName, AcDiDynamicObject* pItem)
        {
            if (String.Compare(propertyName, "TRANSPARENCY", true) == 0)
            {
                return getTransparency(pItem);
            }
            else
                return null;
        }

        public static unsafe AcDiDynamicObject* getDiItem(string propertyName, object dataItem)
        {
            if (String.Compare(propertyName, "TRANSPARENCY", true) == 0)
            {
                return getTransparency(dataItem);
            }
            else
                return null;
        }

        public static Type getPropertyType(string propertyName)
        {
            if (String.Compare(propertyName, "TRANSPARENCY", true) == 0)
            {
                return typeof(Autodesk.AutoCAD.Windows.Data.TransparencyItem);
            }
            else
                return null;
        }

        /// <summary>
        /// Unlike the static helpers, a non-matching name still yields a NewDataItem, holding
        /// mPropertyName and a null value; GC.KeepAlive(this) keeps the instance reachable until
        /// the item is built.
        /// </summary>
        public virtual unsafe NewDataItem GetItem(AcDiDynamicObject* item)
        {
            object result;
            if (String.Compare(mPropertyName, "TRANSPARENCY", true) == 0)
            {
                result = (object) getTransparency(item);
            }
            else
                result = null;
            NewDataItem _result = new NewDataItem(mPropertyName, result);
            GC.KeepAlive(this);
            return _result;
        }

        unsafe private static AcDataItem* mpDiTrans = null;
        string mPropertyName;
    }

    public struct TransparencyItem
    {
        internal TransparencyItem(Autodesk.AutoCAD.Colors.Transparency transparency, string ErrorText, int nLayerValue)
        {
            mTransparency = transparency;
            msErrorText = ErrorText;
            mnLayerValue = nLayerValue;
        }

        /// <summary>
        /// This public form sets LayerValue to 0, so only code in this assembly can supply a layer
        /// value.
        /// </summary>
        public TransparencyItem(Autodesk.AutoCAD.Colors.Transparency transparency, string ErrorText)
        {
            mTransparency = transparency;
            msErrorText = ErrorText;
            mnLayerValue = 0;
        }

        public Autodesk.AutoCAD.Colors.Transparency Transparency
        {
            get {return mTransparency;}
        }

        public string ErrorText
        {
            get { return msErrorText; }
        }

        public int LayerValue
        {
            get { return mnLayerValue; }
        }

        Autodesk.AutoCAD.Colors.Transparency mTransparency;
        string msErrorText;
        int mnLayerValue;
    }
}
