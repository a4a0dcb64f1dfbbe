// Stand-in for the native plot engine behind 008's PlottingServices: the plot factory and its
// engines, the plot reactor manager, progress dialogs and page infos. A native object is a managed
// record whose pointer StandIn.Native made; an element of a native array is a 16-byte slot whose
// first field is such a pointer. The engine raises the plot reactors' events, lists each page's
// entities and hands the page to StandIn.PlotDevice.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.PlottingServices;
using StandIn;

internal unsafe partial struct AcPlPlotEngine { private long m_Null; }
internal unsafe partial struct AcPlPlotPageInfo { private long m_Null; }

namespace Autodesk.AutoCAD.PlottingServices
{
    internal static unsafe partial class Interop
    {
        private static readonly Dictionary<string, IntPtr> s_text = new Dictionary<string, IntPtr>();

        /// <summary>Text as the native core hands it out: a wide string that stays alive (null stays null).</summary>
        internal static char* Text(string text)
        {
            if (text == null)
                return null;
            lock (s_text)
            {
                if (!s_text.TryGetValue(text, out IntPtr p))
                    s_text[text] = p = Marshal.StringToHGlobalUni(text);
                return (char*)p;
            }
        }

        /// <summary>The header of a native array of 16-byte slots.</summary>
        internal struct SlotArray
        {
            internal byte* Buffer;
            internal int Count, Capacity;
        }

        internal static void* NewArray()
        {
            SlotArray* array = (SlotArray*)Marshal.AllocHGlobal(sizeof(SlotArray));
            *array = default(SlotArray);
            return array;
        }

        internal static int SlotCount(void* array) => ((SlotArray*)array)->Count;

        internal static object SlotAt(void* array, int index) => Native.Get(*(IntPtr*)(((SlotArray*)array)->Buffer + 16 * index));

        internal static int Append(void* header, object record)
        {
            SlotArray* array = (SlotArray*)header;
            if (array->Count == array->Capacity)
            {
                array->Capacity = Math.Max(4, array->Capacity * 2);
                IntPtr size = new IntPtr(16 * array->Capacity);
                array->Buffer = (byte*)(array->Buffer == null ? Marshal.AllocHGlobal(size) : Marshal.ReAllocHGlobal((IntPtr)array->Buffer, size));
            }
            NewSlot(array->Buffer + 16 * array->Count, record);
            return array->Count++;
        }

        internal static void FreeArray(void* header)
        {
            SlotArray* array = (SlotArray*)header;
            if (array->Buffer != null)
                Marshal.FreeHGlobal((IntPtr)array->Buffer);
            Marshal.FreeHGlobal((IntPtr)array);
        }

        internal static void* NewSlot(void* slot, object record)
        {
            if (slot == null)
                slot = (void*)Marshal.AllocHGlobal(16);
            ((IntPtr*)slot)[0] = Native.PointerOf(record);
            ((IntPtr*)slot)[1] = IntPtr.Zero;
            return slot;
        }

        internal static T Slot<T>(void* slot) where T : class => Native.Get<T>(*(void**)slot);

        // ---- progress dialogs ----

        internal sealed class ProgressRecord
        {
            internal bool Preview, CancelSheetButton, Visible, PlotCancelled, SheetCancelled;
            internal int Sheets;
            internal int[] Ranges = new int[6];
            internal string[] Messages = new string[(int)PlotMessageIndex.MessageCount];
            internal string Status;

            /// <summary>A visible dialog shows its messages on the command line.</summary>
            internal void Show(string text)
            {
                if (Visible && !string.IsNullOrEmpty(text))
                    HostCore.WriteLine(text);
            }
        }

        internal static ProgressRecord Progress(void* progress) => Native.Get<ProgressRecord>(progress);

        internal static AcPlPlotProgressDialog* AcPlPlotProgressDialog_Create(bool isPreview, int sheets, bool showCancelSheetButton) =>
            (AcPlPlotProgressDialog*)Native.ToPointer(new ProgressRecord { Preview = isPreview, Sheets = sheets, CancelSheetButton = showCancelSheetButton });

        internal static void AcPlPlotProgress_SetStatus(void* progress, string status)
        {
            Progress(progress).Status = status;
            Progress(progress).Show(status);
        }

        internal static void AcPlPlotProgress_OnBeginPlot(void* progress) => Progress(progress).Show(Progress(progress).Messages[(int)PlotMessageIndex.DialogTitle]);

        internal static void AcPlPlotProgress_OnEndPlot(void* progress) => Progress(progress).Visible = false;

