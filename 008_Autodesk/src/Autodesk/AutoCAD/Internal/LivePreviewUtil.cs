/*
 * Keeps a single static preview context provider that callers read through a property and replace
 * through a setter that returns the previous value.
 */
using Autodesk.AutoCAD.LayerManager;
using Autodesk.AutoCAD.Windows.Data;
using IMManagementConsole;

namespace Autodesk.AutoCAD.Internal
{
  public class LivePreviewUtil
  {
    private static IPreviewContextProvider mPreviewContextProvider;

    public static IPreviewContextProvider PreviewContextProvider
    {
      get
      {
        return LivePreviewUtil.mPreviewContextProvider;
      }
    }

    /// <summary>
    /// A caller can restore the earlier provider by passing the returned value back in.
    /// </summary>
    public static IPreviewContextProvider SetPreviewContextProvider(IPreviewContextProvider provider)
    {
      IPreviewContextProvider contextProvider = LivePreviewUtil.mPreviewContextProvider;
      LivePreviewUtil.mPreviewContextProvider = provider;
      return contextProvider;
    }
  }
}
