/*
 * Callback taking a table's ObjectId and an add flag; both the flag and the bool result marshal as
 * single bytes.
 */
using Autodesk.AutoCAD.DatabaseServices;
using System.Runtime.InteropServices;

namespace Acmgd;

[return: MarshalAs(UnmanagedType.U1)]
public delegate bool InvokeBTableDialog3(ObjectId tableId,
                                         [MarshalAs(UnmanagedType.U1)] bool bAdd);
