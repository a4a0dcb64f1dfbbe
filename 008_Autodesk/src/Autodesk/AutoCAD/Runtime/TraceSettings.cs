/*
 * Holds one shared, writable static string used as a trace category.
 */
namespace Autodesk.AutoCAD.Runtime
{
	class TraceSettings
	{
		public static string TraceCategory = "acmgd.dll";
	}
}
