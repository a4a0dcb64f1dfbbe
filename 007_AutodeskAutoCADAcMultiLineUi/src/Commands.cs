/*
 * Registers the transparent MLEDIT and MLSTYLE commands, each of which shows a modal dialog and
 * then acts on what the dialog holds once it closes. MLEDIT hands the dialog's chosen command code
 * to MlinesMgdServices, while MLSTYLE passes its remembered .mln filename into the style dialog
 * and keeps the one the dialog ends with.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Internal;

[assembly: CommandClass(typeof(Autodesk.AutoCAD.AcMultiLineUi.Commands))]

namespace Autodesk.AutoCAD.AcMultiLineUi
{
    /// <summary>
    /// Implements multiline AutoCAD commands
    /// </summary>
    public class Commands
    {
        //
        // Instance variables
        //
        private string currentMlnFilename_;

        //
        // Constructors
        //
        public Commands()
        {
            // Stays null until an MLSTYLE run on this instance stores back a filename from the
            // dialog.
            currentMlnFilename_ = null;
        }

        /// <summary>
        /// MLEDIT command handler
        /// </summary>
        [CommandMethod("MlinesUICommands", "mledit", "mledit", CommandFlags.Transparent)]
        public void MLEditCmd()
        {
            using (MlineEditForm form = new AcMultiLineUi.MlineEditForm())
            {
                Application.ShowModalDialog(null, form);
                // Selection is read only after ShowModalDialog returns and is forwarded without
                // checking how the dialog was closed.
                MlinesMgdServices.CommandCode ret = form.Selection;
                MlinesMgdServices.ProcessMlEditCommand(ret);
            }
        }

        /// <summary>
        /// MLSTYLE command handler
        /// </summary>
        [CommandMethod("MlinesUICommands", "mlstyle", "mlstyle", CommandFlags.Transparent)]
        public void MLStyleCmd()
        {
            using (MlineStyleForm form = new MlineStyleForm())
            {
                form.CurrentMlnFilename = currentMlnFilename_;
                // The filename is assigned before Initialize, so the form already holds it when it
                // initializes.
                form.Initialize();
                Application.ShowModalDialog(null, form);
                // Copied back so the next MLSTYLE on this same instance opens with whatever
                // filename the form last held.
                currentMlnFilename_ = form.CurrentMlnFilename;
            }
        }
    }
}
