/*
 * Two enumerators walk native tool palette lists by index. CatalogItemEnumeratorImpl reads stock
 * tool catalogs or regular catalogs from a manager when it has one, and otherwise reads items from
 * a catalog set. SchemeEnumeratorImpl reads schemes from a manager. Both start at index -1 and
 * read the count from native code on every MoveNext and Current. Current throws
 * InvalidOperationException before the first MoveNext, past the end, or when the native lookup
 * yields null. Every item is returned as a new wrapper with auto-delete off.
 */
using System;
using System.Collections;
using Autodesk.AutoCAD.Runtime;

#nullable enable

namespace Autodesk.AutoCAD.Windows.ToolPalette {
    internal sealed partial class CatalogItemEnumeratorImpl : System.Collections.IEnumerator {
        /// <summary>
        /// When this is non-null, items come from the manager and m_catSet is not read.
        /// </summary>
        private unsafe AcTcManager* m_mgr;
        private unsafe AcTcCatalogSet* m_catSet;
        /// <summary>
        /// Picks stock tool catalogs over regular catalogs; consulted only when m_mgr is non-null.
        /// </summary>
        private bool m_bStockCatalog;
        /// <summary>
        /// -1 means positioned before the first item.
        /// </summary>
        private int m_index;

        internal unsafe CatalogItemEnumeratorImpl(
            AcTcManager* mgr,
            bool stockCatalog,
            AcTcCatalogSet* catset) {
            m_mgr = mgr;
            m_catSet = catset;
            m_bStockCatalog = stockCatalog;
            m_index = -1;
        }

        /// <summary>
        /// The count is checked again here, so if the native list shrank after MoveNext (index 2,
        /// count now 2) this throws instead of reading past the end.
        /// </summary>
        public unsafe object Current {
            get {
                if (m_index != -1) {
                    AcTcCatalogItem* Current;
                    int count = m_index;
                    if (count < getCount()) {
                        AcTcManager* mgr = m_mgr;
                        if (mgr != null) {
                            Current = m_bStockCatalog
                                ? AcTcStockToolCatalogAt(mgr, count)
                                : AcTcManagerCatalogAt(mgr, count);
                        }
                        else {
                            Current = AcTcCatalogSetCatalogItemAt(
                                m_catSet, count);
                        }

                        if (Current == null)
                            throw new InvalidOperationException();

                        return CatalogItem.Create(new IntPtr(Current), false);
                    }
                }

                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// When this returns false, m_index is left on the last item, so Current still returns that
        /// item and later calls keep returning false.
        /// </summary>
        public unsafe bool MoveNext() {
            int num = m_index + 1;
            if (num < getCount()) {
                m_index = num;
                return true;
            }
            return false;
        }

        public void Reset() {
            m_index = -1;
        }

        /// <summary>
        /// The source is the same one Current reads from, so counting and fetching always agree on
        /// which list they index.
        /// </summary>
        private unsafe int getCount() {
            AcTcManager* mgr = m_mgr;
            if (mgr != null) {
                return m_bStockCatalog
                    ? (int)AcTcManagerStockToolCatalogCount(mgr)
                    : (int)AcTcManagerCatalogCount(mgr);
            }
            return (int)AcTcCatalogSetCatalogItemCount(m_catSet);
        }
    }

    internal sealed partial class SchemeEnumeratorImpl : System.Collections.IEnumerator {
        private unsafe AcTcManager* m_mgr;
        private int m_index;

        /// <summary>
        /// Schemes are counted from the manager, and each is fetched with the scheme accessor at
        /// the same index.
        /// </summary>
        internal unsafe SchemeEnumeratorImpl(AcTcManager* mgr) {
            m_mgr = mgr;
            m_index = -1;
        }

        /// <summary>
        /// Like the catalog enumerator, it re-reads the scheme count before fetching, so a shrunken
        /// list throws rather than being read out of range.
        /// </summary>
        public unsafe object Current {
            get {
                if (m_index != -1) {
                    int i = m_index;
                    if (i < (int)AcTcManagerSchemeCount(m_mgr)) {
                        AcTcScheme* item = Module1.dnh(m_mgr, i);
                        if (item == null)
                            throw new InvalidOperationException();
                        return Scheme.Create(new IntPtr(item), false);
                    }
                }
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Advances only while the next index is below the live scheme count; an empty list returns
        /// false on the first call.
        /// </summary>
        public unsafe bool MoveNext() {
            int next = m_index + 1;
            if (next < (int)AcTcManagerSchemeCount(m_mgr)) {
                m_index = next;
                return true;
            }
            return false;
        }

        public void Reset() {
            m_index = -1;
        }
    }
}
