/*
 * Empty public class with no members or behavior.
 */
namespace Autodesk.AutoCAD.Internal;

public class ServicePackInfo
{
}
