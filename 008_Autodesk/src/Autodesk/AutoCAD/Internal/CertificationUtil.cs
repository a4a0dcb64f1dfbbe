/*
 * Declares an empty public class with no members.
 */
namespace Autodesk.AutoCAD.Internal
{
  public class CertificationUtil
  {
  }
}
