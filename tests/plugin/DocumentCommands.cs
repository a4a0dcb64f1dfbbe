/*
 * Commands a test host runs to exercise documents, locks, transactions, xrefs, publishing, profile
 * settings and unit conversion; most report what they saw as one line through Say on the active
 * document's editor. TESTWATCH and TESTEVENTS hang handlers on the document manager, the window
 * collection and single documents. Static flags and sets of documents keep each handler attached
 * once, so repeating either command in the same document attaches nothing more. TESTSWITCH,
 * TESTEVENTS and TESTACTIVATION are session commands, run outside any one document. TESTLOCK,
 * TESTXREF, TESTPUBLISH, TESTSETTING and TESTCONVERT take their choices from keyword or string
 * prompts.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

[assembly: CommandClass(typeof(TestPlugin.DocumentCommands))]

namespace TestPlugin
{
    /// <summary>Commands that use documents, locks, transactions, xrefs, settings and publishing as a part would.</summary>
    public static class DocumentCommands
    {
        /// <summary>
        /// Set once the document manager's four handlers are attached, so a second TESTWATCH does
        /// not attach them again and report each event twice.
        /// </summary>
        private static bool s_watching;
        /// <summary>
        /// Documents whose command events are already watched; HashSet.Add returning false makes a
        /// repeat in the same document a no-op.
        /// </summary>
        private static readonly System.Collections.Generic.HashSet<Document> s_watched = new System.Collections.Generic.HashSet<Document>();

        private static void Say(string text)
        {
            // Writes only while a document is active; a message raised when none is active is
            // dropped.
            Document doc = Application.DocumentManager.MdiActiveDocument;
            if (doc != null)
                doc.Editor.WriteMessage("\n" + text + "\n");
        }

        /// <summary>
        /// Gives the drawing's bare name, e.g. a name ending in Drawing1.dwg gives Drawing1.
        /// </summary>
        private static string Name(Document doc) => System.IO.Path.GetFileNameWithoutExtension(doc.Name);

        /// <summary>Reports the document manager's events, and the current document's command events.</summary>
        [CommandMethod("TESTWATCH")]
        public static void Watch()
        {
            DocumentCollection docs = Application.DocumentManager;
            if (!s_watching)
            {
                s_watching = true;
                docs.DocumentCreated += (s, e) => Say("created " + Name(e.Document));
                docs.DocumentToBeDeactivated += (s, e) => Say("to be deactivated " + Name(e.Document));
                docs.DocumentToBeActivated += (s, e) => Say("to be activated " + Name(e.Document));
                docs.DocumentActivated += (s, e) => Say("activated " + Name(e.Document));
            }
            // Per-document handlers go on the document active when the command runs; running
            // TESTWATCH in another document adds that document's handlers too.
            Document doc = docs.MdiActiveDocument;
            if (!s_watched.Add(doc))
                return;
            doc.CommandWillStart += (s, e) => Say("will start " + e.GlobalCommandName);
            doc.CommandEnded += (s, e) => Say("ended " + e.GlobalCommandName);
            doc.UnknownCommand += (s, e) => Say("unknown " + e.GlobalCommandName);
        }

        /// <summary>Makes the first document that isn't current the current one.</summary>
        [CommandMethod("TESTSWITCH", CommandFlags.Session)]
        public static void Switch()
        {
            // The Session flag lets the command change MdiActiveDocument; the loop takes the first
            // document in the manager's order that isn't active and stops, so with one document
            // open nothing happens.
            foreach (Document doc in Application.DocumentManager)
            {
                if (doc != Application.DocumentManager.MdiActiveDocument)
                {
                    Application.DocumentManager.MdiActiveDocument = doc;
                    return;
                }
            }
        }

        /// <summary>
        /// Whether TESTEVENTS output is on; handlers stay attached while it is off and Report drops
        /// their messages.
        /// </summary>
        private static bool s_reporting;
        /// <summary>
        /// Documents that already carry the TESTEVENTS handlers.
        /// </summary>
        private static readonly System.Collections.Generic.HashSet<Document> s_reported = new System.Collections.Generic.HashSet<Document>();

        private static void Report(string text)
        {
            if (s_reporting)
                Say(text);
        }

        /// <summary>Turns on (or off) the report of the document windows' additions, document activation, and the current document's open, LISP and pickfirst events.</summary>
        [CommandMethod("TESTEVENTS", CommandFlags.Session)]
        public static void Events()
        {
            // Each run flips the flag. Turning it off returns at once; turning it on in a document
            // already in s_reported also returns, because its handlers are still attached and
            // report again. E.g. the first run in Drawing1 attaches everything, the second mutes,
            // the third unmutes without attaching.
            s_reporting = !s_reporting;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            if (!s_reporting || !s_reported.Add(doc))
                return;
            // A count of 1 means this is the first document registered, so the application-wide
            // window and activation handlers are attached exactly once rather than per document.
            if (s_reported.Count == 1)
            {
                // An added window is named from NewItems and a removed one from OldItems, taking
                // the first item either way.
                Application.DocumentWindowCollection.CollectionChanged += (s, e) => Report("window " + e.Action + " " + ((Autodesk.AutoCAD.Windows.DocumentWindow)(e.NewItems ?? e.OldItems)[0]).Title);
                Application.DocumentManager.DocumentActivationChanged += (s, e) => Report("activation " + e.NewValue);
            }
            doc.BeginDwgOpen += (s, e) => Report("begin open " + e.FileName);
            doc.EndDwgOpen += (s, e) => Report("end open " + e.FileName);
            doc.LispCancelled += (s, e) => Report("lisp cancelled");
            doc.ImpliedSelectionChanged += (s, e) => Report("pickfirst changed");
        }

        /// <summary>Switches document activation off, or back on.</summary>
        [CommandMethod("TESTACTIVATION", CommandFlags.Session)]
        public static void Activation()
        {
            // Flips the manager's setting, so two runs restore it.
            Application.DocumentManager.DocumentActivationEnabled = !Application.DocumentManager.DocumentActivationEnabled;
        }

        /// <summary>Lists the document windows with their documents, the current document's window and its lock.</summary>
        [CommandMethod("TESTWINDOWS")]
        public static void Windows()
        {
            foreach (Autodesk.AutoCAD.Windows.DocumentWindow window in Application.DocumentWindowCollection)
                Say("window " + window.Title + " of " + ((window.Document as Document)?.Name ?? "none"));
            Document doc = Application.DocumentManager.MdiActiveDocument;
            // The null-conditional Title leaves the text empty when the active document has no
            // window.
            Say("current window " + doc.GetDocumentWindow()?.Title + " locked " + doc.LockMode());
        }

        /// <summary>
        /// Asks whether to veto, then takes a read lock and upgrades the document's open state
        /// inside it, reporting the lock mode inside and after the lock; the handler vetoes
        /// lock-mode changes raised while attached when the answer was Yes.
        /// </summary>
        [CommandMethod("TESTLOCK")]
        public static void Lock()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            bool veto = doc.Editor.GetKeywords("\nVeto the lock?", "Yes", "No").StringResult == "Yes";
            DocumentLockModeChangedEventHandler handler = (s, e) => { if (veto) e.Veto(); };
            Application.DocumentManager.DocumentLockModeChanged += handler;
            try
            {
                // Disposing the lock at the end of the using releases it before the after line, so
                // that line shows the mode with this lock gone.
                using (doc.LockDocument(DocumentLockMode.Read, "TESTLOCK", "TESTLOCK", false))
                {
                    doc.UpgradeDocOpen();
                    Say("locked " + doc.LockMode());
                }
                Say("after " + doc.LockMode());
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                // A lock or upgrade that fails with an AutoCAD runtime exception is reported by
                // its ErrorStatus instead of ending the command.
                Say("refused " + ex.ErrorStatus);
            }
            finally
            {
                // Detached in finally so the veto cannot reach lock changes made by later
                // commands.
                Application.DocumentManager.DocumentLockModeChanged -= handler;
            }
        }

        /// <summary>Adds a line in a transaction that is then aborted.</summary>
        [CommandMethod("TESTABORT")]
        public static void Abort()
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            // Expected output: before n, inside n+1 because Count runs within the still-open
            // transaction holding the new line, after n because Abort undoes the append; e.g. 3,
            // 4, 3.
            Say("before " + Count(db));
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTableRecord space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                Line line = new Line(new Point3d(0, 0, 0), new Point3d(1, 1, 0));
                space.AppendEntity(line);
                tr.AddNewlyCreatedDBObject(line, true);
                Say("inside " + Count(db));
                tr.Abort();
            }
            Say("after " + Count(db));
        }

        /// <summary>
        /// Counts the current space's ids by enumeration; its transaction nests in any the caller
        /// has open, which is how it sees uncommitted entities.
        /// </summary>
        private static int Count(Database db)
        {
            int n = 0;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForRead))
                    n++;
            }
            return n;
        }

        /// <summary>Tells what kind of transaction the document's transaction manager starts.</summary>
        [CommandMethod("TESTAPPTRANSACTION")]
        public static void AppTransaction()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            // The check runs while tr is still open, so it tells whether that transaction shows up
            // as the manager's top transaction.
            using (Transaction tr = doc.TransactionManager.StartTransaction())
                Say("transaction " + tr.GetType().Name + (doc.TransactionManager.TopTransaction != null ? ", on top" : ""));
        }

        /// <summary>Attaches a drawing as an xref, or reads the attached one again, and lists what its block holds.</summary>
        [CommandMethod("TESTXREF")]
        public static void Xref()
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            // Attach adds the xref with the file name minus extension as its block name; Reload
            // instead looks up an already attached block by its path.
            bool attach = ed.GetKeywords("\nXref", "Attach", "Reload").StringResult == "Attach";
            string file = ed.GetString("\nDrawing file: ").StringResult;
            ObjectId xrefId = attach ? db.AttachXref(file, System.IO.Path.GetFileNameWithoutExtension(file)) : ObjectId.Null;
            string held = "";
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // In Reload mode the block table is scanned for a record whose PathName equals the
                // typed text exactly; the match is reloaded and its id stored in xrefId, which the
                // listing below then reads.
                foreach (ObjectId id in (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead))
                    if (!attach && ((BlockTableRecord)tr.GetObject(id, OpenMode.ForRead)).PathName == file)
                        XrefFileLock.ReloadFile(new ObjectIdCollection(new[] { xrefId = id }));
                // Appends the type name of each object in the xref block, e.g. " Line Circle".
                foreach (ObjectId id in (BlockTableRecord)tr.GetObject(xrefId, OpenMode.ForRead))
                    held += " " + tr.GetObject(id, OpenMode.ForRead).GetType().Name;
                tr.Commit();
            }
            Say("xref holds" + held);
        }

        /// <summary>Publishes the current drawing's model space to a folder with an EndPublish handler added first.</summary>
        [CommandMethod("TESTPUBLISH")]
        public static void Publish()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Autodesk.AutoCAD.Publishing.Publisher publisher = Application.Publisher;
            Autodesk.AutoCAD.Publishing.EndPublishEventHandler end = (s, e) => Say("heard EndPublish");
            // Logs whether AcPublish.crx is loaded before the publish starts.
            Say("publishing module loaded: " + SystemObjects.DynamicLinker.IsModuleLoaded("AcPublish.crx"));
            // Attached before PublishExecute and detached in finally, so the handler reports only
            // this publish.
            publisher.EndPublish += end;
            try
            {
                Autodesk.AutoCAD.PlottingServices.DsdData dsd = new Autodesk.AutoCAD.PlottingServices.DsdData();
                dsd.DestinationName = doc.Editor.GetString("\nFolder: ").StringResult;
                // One sheet, the current drawing's Model layout, published as a single PDF into
                // the typed folder.
                dsd.SheetType = Autodesk.AutoCAD.PlottingServices.SheetType.SinglePdf;
                Autodesk.AutoCAD.PlottingServices.DsdEntry sheet = new Autodesk.AutoCAD.PlottingServices.DsdEntry();
                sheet.DwgName = doc.Name;
                sheet.Layout = "Model";
                sheet.Title = "Model";
                Autodesk.AutoCAD.PlottingServices.DsdEntryCollection sheets = new Autodesk.AutoCAD.PlottingServices.DsdEntryCollection();
                sheets.Add(sheet);
                dsd.SetDsdEntryCollection(sheets);
                publisher.PublishExecute(dsd, null);
            }
            finally
            {
                publisher.EndPublish -= end;
            }
        }

        /// <summary>Tells the latest recent document's name, version and last saver.</summary>
        [CommandMethod("TESTRECENT")]
        public static void Recent()
        {
            // Enumeration stops after the first entry, which is the one reported.
            foreach (RecentDocument recent in Application.RecentDocuments)
            {
                Say("recent " + System.IO.Path.GetFileName(recent.Path) + " " + recent.Version + " by " + recent.LastSavedBy);
                return;
            }
        }

        /// <summary>Writes a value to the current profile's settings, or reads it back.</summary>
        [CommandMethod("TESTSETTING")]
        public static void Setting()
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            // Both sections are disposed by the usings; the TestPlugin subsection is created on
            // first use and opened on later runs.
            using (IConfigurationSection profile = Application.UserConfigurationManager.OpenCurrentProfile())
            using (IConfigurationSection section = profile.ContainsSubsection("TestPlugin") ? profile.OpenSubsection("TestPlugin") : profile.CreateSubsection("TestPlugin"))
            {
                // Write stores the typed text under Value; Read returns none when nothing was
                // written yet.
                if (ed.GetKeywords("\nSetting", "Write", "Read").StringResult == "Write")
                    section.WriteProperty("Value", ed.GetString("\nValue: ").StringResult);
                else
                    Say("setting " + section.ReadProperty("Value", "none"));
            }
        }

        /// <summary>Reads a typed distance with the Converter, writes it in the current units and reads that back.</summary>
        [CommandMethod("TESTCONVERT")]
        public static void Convert()
        {
            // Round trip: the typed distance is parsed to a double, formatted in the current
            // units, and that text parsed again; the second number is printed in invariant culture
            // so it can be compared with the input.
            string text = Converter.DistanceToString(Converter.StringToDistance(Application.DocumentManager.MdiActiveDocument.Editor.GetString("\nDistance: ").StringResult));
            Say("converted " + text + " " + Converter.StringToDistance(text).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
