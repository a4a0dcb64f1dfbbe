/*
 * Declares an empty sealed class that cannot be instantiated from outside.
 */
namespace Autodesk.AutoCAD.Internal.PropertyInspector
{
  public sealed class ObjectPropertyManagerProperties
  {
    private ObjectPropertyManagerProperties() {}
  }
}
