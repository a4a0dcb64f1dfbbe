/*
 * Declares two unit and parameter-type enums, each tagged with a Wrapper attribute naming a native
 * enum, with explicit numeric values.
 */
using System;
using Autodesk.AutoCAD.Runtime.Cpp;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.Internal.DatabaseServices
{
    [Autodesk.AutoCAD.Runtime.Wrapper("AcDbBlkParamPropertyDescriptor::UnitsType")]
    public enum UnitsType
    {
        NoUnits = 0,
        Angular = 1,
        Distance = 2,
        Area = 3
    }

    /// <summary>
    /// Distance is 0 here but 2 in UnitsType, so values cannot be cast between the two enums.
    /// </summary>
    [Autodesk.AutoCAD.Runtime.Wrapper("AcDbBlockUserParameter::UserParameterType")]
    public enum UserParameterType
    {
        Distance = 0,
        Area = 1,
        Volume = 2,
        Scalar = 3,
        Angle = 4,
        String = 5
    }
}
