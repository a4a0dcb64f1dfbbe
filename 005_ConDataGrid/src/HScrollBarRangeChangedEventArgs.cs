/*
 * Carries the reason the grid's horizontal scroll range changed to the handlers of that change;
 * the reason is set once, in the constructor.
 */
using System;

namespace ConDataGrid {
    /// <summary>
    /// What made the horizontal scroll range of the grid change.
    /// </summary>
    public enum HScrollBarRangeChangedReason {
        InitScrollBars,
        ClientSizeChanged,
        ColumnWidthChanged,
        ColumnDividerWidthChanged,
        ColumnFrozen,
        ColumnUnfrozen,
        ColumnVisibled,
        ColumnUnvisibled,
        ColumnInDefaultState,
        ColumnIndexChanged,
        RowHeadersWidthChanged,
    }

    public class HScrollBarRangeChangedEventArgs : EventArgs {
        /// <summary>
        /// No member changes it after construction, so every reader of one instance gets the same
        /// reason.
        /// </summary>
        private HScrollBarRangeChangedReason reason;

        public HScrollBarRangeChangedEventArgs(HScrollBarRangeChangedReason reason) {
            this.reason = reason;
        }

        public HScrollBarRangeChangedReason Reason {
            get {
                return this.reason;
            }
        }
    }
}
