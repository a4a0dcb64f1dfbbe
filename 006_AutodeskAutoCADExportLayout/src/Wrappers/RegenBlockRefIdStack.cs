/*
 * Drives one native stack of block reference ids, reached through Module1.regenBlockRefIdStack on
 * every call. Push appends an id. Pop lowers the count by one.
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.ExportLayout.Wrappers
{
    public sealed class RegenBlockRefIdStack
    {
        /// <summary>
        /// Puts a block reference on the shared native stack while what it holds is regenerated.
        /// </summary>
        public static unsafe void Push(ObjectId blockRefId)
        {
            global::RegenBlockRefIdStack* singletonStackPtr = Module1.regenBlockRefIdStack();
            singletonStackPtr->push_back(blockRefId);
        }

        public static unsafe void Pop()
        {
            global::RegenBlockRefIdStack* singletonStackPtr = Module1.regenBlockRefIdStack();
            // At a count of zero Pop leaves the stack as it is. Pops therefore never drive the
            // count below zero, and extra pops are ignored.
            int size = singletonStackPtr->count;
            if (size != 0)
            {
                if (size != 0)
                {
                    singletonStackPtr->count = size - 1;
                }
            }
        }
    }
}
