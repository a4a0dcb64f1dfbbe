/*
 * Exposes render output settings to a bound UI through property-change notifications and two
 * commands whose enabled state follows the current RenderGlobal settings. Each getter reads a
 * fresh RenderGlobal from GetRenderGlobal, disposes it after reading, and falls back to a default
 * when none is returned. String notifications pass only while mbScenUILoaded is set, and a
 * "RenderGlobal" notification is expanded by UpdateRenderControls into command availability
 * updates plus change events for four dependent properties. Output sizes travel as "W x H"
 * strings, built by PredefinedOutputSizes and split back into numbers by ParseRenderSize.
 */
namespace Autodesk.AutoCAD.Windows.Data
{
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.Internal;
    using Autodesk.AutoCAD.Runtime;
    using Autodesk.AutoCAD.Windows;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;

    public partial class RenderEngine : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Backing delegate for PropertyChanged; the explicit add and remove accessors combine and
        /// remove handlers on it, and OnPropertyChanged invokes it.
        /// </summary>
        private PropertyChangedEventHandler PropertyChangedEvent;
        private RenderOutputFileCommand mOutputFileCommand;
        private RenderOutputSizeCommand mOutputSizeCommand;
        private Collection<string> mPredefinedOutputSizes;
        private ObservableCollection<string> mCustomOutputSizes;
        /// <summary>
        /// ParseRenderSize relies on exactly one space on each side of the 'x' in this layout, and
        /// PredefinedOutputSizes builds its entries with the same pattern.
        /// </summary>
        private const string mOutputSize_String_Format = "{0} x {1}";
        /// <summary>
        /// While false, OnPropertyChanged(string) drops every notification and CustomOutputSizes
        /// returns its list without refilling it.
        /// </summary>
        private bool mbScenUILoaded;
        private unsafe void* mpDocument;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEvent = (PropertyChangedEventHandler)Delegate.Combine(PropertyChangedEvent, value);
            }
            remove
            {
                PropertyChangedEvent = (PropertyChangedEventHandler)Delegate.Remove(PropertyChangedEvent, value);
            }
        }

        private void ReleaseResources()
        {
        }

        /// <summary>
        /// With disposing false nothing is released; only the Dispose() path reaches
        /// ReleaseResources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ReleaseResources();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The handler is copied to a local first, so a handler removed between the null check
            // and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = this.PropertyChangedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnPropertyChanged(string sID)
        {
            if (this.mbScenUILoaded)
            {
                // Ordinal comparison, so only the exact case-sensitive "RenderGlobal" triggers the
                // refresh; that name is never raised itself but is replaced by the four
                // notifications sent from UpdateRenderControls.
                if (string.CompareOrdinal(sID, "RenderGlobal") == 0)
                {
                    this.UpdateRenderControls();
                }
                else
                {
                    this.OnPropertyChanged(new PropertyChangedEventArgs(sID));
                }
            }
        }

        /// <summary>
        /// Progress reports go through the same loaded-UI gate and "RenderGlobal" routing as every
        /// other string notification.
        /// </summary>
        internal void OnProgressUpdated(string sID)
        {
            this.OnPropertyChanged(sID);
        }

        internal void UpdateRenderControls()
        {
            RenderGlobal global = this.GetRenderGlobal();
            if (global != null)
            {
                // The RenderGlobal is disposed once the destination and save flag have been read.
                using (global)
                {
                    RenderGlobal.ProcedureAndDestinationParameter procedureAndDestination = global.ProcedureAndDestination;
                    if (this.mOutputFileCommand != null)
                    {
                        // Output commands are enabled only when rendering goes somewhere other
                        // than the viewport and saving is on; for example a Viewport destination
                        // gives false whatever SaveEnabled holds.
                        bool canExecute = procedureAndDestination.Destination != RenderGlobal.Destination.Viewport && global.SaveEnabled;
                        this.mOutputFileCommand.SetCanExecute(canExecute);
                        this.mOutputSizeCommand.SetCanExecute(canExecute);
                    }
                }
            }
            else
            {
                // Without a RenderGlobal there is nothing to save to, so both commands are
                // disabled.
                if (this.mOutputFileCommand != null)
                {
                    this.mOutputFileCommand.SetCanExecute(false);
                }
                if (this.mOutputSizeCommand != null)
                {
                    this.mOutputSizeCommand.SetCanExecute(false);
                }
            }
            // Raised on both branches so bound controls re-read these properties; they pass the
            // same mbScenUILoaded gate.
            this.OnPropertyChanged("IsRenderToggleButtonEnabled");
            this.OnPropertyChanged("IsRenderToggleButtonChecked");
            this.OnPropertyChanged("IsRenderOutputFileEnabled");
            this.OnPropertyChanged("RenderOutputFileName");
        }

        /// <summary>
        /// Splits a "W x H" string into its two numbers; for "640 x 480", IndexOf gives 4,
        /// Substring(0, 3) is "640" and Substring(6) is "480". Null or empty input leaves both at
        /// 0, a string without 'x' makes Substring throw ArgumentOutOfRangeException, and
        /// non-numeric parts make int.Parse throw FormatException.
        /// </summary>
        internal void ParseRenderSize(string size, ref int cx, ref int cy)
        {
            cx = 0;
            cy = 0;
            if (!string.IsNullOrEmpty(size))
            {
                int num = size.IndexOf('x');
                cx = int.Parse(size.Substring(0, num - 1));
                cy = int.Parse(size.Substring(num + 2));
            }
        }

        public double RenderProgress
        {
            set
            {
            }
        }

        public ICommand OutputFile
        {
            get
            {
                return this.mOutputFileCommand;
            }
        }

        public ICommand OutputSize
        {
            get
            {
                return this.mOutputSizeCommand;
            }
        }

        public double OverallRenderProgress
        {
            set
            {
            }
        }

        /// <summary>
        /// Built once on first read and then returned unchanged, holding four sizes from smallest
        /// to largest; 0x400 by 0x300 is 1024 x 768.
        /// </summary>
        public Collection<string> PredefinedOutputSizes
        {
            get
            {
                if (this.mPredefinedOutputSizes == null)
                {
                    this.mPredefinedOutputSizes = new Collection<string>();
                    string item = string.Format("{0} x {1}", 320, 240);
                    this.mPredefinedOutputSizes.Add(item);
                    string str2 = string.Format("{0} x {1}", 640, 480);
                    this.mPredefinedOutputSizes.Add(str2);
                    string str3 = string.Format("{0} x {1}", 800, 600);
                    this.mPredefinedOutputSizes.Add(str3);
                    string str4 = string.Format("{0} x {1}", 0x400, 0x300);
                    this.mPredefinedOutputSizes.Add(str4);
                }
                return this.mPredefinedOutputSizes;
            }
        }

        /// <summary>
        /// The same instance is returned on every read, so bindings see the Clear and refill as
        /// collection-change events; while the UI is not loaded it stays empty or keeps its last
        /// contents.
        /// </summary>
        public ObservableCollection<string> CustomOutputSizes
        {
            get
            {
                if (this.mCustomOutputSizes == null)
                {
                    this.mCustomOutputSizes = new ObservableCollection<string>();
                }
                if (this.mbScenUILoaded)
                {
                    this.mCustomOutputSizes.Clear();
                    RenderUtil.GetCustomOutputSize(this.mCustomOutputSizes);
                }
                return this.mCustomOutputSizes;
            }
        }

        /// <summary>
        /// Defaults to true when no RenderGlobal is available, and is false only for a Viewport
        /// destination.
        /// </summary>
        public bool IsRenderToggleButtonEnabled
        {
            get
            {
                bool flag = true;
                using (RenderGlobal global = this.GetRenderGlobal())
                {
                    if (global != null)
                    {
                        RenderGlobal.ProcedureAndDestinationParameter procedureAndDestination = global.ProcedureAndDestination;
                        flag = procedureAndDestination.Destination != RenderGlobal.Destination.Viewport;
                    }
                }
                return flag;
            }
        }

        /// <summary>
        /// Mirrors SaveEnabled, and is false when no RenderGlobal is available.
        /// </summary>
        public bool IsRenderToggleButtonChecked
        {
            get
            {
                bool flag = false;
                using (RenderGlobal global = this.GetRenderGlobal())
                {
                    if (global != null)
                    {
                        RenderGlobal.ProcedureAndDestinationParameter procedureAndDestination = global.ProcedureAndDestination;
                        flag = global.SaveEnabled;
                    }
                }
                return flag;
            }
        }

        /// <summary>
        /// Combines the destination test with SaveEnabled, the same condition UpdateRenderControls
        /// uses to enable the output commands.
        /// </summary>
        public bool IsRenderOutputFileEnabled
        {
            get
            {
                bool flag = false;
                using (RenderGlobal global = this.GetRenderGlobal())
                {
                    if (global != null)
                    {
                        RenderGlobal.ProcedureAndDestinationParameter procedureAndDestination = global.ProcedureAndDestination;
                        flag = procedureAndDestination.Destination != RenderGlobal.Destination.Viewport;
                        flag &= global.SaveEnabled;
                    }
                }
                return flag;
            }
        }

        public bool IsRenderPresetDirty
        {
            set
            {
            }
        }

        /// <summary>
        /// Returns an empty string when no RenderGlobal is available.
        /// </summary>
        public string RenderOutputFileName
        {
            get
            {
                string saveFileName = string.Empty;
                using (RenderGlobal global = this.GetRenderGlobal())
                {
                    if (global != null)
                    {
                        saveFileName = global.SaveFileName;
                    }
                }
                return saveFileName;
            }
            set
            {
            }
        }

        private partial class RenderOutputFileCommand : ICommand
        {
            /// <summary>
            /// Starts false, so the command reports itself disabled until SetCanExecute enables it.
            /// </summary>
            private bool mCanExecute;
            private RenderEngine mRenderEngine;

            public event EventHandler CanExecuteChanged;

            public RenderOutputFileCommand(RenderEngine render)
            {
                this.mCanExecute = false;
                this.mRenderEngine = render;
            }

            public bool CanExecute(object parameter)
            {
                return this.mCanExecute;
            }

            protected virtual void OnCanExecuteChanged(EventArgs e)
            {
                EventHandler handler = this.CanExecuteChanged;
                if (handler != null)
                {
                    handler(this, e);
                }
            }

            /// <summary>
            /// CanExecuteChanged is raised only on an actual change, so repeated
            /// UpdateRenderControls calls with the same state do not make bound controls requery.
            /// </summary>
            internal void SetCanExecute(bool value)
            {
                if (this.mCanExecute != value)
                {
                    this.mCanExecute = value;
                    this.OnCanExecuteChanged(EventArgs.Empty);
                }
            }
        }

        private partial class RenderOutputSizeCommand : ICommand
        {
            /// <summary>
            /// Starts false, so this command also stays disabled until SetCanExecute turns it on.
            /// </summary>
            private bool mCanExecute;
            private RenderEngine mRenderEngine;

            public event EventHandler CanExecuteChanged;

            public RenderOutputSizeCommand(RenderEngine render)
            {
                this.mCanExecute = false;
                this.mRenderEngine = render;
            }

            public bool CanExecute(object parameter)
            {
                return this.mCanExecute;
            }

            protected virtual void OnCanExecuteChanged(EventArgs e)
            {
                EventHandler handler = this.CanExecuteChanged;
                if (handler != null)
                {
                    handler(this, e);
                }
            }

            /// <summary>
            /// Raises CanExecuteChanged only when the stored value actually changes.
            /// </summary>
            internal void SetCanExecute(bool value)
            {
                if (this.mCanExecute != value)
                {
                    this.mCanExecute = value;
                    this.OnCanExecuteChanged(EventArgs.Empty);
                }
            }
        }
    }
}
