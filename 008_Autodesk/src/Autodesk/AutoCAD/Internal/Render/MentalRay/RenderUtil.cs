/*
 * Holds only an empty sealed class, which has no members and cannot be subclassed.
 */
namespace Autodesk.AutoCAD.Internal.Render.MentalRay
{
	public sealed class RenderUtil
	{
	}
}
