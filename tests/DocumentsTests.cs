/*
 * Drives a host session with typed command lines and checks the transcript it returns. The cases
 * cover document and command events, document locks, document windows, transactions, xrefs, recent
 * documents, a persisted setting and unit conversions. Most tests feed lines to HostSession.Run
 * and use InOrder to check that expected pieces appear in sequence. The setting test instead
 * starts separate processes through RunProgram, so the value has to outlive one run. Saved
 * drawings go to the temp folder, under fresh GUID names except for the fixed units.dwg.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using Xunit;

namespace Tests
{
    /// <summary>Documents, locks, transactions, settings and conversions of 008.</summary>
    public class DocumentsTests
    {
        /// <summary>
        /// Each part is searched from just after the previous match, ordinally, so a repeated part
        /// must really occur again. With output "a b a", the parts "a", "a" match at 0 and then at
        /// 4, while "b", "b" fails because no second b follows position 3. The failure message
        /// gives the position reached and the whole output.
        /// </summary>
        private static void InOrder(string output, params string[] parts)
        {
            int at = 0;
            foreach (string part in parts)
            {
                int found = output.IndexOf(part, at, StringComparison.Ordinal);
                Assert.True(found >= 0, "'" + part + "' missing after position " + at + " in:\n" + output);
                at = found + part.Length;
            }
        }

        [Fact]
        public void NewDrawingAndSwitchingRaiseTheDocumentEvents_CommandsRaiseTheirs()
        {
            string output = HostSession.Run("TESTWATCH", "NEW", "TESTSWITCH", "TESTWATCH", "NOSUCHCMD", "TESTHELLO");
            // Repeated phrases such as "to be deactivated" must occur once for the new drawing and
            // again later, which InOrder enforces by searching past each earlier match.
            InOrder(output, "created Drawing", "to be deactivated", "to be activated Drawing", "activated Drawing",
                "to be deactivated", "to be activated", "activated",
                "unknown NOSUCHCMD", "will start TESTHELLO", "Hello from", "ended TESTHELLO");
        }

        [Fact]
        public void VetoedLockIsRefused_AllowedLockUpgradesToWriteAndIsGivenBack()
        {
            // The answer typed to TESTLOCK decides the outcome: "Yes" must end in a LockViolation
            // refusal, and "No" in a write lock followed by the "after Write" line.
            InOrder(HostSession.Run("TESTLOCK", "Yes"), "refused LockViolation");
            InOrder(HostSession.Run("TESTLOCK", "No"), "locked Write", "after Write");
        }

        [Fact]
        public void DocumentWindowsEnumerate_TheCurrentOneIsFound()
        {
            string output = HostSession.Run("NEW", "TESTWINDOWS");
            // The regex takes the current window's name, for example "Drawing2" from "current
            // window Drawing2 locked". The enumeration must list that same name.
            string current = System.Text.RegularExpressions.Regex.Match(output, @"current window (Drawing\S+) locked").Groups[1].Value;
            Assert.Contains("window " + current + " of", output);
        }

        [Fact]
        public void DocumentWindowGivesItsDocument()
        {
            string saved = Path.Combine(Path.GetTempPath(), "windows-" + Guid.NewGuid().ToString("N") + ".dwg");
            // Only lines starting with "window " are kept, and both listings, before and after
            // SAVEAS, are checked.
            string[] windows = HostSession.Run("NEW", "TESTWINDOWS", "SAVEAS", saved, "TESTWINDOWS").Split('\n').Where(l => l.StartsWith("window ")).ToArray();
            Assert.NotEmpty(windows);
            // The name sits between the 7 characters of "window " and " of ", and it must equal
            // the trimmed text after " of " (4 characters), as in "window Drawing1 of Drawing1".
            Assert.All(windows, l => Assert.Equal(l.Substring(7, l.IndexOf(" of ") - 7), l.Substring(l.IndexOf(" of ") + 4).Trim()));
        }

        [Fact]
        public void NewDrawingAddsItsWindow()
        {
            Assert.Contains("window Add Drawing", HostSession.Run("TESTEVENTS", "NEW", "TESTEVENTS"));
        }

        [Fact]
        public void OpenLispErrorPickfirstAndActivationRaiseTheirEvents()
        {
            string drawing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dwg");
            // The first run saves a new drawing under the GUID name, so the second run has a file
            // to open at its end.
            HostSession.Run("NEW", "SAVEAS", drawing, "NEW", "EIADD");
            // EIPICK with ALL and an empty line gives the pickfirst change, and the undefined Lisp
            // call gives the cancellation. TESTACTIVATION runs twice, for False and then True.
            string output = HostSession.Run("TESTEVENTS", "EIPICK", "ALL", "", "(NOSUCHFUNCTION)", "TESTACTIVATION", "TESTACTIVATION", "OPEN", drawing, "TESTEVENTS");
            // The file is deleted before the checks, so a failing assertion still leaves no file
            // behind.
            File.Delete(drawing);
            InOrder(output, "pickfirst changed", "lisp cancelled", "activation False", "activation True", "begin open " + drawing, "end open " + drawing);
        }

        [Fact]
        public void AbortedTransactionLeavesTheDrawingAsItWas()
        {
            string output = HostSession.Run("TESTABORT");
            // The number after "before " is read from its line. For example, "before 3" requires
            // "inside 4" and then "after 3" again.
            string before = output.Substring(output.IndexOf("before ") + 7).Split('\n')[0].Trim();
            InOrder(output, "before " + before, "inside " + (int.Parse(before) + 1), "after " + before);
        }

        [Fact]
        public void DocumentsTransactionIsAnAppTransaction()
        {
            InOrder(HostSession.Run("TESTAPPTRANSACTION"), "transaction AppTransaction, on top");
        }

        /// <summary>A drawing file whose model space holds the one entity.</summary>
        private static void SaveDrawing(string file, Entity entity)
        {
            // A new default database with no document behind it; only its model space receives the
            // entity.
            using (Database db = new Database(true, true))
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    BlockTableRecord model = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                    model.AppendEntity(entity);
                    tr.AddNewlyCreatedDBObject(entity, true);
                    tr.Commit();
                }
                // Saved in the current format to the given path; the database is disposed when the
                // using block ends.
                db.SaveAs(file, DwgVersion.Current);
            }
        }

        [Fact]
        public void ReloadedXrefHoldsTheFilesNewContents()
        {
            HostSession.EnsureStarted();
            // A short random name, so each run writes a new file.
            string file = Path.Combine(Path.GetTempPath(), "xref" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".dwg");
            SaveDrawing(file, new Line(new Point3d(0, 0, 0), new Point3d(1, 1, 0)));
            // The trailing "\n" makes the transcript line end right after the entity type.
            InOrder(HostSession.Run("TESTXREF", "Attach", file), "xref holds Line\n");
            // The same path is rewritten with a circle, so the reload can only report Circle by
            // reading the file again.
            SaveDrawing(file, new Circle(new Point3d(0, 0, 0), Vector3d.ZAxis, 1));
            InOrder(HostSession.Run("TESTXREF", "Reload", file), "xref holds Circle\n");
        }

        [Fact]
        public void RecentDocumentTellsTheVersionAndLastSaverThatItsFileKeeps()
        {
            string file = Path.Combine(Path.GetTempPath(), "recent-" + Guid.NewGuid().ToString("N") + ".dwg");
            // The transcript must give the file name, the format string stored in the file, and
            // the current user as the last saver.
            InOrder(HostSession.Run("NEW", "SAVEAS", file, "TESTRECENT"), "recent " + Path.GetFileName(file) + " AC1032 by " + Environment.UserName);
            // Saved by someone else since then: the file tells.
            File.WriteAllText(file, File.ReadAllText(file).Replace("\"" + Environment.UserName + "\"", "\"Someone\""));
            // The edit treats the saved file as text and swaps the quoted user name for "Someone";
            // reopening must then report Someone.
            InOrder(HostSession.Run("OPEN", file, "TESTRECENT", "CLOSE", "CLOSE"), "recent " + Path.GetFileName(file) + " AC1032 by Someone");
        }

        [Fact]
        public void SettingWrittenInOneRunIsReadInTheNext()
        {
            // A fresh random value means a match can only come from the first process's write, not
            // from an earlier test run.
            string value = "v" + Guid.NewGuid().ToString("N").Substring(0, 8);
            RunProgram("NETLOAD", "TestPlugin.dll", "TESTSETTING", "Write", value, "QUIT");
            // Each RunProgram call is a process of its own that loads the plugin and ends with
            // QUIT.
            Assert.Contains("setting " + value, RunProgram("NETLOAD", "TestPlugin.dll", "TESTSETTING", "Read", "QUIT"));
        }

        /// <summary>A run of its own of the program, as the README starts it.</summary>
        internal static string RunProgram(params string[] lines)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // Host.exe runs under mono from the test's base folder, with standard input and output
            // redirected.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "Host.exe") + "\"")
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using (Process process = Process.Start(info))
            {
                // All lines go in at once, separated by newlines. Closing the input then marks its
                // end.
                process.StandardInput.Write(string.Join("\n", lines) + "\n");
                process.StandardInput.Close();
                // The output is read to the end before WaitForExit, because waiting first could
                // stall once the output pipe's buffer fills.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void ArchitecturalDistancesAndSurveyorAnglesGoBothWays()
        {
            // 14.5 inches is 12 + 2.5, which reads as one foot, two and a half inches.
            Assert.Equal("1'-2 1/2\"", Converter.DistanceToString(14.5, DistanceUnitFormat.Architectural, 4));
            Assert.Equal(14.5, Converter.StringToDistance("1'-2 1/2\"", DistanceUnitFormat.Architectural), 9);
            // A negative distance keeps its minus sign in front of the feet and parses back to
            // -14.5.
            Assert.Equal("-1'-2 1/2\"", Converter.DistanceToString(-14.5, DistanceUnitFormat.Architectural, 4));
            Assert.Equal(-14.5, Converter.StringToDistance("-1'-2 1/2\"", DistanceUnitFormat.Architectural), 9);
            // 3π/4 is 135° counterclockwise from east, which is 45° west of north. Parsing the
            // text gives the angle back to 9 decimal places.
            string angle = Converter.RawAngleToString(Math.PI * 3 / 4, AngularUnitFormat.Surveyor, 4);
            Assert.Equal("N 45d0'0\" W", angle);
            Assert.Equal(Math.PI * 3 / 4, Converter.StringToRawAngle(angle, AngularUnitFormat.Surveyor), 9);
        }

        /// <summary>A drawing saved with LUNITS 4 (architectural) and AUNITS 3 (radians), set through the system variables.</summary>
        internal static string UnitsDrawing()
        {
            // A fixed name in the temp folder, so each call writes over the same file.
            string file = Path.Combine(Path.GetTempPath(), "units.dwg");
            HostSession.Run("NEW");
            // The variables are set on the drawing that NEW made current. The final NEW leaves
            // another drawing current once the file is saved.
            Application.SetSystemVariable("LUNITS", (short)DistanceUnitFormat.Architectural);
            Application.SetSystemVariable("AUNITS", (short)AngularUnitFormat.Radians);
            HostSession.Run("SAVEAS", file, "NEW");
            return file;
        }

        [Fact]
        public void TheOpenedDrawingsUnitsFormatADistance_ANewDrawingHasItsOwn()
        {
            // Opened, the units drawing prints 14.5 in architectural form. A fresh drawing prints
            // it in decimal with four places, and both parse back to 14.5.
            InOrder(HostSession.Run("OPEN", UnitsDrawing(), "TESTCONVERT", "14.5", "NEW", "TESTCONVERT", "14.5"),
                "converted 1'-2 1/2\" 14.5", "converted 14.5000 14.5");
        }

        [Fact]
        public void NegativeArchitecturalDistanceRoundTrips()
        {
            // -6 inches is written with zero feet and a leading minus, and parses back to -6.
            Assert.Contains("converted -0'-6\" -6", HostSession.Run("OPEN", UnitsDrawing(), "TESTCONVERT", "-6", "NEW"));
        }
    }
}
