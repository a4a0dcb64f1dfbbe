namespace Autodesk.AutoCAD.EditorInput
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  ///   options for a file open selection prompt
  /// </summary>

  public sealed class PromptOpenFileOptions : PromptFileOptions
  {
    public PromptOpenFileOptions(String message) :
      base(message)
    {
      // The constructor clears bit 8, so SearchPath starts false; it also clears bit 9, so
      // TransferRemoteFiles starts true.
      Flags |= 0x00000100;  // no search path
      Flags &= ~0x00000200; // don't prompt for remote files
    }

    /// <summary>
    ///   search path for files without a directory specification
    /// </summary>
    public bool SearchPath
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // This bit is inverted: when it is clear, the search path is used.
        return (((~Flags >> 8) & 0x01) != 0);
      }

      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        if (value)
        {
          Flags &= ~0x00000100;
        }
        else
        {
          Flags |= 0x00000100;
        }
      }
    }

    /// <summary>
    ///   prompt user to transfer remote files to local location
    /// </summary>

    public bool TransferRemoteFiles
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // This bit is inverted: when it is clear, the user is prompted to transfer remote files.
        return (((~Flags >> 9) & 0x01) != 0);
      }

      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        if (value)
        {
          Flags &= ~0x00000200;
        }
        else
        {
          Flags |= 0x00000200;
        }
      }
    }
  }
}
