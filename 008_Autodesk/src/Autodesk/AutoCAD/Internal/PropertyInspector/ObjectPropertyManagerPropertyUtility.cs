/*
 * Opens the object behind an ObjectId for reading and returns a COM IUnknown pointer for its
 * AcadObject, or IntPtr.Zero when Open yields null. The opened object is closed in finally, even
 * if marshaling throws.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Internal.PropertyInspector
{
  public sealed class ObjectPropertyManagerPropertyUtility
  {
    private ObjectPropertyManagerPropertyUtility() {}

    /// <summary>
    /// The returned pointer holds a COM reference that the caller releases with Marshal.Release.
    /// </summary>
    public static IntPtr GetIUnknownFromObjectId(ObjectId objId)
    {
      DBObject dbObj = null;
      try
      {
        dbObj = objId.Open(OpenMode.ForRead);
        if (dbObj == null)
          return IntPtr.Zero;
        else
          return Marshal.GetIUnknownForObject(dbObj.AcadObject);
      }
      finally
      {
        if (dbObj != null)
          dbObj.Close();
      }
    }
  }
}
