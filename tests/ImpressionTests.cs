/*
 * Tests for the export plug-in that run host commands through HostSession.Run and drive the export
 * dialog from the WinForms idle loop. OnDialog has to be set up before the Run that opens the
 * dialog, because that Run blocks until the dialog closes. The tests read the chosen options back
 * from xrecords in each layout's extension dictionary. The registry tests create class keys under
 * HKEY_CLASSES_ROOT and delete them again in finally blocks, so later tests do not see them.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Microsoft.Win32;
using StandIn;
using Xunit;
using WinApp = System.Windows.Forms.Application;

namespace Tests
{
    /// <summary>
    /// Part 009, the export plug-in: IMPRESSION's dialog driven through its controls, the
    /// options it keeps per layout in the drawing, and EXPORTTOIMPRESSION on a machine where the tool
    /// is missing or unlicensed. Each test works in a new drawing.
    /// </summary>
    public class ImpressionTests
    {
        /// <summary>
        /// Created once, when the type is first used, and shared by every test. The drawings and
        /// fake executables written here replace those left by earlier runs.
        /// </summary>
        private static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "impression-tests")).FullName;

        private static Database Db => HostCore.Current.Database;

        /// <summary>Runs drive on the export dialog the next time it shows, from its message loop.</summary>
        private static void OnDialog(Action<Form> drive)
        {
            // Declared before it is assigned so the lambda can refer to itself and unsubscribe.
            EventHandler idle = null;
            idle = (s, e) =>
            {
                // The dialog is found by its type name, and only once it is visible. Idle events
                // that fire before the dialog shows just return, and the handler waits for a later
                // one.
                Form form = WinApp.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "ExportToImpressionDialog" && f.Visible);
                if (form == null)
                    return;
                // Unsubscribing before drive runs means each call drives exactly one showing of
                // the dialog. A later OnDialog registers again for the next showing.
                WinApp.Idle -= idle;
                drive(form);
            };
            WinApp.Idle += idle;
        }

        /// <summary>
        /// Searches nested controls too. Single throws when no control, or more than one, has that
        /// name.
        /// </summary>
        private static ComboBox Combo(Form form, string name) => (ComboBox)form.Controls.Find(name, true).Single();

        private static void Choose(Form form, string combo, string text)
        {
            ComboBox box = Combo(form, combo);
            // Matches by displayed text, not by item value. It throws unless exactly one item
            // shows that text.
            box.SelectedItem = box.Items.Cast<object>().Single(i => box.GetItemText(i) == text);
        }

        private static string Shown(Form form, string combo) => Combo(form, combo).Text;

        private static void Click(Form form, string button) => ((Button)form.Controls.Find(button, true).Single()).PerformClick();

        /// <summary>The value an xrecord of the layout's extension dictionary holds, or null.</summary>
        private static object Stored(string layout, string record)
        {
            // Opens the layout object by its layout name, read-only. The result does not depend on
            // which layout is current.
            DBObject owner = LayoutManager.Current.GetLayoutId(layout).GetObject(OpenMode.ForRead);
            if (owner.ExtensionDictionary.IsNull)
                return null;
            DBDictionary dictionary = (DBDictionary)owner.ExtensionDictionary.GetObject(OpenMode.ForRead);
            // Returns the first typed value of the xrecord's data, or null when the record is
            // absent.
            return dictionary.Contains(record) ? ((Xrecord)dictionary.GetAt(record).GetObject(OpenMode.ForRead)).Data.AsArray()[0].Value : null;
        }

        [Fact]
        public void Impression_ChoicesOfTheDialogComeBackWithTheDrawing()
        {
            string drawing = Path.Combine(Dir, "chosen.dwg"), styles = PlotDevice.PlotStylesFolder;
            // Points the plot-styles folder at an empty folder that holds only a blank sketch.ctb,
            // so the dialog can list that table. The finally block restores the old folder.
            PlotDevice.PlotStylesFolder = Directory.CreateDirectory(Path.Combine(Dir, "Plot Styles")).FullName;
            File.WriteAllText(Path.Combine(PlotDevice.PlotStylesFolder, "sketch.ctb"), "");
            try
            {
                HostSession.Run("NEW");
                OnDialog(form =>
                {
                    Choose(form, "WhatToExport", "Extents");
                    Choose(form, "PlotStyleTable", "sketch.ctb");
                    Choose(form, "StrokeType", "Soft pencil");
                    Click(form, "ExportButton");
                });
                // The export stops at the not-installed message. Saving, starting a NEW drawing
                // and reopening makes the second dialog read the options from the file rather than
                // from memory.
                string output = HostSession.Run("IMPRESSION", "SAVEAS", drawing, "NEW", "OPEN", drawing);
                Assert.Contains("Impression is not installed", output);
                // The Extents choice is stored with a leading star, while a layout choice is
                // stored as the bare layout name (see ExportAreaIsKeptPerLayout).
                Assert.Equal("*Extents", Stored("Model", "ImpressionDefaultExportArea"));

                string[] shown = null;
                OnDialog(form =>
                {
                    shown = new[] { Shown(form, "WhatToExport"), Shown(form, "PlotStyleTable"), Shown(form, "StrokeType") };
                    Click(form, "CancelButton");
                });
                HostSession.Run("IMPRESSION");
                Assert.Equal(new[] { "Extents", "sketch.ctb", "Soft pencil" }, shown);
            }
            finally
            {
                PlotDevice.PlotStylesFolder = styles;
            }
        }

        [Fact]
        public void ExportAreaIsKeptPerLayout()
        {
            HostSession.Run("NEW");
            OnDialog(form => { Choose(form, "WhatToExport", "Extents"); Click(form, "ExportButton"); });
            HostSession.Run("IMPRESSION");
            // Switching to Layout1 makes the second dialog read and write that layout's options
            // rather than Model's.
            LayoutManager.Current.CurrentLayout = "Layout1";
            string shownInLayout = null;
            OnDialog(form => { shownInLayout = Shown(form, "WhatToExport"); Choose(form, "WhatToExport", "Layout1"); Click(form, "ExportButton"); });
            HostSession.Run("IMPRESSION");
            LayoutManager.Current.CurrentLayout = "Model";

            // Layout1 does not inherit Model's Extents. It shows Display, the area it has before
            // anything was chosen for it.
            Assert.Equal("Display", shownInLayout);
            Assert.Equal("*Extents", Stored("Model", "ImpressionDefaultExportArea"));
            Assert.Equal("Layout1", Stored("Layout1", "ImpressionDefaultExportArea"));
        }

        [Fact]
        public void Impression_OnADrawingOpenedInALayout_ShowsItsDialog()
        {
            string drawing = Path.Combine(Dir, "in-layout.dwg");
            HostSession.Run("NEW");
            LayoutManager.Current.CurrentLayout = "Layout1";
            HostSession.Run("SAVEAS", drawing);
            LayoutManager.Current.CurrentLayout = "Model";
            bool shown = false;
            OnDialog(form => { shown = true; Click(form, "CancelButton"); });
            // OPEN and IMPRESSION run in one Run, so IMPRESSION works on a drawing that opened in
            // a layout.
            HostSession.Run("OPEN", drawing, "IMPRESSION");
            LayoutManager.Current.CurrentLayout = "Model";
            Assert.True(shown);
        }

        [Fact]
        public void WindowAreaTakesTwoTypedCorners_ACancelledPickKeepsTheAreaBefore()
        {
            HostSession.Run("NEW");
            string afterCancel = null;
            OnDialog(form =>
            {
                // Choosing Window prompts for corners at the command line. The queued input
                // answers "3,4", then *Cancel* at the opposite corner, so the box falls back to
                // its previous area, Display.
                Choose(form, "WhatToExport", "Window");
                afterCancel = Shown(form, "WhatToExport");
                // The second pick takes "10,20" and "2,5".
                Choose(form, "WhatToExport", "Window");
                Click(form, "ExportButton");
            });
            string output = HostSession.Run("IMPRESSION", "3,4", "*Cancel*", "10,20", "2,5");

            Assert.Equal("Display", afterCancel);
            // One opposite-corner prompt for each pick, the cancelled one included.
            Assert.Equal(2, output.Split('\n').Count(l => l.Contains("Specify opposite corner")));
            Assert.Equal("*Window", Stored("Model", "ImpressionDefaultExportArea"));
            Point3d first = (Point3d)Stored("Model", "ImpressionWindowClipPoint1"), second = (Point3d)Stored("Model", "ImpressionWindowClipPoint2");
            // The corners are stored as the smaller and the larger coordinates. Here min(10,2)=2
            // and min(20,5)=5 give (2,5), and the maxima give (10,20), the reverse of the typed
            // order.
            Assert.True(first.IsEqualTo(new Point3d(2, 5, 0)) && second.IsEqualTo(new Point3d(10, 20, 0)), first + " " + second);
        }

        [Fact]
        public void ExportToImpression_InstalledWithoutLicence_EndsAtTheLicenceMessage()
        {
            // Installed: the object category is treated as a class whose server is Impression.exe in a folder.
            string folder = Directory.CreateDirectory(Path.Combine(Dir, "Impression")).FullName;
            // An empty file is enough here, since the command never gets to start it.
            File.WriteAllText(Path.Combine(folder, "Impression.exe"), "");
            string category = @"CLSID\{23fb780d-0b3b-49ed-9560-270a9d9e712a}", server = @"CLSID\{6d1e9f0a-4b7c-4e2f-9a51-3c8d2b7e6f10}";
            try
            {
                // The default value of TreatAs redirects the first class to the second.
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(category + @"\TreatAs"))
                    key.SetValue(null, "{6d1e9f0a-4b7c-4e2f-9a51-3c8d2b7e6f10}");
                // The default value of LocalServer32 is the quoted executable path followed by
                // /Automation.
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(server + @"\LocalServer32"))
                    key.SetValue(null, "\"" + Path.Combine(folder, "Impression.exe") + "\" /Automation");
                string output = HostSession.Run("NEW", "EXPORTTOIMPRESSION");
                Assert.Contains("Impression has no valid license", output);
                // The command counts the tool as installed and goes on to the licence check.
                Assert.DoesNotContain("not installed", output);
            }
            finally
            {
                // Passing false means a key that is already gone raises no error.
                Registry.ClassesRoot.DeleteSubKeyTree(category, false);
                Registry.ClassesRoot.DeleteSubKeyTree(server, false);
            }
        }

        // The first release (its class key alone) is an old version: the warning's link shows its
        // help, and the command goes on to the licence check.
        [Fact]
        public void ExportToImpression_TheLowVersionWarningsLinkShowsItsHelp()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Dir, "Impression1")).FullName;
            File.WriteAllText(Path.Combine(folder, "Impression.exe"), "");
            string release1 = @"CLSID\{284e3058-f691-4cb1-9189-162762816948}";
            try
            {
                // Only a LocalServer32 key for this class is written, with no TreatAs.
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(release1 + @"\LocalServer32"))
                    key.SetValue(null, "\"" + Path.Combine(folder, "Impression.exe") + "\" /Automation");
                // The two queued lines answer the warning: first the link that shows help, then
                // the choice to go on with the installed version.
                string output = HostSession.Run("NEW", "EXPORTTOIMPRESSION", "Learn about newer versions", "Use the installed version");
                Assert.Contains("Help: #GetInfoImpression", output);
                Assert.Contains("Impression has no valid license", output);
            }
            finally
            {
                Registry.ClassesRoot.DeleteSubKeyTree(release1, false);
            }
        }
    }
}
