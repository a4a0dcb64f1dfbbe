using System;

namespace Autodesk.AutoCAD.PlottingServices
{
    public sealed partial class PlotFactory
    {
        /// <summary>An engine that plots to the layouts' devices or to files.</summary>
        public static unsafe PlotEngine CreatePublishEngine()
        {
            return new PlotEngine((IntPtr)acplCreatePlotEngine(false, 0), true);
        }

        /// <summary>An engine that shows the pages; previewFlags are PreviewEngineFlags.</summary>
        public static unsafe PlotEngine CreatePreviewEngine(int previewFlags)
        {
            return new PlotEngine((IntPtr)acplCreatePlotEngine(true, previewFlags), true);
        }
    }

    /// <summary>
    /// A plot is BeginPlot, then for each document BeginDocument, for each of its pages BeginPage,
    /// BeginGenerateGraphics, EndGenerateGraphics and EndPage, then EndDocument, and at last EndPlot.
    /// Each step raises its PlotReactorManager event. The parameters object is only read by
    /// EndGenerateGraphics of a preview engine, where it is the PreviewEndPlotInfo that receives how
    /// the preview ended.
    /// </summary>
    public sealed partial class PlotEngine
    {
        public unsafe void BeginPlot(PlotProgress plotProgress, object parameters)
        {
            Interop.AcPlPlotEngine_BeginPlot(GetImpObj(), plotProgress);
        }

        public unsafe void BeginDocument(PlotInfo plotInfo, string documentName, object parameters, int copies, bool plotToFile, string fileName)
        {
            Interop.AcPlPlotEngine_BeginDocument(GetImpObj(), plotInfo, documentName, copies, plotToFile, fileName);
        }

        public unsafe void BeginPage(PlotPageInfo pageInfo, PlotInfo plotInfo, bool lastPage, object parameters)
        {
            Interop.AcPlPlotEngine_BeginPage(GetImpObj(), pageInfo, plotInfo, lastPage);
        }

        public unsafe void BeginGenerateGraphics(object parameters)
        {
            Interop.AcPlPlotEngine_BeginGenerateGraphics(GetImpObj());
        }

        public unsafe void EndGenerateGraphics(object parameters)
        {
            Interop.AcPlPlotEngine_EndGenerateGraphics(GetImpObj(), parameters as PreviewEndPlotInfo);
        }

        public unsafe void EndPage(object parameters)
        {
            Interop.AcPlPlotEngine_EndPage(GetImpObj());
        }

        public unsafe void EndDocument(object parameters)
        {
            Interop.AcPlPlotEngine_EndDocument(GetImpObj());
        }

        public unsafe void EndPlot(object parameters)
        {
            Interop.AcPlPlotEngine_EndPlot(GetImpObj());
        }

        protected override unsafe void DeleteUnmanagedObject()
        {
            Interop.AcPlPlotEngine_Destroy(GetImpObj());
        }
    }

    public sealed partial class PlotPageInfo
    {
        public unsafe PlotPageInfo() : this((IntPtr)acplNewPlotPageInfo(), true)
        {
        }
    }

    public sealed partial class PreviewEndPlotInfo
    {
        public unsafe PreviewEndPlotInfo() : this((IntPtr)acplNewPreviewEndPlot(), true)
        {
        }
    }
}
