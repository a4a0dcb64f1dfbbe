/*
 * Holds fixed GUIDs used as category and class identifiers; ImpressionR1ClassID is assigned the
 * connector category value, so the two always compare equal.
 */
using System;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    public static class GuidDefinition
    {
        public static readonly Guid ImpressionConnectorCatID = new Guid("284E3058-F691-4CB1-9189-162762816948");
        public static readonly Guid ImpressionObjectCatID = new Guid("23FB780D-0B3B-49ed-9560-270A9D9E712A");
        public static readonly Guid ImpressionR1ClassID = ImpressionConnectorCatID;
        public static readonly Guid CatMgrClassID = new Guid("0002E005-0000-0000-C000-000000000046");

    }
}
