/*
 * SharedRecentFileData is a plain, fully mutable record of one recent-file entry: an integer
 * access time plus provider, file name, path, ID, platform and two provider identifier strings.
 * SharedRecentFiles keeps two static callback slots, one for sharing a recent file and one for
 * getting the list. Both start null and are replaced by plain assignment, so the last value
 * registered is the one every reader sees. Code that reads a slot before anything has been
 * registered gets null.
 */
namespace Autodesk.AutoCAD.Internal
{
  using Autodesk.AutoCAD.ApplicationServices;
  using Autodesk.AutoCAD.DatabaseServices;

  public class SharedRecentFileData
  {
    public int mnAccessTime;
    public string mstrProvider;
    public string mstrFileName;
    public string mstrPath;
    public string mstrID;
    public string mstrPlatform;
    public string mstrProviderId;
    public string mstrProviderSecId;

    public SharedRecentFileData(
      int nAccessTime,
      string strProvider,
      string strFileName,
      string strPath,
      string strID,
      string strPlatform,
      string strProviderId,
      string strProviderSecId)
    {
      this.mnAccessTime = nAccessTime;
      this.mstrProvider = strProvider;
      this.mstrFileName = strFileName;
      this.mstrPath = strPath;
      this.mstrID = strID;
      this.mstrPlatform = strPlatform;
      this.mstrProviderId = strProviderId;
      this.mstrProviderSecId = strProviderSecId;
    }

    /// <summary>
    /// Leaves every field at its default: access time zero and all strings null.
    /// </summary>
    public SharedRecentFileData()
    {
    }
  }

  public class SharedRecentFiles
  {
    private static ShareRecentFileCallback m_recentFileCallback = null;
    private static GetSharedRecentFilesCallback m_getRecentFilesCallback = null;

    public static ShareRecentFileCallback RecentFileCallback
    {
      get => SharedRecentFiles.m_recentFileCallback;
      set => SharedRecentFiles.m_recentFileCallback = value;
    }

    public static GetSharedRecentFilesCallback GetRecentFilesCallback
    {
      get => SharedRecentFiles.m_getRecentFilesCallback;
      set => SharedRecentFiles.m_getRecentFilesCallback = value;
    }
  }
}
