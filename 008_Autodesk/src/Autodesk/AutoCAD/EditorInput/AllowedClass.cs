/*
 * Pairs an RXClass with an exact-match flag, both public and set by the constructor.
 */
using Autodesk.AutoCAD.Runtime;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.EditorInput
{
  internal class AllowedClass
  {
    public bool ExactMatch = false;
    public RXClass ClassToMatch = null;

    /// <summary>
    /// The flag crosses to native code as one byte.
    /// </summary>
    public AllowedClass(RXClass classToMatch, [MarshalAs(UnmanagedType.U1)] bool exactMatch)
    {
      this.ExactMatch = exactMatch;
      this.ClassToMatch = classToMatch;
    }
  }
}
