/*
 * Tests the editor's input prompts by typing lines into the one shared host session and checking
 * what comes back. Each test passes a command name followed by the answers to its prompts to
 * HostSession.Run, which returns everything printed. Answers then keeps only the "=> " result
 * lines. Some tests also look for prompt or error text in the full output. Tests that need real
 * objects first call NewObjects, which creates a fresh drawing and reads the new objects' handles
 * from its output.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Editor input: prompts, selections and drags answered from typed lines, through the
    /// test plug-in's commands (tests/plugin/EditorInputCommands.cs), which write each result as "=> …".
    /// </summary>
    public class EditorInputTests
    {
        /// <summary>The results the commands wrote.</summary>
        private static string[] Answers(string output)
        {
            // Keeps only lines that start with "=> ", drops those three characters and trims
            // trailing whitespace, so "=> OK 5\r" becomes "OK 5".
            return output.Split('\n').Where(l => l.StartsWith("=> ")).Select(l => l.Substring(3).TrimEnd()).ToArray();
        }

        /// <summary>A fresh drawing with a line, a circle and a block reference; their handles, and the line inside the block.</summary>
        private static string[] NewObjects()
        {
            // NEW and EIADD run in one session, and the regex takes the four word-character
            // handles in the order line, circle, reference, inner line; the test fails here if
            // EIADD prints no such line.
            Match m = Regex.Match(HostSession.Run("NEW", "EIADD"), @"line=(\w+) circle=(\w+) ref=(\w+) inner=(\w+)");
            Assert.True(m.Success);
            return new[] { m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value, m.Groups[4].Value };
        }

        [Fact]
        public void PointCornerDistanceAndAngleAreReadFromTypedLines()
        {
            // Typed "1,2" comes back with z filled as 0. The two points typed for EIDIST, (1,1)
            // and (4,5), are 5 apart (a 3-4-5 triangle). The angle typed as 90 comes back as
            // 1.5708, which is in radians.
            Assert.Equal(new[] { "OK (1,2,0)", "OK (3,4,0)", "OK 5", "OK 1.5708" },
                Answers(HostSession.Run("EIPOINT", "1,2", "EICORNER", "@2,3", "EIDIST", "1,1", "4,5", "EIANGLE", "90")));
        }

        [Fact]
        public void TypedAngleAndDistanceAreReadInTheDrawingsUnits_TheDefaultIsShownInThem()
        {
            // In the opened drawing's units, 1'6" reads as 18 and the default is shown as 0'-10"
            // rather than 10.0000; the closing NEW leaves a fresh drawing for later runs.
            string output = HostSession.Run("OPEN", DocumentsTests.UnitsDrawing(), "EIANGLE", "1.5", "EIDIST", "1'6\"", "NEW");
            Assert.Contains("Specify diameter <0'-10\">: ", output);
            Assert.Equal(new[] { "OK 1.5", "OK 18" }, Answers(output));
        }

        [Fact]
        public void IntegerDoubleStringAndKeywordAreReadFromTypedLines()
        {
            // "2.5e1" parses as 25, and "mono" is answered with the full keyword MONOCHROME.
            Assert.Equal(new[] { "OK 50", "OK 25", "[hello] [hello world]", "OK MONOCHROME" },
                Answers(HostSession.Run("EIINT", "50", "EIDOUBLE", "2.5e1", "EISTRING", "hello world", "hello world", "EIKEYWORD", "mono")));
        }

        [Fact]
        public void EntityAndNestedEntityArePickedByHandle_AClassNotAllowedIsRefused()
        {
            string[] h = NewObjects();
            // The line's handle is refused first, then the circle's is accepted; the nested pick
            // is typed as reference/inner.
            string output = HostSession.Run("EIENTITY", h[0], h[1], "EINESTED", h[2] + "/" + h[3]);
            Assert.Contains("Must be a circle.", output);
            Assert.Equal(new[] { "OK " + h[1], "OK " + h[3] + " in " + h[2] + " at (10,0,0)" }, Answers(output));
        }

        [Fact]
        public void SelectionKeepsWhatTheFilterPassesAndDropsTheRest()
        {
            string[] h = NewObjects();
            // Both handles go on one line, and the empty line ends the selection.
            string output = HostSession.Run("EISELECT", h[0] + " " + h[1], "");
            Assert.Contains("1 found, 1 filtered out", output);
            Assert.Equal(new[] { "OK " + h[1] }, Answers(output));
        }

        [Fact]
        public void ImpliedSelectionIsWhatAPreviousCommandLeft_ItIsGoneAfterTheCommandThatHadIt()
        {
            string[] h = NewObjects();
            // The first EIIMPLIED has no selection and fails, the second gets what EIPICK left,
            // and the third fails again.
            Assert.Equal(new[] { "Error", "OK " + h[0], "Error" }, Answers(HostSession.Run("EIIMPLIED", "EIPICK", h[0], "", "EIIMPLIED", "EIIMPLIED")));
        }

        [Fact]
        public void FileNamesToOpenMustExist_TheFiltersExtensionIsAdded()
        {
            // A GUID name keeps the temporary file from clashing with others; the file is deleted
            // before the asserts so a failing assert does not leave it behind.
            string dir = Path.GetTempPath(), name = Path.Combine(dir, Guid.NewGuid().ToString("N"));
            File.WriteAllText(name + ".txt", "");
            string output = HostSession.Run("EIFILES", name + "x", name, Path.Combine(dir, "saved"));
            File.Delete(name + ".txt");
            Assert.Contains("Cannot find the file \"" + name + "x.txt\".", output);
            Assert.Equal(new[] { name + ".txt", Path.Combine(dir, "saved.dwg") }, Answers(output));
        }

        [Fact]
        public void DragWithAnEntityJigMovesTheEntityToTheTypedPoint()
        {
            Assert.Equal(new[] { "OK center (3,4,0)" }, Answers(HostSession.Run("EIDRAG", "3,4")));
        }

        [Fact]
        public void KeywordAnswersGiveTheGlobalName_AnUnknownOneIsAskedAgain()
        {
            // "u" at the point prompt gives UNDO and "f" gives FADE, while "xyz" is refused.
            string output = HostSession.Run("EIPOINT", "u", "EIKEYWORD", "xyz", "f");
            Assert.Contains("Invalid option keyword.", output);
            Assert.Equal(new[] { "Keyword UNDO", "OK FADE" }, Answers(output));
        }

        [Fact]
        public void EmptyLineTakesTheDefault()
        {
            // The defaults are 25, 10, CONTRAST and "none" for the second string.
            Assert.Equal(new[] { "OK 25", "OK 10", "OK CONTRAST", "[a] [none]" },
                Answers(HostSession.Run("EIINT", "", "EIDIST", "", "EIKEYWORD", "", "EISTRING", "a", "")));
        }

        [Fact]
        public void ZeroOrNegativeIsRefusedAndAskedAgain()
        {
            string output = HostSession.Run("EIDIST", "-1", "0", "4");
            // "-1" and "0" are each refused, so the prompt appears three times.
            Assert.Equal(2, Regex.Matches(output, "Value must be positive and nonzero.").Count);
            Assert.Equal(3, Regex.Matches(output, "Specify diameter <10.0000>: ").Count);
            Assert.Equal(new[] { "OK 4" }, Answers(output));
        }

        [Fact]
        public void LettersTypedForANumberAreRefusedWithAMessageAndAskedAgain()
        {
            string output = HostSession.Run("EIINT", "x", "50", "EIDOUBLE", "abc", "2");
            Assert.Contains("Requires an integer value.", output);
            Assert.Contains("Requires numeric value.", output);
            Assert.Equal(2, Regex.Matches(output, "Enter scale factor: ").Count);
            Assert.Equal(new[] { "OK 50", "OK 2" }, Answers(output));
        }

        [Fact]
        public void CancelledPromptGivesCancel()
        {
            // A cancelled point still reports (0,0,0).
            Assert.Equal(new[] { "Cancel (0,0,0)", "Cancel" },
                Answers(HostSession.Run("EIPOINT", "*Cancel*", "EISELECT", "*Cancel*")));
        }

        [Fact]
        public void SelectionDetailsWithNoContainersPrintTheirMatrixAlone()
        {
            var details = new Autodesk.AutoCAD.EditorInput.SelectionDetails();
            Assert.Empty(details.GetContainers());
            Assert.Equal("(" + details.Transform.ToString() + ")", details.ToString());
        }
    }
}
