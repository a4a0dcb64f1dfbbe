namespace Autodesk.AutoCAD.Windows.ToolPalette {
    /// <summary>
    /// The managed side of the native tool reactors; native code holds it through a GCHandle
    /// (Module1.lcr … lcu).
    /// </summary>
    internal sealed class ToolReactorManager {
    }
}
