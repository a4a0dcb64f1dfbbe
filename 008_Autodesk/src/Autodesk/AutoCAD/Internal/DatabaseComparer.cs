/*
 * Carries a block-stream data source update notice as read-only event data, and compares Database
 * wrappers by the native object they wrap rather than by managed reference. The comparer's Equals
 * and GetHashCode both read the same unmanaged pointer, so two separate wrappers of one native
 * database count as equal and hash alike in dictionaries or sets.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Internal
{
    public sealed class BlockStreamDataSourceUpdatedEventArgs : System.EventArgs
    {
        private string mSourceType;
        private string mUpdateType;
        private bool mIsZeroDoc;

        /// <summary>
        /// All three values are fixed here; the properties have no setters, so the data cannot
        /// change after construction.
        /// </summary>
        public BlockStreamDataSourceUpdatedEventArgs(string sourceType, string updateType,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool isZeroDoc)
        {
            this.mSourceType = sourceType;
            this.mUpdateType = updateType;
            this.mIsZeroDoc = isZeroDoc;
        }

        public string SourceType { get { return this.mSourceType; } }
        public string UpdateType { get { return this.mUpdateType; } }
        public bool IsZeroDoc
        {
            // The flag is marshalled as a one-byte value, matching the U1 marshalling on the
            // constructor parameter.
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return this.mIsZeroDoc; }
        }
    }
}
internal class DatabaseComparer : IEqualityComparer<Database>
{
    // Equals method
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public virtual bool Equals(Database x, Database y)
    {
        // Both arguments are cast to DisposableWrapper and only their UnmanagedObject pointers are
        // compared.
        System.IntPtr unmanagedObject1 = ((Autodesk.AutoCAD.Runtime.DisposableWrapper)y).UnmanagedObject;
        return ((Autodesk.AutoCAD.Runtime.DisposableWrapper)x).UnmanagedObject == unmanagedObject1;
    }

    // GetHashCode method
    public virtual int GetHashCode(Database obj)
    {
        // Hashing the same pointer that Equals compares keeps equal databases in the same hash
        // bucket.
        nint ptr = ((Autodesk.AutoCAD.Runtime.DisposableWrapper)obj).UnmanagedObject;
        int num1 = ptr.GetHashCode();
        return num1;
    }
}
