/*
 * Declares an empty public class ADPUtil with only a parameterless constructor; it holds no state
 * and does no work.
 */
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.DatabaseServices;
using System.Security;

using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Windows;
using Autodesk.Windows;

namespace Autodesk.AutoCAD.Internal
{
    public class ADPUtil
    {
        public ADPUtil()
        {
        }
    }
}
