/*
 * Declares an internal IEnumerator type marked as a native wrapper, with a parameterless
 * constructor that sets up no state.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Permissions;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ApplicationServices
{
	[Wrapper("DocWinIterator")]
	internal partial class DocWinIterator : IEnumerator
	{
		public DocWinIterator()
		{
		}
	}
}
