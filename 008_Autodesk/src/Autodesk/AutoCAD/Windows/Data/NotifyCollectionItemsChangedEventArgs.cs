namespace Autodesk.AutoCAD.Windows.Data
{
    using System;
    using System.Collections;

    /// <summary>
    /// Provides data about the items of a collection that changed.
    /// </summary>
    public class NotifyCollectionItemsChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the list exactly as passed in; no copy is made and null is not rejected, so Items
        /// can be null.
        /// </summary>
        private IList m_items;

        /// <summary>
        /// Initializes a new instance of the NotifyCollectionItemsChangedEventArgs class.
        /// </summary>
        /// <param name="items">The changed items.</param>
        public NotifyCollectionItemsChangedEventArgs(IList items)
        {
            this.m_items = items;
        }

        /// <summary>
        /// Gets the Items property.
        /// </summary>
        public IList Items
        {
            get
            {
                return this.m_items;
            }
        }
    }
}
