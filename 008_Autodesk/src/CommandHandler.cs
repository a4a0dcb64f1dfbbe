/*
 * Delegate signatures for command callbacks and for LISP function handlers, which each take a
 * ResultBuffer of arguments and return one type.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

internal delegate void CommandHandler();

internal delegate Point3d LispHandlerPoint3d(ResultBuffer args);
internal delegate Autodesk.AutoCAD.DatabaseServices.TypedValue
                    LispHandlerTypedValue(ResultBuffer args);
internal delegate double LispHandlerDouble(ResultBuffer args);
internal delegate int LispHandlerInt32(ResultBuffer args);
/// <summary>
/// The bool result is marshaled as a one-byte unsigned value for native callers.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal delegate bool LispHandlerBoolean(ResultBuffer args);
internal delegate ObjectId LispHandlerObjectId(ResultBuffer args);
internal delegate void LispHandlerVoid(ResultBuffer args);
internal delegate object LispHandlerObject(ResultBuffer args);
