/*
 * Gives core-level callers the document manager and system variables by passing each call straight
 * to ApplicationServices.Application, and shows a WPF window modally.
 */
namespace Autodesk.AutoCAD.ApplicationServices.Core
{
  /// <summary>
  /// The application as its core-level callers name it; it hands on to
  /// ApplicationServices.Application.
  /// </summary>
  public static class Application
  {
    public static DocumentCollection DocumentManager
    {
      get { return Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager; }
    }

    public static object GetSystemVariable(string name)
    {
      return Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable(name);
    }

    public static bool? ShowModalWindow(System.Windows.Window owner, System.Windows.Window formToShow, bool persistSizeAndPosition)
    {
      // Owner is set only when one is given, so a null owner leaves formToShow's existing Owner in
      // place. The result is ShowDialog's nullable dialog result.
      if (owner != null)
        formToShow.Owner = owner;
      return formToShow.ShowDialog();
    }

    public static void SetSystemVariable(string name, object value)
    {
      Autodesk.AutoCAD.ApplicationServices.Application.SetSystemVariable(name, value);
    }
  }
}
