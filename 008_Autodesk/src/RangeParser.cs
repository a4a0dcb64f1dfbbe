/*
 * Declares an empty RangeParser class marked with the Wrapper attribute.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Internal.DatabaseServices;

[Wrapper("")] 
public class RangeParser 
{
}
