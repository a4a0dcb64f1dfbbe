/*
 * DMFileData holds a document's ID and relative path as two public strings. DMFileUtil keeps one
 * static GetDMFileItemCallback slot that starts null and is shared by every caller; the last value
 * assigned is what all later readers get.
 */
namespace Autodesk.AutoCAD.Internal
{
  using Autodesk.AutoCAD.ApplicationServices;
  using Autodesk.AutoCAD.DatabaseServices;

  public class DMFileData
  {
    public string mstrID;
    public string mstrRelPath;

    public DMFileData(string strID, string strRelPath)
    {
      this.mstrID = strID;
      this.mstrRelPath = strRelPath;
    }

    public DMFileData()
    {
    }
  }

  public class DMFileUtil
  {
    private static GetDMFileItemCallback m_getDMFileItemCallback = null;

    public static GetDMFileItemCallback GetDMFileCallback
    {
      get => DMFileUtil.m_getDMFileItemCallback;
      set => DMFileUtil.m_getDMFileItemCallback = value;
    }
  }
}
