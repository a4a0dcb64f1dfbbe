/*
 * Sealed class with a public parameterless constructor and no other members.
 */
namespace Autodesk.AutoCAD.Internal;

public sealed class NamedViewUtilities
{
	public NamedViewUtilities() { }
}
