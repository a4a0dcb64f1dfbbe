/*
 * Pairs one DBObject with an item object so that a caller can finish or abandon an edit: Commit
 * closes the DBObject and Dispose cancels it. Item returns the object given to the constructor
 * unchanged.
 */
namespace Autodesk.AutoCAD.Windows.Data
{
    using System;
    using Autodesk.AutoCAD.DatabaseServices;
    internal class DataItemTransaction : IDataItemTransaction
    {
        private object mWrapper;
        private DBObject mDbObject;

        /// <summary>
        /// Stores both arguments without checks; a null dbObject makes Commit and Dispose throw a
        /// NullReferenceException.
        /// </summary>
        public DataItemTransaction(DBObject dbObject, object @object)
        {
            this.mWrapper = @object;
            this.mDbObject = dbObject;
        }

        private void CancelObject()
        {
            this.mDbObject.Cancel();
        }

        public virtual object Item
        {
            get
            {
                return this.mWrapper;
            }
        }

        public virtual void Commit()
        {
            this.mDbObject.Close();
        }

        /// <summary>
        /// Dispose(true) calls Cancel whether or not Commit ran first; a subclass that overrides
        /// this method decides what disposing false does.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.mDbObject.Cancel();
            }
            return;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            return;
        }
    }
}
