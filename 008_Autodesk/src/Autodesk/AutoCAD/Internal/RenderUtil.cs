namespace Autodesk.AutoCAD.Internal
{
    using Autodesk.AutoCAD.Runtime;
    using System.Windows;
    using System.Windows.Forms;

    /// <summary>
    /// Sealed and with no instance members shown, so it is reached through static calls such as
    /// GetCustomOutputSize.
    /// </summary>
    public sealed partial class RenderUtil
    {
    }
}
