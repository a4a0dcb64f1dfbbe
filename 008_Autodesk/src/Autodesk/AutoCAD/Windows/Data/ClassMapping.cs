using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Internal;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
namespace Autodesk.AutoCAD.Windows.Data
{
    internal class NativeFunctions : ILookup<NativeFunction>, IDisposable
    {
        private readonly
            Dictionary<string, NativeFunction> mFunctions
                = new Dictionary<string, NativeFunction>();

        internal NativeFunctions()
        {
        }
        /// <summary>
        /// Returns the cached NativeFunction for this name, creating and storing it on first use.
        /// </summary>
        public virtual NativeFunction this[string value]
        {
            get
            {
                NativeFunction commandClass = null;
                // Creates on first request and then always returns the same instance for that
                // exact, case-sensitive name. A null name throws from the dictionary.
                if (mFunctions.TryGetValue(value, out commandClass))
                {
                    return commandClass;
                }
                commandClass = new NativeFunction(value);
                mFunctions.Add(value, commandClass);
                return commandClass;
            }
        }

        private void InternalDispose()
        {
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                InternalDispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
    internal class Commands : ILookup<Command>
    {
        private readonly
            Dictionary<string, Command> mCommands
                = new Dictionary<string, Command>();

        internal Commands()
        {
        }
        /// <summary>
        /// Resolves a command name to a shared Command, first turning the "quote;" and "comma;"
        /// codes back into the characters they stand for.
        /// </summary>
        public virtual Command this[string value]
        {
            get
            {
                Command commandClass = null;
                // The strings that are to contain the quote (") and comma (,) 
                // characters are coded to these equivalents. Revert those.
                value = value.Replace("quote;", "\"");
                value = value.Replace("comma;", ",");
                // The default comparer is case-sensitive, so names differing only in case get
                // separate Command instances.
                if (mCommands.TryGetValue(value, out commandClass))
                {
                    return commandClass;
                }
                commandClass = new Command(value);
                mCommands.Add(value, commandClass);
                return commandClass;
            }
        }
    }
    internal class ViewportsCommands : ILookup<ICommand>
    {
        private static List<string> mCommands;
        static ViewportsCommands()
        { 
        }

        internal ViewportsCommands()
        {
        }
        /// <summary>
        /// Built on first access and then shared by all instances.
        /// </summary>
        internal static List<string> Commands
        {
            get
            {
                if (mCommands == null)
                {
                    mCommands = new List<string>();
                    string strActive = "Active";
                    mCommands.Add(strActive);
                    string strSingle = "Single";
                    mCommands.Add(strSingle);
                    string strTwoVertical = "TwoVertical";
                    mCommands.Add(strTwoVertical);
                    string strTwoHorizontal = "TwoHorizontal";
                    mCommands.Add(strTwoHorizontal);
                    string strThreeRight = "ThreeRight";
                    mCommands.Add(strThreeRight);
                    string strThreeLeft = "ThreeLeft";
                    mCommands.Add(strThreeLeft);
                    string strThreeAbove = "ThreeAbove";
                    mCommands.Add(strThreeAbove);
                    string strThreeBelow = "ThreeBelow";
                    mCommands.Add(strThreeBelow);
                    string strThreeVertical = "ThreeVertical";
                    mCommands.Add(strThreeVertical);
                    string strThreeHorizontal = "ThreeHorizontal";
                    mCommands.Add(strThreeHorizontal);
                    string strFourEqual = "FourEqual";
                    mCommands.Add(strFourEqual);
                    string strFourRight = "FourRight";
                    mCommands.Add(strFourRight);
                    string strFourLeft = "FourLeft";
                    mCommands.Add(strFourLeft);
                }
                return mCommands;
            }
        }
        public virtual ICommand this[string commandName]
        {
            get
            {
                // The position in this list is the number handed to ViewportsCommand, so the names
                // must stay in this order and new ones can only be appended. Matching is ordinal
                // and case-sensitive, and an unknown name yields null rather than throwing.
                int index = Commands.IndexOf(commandName);
                if (index >= 0)
                {
                    // A new command object is built on every lookup; nothing is cached here.
                    return new ViewportsCommand(index);
                }
                return null;
            }
        }
    }
    //Provides conversion from Collection<Type> to 
    //  Collection<Interface>
    internal struct Enumerator<Interface, Type> : IEnumerator<Interface>
    {
        //
        // Fields
        //

        // The associated list enumerator
        private List<Type>.Enumerator mListEnumerator;

        // Constructor: Enumerator
        // 
        // Creates an enumerator, based on the specified list enumerator.
        // 
        public Enumerator(List< Type>.Enumerator enumerator)
        {
            mListEnumerator = enumerator;
        }

        // Property: Current
        //
        // Returns the current value in the enumeration.
        // 
        public Interface Current
        {
            // The cast through object allows any Type/Interface pair to compile. It throws
            // InvalidCastException at run time if an element does not implement Interface.
            get { return (Interface)(object)mListEnumerator.Current; }
        }
        object IEnumerator.Current { get { return Current; } }

        //
        // Methods
        //

        // Method: MoveNext
        // 
        // Moves to the next value.
        // 
        [return: MarshalAs(UnmanagedType.U1)]
        public bool MoveNext()
        {
            return mListEnumerator.MoveNext();
        }

        public void Reset()
        {
            ((IEnumerator)mListEnumerator).Reset();
        }

        public void Dispose()
        {
        }
    }
    public sealed partial class DataItemCollections : ILookup<DataItemCollection>, IDisposable
    {
        private Dictionary<string, DataItemCollection> mItems 
            = new Dictionary<string, DataItemCollection>(StringComparer. InvariantCultureIgnoreCase);
        private Collection<string> mFontSizes;
        private Dictionary<IntPtr, EnumItemCollection> mEnumCollection = new Dictionary<IntPtr, EnumItemCollection>();
        private EnumeratedTypes mEnumeratedTypes;
        internal DataItemCollections()
        {
        }

        /// <summary>
        /// Each of these named properties goes through the indexer, so it shares the same cache and
        /// null rules.
        /// </summary>
        public DataItemCollection TableStyles => this["ACAD_TABLESTYLE"];

        public DataItemCollection MleaderStyles => this["ACAD_MLEADERSTYLE"];
        public DataItemCollection SectionViewStyles => this["ACAD_SECTIONVIEWSTYLE"];
        public DataItemCollection DetailViewStyles => this["ACAD_DETAILVIEWSTYLE"];
        public DataItemCollection DimensionStyles => this["DIMSTYLE"];
        public DataItemCollection TextStyles => this["TEXTSTYLE"];
        public DataItemCollection VisualStyles => this["ACAD_VISUALSTYLE"];
        public DataItemCollection PointClouds => this["ACDI_DATAITEM_POINTCLOUD"];
        public DataItemCollection PointCloudColorSchemes => this["ACDI_DATAITEM_POINTCLOUDP_COLORSCHEME"];
        public DataItemCollection PointCloudClassificationSchemes => this["ACDI_DATAITEM_POINTCLOUDP_CLASSIFICATIONSCHEME"];
        public DataItemCollection Layers => this["LAYER"];
        public DataItemCollection LayerStates => this["ACAD_LAYERSTATES"];
        public DataItemCollection LayerFilters => this["LAYERFILTERS"];
        public DataItemCollection Linetypes => this["LINETYPE"];
        public DataItemCollection NamedModelViews => this["NAMEDMODELVIEWS"];
        public DataItemCollection NamedViews => this["NAMEDVIEWS"];
        public DataItemCollection TableCellStyles => this["TABLE_CELLSTYLES"];
        public DataItemCollection RenderPresets => this["RENDER_PRESETS"];
        /// <summary>
        /// Returns the cached collection for a collection name, creating it through
        /// DataItemCollection.CreateCollection on first use.
        /// </summary>
        public DataItemCollection this[string value]
        {
            get
            {
                DataItemCollection retValue;
                // Null or empty names return null and are not cached.
                if (string.IsNullOrEmpty(value))
                {
                    GC.KeepAlive(this);
                    return null;
                }
                retValue = null;

                // Keys compare with InvariantCultureIgnoreCase, so "layer" and "LAYER" share one
                // cached collection.
                if (mItems.TryGetValue(value, out retValue))
                {
                    GC.KeepAlive(this);
                    return retValue;
                }
                retValue = DataItemCollection.CreateCollection(value);
                // A null result is not stored, so an unknown name calls CreateCollection again on
                // every lookup.
                if (retValue != null)
                {
                    mItems.Add(value, retValue);
                }
                // Keeps this instance reachable until the lookup has finished, so it cannot be
                // collected part way through.
                GC.KeepAlive(this);
                return retValue;
            }
        }
        public IList<UIFontInfo> UIFontInfoCollection
        {
            get
            {
                var collection = UIFontInfo.GetFontInfoCollection();
                GC.KeepAlive(this);
                return collection;
            }
        }
        public ColorCollection Colors
        {
            get
            {
                // The cast throws if the "COLOR" entry is not a ColorCollection. A null result
                // passes through as null.
                ColorCollection list = (ColorCollection)this["COLOR"];
                return list;
            }
        }
        public DataItemCollection PlotStyles { get { return this["ACAD_PLOTSTYLENAME"]; } }
        public DataItemCollection UcsPlanes { get { return this["UCS_PLANES"]; } }
        public DataItemCollection Blocks { get { return this["BLOCK"]; } }
        public DataItemCollection RecentBlocks { get { return this["RECENTBLOCK"]; } }
        private void InternalDispose()
        {
            // Enum collections are disposed before the data item collections.
            foreach (var kvp in mEnumCollection)
            {
                var value = kvp.Value as EnumItemCollection;
                value?.Dispose();
            }
            // Both dictionaries are cleared after disposal, so a second Dispose finds nothing and
            // disposes nothing twice. Later lookups build fresh collections.
            mEnumCollection.Clear();
            foreach (var kvp in mItems)
            {
                var value = kvp.Value;
                if (value != null)
                {
                    value.Dispose();
                }
            }
            mItems.Clear();
            GC.KeepAlive(this);
        }
        internal ILookup<IList<NewDataItem>> EnumeratedTypes
        {
            get
            {
                // Created on first use and reused afterwards.
                if (mEnumeratedTypes == null)
                {
                    mEnumeratedTypes = new EnumeratedTypes();
                }

                return mEnumeratedTypes;
            }
        }
        internal IList<NewDataItem> GetEnumeratedType(Type type)
        {
            IList<NewDataItem> returnValue =
                (EnumeratedTypes as EnumeratedTypes).GetEnumeratedType(type);
            GC.KeepAlive(this);
            return returnValue;
        }
        /// <summary>
        /// Returns the collection cached for this native enumeration, creating it on first use.
        /// </summary>
        unsafe internal EnumItemCollection GetEnumCollection(IAcRxEnumeration* pEnum)
        {
            EnumItemCollection collection = null;
            // The cache is keyed on the pointer address alone. A different enumeration at a reused
            // address would get the earlier collection.
            IntPtr key = new IntPtr(pEnum);
            if (mEnumCollection.TryGetValue(key, out collection))
            {
                GC.KeepAlive(this);
                return collection;
            }
            collection = EnumItemCollection.CreateCollection(pEnum);
            // As with the indexer, a null collection is not cached.
            if (collection != null)
            {
                mEnumCollection.Add(key, collection);
            }
            GC.KeepAlive(this);
            return collection;
        }
        protected void Dispose([MarshalAs(UnmanagedType.U1 )]bool disposing)
        {
            if (disposing)
            {
                this.InternalDispose();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
    /// <summary>
    /// Provides a generic collection of data items derived from database 
    /// objects in a CAD drawing.
    /// </summary>
    /// <remarks>
    /// Most of the different types of database-resident objects in a CAD 
    /// drawing are organized in separate collections. For example, blocks 
    /// are organized into a block table; line types are organized into a 
    /// line type table; and so on. DBObjectCollection is the generic class 
    /// to support these collections. The underlying data structure for 
    /// DBObjectCollection is an observable collection; that is, its items 
    /// can be mapped to elements in XAML binding expressions.
    /// </remarks>
    [System.Reflection.DefaultMember("Item")]
    public class  DbObjectCollection : DataItemCollection
    {
        unsafe internal DbObjectCollection(AcDiObservableCollection* pImp) : base(pImp)
        {
        }
        private protected unsafe override NewDataItem AddItem(AcDiDynamicObject* item)
        {
            // A null item is neither added nor flagged, and null is returned to the caller.
            NewDataItem newDataItem = GenerateDataItem(item);
            if (newDataItem is null)
            {
                return null;
            } 
            // Items added through this path belong to the list, so they are not marked as loose.
            newDataItem.LooseItem = false;
            mList.Add(newDataItem);
            GC.KeepAlive(this);
            return newDataItem;
        }
        /// <summary>
        /// Finds the item whose object id matches the one objId points to.
        /// </summary>
        unsafe internal NewDataItem GetItem(AcDbObjectId* objId)
        {
            int index = 0;
            if (index < mList.Count)
            {
                do
                {
                    // Compares the raw 64-bit value stored at objId with each item's old id
                    // pointer. The scan is linear, returns the first match, and returns null for
                    // an empty list or no match.
                    if (mList[index].ObjectId.OldIdPtr.ToInt64() == *(long*)objId)
                    {
                        NewDataItem newDataItem = mList[index];
                        GC.KeepAlive(this);
                        return newDataItem;
                    }
                    ++index;
                } while (index < mList.Count);
            }

            GC.KeepAlive(this);
            return null;
        }
    }
    /// <summary>
    /// Provides a generic collection of data items derived from named database 
    /// objects in a CAD drawing (obsolete).
    /// </summary>
    /// <remarks>
    /// Most of the different types of database-resident objects in a CAD 
    /// drawing are organized in separate collections. For example, blocks 
    /// are organized into a block table; line types are organized into a 
    /// line type table; and so on. DBObjectCollection is the generic class 
    /// to support these collections. The underlying data structure for 
    /// DBObjectCollection is an observable collection; that is, its items 
    /// can be mapped to elements in XAML binding expressions.
    /// </remarks>
    [System.Reflection.DefaultMember("Item")]
    public class NamedObjectCollection : DataItemCollection
    {
        unsafe internal NamedObjectCollection(AcDiObservableCollection* pImp)
            : base(pImp)
        {
        }

        private protected virtual unsafe NewDataItem GenerateDataItem(char* name)
        {
            // name must point to a null-terminated string. Its characters are copied into a
            // managed string, so the native buffer is not referenced afterwards.
            NewDataItem newDataItem = new NewDataItem(new string(name), null);
            GC.KeepAlive(this);
            return newDataItem;
        }
    }
    /// <summary>
    /// Provides a generic class that represents a sub-entity contained
    /// by its parent entity. You should rarely need to create your own 
    /// class derived from this base class.
    /// </summary>
    /// <remarks>
    /// Many of the natural, top-level components of a drawing object are 
    /// considered (by the DataItemManager) to be sub-entities. 
    /// </remarks>
    public class SubEntity : IDisposable
    {
        private Type m_parentType;
        private protected SubEntity(Type parentType)
        {
            m_parentType = parentType;
        }

        private void InternalDispose()
        {
        }
        public Type ParentType { get { return m_parentType; } }

        /// <summary>
        /// Does nothing here. Derived classes override it to release their own resources.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1 )]bool disposing)
        {
        }

        /// <summary>
        /// Suppresses finalization only after Dispose(true) has run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

}