        internal static void AcPlPlotProgress_OnBeginSheet(void* progress)
        {
            Progress(progress).SheetCancelled = false;
            Progress(progress).Show(Progress(progress).Messages[(int)PlotMessageIndex.SheetName]);
        }

        internal static void AcPlPlotProgress_OnEndSheet(void* progress) => Progress(progress).Ranges[5] = Progress(progress).Ranges[4];

        // ---- the engine ----

        internal sealed class PageRecord
        {
            internal int Entities, Rasters, OleObjects, Gradients, ShadedViewportType;
        }

        internal sealed class EngineRecord
        {
            internal bool Preview, InPlot, InDocument, InPage, PlotCancelRaised, PageCancelRaised;
            internal int PreviewFlags, Copies, PageNumber;
            internal PlotProgress Progress;
            internal PlotInfo Info;
            internal string DocumentName, FileName;
            internal bool PlotToFile;
            internal PlotPageInfo PageInfo;
            internal PlottedPage Page;
            internal PublishRecord Publish;
        }

        /// <summary>The engine between its BeginPlot and EndPlot.</summary>
        internal static EngineRecord s_plotting;
        internal static readonly List<PlotReactorManager> s_plotReactors = new List<PlotReactorManager>();

        internal const string PlotFileExtension = "plt";

        private static EngineRecord Engine(AcPlPlotEngine* engine) => Native.Get<EngineRecord>(engine);

        private static void Raise(Action<PlotReactorManager> raise)
        {
            foreach (PlotReactorManager manager in s_plotReactors.ToArray())
                raise(manager);
        }

        /// <summary>Reads the progress dialog's cancel buttons, raising PlotCancelled and PageCancelled once each.</summary>
        internal static bool Cancelled(EngineRecord job)
        {
            ProgressRecord progress = job.Progress == null ? null : Progress(job.Progress.GetImpObj());
            if (progress == null)
                return false;
            if (progress.PlotCancelled && !job.PlotCancelRaised)
            {
                job.PlotCancelRaised = true;
                Raise(r => r.raise_PlotCancelled(r, EventArgs.Empty));
            }
            if (progress.SheetCancelled && job.InPage && !job.PageCancelRaised)
            {
                job.PageCancelRaised = true;
                Raise(r => r.raise_PageCancelled(r, EventArgs.Empty));
            }
            return progress.PlotCancelled || (job.InPage && progress.SheetCancelled);
        }

        private static PlotCancelStatus PlotStatus(EngineRecord job)
        {
            Cancelled(job);
            return job.PlotCancelRaised ? PlotCancelStatus.CanceledByCancelAllButton : PlotCancelStatus.Continue;
        }

        internal static void AcPlPlotEngine_BeginPlot(AcPlPlotEngine* engine, PlotProgress progress)
        {
            EngineRecord job = Engine(engine);
            if (s_plotting != null)
                throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput, "A plot is already in progress.");
            s_plotting = job;
            job.Progress = progress;
            job.InPlot = true;
            Raise(r => r.raise_BeginPlot(r, new BeginPlotEventArgs(progress, job.Preview ? PlotType.Preview : PlotType.Plot)));
        }

        internal static void AcPlPlotEngine_BeginDocument(AcPlPlotEngine* engine, PlotInfo info, string name, int copies, bool plotToFile, string fileName)
        {
            EngineRecord job = Engine(engine);
            if (Cancelled(job))
                return;
            Validate(info);
            job.Info = info;
            job.DocumentName = name;
            job.Copies = copies;
            job.PlotToFile = plotToFile;
            job.FileName = fileName;
            job.PageNumber = 0;
            job.InDocument = true;
            Raise(r => r.raise_BeginDocument(r, new BeginDocumentEventArgs(info, name, copies, plotToFile, fileName)));
        }

        /// <summary>The layout's own settings and device unless the plot info overrides them.</summary>
        private static void Validate(PlotInfo info)
        {
            if (info.IsValidated)
                return;
            PlotSettings settings = info.OverrideSettings ?? (Layout)info.Layout.GetObject(OpenMode.ForRead);
            info.Validate(settings, info.DeviceOverride ?? new PlotConfig(Native.PointerOf(FindConfig(settings.PlotConfigurationName)), false));
        }

        internal static void AcPlPlotEngine_BeginPage(AcPlPlotEngine* engine, PlotPageInfo pageInfo, PlotInfo info, bool lastPage)
        {
            EngineRecord job = Engine(engine);
            if (Cancelled(job))
                return;
            Validate(info);
            job.Info = info;
            job.PageInfo = pageInfo;
            job.PageNumber++;
            job.InPage = true;
            job.PageCancelRaised = false;
            Raise(r => r.raise_BeginPage(r, new BeginPageEventArgs(pageInfo, info, lastPage)));
        }

