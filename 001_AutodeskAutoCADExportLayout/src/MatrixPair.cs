/*
 * Holds two 3D transformation matrices, tm and xtm, set together by the constructor.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.ExportLayout
{
    sealed class MatrixPair : List<Matrix3d>
    {
        public Matrix3d tm;
        public Matrix3d xtm;

        public MatrixPair(Matrix3d a, Matrix3d b)
        {
            tm = a;
            xtm = b;
        }
    }
}
