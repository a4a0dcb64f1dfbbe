/*
 * Passes a hatch's native implementation pointer and its source scale to Module1 and returns the
 * bool that comes back. A null hatch, or a scale within 1e-12 of zero, throws before any native
 * work. A null native hatch or implementation pointer yields false.
 */
using System;

using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ExportLayout.Wrappers
{
    public sealed class HatchHelper
    {
        unsafe public static bool UpdateHatchBoundaries(Hatch hatch, double sourceScale)
        {
            if (hatch == null)
            {
                throw new ArgumentNullException();
            }
            // The check uses an absolute value, so both -1e-13 and 1e-13 count as zero and are
            // rejected.
            if (Math.Abs(sourceScale) < 0.000000000001)
            {
                throw new ArgumentOutOfRangeException();
            }

            bool hatchResized = false;
            System.IntPtr hatchptr = hatch.UnmanagedObject;
            unsafe
            {
                AcDbHatch* acdbHatch = (AcDbHatch*)(hatchptr.ToPointer());
                if (acdbHatch != null)
                {
                    AcDbImpHatch* acdbImpHatch = acdbHatch->mpImp;
                    if (acdbImpHatch != null)
                    {
                        hatchResized = Module1.aae(acdbImpHatch, sourceScale);
                    }
                }
            }
            return hatchResized;
        }
    }
}
