// Stand-in for the native half of part 006 (ExportLayout.dll's mixed-mode code): the plug-in's
// start and end, which register and remove the EXPORTLAYOUT command in the host's command table, and
// the command itself: it asks for a file name, exports the current layout through 001's Engine,
// saves the result (the stand-in database's text format) and reports its name.
using System.IO;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ExportLayout;
using Autodesk.AutoCAD.Runtime;
using StandIn;

internal static partial class Module1
{
    private const string CommandGroup = "ACAD_EXPORTLAYOUT";

    internal static void InitializeApplication() =>
        HostCore.AddCommand(CommandGroup, "EXPORTLAYOUT", "EXPORTLAYOUT", CommandFlags.Modal | CommandFlags.NoTileMode, ExportLayoutCommand);

    internal static void UninitializeApplication() => HostCore.RemoveCommand(CommandGroup, "EXPORTLAYOUT");

    /// <summary>EXPORTLAYOUT: the current layout to a new drawing whose model space shows what the sheet shows.</summary>
    private static void ExportLayoutCommand()
    {
        Document doc = Application.DocumentManager.MdiActiveDocument;
        Editor ed = doc.Editor;
        Database db = doc.Database;
        if (db.TileMode)
        {
            ed.WriteMessage("\n** Command not allowed in the Model tab **\n");
            return;
        }
        LayoutManager lm = LayoutManager.Current;
        string layoutName = lm.CurrentLayout;
        string drawing = string.IsNullOrEmpty(db.Filename) ? Path.Combine(Directory.GetCurrentDirectory(), doc.Name) : db.Filename;
        var options = new PromptSaveFileOptions("Export layout to model space drawing")
        {
            InitialFileName = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(drawing)), Path.GetFileNameWithoutExtension(drawing) + "_" + layoutName + ".dwg"),
            Filter = "Drawing (*.dwg)|*.dwg",
        };
        PromptFileNameResult answer = ed.GetFileNameForSave(options);
        if (answer.Status != PromptStatus.OK)
            return;

        Engine engine = Engine.Instance();
        engine.ProgressBarDescription = "Exporting layout " + layoutName + " ...";
        using (Database exported = engine.ExportLayout(lm.GetLayoutId(layoutName)))
        {
            if (exported == null)
            {
                ed.WriteMessage("\nThe layout could not be exported (" + engine.EngineStatus + ").\n");
                return;
            }
            exported.SaveAs(answer.StringResult, DwgVersion.Current);
        }
        ed.WriteMessage("\nLayout " + layoutName + " exported to model space: " + answer.StringResult + "\n");
    }
}
