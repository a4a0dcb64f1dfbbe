/*
 * Treats two ObjectId values as equal when their OldIdPtr values match, and hashes through
 * ObjectId's own GetHashCode.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;

internal class ObjectIdComparer : EqualityComparer<ObjectId>
{
    public override bool Equals(ObjectId a, ObjectId b)
    {
        bool retValue = a.OldIdPtr == b.OldIdPtr;
        System.GC.KeepAlive(this);
        return retValue;
    }

    public override int GetHashCode(ObjectId oid)
    {
        int retValue = oid.GetHashCode();
        System.GC.KeepAlive(this);
        return retValue;
    }
}
