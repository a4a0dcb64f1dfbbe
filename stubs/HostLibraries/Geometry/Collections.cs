// Stand-in for the host geometry library's collections of points, vectors and numbers: plain lists.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Geometry
{
    public partial class Point3dCollection : List<Point3d> { }

    public partial class Vector3dCollection : List<Vector3d> { }

    public partial class DoubleCollection : List<double> { }

    public partial class IntegerCollection : List<int> { }

    public partial class UInt32Collection : List<uint> { }

    public partial class IntPtrCollection : List<IntPtr> { }
}

namespace Autodesk.AutoCAD.Geometry
{
    public partial class Point2dCollection : List<Point2d> { }
}
