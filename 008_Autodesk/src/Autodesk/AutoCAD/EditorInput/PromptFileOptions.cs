/*
 * Holds the settings for a file selection prompt: text fields, a filter string and a bit-flag word
 * that subclasses reach through Flags. Some getters derive values instead of returning stored
 * fields. DialogCaption falls back to the message. DialogName falls back to the caption, then the
 * message, with spaces changed to underscores. GetExtensions and GetDescriptions turn the
 * pipe-separated Filter into two parallel strings of extensions and descriptions.
 * PreferCommandLine uses bit 19 directly, while AllowUrls uses bit 10 inverted, so a set bit means
 * URLs are refused.
 */
namespace Autodesk.AutoCAD.EditorInput
{
  using System;
  using System.IO;
  using System.Text;
  using System.Runtime.InteropServices;

  /// <summary>
  ///   options base class for a file selection prompt
  /// </summary>

  public abstract partial class PromptFileOptions
  {
    private int m_flags;
    private String m_message;
    private String m_caption;
    private String m_dialogName;
    private String m_filter;
    private int m_filterIndex = 0;
    private String m_initialFileName;
    private String m_initialDirectory;
    private bool m_showReadOnly;

    private String GetExtensions()
    {
      if (null == m_filter)
      {
        return null;
      }

      int i, j;
      StringBuilder sb = new StringBuilder();

      // The filter alternates description and pattern list, so even indices hold descriptions and
      // odd indices hold semicolon-separated patterns.
      String[] exts = m_filter.Split('|');
      char[] extSplitChars = new char[] { ';' };

      int count = exts.Length;
      // An odd part count means a description has no pattern list, so the two derived strings
      // could not line up.
      if ((count % 2) != 0)
      {
        throw new ArgumentException("Bad filter string");
      }

      for (i = 1; i < count; i += 2)
      {
        String[] ext = exts[i].Split(extSplitChars);
        for (j = 0; j < ext.Length; j++)
        {
          if (0 != sb.Length)
          {
            sb.Append(';');
          }
          // Drops the first two characters of each pattern, as in "*.dwg" becoming "dwg". A
          // pattern shorter than two characters makes Substring throw.
          sb.Append(ext[j].Substring(2));
        }
      }

      return sb.ToString();
    }

    private String GetDescriptions()
    {
      if (null == m_filter)
      {
        return null;
      }

      int i, j;
      String[] descs = m_filter.Split('|');

      if ((descs.Length % 2) != 0)
      {
        throw new ArgumentException("Bad filter string");
      }

      StringBuilder sb = new StringBuilder();
      char[] extSplitChars = new char[] { ';' };

      // Worked example: "Drawing|*.dwg;*.dxf|All|*.*" yields extensions "dwg;dxf;*" and
      // descriptions "Drawing||All". The description list has three slots, one for each extension.
      for (i = 0; i < descs.Length; i += 2)
      {
        // Empty descriptions are skipped together with their pattern slots.
        if (descs[i].Length > 0)
        {
          if (0 != sb.Length)
          {
            sb.Append('|');
          }

          sb.Append(descs[i]);

          String[] ext = descs[i + 1].Split(extSplitChars);
          // Adds one empty slot for each pattern beyond the first, so that every extension has a
          // description position.
          for (j = 0; j < ext.Length - 1; j++)
          {
            sb.Append('|');
          }
        }
      }

      return sb.ToString();
    }

    private String GetDialogCaption()
    {
      String caption = m_caption;
      if (null != caption)
      {
        return caption;
      }

      return m_message;
    }

    private String GetDialogName()
    {
      String name = m_dialogName;
      if (null != name)
      {
        return name;
      }

      String caption = m_caption;
      if (null != caption)
      {
        name = caption;
      }
      else
      {
        name = m_message;
      }

      if (null == name)
      {
        return null;
      }

      // When derived, "Select file" becomes "Select_file". An explicitly set DialogName is
      // returned unchanged.
      return name.Replace(" ", "_");
    }

    private String GetCommandLinePrompt()
    {
      return m_message;
    }

    private protected PromptFileOptions(String message)
    {
      m_message = message;
      // Clearing bit 0x0400 makes AllowUrls start out true.
      m_flags &= ~0x0400;
    }

    /// <summary>
    /// Subclasses read and combine their own bits here. PromptSaveFileOptions assigns the whole
    /// word, which replaces any bits set earlier.
    /// </summary>
    private protected int Flags
    {
      get
      {
        return m_flags;
      }

      set
      {
        m_flags = value;
      }
    }

    private protected bool ShowReadOnlyCore
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return m_showReadOnly;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        m_showReadOnly = value;
      }
    }

    /// <summary>
    ///   prompt message
    /// </summary>

    public String Message
    {
      get
      {
        return m_message;
      }

      set
      {
        m_message = value;
      }
    }

    /// <summary>
    ///   title bar caption of file selection dialog
    /// </summary>

    public String DialogCaption
    {
      get
      {
        return GetDialogCaption();
      }

      set
      {
        m_caption = value;
      }
    }

    /// <summary>
    ///   name of file selection dialog
    /// </summary>

    public String DialogName
    {
      get
      {
        return GetDialogName();
      }

      set
      {
        m_dialogName = value;
      }
    }

    /// <summary>
    ///   graphical dialog filter
    /// </summary>

    public String Filter
    {
      get
      {
        return m_filter;
      }

      set
      {
        m_filter = value;
      }
    }

    /// <summary>
    ///   graphical dialog file type filter index
    /// </summary>
    public int FilterIndex
    {
      get
      {
        return m_filterIndex;
      }

      set
      {
        m_filterIndex = value;
      }
    }

    /// <summary>
    ///   initial file name
    /// </summary>

    public String InitialFileName
    {
      get
      {
        return m_initialFileName;
      }

      set
      {
        m_initialFileName = value;
      }
    }

    /// <summary>
    ///   initial directory
    /// </summary>

    public String InitialDirectory
    {
      get
      {
        return m_initialDirectory;
      }

      set
      {
        if (value != null)
        {
          // Trims every trailing separator and then appends exactly one, so "dir\\\\" and "dir"
          // both become "dir\". An empty string becomes a lone separator.
          char[] trimChars = new char[] { Path.DirectorySeparatorChar };
          m_initialDirectory =
            value.TrimEnd(trimChars) + new string(trimChars[0], 1);
        }
        else
        {
          m_initialDirectory = null;
        }
      }
    }

    /// <summary>
    ///   set to true to prefer command line prompt display even if graphical
    ///   dialog is enabled. If the user enters <shift><click> on the file 
    ///   selection dialog, the command line prompt will be used.
    /// </summary>

    public bool PreferCommandLine
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // Bit 19 is the 0x00080000 mask used by the setter.
        return (((m_flags >> 19) & 0x01) != 0);
      }

      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        if (value)
        {
          m_flags |= 0x00080000;
        }
        else
        {
          m_flags &= ~0x00080000;
        }
      }
    }

    /// <summary>
    ///   allow URLs to be entered as file name
    /// </summary>

    public bool AllowUrls
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // Complementing before the shift reads bit 10 (0x0400) inverted. A clear bit returns true.
        return (((~m_flags >> 10) & 0x01) != 0);
      }

      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        if (value)
        {
          m_flags &= ~0x0400;
        }
        else
        {
          m_flags |= 0x0400;
        }
      }
    }
  }
}
