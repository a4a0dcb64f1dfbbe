namespace Autodesk.AutoCAD.Internal.Windows;

/// <summary>
/// The tooltip of a menu macro, made when the ribbon first shows it.
/// </summary>
public class CommandToolTipData
{
}