        /// <summary>Lists the page's header and its layout's entities, counting them in the page info.</summary>
        internal static void AcPlPlotEngine_BeginGenerateGraphics(AcPlPlotEngine* engine)
        {
            EngineRecord job = Engine(engine);
            if (!job.InPage || Cancelled(job))
                return;
            Layout layout = (Layout)job.Info.Layout.GetObject(OpenMode.ForRead);
            PlotSettings settings = job.Info.ValidatedSettings;
            PageRecord counts = Native.Get<PageRecord>(job.PageInfo.GetImpObj());
            PlottedPage page = job.Page = new PlottedPage { FileName = PageFile(job, layout.LayoutName) };
            page.Lines.Add("Document=" + job.DocumentName);
            page.Lines.Add("Layout=" + layout.LayoutName);
            page.Lines.Add("Device=" + job.Info.ValidatedConfig.DeviceName);
            page.Lines.Add("Media=" + settings.CanonicalMediaName);
            page.Lines.Add("PlotStyleTable=" + settings.CurrentStyleSheet);
            page.Lines.Add("Copies=" + job.Copies);
            job.Publish?.BeginSheet(job, layout, settings);
            foreach (ObjectId id in (BlockTableRecord)layout.BlockTableRecordId.GetObject(OpenMode.ForRead))
            {
                if (!(id.GetObject(OpenMode.ForRead) is Entity entity))
                    continue;
                string type = entity.GetType().Name;
                counts.Entities++;
                counts.Rasters += type == "RasterImage" ? 1 : 0;
                counts.OleObjects += type == "Ole2Frame" ? 1 : 0;
                counts.Gradients += entity.GetType().GetProperty("IsGradient")?.GetValue(entity) is true ? 1 : 0;
                page.Lines.Add("Entity=" + entity.GetRXClass().DxfName + " " + id.Handle);
                job.Publish?.PublishEntity(job, entity);
            }
            job.Publish?.EndSheet(job);
        }

        private static string PageFile(EngineRecord job, string layoutName)
        {
            if (!job.PlotToFile || string.IsNullOrEmpty(job.FileName))
                return Path.Combine(PlotDevice.SpoolFolder, Path.GetFileNameWithoutExtension(job.DocumentName) + "-" + layoutName + "." + PlotFileExtension);
            string file = Path.HasExtension(job.FileName) ? job.FileName : job.FileName + "." + PlotFileExtension;
            return job.PageNumber == 1 ? file : Path.ChangeExtension(file, null) + "-" + job.PageNumber + Path.GetExtension(file);
        }

        /// <summary>A preview asks on the command line how it ends: as the engine's flags allow.</summary>
        internal static void AcPlPlotEngine_EndGenerateGraphics(AcPlPlotEngine* engine, PreviewEndPlotInfo endInfo)
        {
            EngineRecord job = Engine(engine);
            if (!job.Preview || endInfo == null || !job.InPage || Cancelled(job))
                return;
            string answer = (HostCore.ReadLine("Preview [Plot/Next/Previous/Cancel] <Exit>: ") ?? "").ToUpperInvariant();
            Func<string, int, bool> said = (keyword, least) => answer.Length >= least && keyword.StartsWith(answer);
            PreviewEndPlotStatus status = PreviewEndPlotStatus.Normal;
            if (said("CANCEL", 1) || answer == "*CANCEL*")
                status = PreviewEndPlotStatus.Cancel;
            else if (said("PREVIOUS", 2) && (job.PreviewFlags & (int)PreviewEngineFlags.PreviousSheet) != 0)
                status = PreviewEndPlotStatus.Previous;
            else if (said("PLOT", 1) && (job.PreviewFlags & (int)PreviewEngineFlags.Plot) != 0)
                status = PreviewEndPlotStatus.Plot;
            else if (said("NEXT", 1) && (job.PreviewFlags & (int)PreviewEngineFlags.NextSheet) != 0)
                status = PreviewEndPlotStatus.Next;
            *(int*)endInfo.GetImpObj() = (int)status;
        }

