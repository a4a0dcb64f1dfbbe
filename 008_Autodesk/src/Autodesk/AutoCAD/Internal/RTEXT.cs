using Autodesk.AutoCAD;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using System.Windows;
using System.Windows.Forms;
using Autodesk.AutoCAD.Windows;
using System.Security;
using System.Drawing.Design;

using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.Internal
{
}
