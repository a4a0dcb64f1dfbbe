/*
 * Runs the underlay and image commands through the shared HostSession with typed input, then reads
 * back the entities in the current space. Most tests start a drawing with NEW. The input files (a
 * two-page PDF, a small PNG and a one-sheet DWF package) are written into a temp folder on each
 * property access. Dialogs are driven by OnDialog, which must be armed before the command that
 * shows the dialog; its idle handler fills controls and clicks a button. Some tests reach into
 * AcUnderlay by reflection, and FILEDIA is set and restored around tests that depend on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.DatabaseServices.Filters;
using Autodesk.AutoCAD.Geometry;
using StandIn;
using Xunit;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Application;
using WinApp = System.Windows.Forms.Application;

namespace Tests
{
    /// <summary>
    /// Part 002, the underlay commands, run from the program's start with typed input; their
    /// dialogs are driven through their controls. Each test works in a new drawing.
    /// </summary>
    public class UnderlayTests
    {
        /// <summary>
        /// Folder shared by every generated file; each getter calls Directory.CreateDirectory
        /// first, so the folder need not exist beforehand.
        /// </summary>
        private static readonly string Dir = Path.Combine(Path.GetTempPath(), "underlay-tests");

        /// <summary>
        /// Read through the active document each time, so after NEW or OPEN it follows the new
        /// drawing.
        /// </summary>
        private static Database Db => AcApp.DocumentManager.MdiActiveDocument.Database;

        /// <summary>A two-page PDF (letter, then tabloid) with two layers, "Walls" (on) and "Notes" (off).</summary>
        private static string Pdf
        {
            get
            {
                string path = Path.Combine(Directory.CreateDirectory(Dir).FullName, "plan.pdf");
                // Objects 1 to 6 in order: the catalog, whose optional-content default lists
                // object 6 under /OFF; the page tree with two kids; a 612 x 792 point page and a
                // 1224 x 792 point page; and the two layer groups.
                string[] objs =
                {
                    "<< /Type /Catalog /Pages 2 0 R /OCProperties << /OCGs [5 0 R 6 0 R] /D << /OFF [6 0 R] >> >> >>",
                    "<< /Type /Pages /Kids [3 0 R 4 0 R] /Count 2 >>",
                    "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] >>",
                    "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 1224 792] >>",
                    "<< /Type /OCG /Name (Walls) >>",
                    "<< /Type /OCG /Name (Notes) >>",
                };
                StringBuilder pdf = new StringBuilder("%PDF-1.5\n");
                List<int> offsets = new List<int>();
                for (int i = 0; i < objs.Length; i++)
                {
                    // Each object's offset is recorded before its text is appended; the file is
                    // written as ASCII, so the builder length equals the byte offset.
                    offsets.Add(pdf.Length);
                    pdf.Append(i + 1).Append(" 0 obj\n").Append(objs[i]).Append("\nendobj\n");
                }
                // startxref must give the offset of the xref keyword, so it is taken before the
                // table is written.
                int xref = pdf.Length;
                // The table has objs.Length + 1 entries: entry 0 is the free head with generation
                // 65535, then one in-use entry per object. Each entry is exactly 20 bytes
                // (ten-digit offset, space, five-digit generation, space, type, space, newline).
                pdf.Append("xref\n0 ").Append(objs.Length + 1).Append("\n0000000000 65535 f \n");
                // D10 pads each offset to ten digits, e.g. 9 becomes 0000000009.
                offsets.ForEach(o => pdf.Append(o.ToString("D10")).Append(" 00000 n \n"));
                // /Size counts entry 0 as well, 7 here, and /Root names object 1, the catalog.
                pdf.Append("trailer\n<< /Size ").Append(objs.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
                File.WriteAllText(path, pdf.ToString(), Encoding.ASCII);
                return path;
            }
        }

        /// <summary>A 4 x 2 pixel PNG.</summary>
        private static string Png
        {
            get
            {
                string path = Path.Combine(Directory.CreateDirectory(Dir).FullName, "pic.png");
                File.WriteAllBytes(path, Convert.FromBase64String(
                    "iVBORw0KGgoAAAANSUhEUgAAAAQAAAACCAIAAADwyuo0AAAAEElEQVR4nGP4z8AARwzIHABvqgf5gNwAKAAAAABJRU5ErkJggg=="));
                return path;
            }
        }

        /// <summary>A DWF package of one sheet, "Plan", on 17 x 11 inch paper, as its manifest and the sheet's descriptor give it.</summary>
        private static string Dwf
        {
            get
            {
                string path = Path.Combine(Directory.CreateDirectory(Dir).FullName, "plan.dwf");
                File.Delete(path);
                // Entries are written into a freshly created archive, so the package holds only
                // the two files below.
                using (ZipArchive zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
                {
                    // Pairs of entry name and entry text. The manifest's resource href is written
                    // with a backslash, while the entry is stored under a forward-slash name. The
                    // descriptor gives paper 17 wide by 11 high in inches.
                    string[] files =
                    {
                        "manifest.xml", "<dwf:Manifest xmlns:dwf='DWF-Manifest:6.0' version='6.0'><dwf:Sections><dwf:Section type='com.autodesk.dwf.ePlot' name='com.autodesk.dwf.ePlot_1' title='Plan'>"
                            + "<dwf:Resources><dwf:Resource role='descriptor' mime='text/xml' href='com.autodesk.dwf.ePlot_1\\descriptor.xml'/></dwf:Resources></dwf:Section></dwf:Sections></dwf:Manifest>",
                        "com.autodesk.dwf.ePlot_1/descriptor.xml", "<ePlot:Page xmlns:ePlot='DWF-ePlot:1.2'><ePlot:Paper units='in' width='17' height='11'/></ePlot:Page>",
                    };
                    // Steps by two: files[i] is the entry name and files[i + 1] its text.
                    // Disposing the writer closes the entry's stream before the next entry is
                    // created, since Create mode allows only one open entry at a time.
                    for (int i = 0; i < files.Length; i += 2)
                        using (StreamWriter w = new StreamWriter(zip.CreateEntry(files[i]).Open()))
                            w.Write(files[i + 1]);
                }
                return path;
            }
        }

        /// <summary>
        /// Collects the entities of type T in the current space, in the block's order. Each is
        /// opened for read inside one transaction, which is committed before the list is returned;
        /// callers read properties from the returned objects afterwards.
        /// </summary>
        private static List<T> InSpace<T>() where T : Entity
        {
            using (Transaction tr = Db.TransactionManager.StartTransaction())
            {
                BlockTableRecord space = (BlockTableRecord)tr.GetObject(Db.CurrentSpaceId, OpenMode.ForRead);
                List<T> found = new List<T>();
                foreach (ObjectId id in space)
                    if (tr.GetObject(id, OpenMode.ForRead) is T entity)
                        found.Add(entity);
                tr.Commit();
                return found;
            }
        }

        /// <summary>
        /// Counts the entries of ACAD_PDFDEFINITIONS in the named objects dictionary, or returns 0
        /// when that dictionary is absent. Objects are opened through ObjectId.GetObject, not
        /// through a transaction.
        /// </summary>
        private static int PdfDefinitionCount()
        {
            DBDictionary nod = (DBDictionary)Db.NamedObjectsDictionaryId.GetObject(OpenMode.ForRead);
            return nod.Contains("ACAD_PDFDEFINITIONS") ? ((DBDictionary)nod.GetAt("ACAD_PDFDEFINITIONS").GetObject(OpenMode.ForRead)).Count : 0;
        }

        /// <summary>A new drawing (in millimetres) with page 1 of the PDF attached by -PDFATTACH at scale 2; its handle.</summary>
        private static string NewDrawingWithPdf()
        {
            HostSession.Run("NEW");
            // Millimetre INSUNITS makes the offered default scale 25.4, but the typed scale 2
            // replaces it.
            Db.Insunits = UnitsValue.Millimeters;
            // Answers in order: file, page 1, insertion 0,0, scale 2, rotation 0.
            HostSession.Run("-PDFATTACH", Pdf, "1", "0,0", "2", "0");
            // Single throws unless exactly one PDF reference is in the space.
            return InSpace<PdfReference>().Single().Handle.ToString();
        }

        /// <summary>Runs drive on the next shown form of that class, once, from the dialog's message loop; a
        /// drive that fails cancels the dialog (the test's own checks then fail).</summary>
        private static void OnDialog(string formClass, Action<Form> drive)
        {
            // Declared null first so the lambda can refer to itself when it unsubscribes.
            EventHandler idle = null;
            idle = (s, e) =>
            {
                // Idle can fire before the dialog is shown, so the handler returns without acting
                // until a visible form whose type has that class name is open.
                Form form = WinApp.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == formClass && f.Visible);
                if (form == null)
                    return;
                // Unsubscribed before driving, so the handler runs once even if driving pumps
                // messages and raises Idle again.
                WinApp.Idle -= idle;
                try
                {
                    drive(form);
                }
                catch (Exception)
                {
                    // Any exception, such as a failed Single in Control, closes the modal dialog
                    // as cancelled, so the command does not wait for input forever.
                    form.DialogResult = DialogResult.Cancel;
                }
            };
            // Must be subscribed before the command that shows the dialog runs, since that run
            // stays in the dialog's message loop.
            WinApp.Idle += idle;
        }

        private static T Control<T>(Form form, string name) where T : System.Windows.Forms.Control
        {
            // Searches nested controls too; Single throws unless exactly one control has the name,
            // and OnDialog turns that into a cancel.
            return (T)form.Controls.Find(name, true).Single();
        }

        [Fact]
        public void AllTwentyThreeCommandsAreRegistered()
        {
            HostSession.EnsureStarted();
            string[] names = "ATTACH -ATTACH DWFATTACH -DWFATTACH DGNATTACH -DGNATTACH PDFATTACH -PDFATTACH CLIP DWFCLIP DGNCLIP PDFCLIP ADJUST DWFADJUST -DWFADJUST DGNADJUST -DGNADJUST PDFADJUST -PDFADJUST DWFLAYERS DGNLAYERS PDFLAYERS ULAYERS".Split(' ');
            // Checks the list itself: 23 names, as in the test's name.
            Assert.Equal(23, names.Length);
            // Any name for which FindCommand returns null stays in the sequence and is shown by
            // the failing assertion.
            Assert.Empty(names.Where(n => HostCore.FindCommand(n) == null));
        }

        [Fact]
        public void ExtensionPicksTheFileTypeAndItsFilter()
        {
            HostSession.EnsureStarted();
            // ValidateFileType is found in the loaded AcUnderlay assembly. call looks up a public
            // method by name alone, so each name used must have a single overload.
            Type rules = AppDomain.CurrentDomain.GetAssemblies().Single(a => a.GetName().Name == "AcUnderlay").GetType("Autodesk.AutoCAD.Underlay.ValidateFileType");
            Func<string, object[], object> call = (name, args) => rules.GetMethod(name).Invoke(null, args);
            string[] files = { "a.PNG", "b.jpg", "c.dwf", "d.dwfx", "e.dgn", "f.pdf", "g.dwg", "h.txt" };
            // The extension's case is ignored (a.PNG is an image), dwf and dwfx share ekDwf, and
            // txt gives ekUnknow.
            Assert.Equal(new[] { "ekImage", "ekImage", "ekDwf", "ekDwf", "ekDgn", "ekPdf", "ekDwg", "ekUnknow" },
                files.Select(f => call("GetFileTypeFromFileName", new object[] { f }).ToString()));
            Type fileType = rules.GetNestedType("FileType");
            // For each of the first seven enum values, FilterIndexOfType followed by
            // TypeOfFilterIndex must return the value it started from.
            foreach (object type in Enum.GetValues(fileType).Cast<object>().Take(7))
                Assert.Equal(type, call("TypeOfFilterIndex", new[] { call("FilterIndexOfType", new[] { type }) }));
            // ekAllDgn accepts any extension, while ekPdf refuses a .dwg name.
            Assert.True((bool)call("CheckFileExtType", new object[] { "x.any", Enum.Parse(fileType, "ekAllDgn") }));
            Assert.False((bool)call("CheckFileExtType", new object[] { "x.dwg", Enum.Parse(fileType, "ekPdf") }));
        }

        [Fact]
        public void UnitsFactorTakesSheetUnitsToInsunits()
        {
            // The factor multiplies a length in the first unit to give it in the second: 1 in =
            // 25.4 mm and 1 ft = 12 in. An Undefined source gives 1.
            Assert.Equal(25.4, UnitsConverter.GetConversionFactor(UnitsValue.Inches, UnitsValue.Millimeters), 9);
            Assert.Equal(12.0, UnitsConverter.GetConversionFactor(UnitsValue.Feet, UnitsValue.Inches), 9);
            Assert.Equal(1.0, UnitsConverter.GetConversionFactor(UnitsValue.Undefined, UnitsValue.Meters), 9);
            HostSession.Run("NEW");
            Db.Insunits = UnitsValue.Millimeters;
            // The default offered is the inch-to-INSUNITS factor: 25.4 in millimetres and 1 in
            // inches. *Cancel* ends the command at that prompt.
            Assert.Contains("Specify scale factor [Unit] <25.4000>", HostSession.Run("-PDFATTACH", Pdf, "1", "0,0", "*Cancel*"));
            Db.Insunits = UnitsValue.Inches;
            Assert.Contains("Specify scale factor [Unit] <1.0000>", HostSession.Run("-PDFATTACH", Pdf, "1", "0,0", "*Cancel*"));
        }

        [Fact]
        public void AttachPicksImageAttachForAPng_AndTheUnderlayDialogForAPdf()
        {
            HostSession.Run("NEW");
            // Answers after the file: insertion 2,3, scale 1, rotation 0.
            HostSession.Run("ATTACH", Png, "2,3", "1", "0");
            RasterImage image = InSpace<RasterImage>().Single();
            Assert.Equal(2.0, image.Origin.X, 9);
            Assert.EndsWith("pic.png", image.Path);

            string title = null;
            // Armed before ATTACH is given the PDF. The handler records the dialog's title and
            // cancels, so nothing is attached.
            OnDialog("AttachUnderlayDialog", f => { title = f.Text; Control<Button>(f, "cancel").PerformClick(); });
            HostSession.Run("ATTACH", Pdf);
            Assert.Equal("Attach PDF Underlay", title);
            Assert.Empty(InSpace<PdfReference>());
        }

        [Fact]
        public void AttachWithFiledia1ShowsTheFileDialogWithItsFilters_AndAttachesTheFileChosen()
        {
            HostSession.Run("NEW");
            string png = Png;
            string[] filters = null;
            OnDialog("DialogForm", f =>
            {
                // Matching exactly typeof(ComboBox) leaves out derived combo types. The drop-down
                // list holds the file types, and the other combo box takes the file name.
                ComboBox[] boxes = f.Controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).ToArray();
                ComboBox types = boxes.Single(c => c.DropDownStyle == ComboBoxStyle.DropDownList);
                // The part of each item before '(' is kept and trimmed, e.g. "PDF files (*.pdf)"
                // becomes "PDF files".
                filters = types.Items.Cast<object>().Select(o => o.ToString().Split('(')[0].Trim()).ToArray();
                types.SelectedIndex = 0;
                boxes.Single(c => c != types).Text = png;
                f.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
            });
            try
            {
                // FILEDIA 1 makes ATTACH show the file dialog instead of reading a typed name. The
                // finally block sets it back to 0, so later tests can type file names.
                HostSession.Run("SETVAR", "FILEDIA", "1", "ATTACH", "2,3", "1", "0");
            }
            finally
            {
                HostSession.Run("SETVAR", "FILEDIA", "0");
            }
            // Seven filters in this order, as many as the seven file types round-tripped in
            // ExtensionPicksTheFileTypeAndItsFilter.
            Assert.Equal(new[] { "All image files", "DWF files", "DGN files", "All DGN files", "PDF files", "Drawing files", "All files" }, filters);
            Assert.EndsWith("pic.png", InSpace<RasterImage>().Single().Path);
        }

        [Fact]
        public void AFileOfAnotherKindShowsTheInvalidFileTaskDialogsText()
        {
            HostSession.Run("NEW");
            string output = HostSession.Run("PDFATTACH", Png, "*Cancel*");
            // The task dialog's heading and its text are printed on two lines.
            Assert.Contains("PDFATTACH - Not a valid file" + Environment.NewLine + "The file cannot be attached.", output);
        }

        [Fact]
        public void DashPdfAttachAddsAnUnderlayWithTheScaleGiven()
        {
            NewDrawingWithPdf();
            PdfReference pdf = InSpace<PdfReference>().Single();
            Assert.Equal(2.0, pdf.ScaleFactors.X, 9);
            Assert.Equal(0.0, pdf.Rotation, 9);
            // ItemName holds the page chosen, "1" here.
            Assert.Equal("1", ((PdfDefinition)pdf.DefinitionId.GetObject(OpenMode.ForRead)).ItemName);
        }

        [Fact]
        public void PdfAttachTakesSheetScaleAndRotationFromTheDialog_ThePointOnScreen()
        {
            HostSession.Run("NEW");
            OnDialog("AttachUnderlayDialog", f =>
            {
                // Clearing first leaves only the second sheet, the 1224-point-wide page, selected,
                // so ItemName reads "2".
                Control<ListBox>(f, "sheetList").ClearSelected();
                Control<ListBox>(f, "sheetList").SelectedIndex = 1;
                // Only the insertion point is taken on screen, from the typed 3,4. Scale 3 and
                // rotation 90 come from the text boxes, and 90 degrees is stored as π/2 radians.
                Control<CheckBox>(f, "insertOnScreen").Checked = true;
                Control<CheckBox>(f, "scaleOnScreen").Checked = false;
                Control<TextBox>(f, "scale").Text = "3";
                Control<CheckBox>(f, "rotateOnScreen").Checked = false;
                Control<TextBox>(f, "rotation").Text = "90";
                Control<Button>(f, "ok").PerformClick();
            });
            HostSession.Run("PDFATTACH", Pdf, "3,4");
            PdfReference pdf = InSpace<PdfReference>().Single();
            Assert.Equal(3.0, pdf.Position.X, 9);
            Assert.Equal(4.0, pdf.Position.Y, 9);
            Assert.Equal(3.0, pdf.ScaleFactors.X, 9);
            Assert.Equal(Math.PI / 2, pdf.Rotation, 9);
            Assert.Equal("2", ((PdfDefinition)pdf.DefinitionId.GetObject(OpenMode.ForRead)).ItemName);
        }

        [Fact]
        public void CancelInTheJigRemovesTheNewDefinition_TheDialogKeepsTheLastScaleAndRotation()
        {
            HostSession.Run("NEW");
            OnDialog("AttachUnderlayDialog", f =>
            {
                Control<CheckBox>(f, "insertOnScreen").Checked = true;
                Control<TextBox>(f, "scale").Text = "3";
                Control<TextBox>(f, "rotation").Text = "90";
                Control<Button>(f, "ok").PerformClick();
            });
            // *Cancel* at the insertion point must also remove the definition that the attach
            // made, leaving the count at 0.
            string output = HostSession.Run("PDFATTACH", Pdf, "*Cancel*");
            Assert.Contains("Specify insertion point", output);
            Assert.Equal(0, PdfDefinitionCount());
            Assert.Empty(InSpace<PdfReference>());

            string scaleAndRotation = null;
            // Reopening the dialog must show the last scale and rotation accepted, 3 and 90, even
            // though that attach was cancelled.
            OnDialog("AttachUnderlayDialog", f =>
            {
                scaleAndRotation = Control<TextBox>(f, "scale").Text + " " + Control<TextBox>(f, "rotation").Text;
                Control<Button>(f, "cancel").PerformClick();
            });
            HostSession.Run("PDFATTACH", Pdf);
            Assert.Equal("3 90", scaleAndRotation);

            // The command-line form, cancelled at the scale prompt, must also leave no definition
            // behind.
            HostSession.Run("-PDFATTACH", Pdf, "1", "0,0", "*Cancel*");
            Assert.Equal(0, PdfDefinitionCount());
            Assert.Empty(InSpace<PdfReference>());
        }

        [Fact]
        public void ClipTakesARectangularBoundary_ImagesGoToImageClip()
        {
            string h = NewDrawingWithPdf();
            // After the handle, an empty answer ends selection and another takes the default clip
            // option; 1,1 and 5,4 are the corners.
            HostSession.Run("CLIP", h, "", "", "1,1", "5,4");
            PdfReference pdf = InSpace<PdfReference>().Single();
            Assert.True(pdf.IsClipped);
            Assert.Equal(ClipBoundaryType.Rectangle, pdf.ClipBoundaryType);
            // The boundary is compared in the underlay's own units: scale 2 halves world values,
            // so 1,1 becomes 0.5,0.5 and 5,4 becomes 2.5,2. Points 0 and 2 of the boundary are the
            // opposite corners.
            Assert.Equal("(0.5,0.5) (2.5,2)", string.Join(" ", pdf.GetClipBoundary().Cast<Autodesk.AutoCAD.Geometry.Point2d>().Where((p, i) => i % 2 == 0).Select(p => "(" + p.X + "," + p.Y + ")")));
            HostSession.Run("PDFCLIP", h, "OFF");
            Assert.False(InSpace<PdfReference>().Single().IsClipped);

            HostSession.Run("ATTACH", Png, "10,10", "1", "0");
            string image = InSpace<RasterImage>().Single().Handle.ToString();
            // CLIP on an image moves to the image clip prompt; the empty answer takes its default,
            // and the corners start at the insertion point 10,10.
            Assert.Contains("Enter image clipping option", HostSession.Run("CLIP", image, "", "10,10", "10.5,10.25"));
            Assert.True(InSpace<RasterImage>().Single().IsClipped);
        }

        [Fact]
        public void ClipOnABlockReferenceGoesToXclip_TheBoundaryIsKeptInTheSavedDrawing()
        {
            HostSession.Run("NEW");
            string h;
            // A block definition with no entities and a reference to it at 10,0 are made directly
            // in a transaction, so CLIP has a block reference to work on.
            using (Transaction tr = Db.TransactionManager.StartTransaction())
            {
                BlockTableRecord block = new BlockTableRecord { Name = "Clipped" };
                ObjectId blockId = ((BlockTable)tr.GetObject(Db.BlockTableId, OpenMode.ForWrite)).Add(block);
                tr.AddNewlyCreatedDBObject(block, true);
                BlockReference reference = new BlockReference(new Point3d(10, 0, 0), blockId);
                ((BlockTableRecord)tr.GetObject(Db.CurrentSpaceId, OpenMode.ForWrite)).AppendEntity(reference);
                tr.AddNewlyCreatedDBObject(reference, true);
                h = reference.Handle.ToString();
                tr.Commit();
            }
            string saved = Path.Combine(Directory.CreateDirectory(Dir).FullName, "clipped.dwg");
            // Clips, saves and reopens in one run, so the filter read below comes from the
            // reopened drawing; Db follows the active document.
            HostSession.Run("CLIP", h, "", "", "9,-1", "12,4", "SAVEAS", saved, "OPEN", saved);
            DBDictionary ext = (DBDictionary)InSpace<BlockReference>().Single().ExtensionDictionary.GetObject(OpenMode.ForRead);
            // The clip boundary is read from a SpatialFilter under ACAD_FILTER and then SPATIAL in
            // the reference's extension dictionary.
            SpatialFilter filter = (SpatialFilter)((DBDictionary)ext.GetAt("ACAD_FILTER").GetObject(OpenMode.ForRead)).GetAt("SPATIAL").GetObject(OpenMode.ForRead);
            Assert.True(filter.Definition.Enabled);
            // The two corners 9,-1 and 12,4 are kept as four points, counterclockwise from the
            // first corner.
            Assert.Equal("9,-1 12,-1 12,4 9,4", string.Join(" ", filter.Definition.GetPoints().Cast<Point2d>().Select(p => p.X + "," + p.Y)));
        }

        [Fact]
        public void AdjustSetsFadeWithinItsLimits_AMixedSelectionIsRefused()
        {
            string h = NewDrawingWithPdf();
            // 90 is over the limit, so it is reported and asked for again; 30 is then accepted.
            string output = HostSession.Run("ADJUST", h, "", "FADE", "90", "30");
            Assert.Contains("Enter fade value (0-80)", output);
            Assert.Contains("Value must be between 0 and 80", output);
            Assert.Equal(30, InSpace<PdfReference>().Single().Fade);

            // Both forms run in one session: -PDFADJUST sets contrast 60, then PDFADJUST turns
            // monochrome on.
            HostSession.Run("-PDFADJUST", h, "", "CONTRAST", "60", "PDFADJUST", h, "", "MONOCHROME", "YES");
            Assert.Equal(60, InSpace<PdfReference>().Single().Contrast);
            Assert.True(InSpace<PdfReference>().Single().Monochrome);

            HostSession.Run("ATTACH", Png, "10,10", "1", "0");
            string image = InSpace<RasterImage>().Single().Handle.ToString();
            // Handles of a PDF and an image in one selection: ADJUST refuses them, and fade stays
            // 30.
            output = HostSession.Run("ADJUST", h + " " + image, "", "*Cancel*");
            Assert.Contains("must all be of one kind", output);
            Assert.Equal(30, InSpace<PdfReference>().Single().Fade);
        }

        [Fact]
        public void DwfSheetTakesItsPaperSizeAndUnitsFromThePackage()
        {
            HostSession.Run("NEW");
            Db.Insunits = UnitsValue.Millimeters;
            // Answers: file, sheet Plan, point 0,0, an empty scale taking the default 25.4,
            // rotation 0.
            Assert.Contains("Specify scale factor [Unit] <25.4000>", HostSession.Run("-DWFATTACH", Dwf, "Plan", "0,0", "", "0"));
            Point3d corner = InSpace<DwfReference>().Single().GeometricExtents.MaxPoint;
            // 17 x 11 inches at factor 25.4 puts the extents' far corner at 431.8, 279.4.
            Assert.Equal(17 * 25.4, corner.X, 6);
            Assert.Equal(11 * 25.4, corner.Y, 6);
        }

        [Fact]
        public void DgnAttachRefusesAFileThatIsNoDesignFile()
        {
            HostSession.Run("NEW");
            string notes = Path.Combine(Directory.CreateDirectory(Dir).FullName, "notes.dgn");
            File.WriteAllText(notes, "Not a drawing at all");
            // FILEDIA is saved and set to 0 so DGNATTACH reads the typed name, and it is restored
            // even when the assertion fails.
            object filedia = HostCore.GetVariable("FILEDIA");
            HostCore.SetVariable("FILEDIA", (short)0);
            try
            {
                // Plain text with a .dgn extension passes the extension check but must fail as a
                // design file.
                Assert.Contains("Not a design file", HostSession.Run("DGNATTACH", notes, "*Cancel*"));
            }
            finally
            {
                HostCore.SetVariable("FILEDIA", filedia);
            }
            Assert.Empty(InSpace<DgnReference>());
        }

        [Fact]
        public void PdfLayersListsTheLayersAndTurnsThemOnAndOff()
        {
            string h = NewDrawingWithPdf();
            string[] listed = null;
            OnDialog("UnderlayLayersDialog", f =>
            {
                CheckedListBox layers = Control<CheckedListBox>(f, "layerList");
                // Each entry becomes name=on or name=off from its check box, e.g. Walls=on, since
                // the PDF's default turns only Notes off.
                listed = layers.Items.Cast<object>().Select((o, i) => o + "=" + (layers.GetItemChecked(i) ? "on" : "off")).ToArray();
                // Both are flipped: Walls off and Notes on; layer indexes 0 and 1 follow the
                // listed order.
                layers.SetItemChecked(0, false);
                layers.SetItemChecked(1, true);
                Control<Button>(f, "ok").PerformClick();
            });
            HostSession.Run("PDFLAYERS", h);
            Assert.Equal(new[] { "Walls=on", "Notes=off" }, listed);
            PdfReference pdf = InSpace<PdfReference>().Single();
            Assert.Equal(UnderlayLayerState.Off, pdf.GetUnderlayLayer(0).State);
            Assert.Equal(UnderlayLayerState.On, pdf.GetUnderlayLayer(1).State);
        }
    }
}
