namespace Autodesk.AutoCAD.AcImpressionUI
{
    /// <summary>
    /// A version of the tool that takes an export: the drawing and the options it is sent with.
    /// </summary>
    internal interface IImportStyle
    {
        void ImportStyle(ImportData data);
    }
}
