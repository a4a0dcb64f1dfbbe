/*
 * Keeps one shared map from ObjectId to data item, so the wrapper for an id can be found again.
 * The map is created on the first Add; null items and null ids are skipped.
 */
using System.Collections.Generic;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.Windows.Data;


internal class NewDataItemCache
{
  private static Dictionary<ObjectId, NewDataItem> s_cache;

  public static void Add(NewDataItem item)
  {
    if (item != null)
    {
      ObjectId objId = item.ObjectId;
      if (!objId.IsNull)
      {
        if (s_cache == null)
        {
          s_cache = new Dictionary<ObjectId, NewDataItem>(new NewDataItemObjectIdComparer());
        }
        // Dictionary.Add throws if an item with an equal id is already cached.
        s_cache.Add(objId, item);
      }
    }
  }

  public static void Remove(NewDataItem item)
  {
    if (item != null)
    {
      ObjectId objId = item.ObjectId;
      if (!objId.IsNull && s_cache != null)
      {
        s_cache.Remove(objId);
      }
    }
  }

  public static NewDataItem Lookup(ObjectId id)
  {
    NewDataItem value = null;
    if (s_cache == null)
    {
      return null;
    }
    // Returns null when the id is not cached.
    s_cache.TryGetValue(id, out value);
    return value;
  }
}
