namespace Autodesk.AutoCAD.EditorInput
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  ///   options for a file save selection prompt
  /// </summary>
  public sealed class PromptSaveFileOptions : PromptFileOptions
  {
    public PromptSaveFileOptions(
      String message) :
      base(message)
    {
      // Assigning replaces every bit, including the URL bit that the base constructor had cleared,
      // so only bit 0 is left set.
      Flags = 0x01;
    }

    /// <summary>
    ///   derive initial filename from drawing name
    /// </summary>

    public bool DeriveInitialFilenameFromDrawingName
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // This bit is inverted: when it is clear, the name comes from the drawing name.
        return (((~Flags >> 11) & 0x01) != 0);
      }

      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        if (value)
        {
          Flags &= ~0x00000800;
        }
        else
        {
          Flags |= 0x00000800;
        }
      }
    }

    /// <summary>
    ///   set to force save overwrite warning for scripts and lisp files.
    ///   The default is not to provide a save overwrite warning.
    /// </summary>

    public bool ForceOverwriteWarningForScriptsAndLisp
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // Bit 17 is a plain, non-inverted flag.
        return (((Flags >> 17) & 0x01) != 0);
      }

      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        if (value)
        {
          Flags |= 0x00020000;
        }
        else
        {
          Flags &= ~0x00020000;
        }
      }
    }
    
    /// <summary>
    ///   If set, displays the SAVEOPTIONS menu item that provides access to 
    ///   the settings and options that affect saving.
    ///   Turning off this option restores the legacy AutoCAD Save As 
    ///   dialog box.
    /// </summary>

    public bool DisplaySaveOptionsMenuItem
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return (((Flags >> 15) & 0x01) != 0);
      }

      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        if (value)
        {
          // 0x0008000 is bit 15, the bit that the getter reads.
          Flags |= 0x0008000;
        }
        else
        {
          Flags &= ~0x0008000;
        }
      }
    }
  }
}
