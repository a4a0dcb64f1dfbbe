using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;

[assembly: CommandClass(typeof(TestPlugin.ShellUiCommands))]

namespace TestPlugin
{
    /// <summary>
    /// A probe with the name of the hatch-edit command that 003's ribbon macros drive: it reads an
    /// option and its value and writes what the macro answered.
    /// </summary>
    public static class ShellUiCommands
    {
        [CommandMethod("-HATCHEDIT")]
        public static void HatchEdit()
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            string option = ed.GetString("\nEnter hatch option: ").StringResult;
            string value = ed.GetString("\nValue: ").StringResult;
            ed.WriteMessage("\nhatchedit " + option + " " + value + "\n");
        }
    }
}
