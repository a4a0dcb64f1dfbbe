namespace Autodesk.AutoCAD.ExportLayout
{
    /// <summary>
    /// Outcome of applying one viewport's layer overrides to a cloned entity.
    /// </summary>
    internal enum RetValSt
    {
        Success = 0,
        ErrorsOccur = 1,
        NoLVPOverridden = 2,
        NoWritable = 3,
        LayerZero = 4
    }
}
