// Stand-in for the COM type library of the program that part 009 exports to (namespace
// ...AcImpressionUI.ImpressionTypeLib): the options an export sends, in the first release's form and
// in the later one with its clip points, and the interfaces of the program's objects. The machine
// here runs none of those objects (see StandIn.Com).
namespace Autodesk.AutoCAD.AcImpressionUI.ImpressionTypeLib
{
    public struct Point3d
    {
        public double X;
        public double Y;
        public double Z;
    }

    public struct ExportOptions
    {
        public string StyleName;
        public string DrawingSpace;
        public string PlotSetting;
        public string FileName;
        public string SearchPath;
    }

    public struct ExportOptions2
    {
        public string styleName;
        public string drawingSpace;
        public string PlotSetting;
        public string fileName;
        public string searchPath;
        public Point3d[] ClipPoints;
    }

    /// <summary>The first release's bridge object.</summary>
    public interface IBridge
    {
        void ExportStyle(string styleName, string drawingSpace, string plotSetting, string fileName, string searchPath);
    }

    /// <summary>The program's object; what it can do is asked through IImpressionObject2 and 3.</summary>
    public interface IImpressionObject
    {
    }

    public interface IImpressionObject2
    {
        void InvokeAction2(ExportOptions2 options);
    }

    public interface IImpressionObject3
    {
        int GetNewestSupportedDWGVersion();
    }
}
