/*
 * Declares an empty sealed class whose private constructor blocks instantiation.
 */
namespace Autodesk.AutoCAD.Internal
{
  public sealed class SmManagerUtilities
  {
    private SmManagerUtilities() {}
  }
}
