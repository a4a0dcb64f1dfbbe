// Stand-in for the native publisher behind 008's Publisher: its reactors (one per Publisher and
// event group, forwarding the events that have handlers), the plot logger, and the publish job,
// which plots each sheet of a DsdData through a plot engine (see PlotEngine.cs). Single-sheet
// types write one file per sheet into the destination folder; multi-sheet types write the sheets
// to a temporary folder and join them into the destination file. The job runs in the publishing
// module (AcPublish.crx), which it loads; the publish reactors' manager is that module's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.Publishing;
using StandIn;

[Flags]
internal enum MG_PublisherEventsFlag
{
    ePublish_AboutToBeginBackgroundPublishing = 1, ePublish_AboutToBeginPublishing = 2, ePublish_BeginPublishingSheet = 4,
    ePublish_BeginAggregation = 8, ePublish_AboutToEndPublishing = 16, ePublish_AboutToMoveFile = 32, ePublish_EndPublish = 64,
    ePublish_CancelledOrFailedPublishing = 128,
}

[Flags]
internal enum MG_PublisherUIEventsFlag { ePublishUI_InitPublishOptionsDialog = 1 }

[Flags]
internal enum MG_DwfMetadataManagerEventsFlag
{
    eDwfMetadataManager_BeginSheet = 1, eDwfMetadataManager_BeginEntity = 2, eDwfMetadataManager_EndEntity = 4, eDwfMetadataManager_EndSheet = 8,
}

namespace Autodesk.AutoCAD.PlottingServices
{
    internal static unsafe partial class Interop
    {
        private sealed class ReactorRecord
        {
            internal Publisher Owner;
            internal int Group, Mask;
        }

        private static readonly List<ReactorRecord> s_publishReactors = new List<ReactorRecord>();

        /// <summary>A publish reactor (group 0) forwards events once its connection has added it to the publishing module's manager.</summary>
        internal static void* MgReactor_Add(void* reactor, Publisher owner, int group, int flag)
        {
            ReactorRecord record = Native.Get<ReactorRecord>(reactor);
            if (record == null)
            {
                record = new ReactorRecord { Owner = owner, Group = group };
                if (group != 0)
                    s_publishReactors.Add(record);
            }
            record.Mask |= flag;
            return Native.ToPointer(record);
        }

        /// <summary>A reactor with no events left is deleted; a publish reactor still in the manager when it is removed from there.</summary>
        internal static void* MgReactor_Remove(void* reactor, int flag)
        {
            ReactorRecord record = Native.Get<ReactorRecord>(reactor);
            if (record == null || (record.Mask &= ~flag) != 0)
                return reactor;
            if (record.Group != 0 || !s_publishReactors.Contains(record))
                AcPublishReactorManager_RemoveReactor(reactor);
            return null;
        }

        internal static void AcPublishReactorManager_AddReactor(void* reactor) => s_publishReactors.Add(Native.Get<ReactorRecord>(reactor));

        internal static void AcPublishReactorManager_RemoveReactor(void* reactor)
        {
            s_publishReactors.Remove(Native.Get<ReactorRecord>(reactor));
            Native.Release((IntPtr)reactor);
        }

        private static void Fire(MG_PublisherEventsFlag flag, Action<Publisher> fire) => Fire(0, (int)flag, fire);

        private static void Fire(MG_DwfMetadataManagerEventsFlag flag, Action<Publisher> fire) => Fire(2, (int)flag, fire);

        private static void Fire(int group, int flag, Action<Publisher> fire)
        {
            foreach (ReactorRecord reactor in s_publishReactors.ToArray())
                if (reactor.Group == group && (reactor.Mask & flag) != 0)
                    fire(reactor.Owner);
        }

        // ---- the plot logger ----

        /// <summary>Messages (0), warnings (1) and errors (2), written to the log file when there is one.</summary>
        internal sealed class LoggerRecord
        {
            internal string FileName;
            internal bool[] InJob = new bool[3], InSheet = new bool[3];

            internal void Log(int kind, string message)
            {
                InJob[kind] = InSheet[kind] = true;
                if (!string.IsNullOrEmpty(FileName))
                    File.AppendAllText(FileName, new[] { "", "Warning: ", "Error: " }[kind] + message + Environment.NewLine);
            }
        }

