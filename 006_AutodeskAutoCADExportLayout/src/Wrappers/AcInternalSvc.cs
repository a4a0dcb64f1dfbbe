using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.ExportLayout.Wrappers
{
    public sealed class AcInternalSvc
    {
        /// <summary>
        /// vpNumber is the viewport number passed straight to the host, not an index into a
        /// collection.
        /// </summary>
        public static void SetCurrentViewport(int vpNumber)
        {
            Module1.acedSetCurrentVPort(vpNumber);
        }

        /// <summary>
        /// Removes the reactors of a hatch that don't belong to its boundary, such as the ones a
        /// clone carries over from its source.
        /// </summary>
        public static void uprootHatchReactor(ObjectId hatchId)
        {
            int ret = Module1.uprootHatchReactor(hatchId.OldId);
            Autodesk.AutoCAD.Runtime.Interop.Check(ret);
        }

        /// <summary>
        /// Gives the clones in a space the draw order their sources have in the source space:
        /// the clones are put in that order among themselves.
        /// </summary>
        public static void bindSortEntsDict(BlockTableRecord space, ObjectId sourceSpaceId, IdMapping idMap)
        {
            ObjectIdCollection order = new ObjectIdCollection();
            BlockTableRecord sourceSpace = sourceSpaceId.GetObject(OpenMode.ForRead) as BlockTableRecord;
            DrawOrderTable sourceTable = sourceSpace.DrawOrderTableId.GetObject(OpenMode.ForRead) as DrawOrderTable;
            foreach (ObjectId id in sourceTable.GetFullDrawOrder(0))
            {
                if (idMap.Contains(id))
                {
                    ObjectId clone = idMap[id].Value;
                    if (!clone.IsNull && !clone.IsErased && clone.Database == space.Database)
                    {
                        order.Add(clone);
                    }
                }
            }
            if (order.Count > 1)
            {
                DrawOrderTable table = space.DrawOrderTableId.GetObject(OpenMode.ForWrite) as DrawOrderTable;
                table.SetRelativeDrawOrder(order);
            }
        }

    }
}
