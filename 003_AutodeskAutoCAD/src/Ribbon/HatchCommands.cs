/*
 * Wraps hatch ribbon actions as WPF commands that first clear locked-layer objects out of the
 * current selection and refuse to run when any were found, unless a hatch is being created. Each
 * HatchCommand forwards execution to a command bound by string key when one is set, and otherwise
 * to a wrapped ICommand handler. HatchCommands is a string-keyed lookup that hands back the same
 * HatchCommand instance on every request, so an enabled state set through SetCanExecute persists
 * across bindings. Its constructor seeds seven named entries that wrap hatch handlers; any other
 * key becomes a string-based command on first use.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows.Data;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Windows;
using System.Windows.Interop;
using Autodesk.AutoCAD.Ribbon;
using System.Windows.Input;
using System.Windows;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using System.Windows.Controls;
using Autodesk.Windows;
using Autodesk.AutoCAD.Internal.Windows;


namespace Autodesk.AutoCAD.Ribbon
{
    #region HatchCommandHandler

    /// <summary>
    /// A ribbon-bindable command whose target is either a bound command name (CommandString) or a
    /// wrapped ICommand (CommandHandler); when both are set, the name takes precedence.
    /// </summary>
    class HatchCommand : System.Windows.DependencyObject, System.Windows.Input.ICommand
    {
        /// <summary>
        /// Raised only from SetCanExecute, and only when the enabled state actually changes.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        private string mCommandString;
        private ICommand mCommandHandler;

        /// <summary>
        /// Follows the same gating and precedence as Execute, but does not mark the bound command
        /// synchronous first.
        /// </summary>
        void DoCommand(object parameter)
        {
            // A true result means locked-layer objects were found and a dialog was shown, so
            // nothing runs.
            if (!CheckObjectsOnLockedLayer())
            {
                if (!String.IsNullOrEmpty(CommandString))
                {
                    Application.UIBindings.Commands[CommandString].Execute(parameter);
                }
                else if (CommandHandler != null)
                    CommandHandler.Execute(parameter);
            }
        }

        /// <summary>
        /// Constructor without a command string or handler.
        /// </summary>
        /// <param name="isOptimized"></param>
        public HatchCommand(Boolean isOptimized)
        {
        }

        /// <summary>
        /// Constructor for command with string handling.
        /// </summary>
        /// <param name="cmdStr"></param>
        public HatchCommand(String cmdStr)
        {
            this.CommandString = cmdStr;
        }

        /// <summary>
        /// Constructor for command with ICommand handling.
        /// </summary>
        /// <param name="cmdHdr"></param>
        public HatchCommand(ICommand cmdHdr)
        {
            this.CommandHandler = cmdHdr;
        }

        /// <summary>
        /// Starts true, so a new command is enabled until SetCanExecute(false) is called.
        /// </summary>
        private Boolean mCanExecute = true;

        #region ICommand Members

        /// <summary>
        /// Return the value of mCanExecute
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool CanExecute(object parameter)
        {
            return mCanExecute;
        }

        /// <summary>
        /// Sets CanExecute logic.
        /// </summary>
        /// <param name="value"></param>
        public void SetCanExecute(Boolean value)
        {
            // Compares before assigning, so repeating the current value raises no
            // CanExecuteChanged.
            if (mCanExecute != value)
            {
                mCanExecute = value;

                if (CanExecuteChanged != null)
                    CanExecuteChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Executes the command string or handler.
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            // Checked on every call, because the selection can change between executions.
            if (!CheckObjectsOnLockedLayer())
            {
                if (!String.IsNullOrEmpty(CommandString))
                {
                    // The bound command is switched to synchronous execution before being invoked
                    // through the same string key.
                    Application.UIBindings.Commands[CommandString].Synchronous = true;
                    Application.UIBindings.Commands[CommandString].Execute(parameter);
                }
                else if (CommandHandler != null)
                {
                    CommandHandler.Execute(parameter);
                }
            }
        }

        #endregion ICommand Members

        /// <summary>
        /// Analgous to commandMacro.
        /// </summary>
        public String CommandString
        {
            get
            {
                return mCommandString;
            }
            set
            {
                mCommandString = value;
            }
        }

        /// <summary>
        /// Analgous to commandhandler
        /// </summary>
        public ICommand CommandHandler
        {
            get
            {
                return mCommandHandler;
            }
            set
            {
                mCommandHandler = value;
            }
        }

        #region Helper Functions

        /// <summary>
        /// Returns true when the command must not run. Objects on locked layers are dropped from
        /// the selection, and if any were dropped outside hatch creation, a task dialog reports the
        /// count.
        /// </summary>
        private Boolean CheckObjectsOnLockedLayer()
        {
            // The removal happens before the hatch-creation test, so locked objects leave the
            // selection even when the command is allowed to continue.
            Int32 numberOnLockedLayers = Application.UIBindings.Collections.Selection.RemoveNonEditableObjects(Autodesk.AutoCAD.Windows.Data.Selection.NonEditableType.Locked);
            if ((numberOnLockedLayers > 0) && (!Application.UIBindings.HatchCommands.IsHatchCreation))
            {
                Dictionary<string, string> contents = new Dictionary<string, string>();
                // Supplies the dialog's count value as text, for example 3 removed objects gives
                // "3".
                contents.Add("NumberOfObjectsOnLockedLayer", numberOnLockedLayers.ToString());

                Autodesk.Windows.TaskDialog lockedLayerTaskDialog = Autodesk.Windows.TaskDialog.CreateFromFile(AcadTaskDialogs.Source(), AcadTaskDialogs.PropertiesObjectsOnLockedLayers, contents);

                // The dialog is parented to the main window, and the method reports a block
                // whether or not the user dismisses it.
                lockedLayerTaskDialog.Show(Application.MainWindow.Handle);
                return true;
            }

            return false;
        }

        #endregion
    }

    /// <summary>
    /// It returns actual HatchCommand class items to fullfill property binding on commands.
    /// A backing store of the objects is used in order to persist the IsEnabled state of the HatchCommand
    /// class object.
    /// </summary>
    class HatchCommands : ILookup<HatchCommand>
    {
        #region ILookup Members

        /// <summary>
        /// Get specified command or create and store a new one if not found
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public HatchCommand this[String key]
        {
            get
            {
                // Cached entries are returned as-is, so a command's enabled state survives
                // repeated lookups.
                if (mCommands.TryGetValue(key, out HatchCommand command))
                    return command;

                // An unknown key is treated as a command name and stored, so later lookups of that
                // key return this same instance.
                command = new HatchCommand(key);

                this.mCommands.Add(key, command);

                return command;
            }
        }

        /// <summary>
        /// Returns the lookup itself, so a binding can reach the indexer through a Commands
        /// property.
        /// </summary>
        public HatchCommands Commands
        {
            get
            {
                return this;
            }
        }

        #endregion

        private Dictionary<string, HatchCommand> mCommands;

        /// <summary>
        /// The seven seeded keys wrap hatch handlers instead of command names, so the indexer
        /// returns these entries rather than creating string-based ones.
        /// </summary>
        public HatchCommands()
        {
            mCommands = new Dictionary<string, HatchCommand>();
            mCommands.Add("PickPoints", new HatchCommand(Application.UIBindings.HatchCommands.PickPoints));
            mCommands.Add("SelectObjects", new HatchCommand(Application.UIBindings.HatchCommands.SelectObjects));
            mCommands.Add("RemoveBoundaries", new HatchCommand(Application.UIBindings.HatchCommands.RemoveBoundaries));
            mCommands.Add("LaunchDialog", new HatchCommand(Application.UIBindings.HatchCommands.LaunchDialog));
            mCommands.Add("SetOrigin", new HatchCommand(Application.UIBindings.HatchCommands.SetOrigin));
            mCommands.Add("MatchProperties", new HatchCommand(Application.UIBindings.HatchCommands.MatchProperties));
            mCommands.Add("RecreateBoundaries", new HatchCommand(Application.UIBindings.HatchCommands.RecreateBoundaries));
        }

    }
    #endregion
}
