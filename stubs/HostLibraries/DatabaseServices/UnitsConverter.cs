// Stand-in for the host database's units converter: the factor from one insertion unit to another
// (what 002's underlay attach uses to bring a sheet's units into the drawing's INSUNITS).
namespace Autodesk.AutoCAD.DatabaseServices
{
    public static class UnitsConverter
    {
        /// <summary>Metres in one unit, by UnitsValue; Undefined counts as one metre so that it converts to itself.</summary>
        private static readonly double[] s_meters =
        {
            1.0, 0.0254, 0.3048, 1609.344, 0.001, 0.01, 1.0, 1000.0, 0.0254e-6, 0.0254e-3, 0.9144, 1e-10, 1e-9, 1e-6, 0.1, 10.0, 100.0, 1e9,
            149597870700.0, 9460730472580800.0, 3.0856775814913673e16, 1200.0 / 3937.0
        };

        public static double GetConversionFactor(UnitsValue from, UnitsValue to)
        {
            if (from == to || from == UnitsValue.Undefined || to == UnitsValue.Undefined) return 1.0;
            return s_meters[(int)from] / s_meters[(int)to];
        }
    }
}
