using Autodesk.AutoCAD.DatabaseServices;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Windows.Data
{
    /// <summary>
    /// A cache to hold our DataItems which wrap our Autodesk.AutoCAD.DatabaseServices.DBObjects
    /// We do this to ensure that we maintain a 1-1 correspondance and keep our DataItemDescriptors in sync
    /// </summary>
    internal class DataItemCache
    {
        static Dictionary<ObjectId, DataItem> s_cache;

        public static void Add(DataItem item)
        {
            if (item != null)
            {
                ObjectId id = item.ObjectId;
                // Items with a null ObjectId are never cached, and Remove ignores them too.
                if (!id.IsNull)
                {
                    if (s_cache == null)
                    {
                        // Created lazily on the first non-null identifier, keyed with
                        // ObjectIdComparer instead of the default equality.
                        s_cache = new Dictionary<ObjectId, DataItem>(new ObjectIdComparer());
                    }

                    // Dictionary.Add throws if the identifier is already cached, so each ObjectId
                    // maps to at most one DataItem.
                    s_cache.Add(id, item);
                }
            }
        }

        public static void Remove(DataItem item)
        {
            if (item != null)
            {
                ObjectId id = item.ObjectId;
                if(!id.IsNull && s_cache != null)
                {
                    s_cache.Remove(id);
                }
            }
        }

        public static DataItem Lookup(ObjectId id)
        {
            DataItem item = null;
            // Before the first Add there is no dictionary, so every lookup returns null.
            if (s_cache == null)
                return null;

            s_cache.TryGetValue(id, out item);
            return item;
        }
    }
}
