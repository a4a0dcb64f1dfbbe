/*
 * Declares an empty sealed class with no members.
 */
namespace Autodesk.AutoCAD.Internal
{
  using Autodesk.AutoCAD.Geometry;
  using Autodesk.AutoCAD.Runtime;

  public sealed class LightUtil
  {
  }
}
