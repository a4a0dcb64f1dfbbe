/*
 * Opens the help topic for one of the multiline dialogs. Each public method passes a fixed topic
 * name, one per dialog (edit tools, styles, load, new style, modify style), to
 * Application.InvokeHelp with null as the first argument.
 */
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.ApplicationServices;

namespace Autodesk.AutoCAD.AcMultiLineUi
{
    class HelpUtil
    {
        /// <summary>
        /// These topic strings are passed verbatim, so changing one changes which help page opens.
        /// </summary>
        const string MLEDIT_HELP_TOPIC = "multiline_edit_tools_dialog";
        const string MLSTYLE_HELP_TOPIC = "multiline_styles_dialog";
        const string MLSTYLELOAD_HELP_TOPIC = "load_multiline_styles_dialog";
        const string MLSTYLEMODIFY_HELP_TOPIC = "NewMultilineStyleDialog";
        const string MLSTYLENEW_HELP_TOPIC = "CreateNewMultilineStyleDialog";

        public static void InvokeMleditHelp()
        {
            Application.InvokeHelp(null, MLEDIT_HELP_TOPIC);
        }

        public static void InvokeMlstyleHelp()
        {
            Application.InvokeHelp(null, MLSTYLE_HELP_TOPIC);
        }

        public static void InvokeMlstyleLoadHelp()
        {
            Application.InvokeHelp(null, MLSTYLELOAD_HELP_TOPIC);
        }

        public static void InvokeMlstyleNewHelp()
        {
            Application.InvokeHelp(null, MLSTYLENEW_HELP_TOPIC);
        }

        public static void InvokeMlstyleModifyHelp()
        {
            Application.InvokeHelp(null, MLSTYLEMODIFY_HELP_TOPIC);
        }
    }
}
