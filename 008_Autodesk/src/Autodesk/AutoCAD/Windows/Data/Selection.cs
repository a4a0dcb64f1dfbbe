/*
 * Holds a selection as a collection of database objects that can be cleared but has no single-item
 * removal. A static map shared by every instance records, for each type string, the class name
 * registered for it first. Common properties are built lazily from the selection itself and
 * cached, and the pickfirst keep flag goes straight to the native editor.
 */
namespace Autodesk.AutoCAD.Windows.Data
{
using System;
using System.Reflection;
using System.Collections.Generic;

    // Selection.cs

    using Autodesk.AutoCAD.Runtime;
    using Autodesk.AutoCAD.Geometry;
    using Autodesk.AutoCAD.EditorInput;
    using Autodesk.AutoCAD.DatabaseServices;

    [DefaultMember("Item")]
    public sealed partial class Selection : DbObjectCollection
    {
    private

        static readonly Dictionary<string, string> mTypeNames =
            new Dictionary<string, string>();

        /// <summary>
        /// A null or empty type gives false without a lookup; otherwise the result is true only if
        /// AddTypeName stored that type earlier.
        /// </summary>
        internal static bool HasTypeName(string type)
        {
            string s = null;
            if ((string.IsNullOrEmpty(type)))
                return false;
            return mTypeNames.TryGetValue(type, out s);
        }

        /// <summary>
        /// The first registration wins: a repeated type keeps its original class name, and null or
        /// empty types are ignored.
        /// </summary>
        internal static void AddTypeName(string type, string rxClassName)
        {
            string s = null;
            if ((!string.IsNullOrEmpty(type)) && (!mTypeNames.TryGetValue(type, out s)))
                mTypeNames[type] = rxClassName;
        }

        internal bool IsSelectionContextSupported()
        {
            return m_useSelectionContext;
        }

        private protected sealed override unsafe NewDataItem RemoveItem(AcDiDynamicObject* item)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Setting the inspected count back to zero makes type inspection start again from the
        /// first item after a clear.
        /// </summary>
        private protected sealed override void ClearItems()
        {
            mList.Clear();
            m_inspectedForType = 0;
        }

        private bool m_overLimit;
        private bool OverLimit
        {
            get
            {
                return m_overLimit;
            }
        }


        unsafe private IAcDiSelectionItemProvider* mpSelectionItemProvider;
        private CommonProperties m_commonProps;
        private HashSet<string> m_types;
        private int m_inspectedForType;

        private bool m_useSelectionContext;

        [Flags]
        public enum NonEditableType
        {
            Locked = 0x1,
            Frozen = 0x2,
            Off = 0x4
        }

        public bool IsContinuing
        {
            set
            {
                Interop.Check((int)Module1.acedSetKeepPickfirstSelectionSet(value));
                GC.KeepAlive(this);
            }
        }


        public CommonProperties CommonProperties
        {
            get
            {
                // With no items, or past the limit, there is no common property set and null is
                // returned; otherwise one instance is made on the first read and reused after
                // that.
                if (!((this.Count == 0) || OverLimit))
                {
                    if ((m_commonProps == null))
                        m_commonProps = new CommonProperties(this);
                }
                else return null;
                return m_commonProps;
            }
        }
    }
} // namespace Autodesk.AutoCAD.Windows.Data
