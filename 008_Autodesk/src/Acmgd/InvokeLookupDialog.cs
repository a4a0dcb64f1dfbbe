/*
 * Callback taking a lookup action's ObjectId and returning a bool marshaled as one byte.
 */
using Autodesk.AutoCAD.DatabaseServices;
using System.Runtime.InteropServices;

namespace Acmgd;

[return: MarshalAs(UnmanagedType.U1)]
public delegate bool InvokeLookupDialog(ObjectId lookupActionId);
