/*
 * Defines the objects that ribbon and palette bindings read: sources that raise property-change
 * notices, lookups of system variables and colour settings, and ICommand objects that run macros,
 * native functions or viewport layouts. Values are read from the host on each access rather than
 * cached. Several types subscribe to the static Application.SystemVariableChanged event and turn
 * each change into PropertyChanged notices. Those types remove the handler in Dispose, so their
 * owners must dispose them to stop the notices and to let them be collected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Autodesk.AutoCAD.ApplicationServices;

namespace Autodesk.AutoCAD.Windows.Data
{
    /// <summary>
    /// A source that the ribbon binds to. Notify tells the bindings to read all its properties
    /// again.
    /// </summary>
    public abstract class UIBindingSource : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with this object as the sender. Subclasses call it with the name
        /// of the property that changed.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// An empty property name tells bindings that every property may have changed, so they all
        /// reread.
        /// </summary>
        internal void Notify()
        {
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Does nothing here; sources that subscribe to host events override it to unsubscribe.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }

    /// <summary>
    /// One system variable: its value read and written through the program, and a change notice
    /// whenever the variable changes.
    /// </summary>
    public sealed class SystemVariable : INotifyPropertyChanged
    {
        private readonly string mName;

        internal SystemVariable(string name)
        {
            mName = name;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return mName; }
        }

        /// <summary>
        /// Each read and write goes straight to the host. OnChanged is the only way bindings on
        /// Value learn that it must be reread.
        /// </summary>
        public object Value
        {
            get { return Application.GetSystemVariable(mName); }
            set { Application.SetSystemVariable(mName, value); }
        }

        internal void OnChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Value"));
        }
    }

    /// <summary>
    /// The system variables by name (case ignored), one item per variable, each told when its
    /// variable changes; the lookup itself raises PropertyChanged with the variable's name.
    /// </summary>
    internal sealed class SystemVariables : ILookup<SystemVariable>, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Names are compared ignoring case, so CLAYER and clayer share one item.
        /// </summary>
        private readonly Dictionary<string, SystemVariable> mVariables = new Dictionary<string, SystemVariable>(StringComparer.OrdinalIgnoreCase);

        internal SystemVariables()
        {
            // Application's static event keeps this lookup alive and notified until Dispose
            // removes the handler.
            Application.SystemVariableChanged += OnSystemVariableChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public SystemVariable this[string name]
        {
            get
            {
                // Items are made on first request and kept, so repeated requests return the same
                // object and its bindings hear every later change.
                if (!mVariables.TryGetValue(name, out SystemVariable variable))
                {
                    variable = new SystemVariable(name);
                    mVariables.Add(name, variable);
                }
                return variable;
            }
        }

        private void OnSystemVariableChanged(object sender, SystemVariableChangedEventArgs e)
        {
            // Only variables already requested have an item to tell. The lookup's own notice,
            // named after the variable, is raised for every change.
            if (mVariables.TryGetValue(e.Name, out SystemVariable variable))
                variable.OnChanged();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(e.Name));
        }

        public void Dispose()
        {
            // After this, items already handed out stop hearing changes, and a later request makes
            // fresh items.
            Application.SystemVariableChanged -= OnSystemVariableChanged;
            mVariables.Clear();
        }
    }

    /// <summary>
    /// A command macro as a menu writes it ("^C^C_LINE;" …), run in the current document: queued as
    /// typed input, or at once when Synchronous.
    /// </summary>
    public sealed class Command : ICommand
    {
        private readonly string mMacro;

        internal Command(string macro)
        {
            mMacro = macro;
        }

        public bool Synchronous { get; set; }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // The command is available only while a document is active.
            return Application.DocumentManager?.MdiActiveDocument != null;
        }

        public void Execute(object parameter)
        {
            Document doc = Application.DocumentManager?.MdiActiveDocument;
            if (doc == null)
                return;
            // ^C cancels a running command; ';' is an Enter.
            string input = mMacro.Replace("^C", "").Replace(';', '\n');
            // Queued input needs a final Enter, so one is added if missing. For
            // ^C^C_LINE;0,0;1,1;; the text becomes _LINE, 0,0, 1,1 and an empty line, each ending
            // in a newline.
            if (!Synchronous)
            {
                doc.SendStringToExecute(input.EndsWith("\n") ? input : input + "\n", true, false, true);
                return;
            }
            // In synchronous mode only the first line is executed at once and the remaining lines
            // are queued first. With the example above, _LINE runs now and the point lines and the
            // final Enter are queued.
            int end = input.IndexOf('\n');
            if (end >= 0)
                StandIn.HostCore.Queue(input.Substring(end + 1));
            StandIn.HostCore.Execute(end >= 0 ? input.Substring(0, end) : input);
        }
    }

    /// <summary>
    /// A function of a native module, named "module|function", run as a command.
    /// </summary>
    public sealed class NativeFunction : ICommand
    {
        private readonly string mName;

        internal NativeFunction(string name)
        {
            mName = name;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // Available only while the host reports a function of this name.
            return NativeMethods.acedHasNativeFunction(mName);
        }

        public void Execute(object parameter)
        {
            NativeMethods.acedInvokeNativeFunction(mName);
        }
    }

    /// <summary>
    /// Sets one of the viewport configurations that ViewportsCommands lists, by its position.
    /// </summary>
    internal sealed class ViewportsCommand : ICommand
    {
        private readonly int mIndex;

        internal ViewportsCommand(int index)
        {
            mIndex = index;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return Application.DocumentManager?.MdiActiveDocument != null;
        }

        public void Execute(object parameter)
        {
            // The stored position is passed as it is, so it must match the order in which the
            // configurations are listed.
            NativeMethods.acedSetViewportConfiguration(mIndex);
        }
    }

    /// <summary>
    /// The commands running in the current document.
    /// </summary>
    public sealed class CommandStack : UIBindingSource
    {
        internal CommandStack()
        {
        }

        public string AllCommands
        {
            // Reads an empty string when no document is active or no command is running.
            get { return Application.DocumentManager?.MdiActiveDocument?.CommandInProgress ?? ""; }
        }
    }

    public sealed class BlockEditor : UIBindingSource
    {
        internal BlockEditor()
        {
        }

        public bool IsInBlockEditor
        {
            // A missing variable counts as 0, so the answer is false; any nonzero value counts as
            // true.
            get { return Convert.ToInt32(StandIn.HostCore.GetVariable("BLOCKEDITOR") ?? 0) != 0; }
        }
    }

    /// <summary>
    /// The properties that new objects get: the current layer, and a change notice when it changes.
    /// </summary>
    public sealed class EffectiveProperties : UIBindingSource
    {
        internal EffectiveProperties()
        {
            // Subscribing here ties this object to the static event until Dispose.
            Application.SystemVariableChanged += OnSystemVariableChanged;
        }

        public object Layer
        {
            get { return StandIn.HostCore.GetVariable("CLAYER"); }
        }

        private void OnSystemVariableChanged(object sender, SystemVariableChangedEventArgs e)
        {
            // Only CLAYER matters here, compared ignoring case; the Layer notice lets bindings
            // reread the current layer.
            if (string.Equals(e.Name, "CLAYER", StringComparison.OrdinalIgnoreCase))
                OnPropertyChanged("Layer");
        }

        public override void Dispose()
        {
            Application.SystemVariableChanged -= OnSystemVariableChanged;
        }
    }

    public sealed class EffectivePropertySource : UIBindingSource
    {
        /// <summary>
        /// Made together with the source, so its subscription starts at once; the source's Dispose
        /// passes through to it.
        /// </summary>
        private readonly EffectiveProperties mEffectiveProperties = new EffectiveProperties();

        internal EffectivePropertySource()
        {
        }

        public EffectiveProperties EffectiveProperties
        {
            get { return mEffectiveProperties; }
        }

        public override void Dispose()
        {
            mEffectiveProperties.Dispose();
        }
    }

    /// <summary>
    /// The hatch ribbon's state and its boundary commands, which are functions of the native hatch
    /// module.
    /// </summary>
    public sealed class HatchCommands : UIBindingSource
    {
        internal HatchCommands()
        {
        }

        /// <summary>
        /// True while a hatch is being made, as opposed to a picked hatch being edited.
        /// </summary>
        public bool IsHatchCreation
        {
            get
            {
                // With no document or no command this is an empty string, so the result is false.
                // The match ignores case, so hatch and Gradient also count.
                string command = Application.DocumentManager?.MdiActiveDocument?.CommandInProgress ?? "";
                return command.Equals("HATCH", StringComparison.OrdinalIgnoreCase) || command.Equals("GRADIENT", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Each command is made once per HatchCommands instance, so every read returns the same
        /// object to the binding.
        /// </summary>
        public ICommand PickPoints { get; } = new NativeFunction("hatch|PickPoints");
        public ICommand SelectObjects { get; } = new NativeFunction("hatch|SelectObjects");
        public ICommand RemoveBoundaries { get; } = new NativeFunction("hatch|RemoveBoundaries");
        public ICommand LaunchDialog { get; } = new NativeFunction("hatch|LaunchDialog");
        public ICommand SetOrigin { get; } = new NativeFunction("hatch|SetOrigin");
        public ICommand MatchProperties { get; } = new NativeFunction("hatch|MatchProperties");
        public ICommand RecreateBoundaries { get; } = new NativeFunction("hatch|RecreateBoundaries");
    }

    public sealed class ColorSetting
    {
        private readonly string mName;

        internal ColorSetting(string name)
        {
            mName = name;
        }

        public string Name
        {
            get { return mName; }
        }
    }

    internal sealed class ColorSettings : ILookup<ColorSetting>, IDisposable
    {
        private readonly Dictionary<string, ColorSetting> mSettings = new Dictionary<string, ColorSetting>(StringComparer.OrdinalIgnoreCase);

        public ColorSetting this[string name]
        {
            get
            {
                // Like the system-variable lookup, a setting is made on first request and kept,
                // with names compared ignoring case.
                if (!mSettings.TryGetValue(name, out ColorSetting setting))
                    mSettings.Add(name, setting = new ColorSetting(name));
                return setting;
            }
        }

        public void Dispose()
        {
            // Settings handed out earlier remain valid, but a later request makes a new object.
            mSettings.Clear();
        }
    }

    public abstract class BlockDialogModelBase : UIBindingSource
    {
    }

    public sealed class BlockDialogModelInsert : BlockDialogModelBase
    {
        internal BlockDialogModelInsert()
        {
        }
    }

    /// <summary>
    /// The context a group of data items is shown in.
    /// </summary>
    internal class DataItemContext : DynamicObject
    {
        internal unsafe DataItemContext(AcDiDynamicObject* pContext)
            : base(pContext)
        {
        }
    }

    public sealed class TextSize : UIBindingSource { internal TextSize() { } }
    public sealed class GeoData : UIBindingSource { internal GeoData() { } }
    public sealed class IsoDraft : UIBindingSource { internal IsoDraft() { } }
    public sealed class AnimationEditor : UIBindingSource { internal AnimationEditor() { } }
    public sealed class EplotExport : UIBindingSource { internal EplotExport() { } }
    public sealed class LightEngine : UIBindingSource { internal LightEngine() { } }
    public sealed class ThemeEngine : UIBindingSource { internal ThemeEngine() { } }
    public sealed class WorkspaceCollection : UIBindingSource { internal WorkspaceCollection() { } }
    public sealed class Views2DCommands : UIBindingSource { internal Views2DCommands() { } }
    public sealed class CommandEditorManager : UIBindingSource { internal CommandEditorManager() { } }
    public sealed class Commands3DPrint : UIBindingSource { internal Commands3DPrint() { } }
    public sealed class SysvarMonitorState : UIBindingSource { internal SysvarMonitorState() { } }
}
