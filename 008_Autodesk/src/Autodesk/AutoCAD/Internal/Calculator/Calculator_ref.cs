/*
 * Defines calculator-facing types: angle-unit and value-type enums, plus four event-handler
 * delegates that each take a single event-args object rather than sender and args.
 */
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.Internal.Calculator
{
    public enum AngleUnitsEnum
    {
        /// <summary>
        /// None is -1, so default(AngleUnitsEnum) is Degree, not None.
        /// </summary>
        None = -1,
        Degree = 0,
        DegreeMinSec = 1,
        Grad = 2,
        Radian = 3,
        Surveyor = 4
    }

    public enum ValueTypeEnum
    {
        VectorType,
        RealType,
        IntType,
        NoType
    }

    public delegate void OnGlobalVariableModifiedHandler(GlobalVariableEventArgs e);

    public delegate void OnWriteStringEventHandler(IOStringEventArgs e);

    public delegate void OnInteractiveFunctionPrologEventHandler(FuncPrologEpilogEventArgs e);

    public delegate void OnInteractiveFunctionEpilogEventHandler(FuncPrologEpilogEventArgs e);
}
