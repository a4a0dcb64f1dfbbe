/*
 * Wraps layer-filter data for UI binding and keeps each filter's layer lists current.
 * StandardUcsPlane hands out one lazily created, name-only data item per standard plane.
 * LayerFilterCollection listens for changes to the effective "Layer" property and for changes of
 * its current item. In both cases it calls InvalidatePropertyList on the affected LayerFilterItem.
 * That call sets the item's refresh flag and raises PropertyChanged for Layers and
 * LayersWithCurrent, so bound views read those getters again; each getter calls UpdateLayerList
 * and then raises a Reset on the list it returns.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.Windows.Data
{
    public class StandardUcsPlane
    {
        private static NewDataItem s_Top;
        private static NewDataItem s_Bottom;
        private static NewDataItem s_Left;
        private static NewDataItem s_Right;
        private static NewDataItem s_Front;
        private static NewDataItem s_Back;
        private static NewDataItem s_World;
        private static NewDataItem s_Unnamed;

        /// <summary>
        /// The constructor is private, so the class is used only through its static properties.
        /// </summary>
        private StandardUcsPlane() { }

        public static object Top
        {
            get
            {
                // The item is built on the first read and reused afterwards, so repeated reads of
                // Top return the same instance; every other plane property follows the same
                // pattern.
                if (s_Top == null)
                    s_Top = new NewDataItem("Top", null);
                return s_Top;
            }
        }
        public static object Bottom
        {
            get
            {
                if (s_Bottom == null)
                    s_Bottom = new NewDataItem("Bottom", null);
                return s_Bottom;
            }
        }
        public static object Left
        {
            get
            {
                if (s_Left == null)
                    s_Left = new NewDataItem("Left", null);
                return s_Left;
            }
        }
        public static object Right
        {
            get
            {
                if (s_Right == null)
                    s_Right = new NewDataItem("Right", null);
                return s_Right;
            }
        }
        public static object Front
        {
            get
            {
                if (s_Front == null)
                    s_Front = new NewDataItem("Front", null);
                return s_Front;
            }
        }
        public static object Back
        {
            get
            {
                if (s_Back == null)
                    s_Back = new NewDataItem("Back", null);
                return s_Back;
            }
        }
        public static object World
        {
            get
            {
                if (s_World == null)
                    s_World = new NewDataItem("World", null);
                return s_World;
            }
        }
        public static object Unnamed
        {
            get
            {
                if (s_Unnamed == null)
                    s_Unnamed = new NewDataItem("Unnamed", null);
                return s_Unnamed;
            }
        }
        static NewDataItem CreateItem(string name) { return new NewDataItem(name, null); }
    }

    internal partial class LayerNameComparer : IComparer<NewDataItem>
    {
        public LayerNameComparer(System.Globalization.CultureInfo cultureInfo, System.Globalization.CompareOptions compareOptions)
        {
            mCultureInfo = cultureInfo;
            mCompareOptions = compareOptions;
        }
        /// <summary>
        /// Orders items by Name through the string overload. If either item is null, the pair is
        /// reported as equal (0) instead of throwing.
        /// </summary>
        public int Compare(NewDataItem item1, NewDataItem item2)
        {
            if (item1 != null && item2 != null)
            {
                string val2 = (item2).Name;
                int ret = Compare((item1).Name, val2);
                // Keeps the comparer reachable until the comparison has returned.
                GC.KeepAlive(this);
                return ret;
            }
            GC.KeepAlive(this);
            return 0;
        }
        private System.Globalization.CultureInfo mCultureInfo;
        private System.Globalization.CompareOptions mCompareOptions;
    }

    internal partial class LayerFilterItem : NewDataItem
    {
        public unsafe LayerFilterItem(AcDiDynamicObject* pDataItem, string name, object value)
            : base(pDataItem, name, value)
        {
        }
        internal override Type ObjectType { get { System.Type ret = typeof(LayerFilterItem); GC.KeepAlive(this); return ret; } }
        protected override PropertyDescriptorCollection GetDynamicProperties()
        {
            // Describes the item by the properties declared on the LayerFilterItem type, such as
            // Layers and LayersWithCurrent, not by per-instance dynamic properties.
            PropertyDescriptorCollection ret = TypeDescriptor.GetProperties(ObjectType);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// InvalidatePropertyList sets this flag back to true; it starts as true, the same state as
        /// right after an invalidation.
        /// </summary>
        bool mbUpdateLayerList = true;

        PropertyDescriptorCollection mLayerFilterProperties;
        LayerFilterItemLayerCollection mList;
        LayerFilterItemLayerCollection mListWithCurrent;
        /// <summary>
        /// One comparer is shared by all items. The culture is captured once, when the type
        /// initializes. IgnoreCase together with IgnoreWidth makes names that differ only in letter
        /// case or character width compare as equal.
        /// </summary>
        static private LayerNameComparer mLayerNameComparer = new LayerNameComparer(System.Globalization.CultureInfo.CurrentCulture,
            (System.Globalization.CompareOptions.IgnoreCase | System.Globalization.CompareOptions.IgnoreWidth | System.Globalization.CompareOptions.StringSort));

        public IList<ICustomTypeDescriptor> Layers
        {
            get
            {
                UpdateLayerList();
                // Reset tells bound views to re-read the whole list instead of applying individual
                // changes.
                mList.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                GC.KeepAlive(this);
                return mList;
            }
        }
        public IList<ICustomTypeDescriptor> LayersWithCurrent
        {
            get
            {
                UpdateLayerList();
                mListWithCurrent.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                GC.KeepAlive(this);
                return mListWithCurrent;
            }
        }

        internal void InvalidatePropertyList()
        {
            mbUpdateLayerList = true;
            // Both names are raised because each list can be bound separately; a view bound only
            // to LayersWithCurrent would otherwise keep showing stale data.
            OnPropertyChanged("Layers");
            OnPropertyChanged("LayersWithCurrent");
        }
    }

    [DefaultMember("Item")]
    public sealed class LayerFilterCollection : NamedObjectCollection
    {
        internal unsafe LayerFilterCollection(AcDiObservableCollection* pImp)
            : base(pImp)
        {
            bool success = false;
            try
            {
                // The LAYER binding collection is looked up and the result is discarded.
                _ = Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections["LAYER"];
                Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.EffectivePropertySource.EffectiveProperties.PropertyChanged +=
                    new PropertyChangedEventHandler(EffectivePropertyChanged);
                GC.KeepAlive(this);
                success = true;
            }
            finally
            {
                // If the lookup or the subscription throws, the partly built collection is
                // disposed before the exception propagates.
                if (!success)
                    Dispose(true);
            }
        }

        internal unsafe override void CurrentItemChanged(AcDiDynamicObject* newObject)
        {
            // Invalidates the new current item before the base class reports the change, so
            // listeners see an item that is already marked for refresh.
            if (newObject != null)
                InvalidatePropertyList(newObject);
            base.CurrentItemChanged(newObject);
        }

        internal void EffectivePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the effective Layer property affects the layer lists; changes to any other
            // property are ignored.
            if (e.PropertyName == "Layer")
            {
                object obj = CurrentItem;
                if (obj != null)
                {
                    LayerFilterItem item = obj as LayerFilterItem;
                    if (item != null)
                        item.InvalidatePropertyList();
                }
            }
            GC.KeepAlive(this);
        }

        private unsafe void InvalidatePropertyList(AcDiDynamicObject* item)
        {
            // Maps the native object back to its managed wrapper. Wrappers that are not
            // LayerFilterItem are left untouched.
            NewDataItem wrapper = GetItem(item);
            if (wrapper != null)
            {
                LayerFilterItem layerFilterItem = wrapper as LayerFilterItem;
                if (layerFilterItem != null)
                    layerFilterItem.InvalidatePropertyList();

                GC.KeepAlive(this);
            }
        }
    }
}
