/*
 * Callback taking a string collection, a block file path and an edit flag, and returning a
 * one-byte bool plus the saved file path through an out parameter.
 */
using System.Collections.Specialized;
using System.Runtime.InteropServices;

namespace Acmgd;

[return: MarshalAs(UnmanagedType.U1)]
public delegate bool InvokePublishBlockTemplateDialog(
  StringCollection dwgList, // input
  string blkFile, // input
  [MarshalAs(UnmanagedType.U1)]
  bool bEdit, // input
  out string savedBlkFile // output
  );
