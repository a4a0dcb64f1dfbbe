/*
 * Drives the multiline style and multiline edit commands end to end inside a host session, then
 * checks the drawing database they changed. Drive starts a 100 ms WinForms timer and runs the
 * command lines through HostSession.Run. On each tick it hands the topmost visible form to the
 * next step lambda, so the dialogs a command opens are filled in from outside while the command
 * blocks. All, One and Click find controls by type, position or button text, while Style, AddMline
 * and Drawn read and write the active document's database. Helpers of the loaded AcMultiLineUi
 * assembly are reached by reflection for the name check, the style ordering and the preview
 * control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Color = System.Drawing.Color;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Xunit;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Application;
using WinApp = System.Windows.Forms.Application;

namespace Tests
{
    /// <summary>
    /// Part 007, MLSTYLE and MLEDIT, run from the program's start; their dialogs are
    /// driven through their controls. Each test works in a new drawing.
    /// </summary>
    public class MultilineTests
    {
        /// <summary>
        /// Read again on each use, so a test that runs NEW first gets the new drawing's database
        /// rather than one captured earlier.
        /// </summary>
        private static Database Db => AcApp.DocumentManager.MdiActiveDocument.Database;

        /// <summary>
        /// First throws InvalidOperationException when no loaded assembly has this simple name, so
        /// this may only be read after the host session has been started.
        /// </summary>
        private static Assembly Part => AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == "AcMultiLineUi");

        /// <summary>An .mln file with two styles: WALL (three elements, square start cap, joints) and ROAD.</summary>
        private static string MlnFile()
        {
            // CreateDirectory returns the folder when it already exists, so every call overwrites
            // the same test.mln in one temp subfolder.
            string path = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "multiline-tests")).FullName, "test.mln");
            // The values are joined with \n, and a final newline is added so the last record ends
            // like the others; the tests below check what WALL loads into: its description,
            // offsets 1, 0 and -1, and color indexes 1, 256 and 5.
            File.WriteAllText(path, string.Join("\n",
                "MLSTYLE", "2", "WALL", "70", "18", "3", "Wall with a core", "62", "256", "51", "90.0", "52", "45.0", "71", "3",
                "49", "1.0", "62", "1", "6", "BYLAYER", "49", "0.0", "62", "256", "6", "BYLAYER", "49", "-1.0", "62", "5", "6", "BYLAYER", "0",
                "MLSTYLE", "2", "ROAD", "70", "0", "3", "", "62", "256", "51", "90.0", "52", "90.0", "71", "2",
                "49", "3.0", "62", "256", "6", "BYLAYER", "49", "-3.0", "62", "256", "6", "BYLAYER", "0") + "\n");
            return path;
        }

        /// <summary>
        /// Runs the command lines while a timer hands the topmost form to each step in turn; a step
        /// returns false while the form is not yet its own. Clicks that open dialogs are posted.
        /// </summary>
        private static string Drive(string[] lines, params Func<Form, bool>[] steps)
        {
            // Index of the step still waiting for its form; it only rises, and after the run it
            // must equal steps.Length.
            int next = 0;
            // Set on the tick whose step threw; later ticks then close forms instead of running
            // steps, so the command returns and the exception is rethrown with the step index.
            Exception failure = null;
            DateTime start = DateTime.Now;
            // A WinForms timer ticks on this thread's message loop, so the handler runs while a
            // modal dialog opened by the command pumps messages, and it can touch that dialog's
            // controls directly.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // OpenForms keeps forms in opening order, so the last visible one is the
                    // newest, which for nested modal dialogs is the one taking input.
                    Form top = WinApp.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                    if (top == null)
                        return;
                    // Once all steps are done, a step has thrown, or 30 seconds have passed, each
                    // tick closes the top form so the command can finish instead of hanging the
                    // test; the checks after Run then report what went wrong.
                    if (failure != null || next == steps.Length || DateTime.Now - start > TimeSpan.FromSeconds(30))
                    {
                        top.Close();
                        return;
                    }
                    try
                    {
                        // A step returns false when the top form is not yet its dialog and is
                        // retried on the next tick; true moves on to the next step.
                        if (steps[next](top))
                            next++;
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                };
                timer.Start();
                // Blocks until all command lines have been consumed; every dialog step happens
                // inside timer ticks during this call.
                string output = HostSession.Run(lines);
                if (failure != null)
                    throw new Exception("driving the dialog failed at step " + next, failure);
                // Catches a run that timed out, or whose dialogs never appeared, so that fewer
                // steps completed than were given.
                Assert.Equal(steps.Length, next);
                return output;
            }
        }

        /// <summary>
        /// Depth first, each control followed by its descendants, so the index passed to One
        /// follows the order of the dialog's control tree.
        /// </summary>
        private static IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>
        /// ElementAt throws when the form has fewer than index + 1 controls of type T; for example,
        /// index 2 picks the third NumericUpDown found.
        /// </summary>
        private static T One<T>(Form form, int index = 0) where T : Control => All(form).OfType<T>().ElementAt(index);

        private static void Click(Form form, string text)
        {
            // First throws if no button has exactly this text, so the ellipsis in labels such as
            // "New..." and "Load..." must be included.
            Button button = All(form).OfType<Button>().First(b => b.Text == text);
            // BeginInvoke posts the click so the tick returns first; a click that opens a modal
            // dialog would otherwise block inside this tick until that dialog closed, and no later
            // tick could drive it.
            form.BeginInvoke((Action)button.PerformClick);
        }

        /// <summary>
        /// Compares the runtime class name only, without its namespace.
        /// </summary>
        private static bool Is(Form form, string formClass) => form.GetType().Name == formClass;

        private static MlineStyle Style(string name)
        {
            DBDictionary dict = (DBDictionary)Db.MLStyleDictionaryId.GetObject(OpenMode.ForRead);
            // Returns null when the dictionary has no such key instead of throwing, which lets the
            // .mln test assert that ROAD was not loaded.
            return dict.Contains(name) ? (MlineStyle)dict.GetAt(name).GetObject(OpenMode.ForRead) : null;
        }

        [Fact]
        public void Mlstyle_ListsTheStyles_MakesANewStyleWithAChangedElement_LoadsStylesFromAnMlnFile()
        {
            // NEW gives a drawing whose only multiline style is Standard, which the first listing
            // checks.
            HostSession.Run("NEW");
            string mln = MlnFile();
            string[] listed = null, afterNew = null, inFile = null, afterLoad = null;
            string remembered = null;
            // Six steps in one MLSTYLE run: list the styles, press New, edit the new style, list
            // again, load both file styles, then list again and close.
            string output = Drive(new[] { "MLSTYLE" },
                f =>
                {
                    if (!Is(f, "MlineStyleForm")) return false;
                    listed = One<ListBox>(f).Items.Cast<string>().ToArray();
                    Click(f, "New...");
                    return true;
                },
                f =>
                {
                    if (!Is(f, "MlineStyleNewForm")) return false;
                    // The first text box on the new-style form takes the name; Beam has to pass
                    // the name check, which refuses existing names in any case.
                    One<TextBox>(f).Text = "Beam";
                    Click(f, "Continue");
                    return true;
                },
                f =>
                {
                    if (!Is(f, "MlineStyleModifyForm")) return false;
                    // With the first element selected, combo index 2 is the entry checked below as
                    // color index 1 (red), and the third numeric box is its offset, so the element
                    // moves from Standard's 0.5 to 0.75.
                    One<ListBox>(f).SelectedIndex = 0;
                    One<ComboBox>(f).SelectedIndex = 2; // red
                    One<NumericUpDown>(f, 2).Value = 0.75m; // the element's offset (after the two angles)
                    Click(f, "OK");
                    return true;
                },
                f =>
                {
                    if (!Is(f, "MlineStyleForm")) return false;
                    // Beam sorts ahead of Standard, so the list is kept in name order after a
                    // style is added.
                    afterNew = One<ListBox>(f).Items.Cast<string>().ToArray();
                    Click(f, "Load...");
                    return true;
                },
                f =>
                {
                    if (!Is(f, "MlineStyleLoadForm")) return false;
                    // Setting the path fills the style list from the file, so its names can be
                    // read straight afterward, in file order: WALL, then ROAD.
                    One<TextBox>(f).Text = mln;
                    ListBox styles = One<ListBox>(f);
                    inFile = styles.Items.Cast<string>().ToArray();
                    // Both file styles are selected, so both are added, and the main list then
                    // shows all four styles in name order.
                    styles.SetSelected(0, true);
                    styles.SetSelected(1, true);
                    Click(f, "OK");
                    return true;
                },
                f =>
                {
                    if (!Is(f, "MlineStyleForm")) return false;
                    afterLoad = One<ListBox>(f).Items.Cast<string>().ToArray();
                    // Help is posted before Close, so its topic text is written to the output that
                    // is checked after the run.
                    Click(f, "Help");
                    Click(f, "Close");
                    return true;
                });
            Assert.Equal(new[] { "Standard" }, listed);
            Assert.Equal(new[] { "Beam", "Standard" }, afterNew);
            Assert.Equal(new[] { "WALL", "ROAD" }, inFile);
            Assert.Equal(new[] { "Beam", "ROAD", "Standard", "WALL" }, afterLoad);
            Assert.Contains("Help: #multiline_styles_dialog", output);

            MlineStyle beam = Style("Beam");
            // Beam keeps Standard's second offset, -0.5, while Standard itself still has 0.5 and a
            // by-layer color, so the edits went only to the new style.
            Assert.Equal(new[] { 0.75, -0.5 }, beam.Elements.Cast<MlineStyleElement>().Select(e => e.Offset));
            Assert.Equal(1, beam.Elements[0].Color.ColorIndex);
            Assert.Equal(new[] { 0.5, -0.5 }, Style("Standard").Elements.Cast<MlineStyleElement>().Select(e => e.Offset));
            Assert.True(Style("Standard").Elements[0].Color.IsByLayer);
            Assert.Equal(3, Style("WALL").Elements.Count);

            // Modify changes a drawing's style; the .mln file is remembered by the document's
            // command object for the next MLSTYLE.
            Drive(new[] { "MLSTYLE" },
                f =>
                {
                    if (!Is(f, "MlineStyleForm")) return false;
                    // Selecting by string works because the list items are the style names.
                    One<ListBox>(f).SelectedItem = "WALL";
                    Click(f, "Modify...");
                    return true;
                },
                f =>
                {
                    if (!Is(f, "MlineStyleModifyForm")) return false;
                    // Index 1 is the second numeric box, the end angle; 60 degrees is read back
                    // below as pi/3 radians, while the start angle stays at 90 degrees, or pi/2.
                    One<NumericUpDown>(f, 1).Value = 60; // end angle
                    Click(f, "OK");
                    return true;
                },
                f =>
                {
                    if (!Is(f, "MlineStyleForm")) return false;
                    Click(f, "Load...");
                    return true;
                },
                f =>
                {
                    if (!Is(f, "MlineStyleLoadForm")) return false;
                    // The load form opens with the file path from the earlier MLSTYLE run already
                    // filled in.
                    remembered = One<TextBox>(f).Text;
                    Click(f, "Cancel");
                    return true;
                },
                f =>
                {
                    if (!Is(f, "MlineStyleForm")) return false;
                    Click(f, "Close");
                    return true;
                });
            Assert.Equal(mln, remembered);
            Assert.Equal(Math.PI / 3, Style("WALL").EndAngle, 9);
            Assert.Equal(Math.PI / 2, Style("WALL").StartAngle, 9);
            // Modify changed WALL in place: it still has the three elements it was loaded with.
            Assert.Equal(3, Style("WALL").Elements.Count);
        }

        [Fact]
        public void NameCheck_RefusesInvalidAndDuplicateNames()
        {
            HostSession.EnsureStarted();
            // IsValidName is public static and takes a name and an array of existing names in
            // upper case; the cases show that it matches names against that list without regard to
            // case, and refuses "*", an empty name and a leading space.
            MethodInfo isValid = Part.GetType("Autodesk.AutoCAD.AcMultiLineUi.Util").GetMethod("IsValidName");
            string[] sorted = { "BEAM", "STANDARD" };
            Func<string, bool> check = name => (bool)isValid.Invoke(null, new object[] { name, sorted });
            Assert.True(check("Wall"));
            Assert.False(check("standard"));
            Assert.False(check("Beam"));
            Assert.False(check("a*b"));
            Assert.False(check(""));
            Assert.False(check(" padded"));
        }

        [Fact]
        public void OrderedStyles_AreSortedByName_WithTheirIds()
        {
            HostSession.Run("NEW");
            using (Transaction tr = Db.TransactionManager.StartTransaction())
            {
                DBDictionary dict = (DBDictionary)tr.GetObject(Db.MLStyleDictionaryId, OpenMode.ForWrite);
                foreach (string name in new[] { "zeta", "Alpha", "Mid" })
                {
                    MlineStyle style = new MlineStyle { Name = name };
                    dict.SetAt(name, style);
                    tr.AddNewlyCreatedDBObject(style, true);
                }
                tr.Commit();
            }
            object[] args = { Db, null, null };
            // GetOrderedStyleIds fills two out parameters, which reflection writes back into
            // args[1] and args[2].
            Part.GetType("Autodesk.AutoCAD.AcMultiLineUi.Util").GetMethod("GetOrderedStyleIds").Invoke(null, args);
            ObjectId[] ids = (ObjectId[])args[1];
            string[] names = (string[])args[2];
            // The names come back sorted, including the Standard style that NEW created, and each
            // id at an index opens the style with the name at that same index.
            Assert.Equal(new[] { "Alpha", "Mid", "Standard", "zeta" }, names);
            Assert.Equal(names, ids.Select(id => ((MlineStyle)id.GetObject(OpenMode.ForRead)).Name));
        }

        [Fact]
        public void MlnFile_StylesAreLoadedWithTheirElementsCapsAndAngles()
        {
            HostSession.Run("NEW");
            // Only the named style is taken from the file, so ROAD is still missing afterward.
            Db.LoadMlineStyleFile("WALL", MlnFile());
            MlineStyle wall = Style("WALL");
            Assert.Equal("Wall with a core", wall.Description);
            Assert.Equal(new[] { 1.0, 0.0, -1.0 }, wall.Elements.Cast<MlineStyleElement>().Select(e => e.Offset));
            Assert.Equal(new short[] { 1, 256, 5 }, wall.Elements.Cast<MlineStyleElement>().Select(e => e.Color.ColorIndex));
            Assert.True(wall.ShowMiters && wall.StartSquareCap && !wall.EndSquareCap && !wall.Filled);
            // The file's 45 degree end angle is stored in radians.
            Assert.Equal(Math.PI / 4, wall.EndAngle, 9);
            Assert.Null(Style("ROAD"));
            // Loading a style the drawing already has throws instead of replacing it.
            Assert.Throws<Autodesk.AutoCAD.Runtime.Exception>(() => Db.LoadMlineStyleFile("WALL", MlnFile()));
        }

        [Fact]
        public void Preview_DrawsEachElementAtItsScaledOffset()
        {
            HostSession.Run("NEW");
            Db.LoadMlineStyleFile("WALL", MlnFile());
            Type previewType = Part.GetType("Autodesk.AutoCAD.AcMultiLineUi.MlineStylePreviewControl");
            // The control is never shown; painting is forced below by invoking the protected
            // OnPaint through reflection onto a bitmap.
            using (Control preview = (Control)Activator.CreateInstance(previewType))
            {
                preview.Size = new Size(400, 80);
                previewType.GetProperty("PreviewStyle").SetValue(preview, Style("WALL"));
                // The bitmap uses ClientSize, not Size, because a border would make the painted
                // area smaller.
                Size client = preview.ClientSize;
                using (Bitmap bitmap = new Bitmap(client.Width, client.Height))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                        typeof(Control).GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(preview, new object[] { new PaintEventArgs(g, new Rectangle(Point.Empty, client)) });
                    // The box the elements fill: 10%..90% of the height, 8%..92% of the width, at 5.333:1.
                    float top = 0.1f * client.Height, bottom = 0.9f * client.Height, left = 0.08f * client.Width, right = 0.92f * client.Width;
                    float width = right - left, height = bottom - top;
                    // Worked for a 400 by 80 client: top 8, bottom 72, left 32, right 368, so the
                    // width is 336 and the height 64; 336/64 = 5.25 is below 5.333, so the width
                    // is kept and the height shrinks to 63, giving top 8.5 and bottom 71.5.
                    if (width / height > 5.3333335f) { left += (width - 5.3333335f * height) / 2; right -= (width - 5.3333335f * height) / 2; }
                    else { top += (height - width / 5.3333335f) / 2; bottom -= (height - width / 5.3333335f) / 2; }
                    // The brightest pixel around (x, y): a line at a fractional place lands on either side.
                    Func<float, float, Color> at = (x, y) =>
                        (from c in new[] { (int)Math.Floor(x), (int)Math.Ceiling(x) } from r in new[] { (int)Math.Floor(y), (int)Math.Ceiling(y) } select bitmap.GetPixel(c, r))
                        .OrderByDescending(c => c.R + c.G + c.B).First();
                    // A quarter of the way across, away from both ends as well as the middle
                    // joint.
                    float x = left + (right - left) / 4; // away from the joint (miter) line in the middle
                    Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), at(x, top).ToArgb()); // offset 1.0, red
                    Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), at(x, bottom).ToArgb()); // offset -1.0, blue
                    Assert.Equal(Color.White.ToArgb(), at(x, (top + bottom) / 2).ToArgb()); // offset 0, by layer
                    Assert.Equal(Color.Black.ToArgb(), at(x, (3 * top + bottom) / 4).ToArgb()); // between elements
                    // The 45 degree end: the outer elements end apart by the width between them.
                    float blueEnd = right - (bottom - top);
                    // With the box above, bottom - top is 63, so blue ends near x = 305 while red
                    // runs on to 368; the probes stay 2 pixels inside and 3 pixels outside the end
                    // rather than on its exact pixel.
                    Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), at(blueEnd - 2, bottom).ToArgb());
                    Assert.Equal(Color.Black.ToArgb(), at(blueEnd + 3, bottom).ToArgb());
                    Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), at(right - 2, top).ToArgb());
                    // The joint line through the middles of the outer elements, and the square start cap at
                    // the box's left edge (90 degrees: no slant).
                    Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), at((left + right) / 2 + ((left + blueEnd) / 2 - (left + right) / 2) / 4, (3 * top + bottom) / 4).ToArgb());
                    // Between the elements, the square cap at x = left is drawn in red, and three
                    // pixels further out is the black background.
                    Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), at(left, (3 * top + bottom) / 4).ToArgb());
                    Assert.Equal(Color.Black.ToArgb(), at(left - 3, (3 * top + bottom) / 4).ToArgb());
                }
            }
        }

        [Fact]
        public void Mledit_TheChosenToolEditsTheMultilinePickedByHandle()
        {
            HostSession.Run("NEW");
            ObjectId first, second;
            using (Transaction tr = Db.TransactionManager.StartTransaction())
            {
                BlockTableRecord space = (BlockTableRecord)tr.GetObject(Db.CurrentSpaceId, OpenMode.ForWrite);
                // Both use the current multiline style, which in a new drawing is Standard, so
                // each has two elements.
                Mline a = new Mline { Style = Db.CmlStyleID }, b = new Mline { Style = Db.CmlStyleID };
                foreach (Point3d p in new[] { new Point3d(0, 0, 0), new Point3d(10, 0, 0) }) a.AppendSegment(p);
                // a runs along the x axis from 0 to 10, and b is vertical at x = 20 from y 5 to
                // 20, so neither reaches the other's line until the corner joint extends both.
                foreach (Point3d p in new[] { new Point3d(20, 5, 0), new Point3d(20, 20, 0) }) b.AppendSegment(p);
                first = space.AppendEntity(a);
                second = space.AppendEntity(b);
                tr.AddNewlyCreatedDBObject(a, true);
                tr.AddNewlyCreatedDBObject(b, true);
                tr.Commit();
            }
            // Each pick is typed as a handle followed by a point, so a pick line reads "handle
            // x,y".
            string ha = first.Handle.ToString(), hb = second.Handle.ToString();
            // Builds a one-step drive that clicks the named tool once MlineEditForm is on top.
            Func<string, Func<Form, bool>> tool = text => f =>
            {
                if (!Is(f, "MlineEditForm")) return false;
                Click(f, text);
                return true;
            };
            Func<ObjectId, Point3d[]> vertices = id =>
            {
                Mline m = (Mline)id.GetObject(OpenMode.ForRead);
                return Enumerable.Range(0, m.NumberOfVertices).Select(m.VertexAt).ToArray();
            };

            // The final empty line ends the command after one edit; Add Vertex places the vertex
            // on the segment, so the pick 5,0.2 becomes 5,0,0.
            Drive(new[] { "MLEDIT", ha + " 5,0.2", "" }, tool("Add Vertex"));
            Assert.Equal(new[] { new Point3d(0, 0, 0), new Point3d(5, 0, 0), new Point3d(10, 0, 0) }, vertices(first));
            // The pick 5.1,0 lies next to the vertex at 5,0, and that vertex is the one removed.
            Drive(new[] { "MLEDIT", ha + " 5.1,0", "" }, tool("Delete Vertex"));
            Assert.Equal(new[] { new Point3d(0, 0, 0), new Point3d(10, 0, 0) }, vertices(first));
            // The corner joint extends both lines to where they meet: a now runs to 20,0 and b
            // starts from 20,0.
            Drive(new[] { "MLEDIT", ha + " 2,0", hb + " 20,15", "" }, tool("Corner Joint"));
            Assert.Equal(new[] { new Point3d(0, 0, 0), new Point3d(20, 0, 0) }, vertices(first));
            Assert.Equal(new[] { new Point3d(20, 0, 0), new Point3d(20, 20, 0) }, vertices(second));

            // Closed without a tool: nothing is asked; Help shows the dialog's topic.
            string output = Drive(new[] { "MLEDIT" }, f =>
            {
                if (!Is(f, "MlineEditForm")) return false;
                Click(f, "Help");
                Click(f, "Close");
                return true;
            });
            Assert.Contains("Help: #multiline_edit_tools_dialog", output);
            // Because no tool was chosen, the command asks for no selection, so its output holds
            // no Select prompt.
            Assert.DoesNotContain("Select", output);
        }

        private static ObjectId AddMline(params double[] xy)
        {
            using (Transaction tr = Db.TransactionManager.StartTransaction())
            {
                Mline m = new Mline { Style = Db.CmlStyleID };
                // xy must hold x,y pairs: with an odd length, xy[i + 1] throws.
                for (int i = 0; i < xy.Length; i += 2) m.AppendSegment(new Point3d(xy[i], xy[i + 1], 0));
                ((BlockTableRecord)tr.GetObject(Db.CurrentSpaceId, OpenMode.ForWrite)).AppendEntity(m);
                tr.AddNewlyCreatedDBObject(m, true);
                tr.Commit();
                return m.ObjectId;
            }
        }

        /// <summary>The element lines a multiline draws (its explode pieces), top element first.</summary>
        private static string[] Drawn(ObjectId id)
        {
            var pieces = new DBObjectCollection();
            ((Entity)id.GetObject(OpenMode.ForRead)).Explode(pieces);
            // Explode returns one Line for each drawn element piece, and Cast<Line> throws on any
            // other type; the "0.##" format trims float noise, so 4.0000001 prints as 4.
            return pieces.Cast<Line>().Select(l => $"{l.StartPoint.X:0.##},{l.StartPoint.Y:0.##} {l.EndPoint.X:0.##},{l.EndPoint.Y:0.##}").ToArray();
        }

        private static void Mledit(string toolText, params string[] lines) =>
            Drive(new[] { "MLEDIT" }.Concat(lines).Concat(new[] { "" }).ToArray(), f =>
            {
                if (!Is(f, "MlineEditForm")) return false;
                Click(f, toolText);
                return true;
            });

        [Fact]
        public void Mledit_CutsBreakElementsBetweenTwoPoints_WeldAllMendsThem()
        {
            HostSession.Run("NEW");
            ObjectId a = AddMline(1, 1, 11, 1); // Standard, top justified: elements at y = 1 and 0
            string h = a.Handle.ToString();
            // Cut Single breaks only the element the pick is near, at y = 1, between x 4 and 7;
            // the element at y = 0 stays whole.
            Mledit("Cut Single", h + " 4,1.1", "7,1.1");
            Assert.Equal(new[] { "1,1 4,1", "7,1 11,1", "1,0 11,0" }, Drawn(a));
            // Weld All closes the cut between the two picks on every element, which restores both
            // whole lines.
            Mledit("Weld All", h + " 3,1", "8,1");
            Assert.Equal(new[] { "1,1 11,1", "1,0 11,0" }, Drawn(a));
            // Cut All breaks every element between the picks, even though the picks lie between
            // the elements at y = 0.5.
            Mledit("Cut All", h + " 4,0.5", "7,0.5");
            Assert.Equal(new[] { "1,1 4,1", "7,1 11,1", "1,0 4,0", "7,0 11,0" }, Drawn(a));
        }

        [Fact]
        public void Mledit_ClosedCrossBreaksTheFirst_OpenTeeExtendsTheFirstAndOpensTheSecond()
        {
            HostSession.Run("NEW");
            // b runs upward at x = 6 from y -4 to 6, with its elements at x 6 and 7, so it crosses
            // both of a's elements.
            ObjectId a = AddMline(1, 1, 11, 1), b = AddMline(6, -4, 6, 6);
            // a is broken from x 6 to 7, the span of b's elements, while b stays whole.
            Mledit("Closed Cross", a.Handle + " 3,1", b.Handle + " 6,4");
            Assert.Equal(new[] { "1,1 6,1", "7,1 11,1", "1,0 6,0", "7,0 11,0" }, Drawn(a));
            Assert.Equal(new[] { "6,-4 6,6", "7,-4 7,6" }, Drawn(b));

            ObjectId stem = AddMline(21, -4, 21, 2), bar = AddMline(16, 5, 26, 5);
            Mledit("Open Tee", stem.Handle + " 21,-3", bar.Handle + " 18,5");
            Assert.Equal(new[] { "21,-4 21,4", "22,-4 22,4" }, Drawn(stem)); // extended to the bar's middle, open inside it
            // The bar's lower element at y = 4 is cut from x 21 to 22, where the stem meets it,
            // while its upper element stays whole.
            Assert.Equal(new[] { "16,5 26,5", "16,4 21,4", "22,4 26,4" }, Drawn(bar));
        }
    }
}