        internal static LoggerRecord Logger(void* logger) => Native.Get<LoggerRecord>(logger);

        // ---- the publish job ----

        /// <summary>A publish job as the engine sees it: the logger, and the files its pages went to.</summary>
        internal sealed class PublishRecord
        {
            internal PlotLogger Logger;
            internal List<string> Plotted = new List<string>();
            internal PublishSheetEventArgs Sheet;

            internal void BeginSheet(EngineRecord job, Layout layout, PlotSettings settings)
            {
                Sheet = new PublishSheetEventArgs(PointerOf(job.Page), settings.PlotRotation, settings.PlotPaperUnits, Logger,
                    settings.PlotType, layout.Database, layout.ObjectId);
                Fire(MG_DwfMetadataManagerEventsFlag.eDwfMetadataManager_BeginSheet, p => p.FireBeginSheet(Sheet));
            }

            internal void PublishEntity(EngineRecord job, Entity entity)
            {
                PublishEntityEventArgs args = new PublishEntityEventArgs(PointerOf(job.Page), entity, Logger, false, entity.Handle.ToString(), entity.LayerId);
                Fire(MG_DwfMetadataManagerEventsFlag.eDwfMetadataManager_BeginEntity, p => p.FireBeginEntity(args));
                Fire(MG_DwfMetadataManagerEventsFlag.eDwfMetadataManager_EndEntity, p => p.FireEndEntity(args));
            }

            internal void EndSheet(EngineRecord job) => Fire(MG_DwfMetadataManagerEventsFlag.eDwfMetadataManager_EndSheet, p => p.FireEndSheet(Sheet));
        }

        private static IntPtr PointerOf(object target) => Native.PointerOf(target);

        /// <summary>Properties that a publish handler adds to a sheet, an entity or the whole file, as lines of it.</summary>
        internal static void AcDMMReactorInfo_AddProperties(void* info, string owner, EPlotPropertyCollection properties)
        {
            object target = Native.Get(new IntPtr(info));
            List<string> lines = (target as PlottedPage)?.Lines ?? (List<string>)target;
            foreach (EPlotProperty property in properties)
                lines.Add("Property=" + owner + " " + property.Name + "=" + property.Value);
        }

        private static readonly string[] s_extensions = { ".dwf", ".dwf", "." + PlotFileExtension, ".dwfx", ".dwfx", ".pdf", ".pdf" };

