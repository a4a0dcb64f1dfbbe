/*
 * Checks plotting and publishing by driving the PlotEngine and Publisher APIs, recording the plot
 * reactor events they raise and reading the files they write. Recorder subscribes to every
 * PlotReactorManager event in its constructor and unsubscribes in Dispose, so each test wraps its
 * run in a using block and compares the ordered event list. DrawingWithALine adds a line to model
 * space and makes Model current, and PlotOnePage walks one page through the engine's begin and end
 * calls, nested as plot, document, page and graphics. Other tests round-trip a DSD file, publish
 * two sheets into one file, and point StandIn.PlotDevice.PlotStylesFolder at a temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.Publishing;
using Xunit;

namespace Tests
{
    /// <summary>Plotting and publishing on the stand-in plot device, after the program's start.</summary>
    public class PlotTests
    {
        /// <summary>Records the plot reactors' events by name while it lives.</summary>
        private sealed class Recorder : IDisposable
        {
            /// <summary>
            /// The handlers added here are removed again in Dispose, so a recorder hears only the
            /// runs inside its using block.
            /// </summary>
            private readonly PlotReactorManager m_reactors = new PlotReactorManager();
            public readonly List<string> Events = new List<string>();
            /// <summary>
            /// Set at BeginPlot, so a test can cancel through it from OnEvent while the plot is
            /// running.
            /// </summary>
            public PlotProgress Progress;
            /// <summary>
            /// Called after each event is recorded; it is empty by default, so it never needs a
            /// null check.
            /// </summary>
            public Action<string> OnEvent = name => { };

            public Recorder()
            {
                m_reactors.BeginPlot += BeginPlot;
                m_reactors.BeginDocument += BeginDocument;
                m_reactors.BeginPage += BeginPage;
                m_reactors.EndPage += EndPage;
                m_reactors.EndDocument += EndDocument;
                m_reactors.EndPlot += EndPlot;
                m_reactors.PlotCancelled += PlotCancelled;
                m_reactors.PageCancelled += PageCancelled;
            }

            /// <summary>
            /// Public so that publisher handlers can append their own names to the same ordered
            /// list.
            /// </summary>
            public void Add(string name) { Events.Add(name); OnEvent(name); }
            private void BeginPlot(object s, BeginPlotEventArgs e) { Progress = e.PlotProgress; Add("BeginPlot"); }
            private void BeginDocument(object s, BeginDocumentEventArgs e) => Add("BeginDocument");
            private void BeginPage(object s, BeginPageEventArgs e) => Add("BeginPage");
            /// <summary>
            /// The status is recorded so a normal end can be told from a cancelled one, as in
            /// "EndPage Continue".
            /// </summary>
            private void EndPage(object s, EndPageEventArgs e) => Add("EndPage " + e.Status);
            private void EndDocument(object s, EndDocumentEventArgs e) => Add("EndDocument " + e.Status);
            private void EndPlot(object s, EndPlotEventArgs e) => Add("EndPlot " + e.Status);
            private void PlotCancelled(object s, EventArgs e) => Add("PlotCancelled");
            private void PageCancelled(object s, EventArgs e) => Add("PageCancelled");

            public void Dispose()
            {
                m_reactors.BeginPlot -= BeginPlot;
                m_reactors.BeginDocument -= BeginDocument;
                m_reactors.BeginPage -= BeginPage;
                m_reactors.EndPage -= EndPage;
                m_reactors.EndDocument -= EndDocument;
                m_reactors.EndPlot -= EndPlot;
                m_reactors.PlotCancelled -= PlotCancelled;
                m_reactors.PageCancelled -= PageCancelled;
            }
        }

        private static string Folder(string name)
        {
            string folder = Path.Combine(Path.GetTempPath(), "PlotTests", name);
            // Deleted and created again so that files from an earlier run can neither satisfy nor
            // spoil the File.Exists and ReadAllLines checks.
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>The current document, with a line in model space, and the id of its current layout.</summary>
        private static Document DrawingWithALine(out ObjectId layoutId)
        {
            // Works on whichever document is active, adding another line on each call rather than
            // starting a new drawing.
            HostSession.EnsureStarted();
            Document doc = Application.DocumentManager.MdiActiveDocument;
            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                BlockTable blocks = (BlockTable)tr.GetObject(doc.Database.BlockTableId, OpenMode.ForRead);
                BlockTableRecord model = (BlockTableRecord)tr.GetObject(blocks[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                Line line = new Line(new Point3d(0, 0, 0), new Point3d(10, 10, 0));
                model.AppendEntity(line);
                tr.AddNewlyCreatedDBObject(line, true);
                tr.Commit();
            }
            // Model is made current, so the layout id is the model layout, which the plot writes
            // out as Layout=Model.
            LayoutManager.Current.SetCurrentLayout("Model");
            layoutId = LayoutManager.Current.GetLayoutId(LayoutManager.Current.CurrentLayout);
            return doc;
        }

        private static void PlotOnePage(Document doc, ObjectId layoutId, string fileName, PlotPageInfo page)
        {
            using (PlotEngine engine = PlotFactory.CreatePublishEngine())
            using (PlotProgressDialog progress = new PlotProgressDialog(false, 1, true))
            {
                PlotInfo info = new PlotInfo();
                info.Layout = layoutId;
                // Progress calls are interleaved with the engine's so that plot and sheet brackets
                // enclose its document and page calls; the engine begins plot, document, page and
                // graphics in that order and ends them in reverse, which is the order the reactor
                // assertion expects.
                progress.OnBeginPlot();
                engine.BeginPlot(progress, null);
                // The final argument is the output file; one copy is asked for, with plotting to a
                // file turned on.
                engine.BeginDocument(info, doc.Name, null, 1, true, fileName);
                progress.OnBeginSheet();
                // The page info is filled in during the page, so its EntityCount can be read once
                // the plot is over.
                engine.BeginPage(page, info, true, null);
                engine.BeginGenerateGraphics(null);
                engine.EndGenerateGraphics(null);
                engine.EndPage(null);
                progress.OnEndSheet();
                engine.EndDocument(null);
                progress.OnEndPlot();
                engine.EndPlot(null);
            }
        }

        [Fact]
        public void PlotOfTheCurrentLayout_RaisesTheReactorEventsInOrder_AndWritesThePage()
        {
            Document doc = DrawingWithALine(out ObjectId layoutId);
            string file = Path.Combine(Folder("plot"), "model.plt");
            PlotPageInfo page = new PlotPageInfo();
            using (Recorder recorder = new Recorder())
            {
                PlotOnePage(doc, layoutId, file, page);
                Assert.Equal(new[] { "BeginPlot", "BeginDocument", "BeginPage", "EndPage Continue", "EndDocument Continue", "EndPlot Continue" }, recorder.Events);
            }
            string[] lines = File.ReadAllLines(file);
            Assert.Contains("Layout=Model", lines);
            // Each plotted entity is written as one Entity= line, so the count must match the
            // page's EntityCount.
            Assert.Equal(page.EntityCount, lines.Count(l => l.StartsWith("Entity=")));
            Assert.Contains(lines, l => l.StartsWith("Entity=LINE "));
            // After EndPlot and disposal, the factory reports that nothing is plotting.
            Assert.Equal(ProcessPlotState.NotPlotting, PlotFactory.ProcessPlotState);
        }

        [Fact]
        public void CancelledPlot_RaisesPlotCancelled_EndsCancelled_AndWritesNothing()
        {
            Document doc = DrawingWithALine(out ObjectId layoutId);
            string file = Path.Combine(Folder("cancel"), "model.plt");
            using (Recorder recorder = new Recorder())
            {
                // Cancelling inside the BeginPage handler makes the engine raise PlotCancelled and
                // then end the page, document and plot with the cancel status.
                recorder.OnEvent = name => { if (name == "BeginPage") recorder.Progress.IsPlotCancelled = true; };
                PlotOnePage(doc, layoutId, file, new PlotPageInfo());
                Assert.Equal(new[] { "BeginPlot", "BeginDocument", "BeginPage", "PlotCancelled", "EndPage CanceledByCancelAllButton",
                    "EndDocument CanceledByCancelAllButton", "EndPlot CanceledByCancelAllButton" }, recorder.Events);
            }
            // A cancelled plot writes no file, and Folder has already removed any older one.
            Assert.False(File.Exists(file));
        }

        private static DsdData TwoSheets(Document doc, string destination)
        {
            // Every field is set to a non-default value, so a read-back that dropped any one of
            // them would fail its check.
            DsdData dsd = new DsdData();
            dsd.DestinationName = destination;
            dsd.SheetType = SheetType.MultiPdf;
            dsd.ProjectPath = "project";
            dsd.NoOfCopies = 2;
            dsd.IsHomogeneous = true;
            dsd.Dwf3dOptions.GroupByXrefHierarchy = true;
            DsdEntryCollection sheets = new DsdEntryCollection();
            foreach (string layout in new[] { "Model", "Layout1" })
            {
                DsdEntry sheet = new DsdEntry();
                sheet.DwgName = doc.Name;
                sheet.Layout = layout;
                sheet.Title = "Sheet " + layout;
                sheets.Add(sheet);
            }
            dsd.SetDsdEntryCollection(sheets);
            return dsd;
        }

        [Fact]
        public void DsdFileWrittenAndReadBack_IsEqual()
        {
            Document doc = DrawingWithALine(out _);
            string folder = Folder("dsd"), file = Path.Combine(folder, "sheets.dsd");
            DsdData written = TwoSheets(doc, Path.Combine(folder, "all.pdf"));
            written.WriteDsd(file);
            // A fresh DsdData reads the file, so every value compared comes from the file rather
            // than from the object that wrote it.
            DsdData read = new DsdData();
            read.ReadDsd(file);
            Assert.Equal(written.DestinationName, read.DestinationName);
            Assert.Equal(SheetType.MultiPdf, read.SheetType);
            Assert.Equal(written.ProjectPath, read.ProjectPath);
            Assert.Equal(2, read.NoOfCopies);
            Assert.True(read.IsHomogeneous);
            Assert.True(read.Dwf3dOptions.GroupByXrefHierarchy);
            // Entries are compared in order as joined strings, so the check does not depend on
            // DsdEntry equality.
            Assert.Equal(written.GetDsdEntryCollection().Cast<DsdEntry>().Select(e => e.DwgName + "|" + e.Layout + "|" + e.Title),
                read.GetDsdEntryCollection().Cast<DsdEntry>().Select(e => e.DwgName + "|" + e.Layout + "|" + e.Title));
        }

        [Fact]
        public void TwoSheetPublish_RaisesThePublisherAndReactorEventsInOrder_AndJoinsTheSheets()
        {
            Document doc = DrawingWithALine(out _);
            string destination = Path.Combine(Folder("publish"), "all.pdf");
            // Application.Publisher is shared across tests, so every handler is removed in
            // finally, even when publishing throws.
            Publisher publisher = Application.Publisher;
            using (Recorder recorder = new Recorder())
            {
                AboutToBeginPublishingEventHandler begin = (s, e) => recorder.Add("AboutToBeginPublishing");
                BeginPublishingSheetEventHandler sheet = (s, e) => recorder.Add("BeginPublishingSheet " + e.DsdEntry.Layout);
                // Adds one property bag for each sheet, so the output holds a "Property=sheet
                // Checked=yes" line per sheet, two in all.
                BeginSheetEventHandler beginSheet = (s, e) =>
                {
                    EPlotPropertyBag bag = new EPlotPropertyBag("sheet", "", "");
                    bag.Properties.Add(new EPlotProperty("Checked", "yes"));
                    e.AddPropertyBag(bag);
                };
                BeginAggregationEventHandler aggregation = (s, e) => recorder.Add("BeginAggregation");
                EndPublishEventHandler end = (s, e) => recorder.Add("EndPublish");
                publisher.AboutToBeginPublishing += begin;
                publisher.BeginPublishingSheet += sheet;
                publisher.BeginSheet += beginSheet;
                publisher.BeginAggregation += aggregation;
                publisher.EndPublish += end;
                try
                {
                    publisher.PublishExecute(TwoSheets(doc, destination), null);
                }
                finally
                {
                    publisher.AboutToBeginPublishing -= begin;
                    publisher.BeginPublishingSheet -= sheet;
                    publisher.BeginSheet -= beginSheet;
                    publisher.BeginAggregation -= aggregation;
                    publisher.EndPublish -= end;
                }
                string[] oneSheet = { "BeginDocument", "BeginPage", "EndPage Continue", "EndDocument Continue" };
                // BeginPlot comes once, before the first sheet's publisher event; each sheet gets
                // its own document and page inside that one plot, and aggregation begins before
                // EndPlot.
                Assert.Equal(new[] { "AboutToBeginPublishing", "BeginPlot", "BeginPublishingSheet Model" }.Concat(oneSheet)
                    .Concat(new[] { "BeginPublishingSheet Layout1" }).Concat(oneSheet)
                    .Concat(new[] { "BeginAggregation", "EndPlot Continue", "EndPublish" }), recorder.Events);
            }
            string[] lines = File.ReadAllLines(destination);
            // Both sheets end up in the single destination file, in DSD order.
            Assert.Equal(new[] { "Layout=Model", "Layout=Layout1" }, lines.Where(l => l.StartsWith("Layout=")));
            Assert.Equal(2, lines.Count(l => l == "Property=sheet Checked=yes"));
        }

        [Fact]
        public void PublishHandlerAddedBeforeThePublishingModuleLoads_HearsThePublish()
        {
            string output = HostSession.Run("TESTPUBLISH", Folder("late"));
            int loaded = output.IndexOf("publishing module loaded: False", StringComparison.Ordinal);
            // The search for "heard EndPublish" starts at the first match, so the two lines must
            // appear in that order; the full output serves as the failure message.
            Assert.True(loaded >= 0 && output.IndexOf("heard EndPublish", loaded, StringComparison.Ordinal) > 0, output);
        }

        [Fact]
        public void PlotStyleTables_AreTheFilesOfThePlotStylesFolder_ReadAgainOnRefresh()
        {
            HostSession.EnsureStarted();
            string defaultFolder = StandIn.PlotDevice.PlotStylesFolder;
            // Swapped for a temporary folder and restored in finally, with a refresh, so that
            // later tests see the default style list again.
            string folder = StandIn.PlotDevice.PlotStylesFolder = Folder("styles");
            try
            {
                // Empty files are enough: the lists hold file names split by extension, .ctb among
                // the color-dependent styles and .stb among the named ones.
                File.WriteAllText(Path.Combine(folder, "monochrome.ctb"), "");
                PlotConfigManager.RefreshList(RefreshCode.All);
                Assert.Equal(new[] { "monochrome.ctb" }, PlotConfigManager.ColorDependentPlotStyles.Cast<string>());
                Assert.Empty(PlotConfigManager.NamedPlotStyles);
                File.WriteAllText(Path.Combine(folder, "named.stb"), "");
                // A file added after the refresh stays unseen until RefreshList runs again, so the
                // list is cached between refreshes.
                Assert.Empty(PlotConfigManager.NamedPlotStyles);
                // RefreshStyleList on its own is enough to pick up the new style file.
                PlotConfigManager.RefreshList(RefreshCode.RefreshStyleList);
                Assert.Equal(new[] { "named.stb" }, PlotConfigManager.NamedPlotStyles.Cast<string>());
            }
            finally
            {
                StandIn.PlotDevice.PlotStylesFolder = defaultFolder;
                PlotConfigManager.RefreshList(RefreshCode.RefreshStyleList);
            }
        }
    }
}
