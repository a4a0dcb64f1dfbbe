using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.Runtime;
using Xunit;

namespace Tests
{
    /// <summary>Documents, locks, transactions, settings and conversions of 008 (J3, J4, J5).</summary>
    public class DocumentsTests
    {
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
            InOrder(output, "created Drawing", "to be deactivated", "to be activated Drawing", "activated Drawing",
                "to be deactivated", "to be activated", "activated",
                "unknown NOSUCHCMD", "will start TESTHELLO", "Hello from", "ended TESTHELLO");
        }

        [Fact]
        public void VetoedLockIsRefused_AllowedLockUpgradesToWriteAndIsGivenBack()
        {
            InOrder(HostSession.Run("TESTLOCK", "Yes"), "refused LockViolation");
            InOrder(HostSession.Run("TESTLOCK", "No"), "locked Write", "after Write");
        }

        [Fact]
        public void DocumentWindowsEnumerate_TheCurrentOneIsFound()
        {
            string output = HostSession.Run("NEW", "TESTWINDOWS");
            string current = System.Text.RegularExpressions.Regex.Match(output, @"current window (Drawing\S+) locked").Groups[1].Value;
            Assert.Contains("window " + current + " of", output);
        }

        [Fact]
        public void DocumentWindowGivesItsDocument()
        {
            string[] windows = HostSession.Run("TESTWINDOWS").Split('\n').Where(l => l.StartsWith("window ")).ToArray();
            Assert.NotEmpty(windows);
            Assert.All(windows, l => Assert.Equal(l.Substring(7, l.IndexOf(" of ") - 7), l.Substring(l.IndexOf(" of ") + 4).Trim()));
        }

        [Fact]
        public void NewDrawingAddsItsWindow()
        {
            string output = HostSession.Run("TESTEVENTS", "NEW", "TESTEVENTS");
            Assert.Contains("window Add Drawing", output);
        }

        [Fact]
        public void OpenLispErrorPickfirstAndActivationRaiseTheirEvents()
        {
            string drawing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dwg");
            HostSession.Run("NEW", "SAVEAS", drawing, "NEW", "EIADD");
            string output = HostSession.Run("TESTEVENTS", "EIPICK", "ALL", "", "(NOSUCHFUNCTION)", "TESTACTIVATION", "TESTACTIVATION", "OPEN", drawing, "TESTEVENTS");
            File.Delete(drawing);
            InOrder(output, "pickfirst changed", "lisp cancelled", "activation False", "activation True", "begin open " + drawing, "end open " + drawing);
        }

        [Fact]
        public void AbortedTransactionLeavesTheDrawingAsItWas()
        {
            string output = HostSession.Run("TESTABORT");
            string before = output.Substring(output.IndexOf("before ") + 7).Split('\n')[0].Trim();
            InOrder(output, "before " + before, "inside " + (int.Parse(before) + 1), "after " + before);
        }

        [Fact]
        public void SettingWrittenInOneRunIsReadInTheNext()
        {
            string value = "v" + Guid.NewGuid().ToString("N").Substring(0, 8);
            RunProgram("NETLOAD", "TestPlugin.dll", "TESTSETTING", "Write", value, "QUIT");
            Assert.Contains("setting " + value, RunProgram("NETLOAD", "TestPlugin.dll", "TESTSETTING", "Read", "QUIT"));
        }

        /// <summary>A run of its own of the program, as the README starts it.</summary>
        internal static string RunProgram(params string[] lines)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "Host.exe") + "\"")
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using (Process process = Process.Start(info))
            {
                process.StandardInput.Write(string.Join("\n", lines) + "\n");
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void ArchitecturalDistancesAndSurveyorAnglesGoBothWays()
        {
            Assert.Equal("1'-2 1/2\"", Converter.DistanceToString(14.5, DistanceUnitFormat.Architectural, 4));
            Assert.Equal(14.5, Converter.StringToDistance("1'-2 1/2\"", DistanceUnitFormat.Architectural), 9);
            Assert.Equal("-1'-2 1/2\"", Converter.DistanceToString(-14.5, DistanceUnitFormat.Architectural, 4));
            Assert.Equal(-14.5, Converter.StringToDistance("-1'-2 1/2\"", DistanceUnitFormat.Architectural), 9);
            string angle = Converter.RawAngleToString(Math.PI * 3 / 4, AngularUnitFormat.Surveyor, 4);
            Assert.Equal("N 45d0'0\" W", angle);
            Assert.Equal(Math.PI * 3 / 4, Converter.StringToRawAngle(angle, AngularUnitFormat.Surveyor), 9);
        }
    }
}
