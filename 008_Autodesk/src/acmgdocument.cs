/*
 * Declares a delegate that takes a ResultBuffer of arguments and returns an object.
 */
using Autodesk.AutoCAD.DatabaseServices;

internal delegate object LispHandler(ResultBuffer args);
