using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Windows.ToolPalette;
using StandIn;
using Xunit;
using WinForms = System.Windows.Forms;

namespace Tests
{
    /// <summary>008's windows: palette sets, the status bar, the dialogs of Visuals and the tool-palette catalogs.</summary>
    public class WindowsTests
    {
        public WindowsTests()
        {
            HostSession.EnsureStarted();
        }

        /// <summary>Runs show; the first modal dialog that opens meanwhile is handed to drive.</summary>
        private static T WithDialog<T>(Action<Form> drive, Func<T> show)
        {
            Exception failure = null;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    Form dialog = WinForms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                    if (dialog == null)
                        return;
                    timer.Stop();
                    try { drive(dialog); }
                    catch (Exception ex) { failure = ex; dialog.Close(); }
                };
                timer.Start();
                T result = show();
                if (failure != null)
                    throw new Exception("driving the dialog failed", failure);
                return result;
            }
        }

        private static void Click(Form dialog, string text) =>
            dialog.Controls.OfType<Button>().First(b => b.Text == text).PerformClick();

        // A part's command shows a palette set holding a WinForms control, adds a status-bar pane
        // and asks for a colour; the colour picked in the dialog comes back to the command.
        [Fact]
        public void PaletteCommand_ShowsItsControlAndPane_TheColourChosenComesBack()
        {
            bool paletteShown = false;
            string output = WithDialog(dialog =>
            {
                Form palette = WinForms.Application.OpenForms.Cast<Form>().Single(f => f.Text == "Test Palette");
                paletteShown = palette.Visible && palette.Controls.Find("TestNotes", true).Length == 1;
                // A click on the orange swatch of the colour picker, then OK.
                Control swatch = dialog.Controls.Cast<Control>().Single(c => c.Controls.Count > 0).Controls.Cast<Control>()
                    .First(c => (System.Drawing.Color)c.GetType().GetProperty("InternalColor").GetValue(c) == System.Drawing.Color.FromArgb(255, 128, 0));
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(swatch, new object[] { EventArgs.Empty });
                Click(dialog, "OK");
            }, () => HostSession.Run("TESTPALETTE"));
            Assert.True(paletteShown);
            Assert.Contains("colour 255,128,0", output);
            Assert.Contains("Test pane", Autodesk.AutoCAD.ApplicationServices.Application.StatusBar.Panes.Cast<Pane>().Select(p => p.Text));
        }

        // Load on the first show and Save before Destroy, each with the palette set's section of
        // the profile: what one palette set saves, the next one with its id loads. A handler
        // removed is not called.
        [Fact]
        public void PaletteSetEventsComeInOrder_ItsSavedStateIsLoadedNextTime()
        {
            Guid id = Guid.NewGuid();
            List<string> events = new List<string>();
            for (int run = 0; run < 2; run++)
            {
                using (PaletteSet set = new PaletteSet("Events", id))
                {
                    set.Load += (s, e) => events.Add("load " + e.ConfigurationSection.ReadProperty("Run", "none"));
                    set.Save += (s, e) => { events.Add("save"); e.ConfigurationSection.WriteProperty("Run", "run" + run); };
                    set.StateChanged += (s, e) => events.Add("state " + e.NewState);
                    set.PaletteActivated += (s, e) => events.Add(e.Deactivated == null ? "first active" : "switched");
                    set.PaletteSetDestroy += (s, e) => events.Add("destroy");
                    PalettePersistEventHandler removed = (s, e) => events.Add("removed handler");
                    set.Saving += removed;
                    set.Saving -= removed;
                    set.Add("One", new Label());
                    set.Add("Two", new Label());
                    set.Visible = true;
                    set.Activate(1);
                    set.Visible = false;
                }
            }
            string[] shown = { "state Show", "switched", "state Hide", "save", "destroy" };
            Assert.Equal(new[] { "first active", "load none" }.Concat(shown).Concat(new[] { "first active", "load run0" }).Concat(shown), events);
        }

        // A choice made in the dialog is not kept when the dialog is cancelled.
        [Fact]
        public void CancelledDialogKeepsItsValue()
        {
            Database db = HostApplicationServices.WorkingDatabase;
            LinetypeDialog linetypes = new LinetypeDialog { Linetype = db.ByLayerLinetype };
            DialogResult result = WithDialog(dialog =>
            {
                ((ListBox)dialog.Controls["Choices"]).SelectedItem = "Continuous";
                Click(dialog, "Cancel");
            }, linetypes.ShowDialog);
            Assert.Equal(DialogResult.Cancel, result);
            Assert.Equal(db.ByLayerLinetype, linetypes.Linetype);
        }

        // A tool made from a stock tool and put on a palette is in the catalog file once the
        // catalogs are saved, and comes back, linked to its stock tool, when they are loaded again.
        [Fact]
        public void ToolAddedToACatalogIsSavedAndReadBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), "catalogs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Guid stockId = Guid.NewGuid(), catalogId = Guid.NewGuid();
            File.WriteAllText(Path.Combine(folder, "stock.atc"), "<Catalog Set=\"StockToolCatalog\"><Item Type=\"ItemCatalog\" Id=\"" + Guid.NewGuid() +
                "\" Name=\"Stock\"><Item Type=\"ItemStockTool\" Id=\"" + stockId + "\" Name=\"Line\" /></Item></Catalog>");
            File.WriteAllText(Path.Combine(folder, "mine.atc"), "<Catalog Set=\"Catalog\"><Item Type=\"ItemCatalog\" Id=\"" + catalogId +
                "\" Name=\"Mine\"><Item Type=\"ItemPalette\" Id=\"" + Guid.NewGuid() + "\" Name=\"Drawing\" /></Item></Catalog>");
            object path = HostCore.GetVariable("TOOLPALETTEPATH");
            HostCore.SetVariable("TOOLPALETTEPATH", folder);
            ToolPaletteManager manager = ToolPaletteManager.Manager;
            try
            {
                manager.LoadCatalogs();
                StockTool stock = (StockTool)manager.StockToolCatalogs[0].GetChild(0);
                Tool tool = stock.CreateTool();
                manager.Catalogs.Find(catalogId).GetChild(0).AddChild(tool);
                manager.SaveCatalogs();
                manager.UnloadCatalogs();
                Assert.Null(manager.Catalogs.Find(catalogId));

                manager.LoadCatalogs();
                Tool back = (Tool)manager.Catalogs.Find(catalogId).GetChild(0).GetChild(0);
                Assert.Equal(tool.ID, back.ID);
                Assert.Equal(ToolType.Command, back.ToolType);
                Assert.Equal(stockId, back.StockTool.ID);
            }
            finally
            {
                manager.UnloadCatalogs();
                HostCore.SetVariable("TOOLPALETTEPATH", path);
                Directory.Delete(folder, true);
            }
        }
    }
}
