/*
 * TESTPALETTE builds a palette set and a status-bar pane on its first run only and keeps the
 * palette in a static field for later runs. Each run then shows the palette, opens a colour dialog
 * and writes the chosen colour. TESTIPE opens prompted text in the in-place editor, selects a
 * prompted string, and runs an editor command found by property name. It then writes the text's
 * contents and whether the editor is still active.
 */
using System;
using System.Windows.Forms;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using InplaceTextEditor = Autodesk.AutoCAD.ApplicationServices.InplaceTextEditor;
using TextEditor = Autodesk.AutoCAD.Windows.Data.TextEditor;

[assembly: CommandClass(typeof(TestPlugin.WindowsCommands))]

namespace TestPlugin
{
    /// <summary>What a part's command does with 008's windows: a palette, a status-bar pane, a colour dialog, the in-place text editor.</summary>
    public static class WindowsCommands
    {
        private static PaletteSet s_palette;

        [CommandMethod("TESTPALETTE")]
        public static void ShowPalette()
        {
            // The guard builds the palette and pane once, so repeated runs add no second pane.
            if (s_palette == null)
            {
                s_palette = new PaletteSet("Test Palette", new Guid("6f1d2a3b-0c4e-4d5f-8a9b-1c2d3e4f5a6b"));
                s_palette.Add("Notes", new TextBox { Name = "TestNotes" });
                Application.StatusBar.Panes.Add(new Pane { Text = "Test pane" });
            }
            s_palette.Visible = true;
            Autodesk.AutoCAD.Windows.ColorDialog dialog = new Autodesk.AutoCAD.Windows.ColorDialog();
            // Picking pure red writes "colour 255,0,0", and cancelling writes "colour none".
            string answer = dialog.ShowDialog() == DialogResult.OK ? dialog.Color.Red + "," + dialog.Color.Green + "," + dialog.Color.Blue : "none";
            Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\ncolour " + answer + "\n");
        }

        /// <summary>Edits a text in place: the text, the part to select, and one of the ribbon's editor commands by name.</summary>
        [CommandMethod("TESTIPE")]
        public static void EditText()
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            // AllowSpaces lets the text contain spaces instead of a space ending the input.
            var text = new MText { Contents = ed.GetString(new PromptStringOptions("\nText: ") { AllowSpaces = true }).StringResult };
            using (var settings = new InplaceTextEditorSettings())
                InplaceTextEditor.Invoke(text, settings);
            TextEditor editor = Application.UIBindings.InplaceTextEditor;
            editor.QuickFindText.Execute(ed.GetString("\nSelect: ").StringResult);
            // The name must match a public TextEditor property holding an ICommand; otherwise
            // GetProperty returns null and the next line throws.
            string name = ed.GetString("\nEditor command: ").StringResult;
            ((System.Windows.Input.ICommand)typeof(TextEditor).GetProperty(name).GetValue(editor)).Execute(null);
            ed.WriteMessage("\ntext " + text.Contents + (editor.IsActive ? " (editing)" : " (closed)") + "\n");
        }
    }
}
