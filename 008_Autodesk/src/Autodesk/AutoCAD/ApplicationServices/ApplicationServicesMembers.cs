using System;
using Autodesk.AutoCAD.DatabaseServices;
using StandIn;

namespace Autodesk.AutoCAD.ApplicationServices
{
  public sealed partial class UserConfigurationManager
  {
    private int m_reactorBits;
    private string m_profileBeforeChange;

    /// <summary>
    /// The profile events come from the native profile manager: a change of the current profile
    /// (CPROFILE) raises CurrentProfileChanging and CurrentProfileChanged while any bit is watched.
    /// </summary>
    private void reactorAddRef(int bit)
    {
      if (m_reactorBits == 0)
      {
        HostCore.SystemVariableChanging += OnVariableChanging;
        HostCore.SystemVariableChanged += OnVariableChanged;
      }
      m_reactorBits |= bit;
    }

    private void reactorRelease(int bit)
    {
      m_reactorBits &= ~bit;
      if (m_reactorBits == 0)
      {
        HostCore.SystemVariableChanging -= OnVariableChanging;
        HostCore.SystemVariableChanged -= OnVariableChanged;
      }
    }

    private void OnVariableChanging(string name)
    {
      if (!string.Equals(name, "CPROFILE", StringComparison.OrdinalIgnoreCase))
        return;
      m_profileBeforeChange = (string)HostCore.GetVariable("CPROFILE");
      FireCurrentProfileChanging(new ProfileEventArgs(m_profileBeforeChange));
    }

    private void OnVariableChanged(string name)
    {
      if (string.Equals(name, "CPROFILE", StringComparison.OrdinalIgnoreCase))
        FireCurrentProfileChanged(new ProfileEventArgs((string)HostCore.GetVariable("CPROFILE")));
    }
  }

  public sealed partial class LongTransactionManager
  {
    private int m_reactorBits;

    /// <summary>
    /// Long transactions (reference edit check-outs) are not made by the stand-in core, so the
    /// reactor only keeps count of the events watched.
    /// </summary>
    private void reactorAddRef(int bit)
    {
      m_reactorBits |= bit;
    }

    private void reactorRelease(int bit)
    {
      m_reactorBits &= ~bit;
    }
  }

  public sealed partial class TransactionManager
  {
    /// <summary>
    /// The native manager starts the transaction; the document's wrapper of it is an AppTransaction.
    /// </summary>
    public override unsafe Transaction StartTransaction()
    {
      return new AppTransaction(GetImpObj()->startTransaction(), true, this);
    }

    /// <summary>
    /// Graphics are drawn by no display here; queued graphics are simply let go.
    /// </summary>
    public void FlushGraphics()
    {
    }
  }

  public sealed partial class XrefFileLock
  {
    /// <summary>
    /// Gives up the lock on the xref's file; with bReload the xref is read again.
    /// </summary>
    public void ReleaseFile(bool bSkipSaveback, bool bReload)
    {
      IDisposable fileLock = Native.Get(UnmanagedObject) as IDisposable;
      if (fileLock != null)
        fileLock.Dispose();
      if (bReload)
        ReloadFile(-1);
    }

    /// <summary>
    /// A lock made here holds the files of the working drawing's xrefs: index -1 reloads them all,
    /// else the one at index.
    /// </summary>
    public void ReloadFile(int index)
    {
      ObjectIdCollection blocks = new ObjectIdCollection();
      foreach (ObjectId id in (BlockTable)HostApplicationServices.WorkingDatabase.BlockTableId.GetObject(OpenMode.ForRead))
        if (((BlockTableRecord)id.GetObject(OpenMode.ForRead)).IsFromExternalReference)
          blocks.Add(id);
      ReloadFile(blocks, index);
    }

    /// <summary>
    /// Reads the files of the xref blocks again into their blocks: all of them for index -1, else
    /// the one at index.
    /// </summary>
    public static void ReloadFile(ObjectIdCollection blocks, int index)
    {
      if (blocks.Count == 0)
        return;
      Database db = blocks[0].Database;
      db.ReloadXrefs(index < 0 ? blocks : new ObjectIdCollection(new ObjectId[] { blocks[index] }));
    }
  }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
  public sealed partial class RecentDocument
  {
    /// <summary>
    /// Wraps an entry of the native recent-files list; the file's details are read when the
    /// wrapper is made.
    /// </summary>
    internal unsafe RecentDocument(HostRecentFile file) : base(Native.PointerOf(file), false)
    {
      m_sPath = file.Path;
      m_lastOpenedTime = file.LastOpened;
      DatabaseHeader header = file.Header;
      m_sVersion = header?.Acadver ?? "";
      m_sLastSavedBy = header?.SummaryInfo.LastSavedBy ?? "";
      m_sCurrentlyOpenBy = HostCore.Documents.Exists(d => string.Equals(d.FileName, file.Path, StringComparison.OrdinalIgnoreCase)) ? Environment.UserName : "";
    }

    private unsafe HostRecentFile File
    {
      get { return Native.Get<HostRecentFile>(GetImpObj()); }
    }

    public string Path
    {
      get { return m_sPath; }
    }

    public string Version
    {
      get { return m_sVersion; }
    }

    public object LastOpenedTime
    {
      get { return m_lastOpenedTime; }
    }

    public string LastSavedBy
    {
      get { return m_sLastSavedBy; }
    }

    public string CurrentlyOpenBy
    {
      get { return m_sCurrentlyOpenBy; }
    }

    /// <summary>
    /// The stand-in core keeps no preview images of its drawings.
    /// </summary>
    public System.Windows.Media.Imaging.BitmapSource Preview
    {
      get { return (System.Windows.Media.Imaging.BitmapSource)m_preview; }
    }

    public bool IsPinned
    {
      get { return File.Pinned; }
      set { File.Pinned = value; }
    }
  }

  public sealed partial class Application
  {
    private static Autodesk.AutoCAD.Windows.InfoCenter s_infoCenter;

    public static System.Collections.Generic.IEnumerable<RecentDocument> RecentDocuments
    {
      get
      {
        foreach (HostRecentFile file in HostCore.RecentFiles.ToArray())
          yield return new RecentDocument(file);
      }
    }

    public static Autodesk.AutoCAD.Windows.InfoCenter InfoCenter
    {
      get
      {
        if (s_infoCenter == null)
          s_infoCenter = new Autodesk.AutoCAD.Windows.InfoCenter();
        return s_infoCenter;
      }
    }

    /// <summary>
    /// The program runs on its own here, never inside another program's document.
    /// </summary>
    public static bool IsInPlaceServer
    {
      get { return false; }
    }
  }
}
