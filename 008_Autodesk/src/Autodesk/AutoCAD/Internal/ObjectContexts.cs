/*
 * Class with a public parameterless constructor and no other members.
 */
namespace Autodesk.AutoCAD.Internal;

public class ObjectContexts
{
	public ObjectContexts() { }
}
