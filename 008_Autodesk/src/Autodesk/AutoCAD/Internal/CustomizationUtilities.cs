/*
 * Sealed class with no members and a private constructor, so no code outside it can create one.
 */
namespace Autodesk.AutoCAD.Internal;

public sealed class CustomizationUtilities
{
	private CustomizationUtilities() { }
}
