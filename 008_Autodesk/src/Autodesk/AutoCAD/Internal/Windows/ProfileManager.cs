/*
 * Class marked with the Wrapper attribute; it has no members.
 */
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal.Windows;

[Wrapper("")]
public class ProfileManager
{
}
