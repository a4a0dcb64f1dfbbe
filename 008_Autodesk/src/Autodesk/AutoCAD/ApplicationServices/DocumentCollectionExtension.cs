/*
 * Convenience overloads of Open that forward to the four-argument Open with a null last argument;
 * the two-argument form passes true for read-only.
 */
namespace Autodesk.AutoCAD.ApplicationServices
{
	public static partial class DocumentCollectionExtension
	{
		public static Document Open(this DocumentCollection docCol, string fileName, bool forReadOnly)
		{
			return DocumentCollectionExtension.Open(docCol, fileName, forReadOnly, null);
		}

		public static Document Open(this DocumentCollection docCol, string fileName)
		{
			return DocumentCollectionExtension.Open(docCol, fileName, true, null);
		}
	}
}