        /// <summary>A page that was not cancelled goes to the device, unless this is a preview.</summary>
        internal static void AcPlPlotEngine_EndPage(AcPlPlotEngine* engine)
        {
            EngineRecord job = Engine(engine);
            if (!job.InPage)
                return;
            Cancelled(job);
            SheetCancelStatus status = job.PlotCancelRaised ? SheetCancelStatus.CanceledByCancelAllButton
                : job.PageCancelRaised ? SheetCancelStatus.CanceledByCancelButton : SheetCancelStatus.Continue;
            if (status == SheetCancelStatus.Continue && !job.Preview && job.Page != null)
            {
                // The device gets the page's text list of header and entity lines, not rendered
                // graphics as the product's engine would send.
                PlotDevice.Plot(job.Page);
                job.Publish?.Plotted.Add(job.Page.FileName);
            }
            job.Page = null;
            job.InPage = false;
            Raise(r => r.raise_EndPage(r, new EndPageEventArgs(status)));
        }

        internal static void AcPlPlotEngine_EndDocument(AcPlPlotEngine* engine)
        {
            EngineRecord job = Engine(engine);
            if (!job.InDocument)
                return;
            job.InDocument = false;
            PlotCancelStatus status = PlotStatus(job);
            Raise(r => r.raise_EndDocument(r, new EndDocumentEventArgs(status)));
        }

        internal static void AcPlPlotEngine_EndPlot(AcPlPlotEngine* engine)
        {
            EngineRecord job = Engine(engine);
            if (!job.InPlot)
                return;
            job.InPlot = false;
            s_plotting = null;
            PlotCancelStatus status = PlotStatus(job);
            Raise(r => r.raise_EndPlot(r, new EndPlotEventArgs(status)));
        }

        internal static void AcPlPlotEngine_Destroy(AcPlPlotEngine* engine)
        {
            if (s_plotting == Engine(engine))
                s_plotting = null;
            Native.Release((IntPtr)engine);
        }
    }

    public sealed partial class PlotFactory
    {
        /// <summary>
        /// BackgroundPlotting is never reported. Any engine between BeginPlot and EndPlot counts as
        /// ForegroundPlotting, whereas the product can also plot in the background.
        /// </summary>
        private static int acplProcessPlotState() => Interop.s_plotting == null ? (int)ProcessPlotState.NotPlotting : (int)ProcessPlotState.ForegroundPlotting;

        private static unsafe AcPlPlotEngine* acplCreatePlotEngine(bool preview, int previewFlags) =>
            (AcPlPlotEngine*)Native.ToPointer(new Interop.EngineRecord { Preview = preview, PreviewFlags = previewFlags });
    }

    public sealed partial class PlotReactorManager
    {
        private static unsafe UnmanagedPlotReactor* acplPlotReactorMgrAddReactor(PlotReactorManager manager)
        {
            Interop.s_plotReactors.Add(manager);
            return (UnmanagedPlotReactor*)Native.ToPointer(manager);
        }

        private static unsafe void acplPlotReactorMgrRemoveReactor(UnmanagedPlotReactor* reactor) =>
            Interop.s_plotReactors.Remove(Native.Get<PlotReactorManager>(reactor));
    }

    public sealed partial class PlotPageInfo
    {
        private static unsafe AcPlPlotPageInfo* acplNewPlotPageInfo() => (AcPlPlotPageInfo*)Native.ToPointer(new Interop.PageRecord());
        private static unsafe int acplPlotPageInfoGetEntityCount(AcPlPlotPageInfo* p) => Native.Get<Interop.PageRecord>(p).Entities;
        private static unsafe int acplPlotPageInfoGetRasterCount(AcPlPlotPageInfo* p) => Native.Get<Interop.PageRecord>(p).Rasters;
        private static unsafe int acplPlotPageInfoGetOleObjectCount(AcPlPlotPageInfo* p) => Native.Get<Interop.PageRecord>(p).OleObjects;
        private static unsafe int acplPlotPageInfoGetGradientCount(AcPlPlotPageInfo* p) => Native.Get<Interop.PageRecord>(p).Gradients;
        private static unsafe int acplPlotPageInfoGetShadedViewportType(AcPlPlotPageInfo* p) => Native.Get<Interop.PageRecord>(p).ShadedViewportType;
    }

    public sealed partial class PreviewEndPlotInfo
    {
        private static unsafe ACPL_PREVIEWENDPLOT* acplNewPreviewEndPlot()
        {
            int* status = (int*)Marshal.AllocHGlobal(sizeof(int));
            *status = (int)PreviewEndPlotStatus.Normal;
            return (ACPL_PREVIEWENDPLOT*)status;
        }

        private static unsafe void delete(ACPL_PREVIEWENDPLOT* p) => Marshal.FreeHGlobal((IntPtr)p);
    }
}
