/*
 * Callback taking a table's ObjectId and returning a bool marshaled as one byte.
 */
using Autodesk.AutoCAD.DatabaseServices;
using System.Runtime.InteropServices;

namespace Acmgd;

[return: MarshalAs(UnmanagedType.U1)]
public delegate bool InvokeBTableDialog(ObjectId tableId);
