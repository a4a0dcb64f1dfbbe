using System.Globalization;

namespace Autodesk.AutoCAD.Internal.UiHandlers
{
  /// <summary>
  /// The culture of the program's resources: names shown to the user are compared and cased in it.
  /// </summary>
  public static class ResourceUtil
  {
    public static CultureInfo GetCultureInfo()
    {
      return CultureInfo.CurrentUICulture;
    }
  }
}