        internal static void AcPublishExecute(DsdData dsd, PlotConfig config, PlotProgress progress)
        {
            SheetType type = dsd.SheetType;
            bool multi = type == SheetType.MultiDwf || type == SheetType.MultiDwfx || type == SheetType.MultiPdf;
            string destination = dsd.DestinationName, password = dsd.Password, extension = s_extensions[(int)type];
            string temporary = multi ? Path.Combine(Path.GetTempPath(), "Publish" + Guid.NewGuid().ToString("N")) : null;
            DsdEntryCollection sheets = dsd.GetDsdEntryCollection();
            LoggerRecord log = new LoggerRecord { FileName = dsd.LogFilePath };
            PublishRecord run = new PublishRecord { Logger = new PlotLogger(PointerOf(log), false) };
            progress = progress ?? new PlotProgressDialog(false, sheets.Count, true);
            List<Database> opened = new List<Database>();
            Autodesk.AutoCAD.Runtime.SystemObjects.DynamicLinker.LoadModule("AcPublish.crx", false, false);

            Fire(MG_PublisherEventsFlag.ePublish_AboutToBeginBackgroundPublishing, p => p.FireAboutToBeginBackgroundPublishing(new AboutToBeginBackgroundPublishingEventArgs(dsd, IntPtr.Zero, false)));
            Fire(MG_PublisherEventsFlag.ePublish_AboutToBeginPublishing, p => p.FireAboutToBeginPublishing(new AboutToBeginPublishingEventArgs(dsd, IntPtr.Zero, run.Logger, false)));
            EngineRecord job = new EngineRecord { Publish = run };
            AcPlPlotEngine* engine = (AcPlPlotEngine*)Native.ToPointer(job);
            AcPlPlotEngine_BeginPlot(engine, progress);
            int number = 0;
            foreach (DsdEntry sheet in sheets)
            {
                if (Cancelled(job))
                    break;
                number++;
                log.InSheet = new bool[3];
                progress.OnBeginSheet();
                Fire(MG_PublisherEventsFlag.ePublish_BeginPublishingSheet, p => p.FireBeginPublishingSheet(new BeginPublishingSheetEventArgs(run.Logger, sheet, number.ToString())));
                ObjectId layoutId = FindLayout(sheet.DwgName, sheet.Layout, opened);
                if (layoutId.IsNull)
                {
                    run.Logger.LogError("Sheet " + sheet.Title + ": no layout " + sheet.Layout + " in " + sheet.DwgName);
                    continue;
                }
                string file = type == SheetType.OriginalDevice ? null
                    : Path.Combine(multi ? temporary : destination, multi ? number + extension : Path.GetFileNameWithoutExtension(sheet.DwgName) + "-" + sheet.Layout + extension);
                PlotInfo info = new PlotInfo();
                info.Layout = layoutId;
                info.DeviceOverride = type == SheetType.OriginalDevice ? null : config;
                AcPlPlotEngine_BeginDocument(engine, info, sheet.DwgName, Math.Max(1, dsd.NoOfCopies), file != null, file);
                AcPlPlotEngine_BeginPage(engine, new PlotPageInfo(), info, true);
                AcPlPlotEngine_BeginGenerateGraphics(engine);
                AcPlPlotEngine_EndGenerateGraphics(engine, null);
                AcPlPlotEngine_EndPage(engine);
                AcPlPlotEngine_EndDocument(engine);
                progress.OnEndSheet();
            }
            bool failed = Cancelled(job) || run.Plotted.Count == 0;
            string joined = multi && !failed ? Path.Combine(temporary, "joined" + extension) : null;
            if (joined != null)
            {
                List<string> lines = new List<string>();
                Fire(MG_PublisherEventsFlag.ePublish_BeginAggregation, p => p.FireBeginAggregation(new BeginAggregationEventArgs(PointerOf(lines), password, destination, run.Logger)));
                // The join writes the lines added by the aggregation handlers, followed by every
                // plotted sheet file's lines in sheet order, into one text file. AutoCAD instead
                // builds a single multi-sheet DWF, DWFx or PDF document, which is not a
                // line-by-line concatenation of per-sheet files.
                File.WriteAllLines(joined, lines.Concat(run.Plotted.SelectMany(File.ReadAllLines)));
            }
            AcPlPlotEngine_EndPlot(engine);
            AcPlPlotEngine_Destroy(engine);
            opened.ForEach(db => db.Dispose());

            PublishEventArgs end = new PublishEventArgs(password, destination, multi, joined);
            if (failed)
                Fire(MG_PublisherEventsFlag.ePublish_CancelledOrFailedPublishing, p => p.FireCancelledOrFailedPublishing(end));
            else
            {
                Fire(MG_PublisherEventsFlag.ePublish_AboutToEndPublishing, p => p.FireAboutToEndPublishing(end));
                if (joined != null)
                {
                    Fire(MG_PublisherEventsFlag.ePublish_AboutToMoveFile, p => p.FireAboutToMoveFile(end));
                    File.Copy(joined, destination, true);
                }
                Fire(MG_PublisherEventsFlag.ePublish_EndPublish, p => p.FireEndPublish(end));
            }
            if (temporary != null && Directory.Exists(temporary))
                Directory.Delete(temporary, true);
        }

        /// <summary>A sheet's layout: in the open document of that drawing, else in the drawing read from its file.</summary>
        private static ObjectId FindLayout(string drawing, string layout, List<Database> opened)
        {
            Func<string, bool> same = name => !string.IsNullOrEmpty(name) && string.Equals(Path.GetFullPath(name), Path.GetFullPath(drawing), StringComparison.OrdinalIgnoreCase);
            Database db = HostCore.Documents.FirstOrDefault(d => same(d.FileName) || same(d.Database.Filename))?.Database;
            if (db == null && File.Exists(drawing))
            {
                opened.Add(db = new Database(false, true));
                db.ReadDwgFile(drawing, FileShare.Read, true, "");
            }
            if (db == null)
                return ObjectId.Null;
            DBDictionary layouts = (DBDictionary)db.LayoutDictionaryId.GetObject(OpenMode.ForRead);
            return layouts.Contains(layout) ? layouts.GetAt(layout) : ObjectId.Null;
        }
    }
}
