/*
 * Base for quick view popup managers. It owns the popup frame, its data manager and two
 * pending-update flags. The constructor hooks AutoCAD system variable, idle, document, main-window
 * move/size, modal and plot events, plus display changes; `InvokeQVCtrl` hooks them again if a
 * close removed them. `InvokeQVCtrl` creates a borderless transparent frame owned by the AutoCAD
 * main window, and derived classes put a `QuickViewControl` in its `Content`. Events mostly set
 * flags or hide the frame, and the idle handler applies pending updates once no animation is
 * running. Closing the frame frees the data and removes every handler.
 */
using System;
using System.Linq;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.ApplicationServices;
using System.Windows.Interop;
using WSize = System.Windows.SizeToContent;
using WStyle = System.Windows.WindowStyle;
using WMedia = System.Windows.Media;
using WInput = System.Windows.Input;
using WCancel = System.ComponentModel;
using WControl = System.Windows.Controls;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows.Data;
using System.Windows.Threading;
using Microsoft.Win32;

namespace Autodesk.AutoCAD.Ribbon
{
    abstract internal class QuickViewManager
    {
        #region Fields
        /// <summary>
        /// The popup window, or null when none exists. Its `Content` is cast to `QuickViewControl`
        /// throughout.
        /// </summary>
        protected QuickViewFrame mQVFrame = null;
        /// <summary>
        /// Supplied by the derived class. It is freed and set to null when the frame closes.
        /// </summary>
        protected QuickViewDataManager mQVDataMgr = null;

        /// <summary>
        /// Pending-update flags, consumed and cleared by `AcadApplication_Idle` when it is not held
        /// back by an animation.
        /// </summary>
        protected bool mUpdateData = false;
        protected bool mUpdateMargin = false;

        /// <summary>
        /// Gives the native handle used for focus, enable and ownership calls. It is replaced on
        /// each `InvokeQVCtrl` and not cleared when the frame closes.
        /// </summary>
        protected System.Windows.Interop.WindowInteropHelper mWih = null;

        /// <summary>
        /// Delays re-showing the frame until main-window moves and resizes pause for 500 ms.
        /// </summary>
        private DispatcherTimer mAcadResponseTimer = new DispatcherTimer();

        /// <summary>
        /// Passed to every `QuickViewFrame` this manager creates.
        /// </summary>
        private int mMaxLevel = 1;

        /// <summary>
        /// Non-null exactly while the handlers from `AddAcadEventHandlers` are subscribed;
        /// `InvokeQVCtrl` uses null as the signal to resubscribe.
        /// </summary>
        protected PlotReactorManager mPlotReactorManager = null;

        #endregion

        #region Constructor

        public QuickViewManager(int nLevel)
        {
            mMaxLevel = nLevel;
            AddAcadEventHandlers();
        }

        #endregion

        #region Externs

        /// <summary>
        /// Win32 `SetFocus`, which returns the handle that previously had focus.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        protected static extern System.IntPtr SetFocus(System.IntPtr hWnd);

        /// <summary>
        /// Win32 `EnableWindow`, used to block input to the popup while AutoCAD shows a modal
        /// dialog.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern bool EnableWindow(IntPtr hwnd, bool bEnable);


        #endregion

        #region Public properties
        /// <summary>
        /// Reference to Quickview frame.
        /// </summary>
        public QuickViewFrame QVFrame { get { return mQVFrame; } }

        /// <summary>
        /// Invokes an update with UpdateQuickViewUI()
        /// </summary>
        public bool UpdateData { get { return mUpdateData; } set { mUpdateData = value; } }

        /// <summary>
        /// Flag to decide on whether to update margin, which included updating icon rects. Should be set to true
        /// if claimMargin is called again, by the derived class. This will cuase the control to be resized.
        /// </summary>
        public bool UpdateMargin { get { return mUpdateMargin; } set { mUpdateMargin = value; } }
        #endregion

        #region Abstract methods
        abstract protected void QuickViewFrame_Closing(object sender,WCancel.CancelEventArgs e);

        #endregion

        #region Ctrl Container and copntrol related methods

        /// <summary>
        /// Updates the pin button of the control and returns focus to the main window when pinned.
        /// </summary>
        protected virtual void UpdateQVPinButtonState(bool bPin)
        {
            // Assumes `mQVFrame` is not null; only a missing control is checked.
            QuickViewControl qvCtrl = (QuickViewControl)mQVFrame.Content;
            if (qvCtrl == null)
                return;

            qvCtrl.UpdatePinState(bPin);
            // Tests the control's state after `UpdatePinState` rather than `bPin`, so focus moves
            // only if the control really ended up pinned.
            if (qvCtrl.IsPinned)
            {
                SetFocus(Autodesk.AutoCAD.ApplicationServices.Application.MainWindow.Handle);
            }
        }

        /// <summary>
        /// Creates and initializes Quickview frame (window), unhides, though leaves it empty at this stage.
        /// </summary>
        public virtual void InvokeQVCtrl()
        {
            // Disposes of an earlier frame that is hidden and unpinned before a new one replaces
            // it.
            CloseHiddenQVWindow();

            // After a close, `RemoveAcadEventHandlers` nulls `mPlotReactorManager`, so the
            // handlers are hooked again here. On the first call the constructor has already hooked
            // them.
            if (mPlotReactorManager == null)
                AddAcadEventHandlers();

            // Borderless and transparent, sized to content width, and kept out of the taskbar.
            mQVFrame = new QuickViewFrame(mMaxLevel);
            mQVFrame.SizeToContent = WSize.Width;
            mQVFrame.WindowStyle = WStyle.None;
            mQVFrame.ShowInTaskbar = false;
            mQVFrame.AllowsTransparency = true;
            mQVFrame.Background = WMedia.Brushes.Transparent;

            //Subscribe to deactivated event
            mQVFrame.Deactivated += new EventHandler(QuickViewFrame_Deactivated);

            //Subscribe to closing event, in order to set visibility of Frame to hidden.
            mQVFrame.Closing += new System.ComponentModel.CancelEventHandler(QuickViewFrame_Closing);
            mQVFrame.Closed += new EventHandler(QuickViewFrame_Closed);

            mQVFrame.MouseLeave += new WInput.MouseEventHandler(QuickViewFrame_MouseLeave);
            mQVFrame.MouseEnter += new WInput.MouseEventHandler(QuickViewFrame_MouseEnter);

            mQVFrame.KeyDown += new WInput.KeyEventHandler(QuickViewFrame_KeyDown);
            mQVFrame.SourceInitialized += new EventHandler(QuickViewFrame_SourceInitialized);
            mWih = new WindowInteropHelper(mQVFrame);
            // Owned by the AutoCAD main window, so the popup stays above it and minimizes with it.
            mWih.Owner = Autodesk.AutoCAD.ApplicationServices.Application.MainWindow.Handle;
        }

        private void QuickViewFrame_SourceInitialized(object sender, EventArgs e)
        {
            // The native handle exists only from `SourceInitialized` onward; it is then handed to
            // AutoCAD.
            Autodesk.AutoCAD.Internal.Utils.SetQuickViewWindowHandle(mWih.Handle);
        }

        private void QuickViewFrame_KeyDown(object sender, WInput.KeyEventArgs e)
        {
            // Escape only hides an unpinned popup that is not editing text. The hidden frame is
            // closed later by `CloseHiddenQVWindow` on idle.
            if (WInput.Key.Escape != e.Key)
                return;

            if (mQVFrame == null)
                return;

            QuickViewControl qvCtrl = (QuickViewControl)mQVFrame.Content;
            if (qvCtrl == null)
                return;


            if (!qvCtrl.IsPinned && !qvCtrl.IsEditMode)
            {

                mQVFrame.Hide();
            }
        }

        /// <summary>
        /// Closes Quickview frame.
        /// </summary>
        public void CloseQVCtrl()
        {
            if (mQVFrame != null)
            {
                // `Close` raises `Closed`, whose handler also nulls `mQVFrame` and removes the
                // handlers.
                mQVFrame.Close();
                mQVFrame = null;
            }
        }

        
        virtual protected void AcadApplication_SystemVariableChanged(object sender, SystemVariableChangedEventArgs e)
        {
            if (e.Changed)
            {
                // When `STATUSBAR` changes, the frame is re-placed using its current height.
                if (string.CompareOrdinal(e.Name, "STATUSBAR") == 0)
                {
                    if (mQVFrame != null)
                        mQVFrame.UpdateQuickViewPlacement(mQVFrame.ActualHeight, true, false);
                }

            }
        }

        /// <summary>
        /// Deallocates unmanaged stuff and QuickViewFrame.
        /// </summary>
        virtual protected void QuickViewFrame_Closed(object sender, EventArgs e)
        {
            // Data is freed before the handlers are removed. A later `InvokeQVCtrl` resubscribes
            // them, but the derived class must supply a new data manager.
            if (mQVDataMgr != null)
            {
                mQVDataMgr.FreeData();
                mQVDataMgr = null;
            }

            RemoveAcadEventHandlers();
            mQVFrame = null;
        }

        
        /// <summary>
        /// Invoked by consumer to update UI. When called from derived class, based on the flags invokes control update.
        /// </summary>
        protected void UpdateQuickViewUI( bool bUpdateData, bool bUpdateMargin)
        {
            // Does nothing when there is no frame or no control.
            if (mQVFrame != null && mQVFrame.Content != null)
            {
                ((QuickViewControl)mQVFrame.Content).UpdateQuickViewUI(bUpdateData,bUpdateMargin);
            }
        }


        /// <summary>
        /// Closes Quickview if last doc is closed. Since autocad does not allow window to be parented to another
        /// window, if the main popup closes the quickview doesn't close with it.
        /// </summary>
        virtual protected void DocCollection_DocumentDestroyed(object sender, DocumentDestroyedEventArgs e)
        {
            // Closes the popup when `DocumentManager.Count` is 1 at the time a document is
            // destroyed.
            if (Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.Count == 1)
            {
                CloseQVCtrl();
            }
        }

        protected virtual void QuickViewFrame_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {

            if (mQVFrame == null)
                return;

            QuickViewControl qvCtrl = (QuickViewControl)mQVFrame.Content;
            if (qvCtrl == null)
                return;

            //For pinned order-mode, if we're just moving between thumbnails then
            //we shouldn't set the focus.  Check that we've not just clicked on 
            //another part of the UI like the scroll bars and that we've actually got
            //focus to lose.
            if (qvCtrl.IsPinned && !qvCtrl.IsEditMode && mQVFrame.IsActive)
            {
                // If a context menu was open, the flag is cleared instead of moving focus, so the
                // leave caused by the menu keeps focus in the popup. Any `SetFocus` failure is
                // ignored.
                if (!qvCtrl.IsContextMenuVisible)
                {
                    try
                    {
                        SetFocus(Autodesk.AutoCAD.ApplicationServices.Application.MainWindow.Handle);
                    }
                    catch
                    {

                    }

                }
                else
                {
                    qvCtrl.IsContextMenuVisible = false;
                }
            }

        }

        /// <summary>
        /// The control's `Idle` property doubles as its enabled state. False makes derived task
        /// handlers drop new requests, and the idle handler sets it back to true.
        /// </summary>
        protected void EnableQVFrame(bool bEnable)
        {
            if (mQVFrame != null)
            {
                QuickViewControl qvCtrl = (QuickViewControl)mQVFrame.Content;

                if (qvCtrl != null)
                {
                    if (qvCtrl.Idle != bEnable)
                        qvCtrl.Idle = bEnable;
                }
            }
        }
        #endregion

        #region Qv Private methods
        private void QuickViewFrame_MouseEnter(object sender, WInput.MouseEventArgs e)
        {
        }

        private void QuickViewFrame_Deactivated(object sender, EventArgs e)
        {
            if (mQVFrame == null)
                return;

            QuickViewControl qvCtrl = (QuickViewControl)mQVFrame.Content;
            if (qvCtrl == null)
                return;

            // A pending text edit is committed before the popup hides. A pinned popup stays
            // visible and keeps its state.
            if (qvCtrl.IsEditMode)
                qvCtrl.UpdateText();

            if (!qvCtrl.IsPinned)
            {
                if (mQVFrame.IsVisible)
                    mQVFrame.Hide();

                SetFocus(Autodesk.AutoCAD.ApplicationServices.Application.MainWindow.Handle);
            }
        }
        #endregion

        #region AutoCAD Event handlers

        /// <summary>
        /// Every subscription here has a matching removal in `RemoveAcadEventHandlers`. A new
        /// `PlotReactorManager` is created on each call.
        /// </summary>
        private void AddAcadEventHandlers()
        {

            Autodesk.AutoCAD.ApplicationServices.Application.SystemVariableChanged += new SystemVariableChangedEventHandler(AcadApplication_SystemVariableChanged);

            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

            Autodesk.AutoCAD.ApplicationServices.Application.Idle += new EventHandler(AcadApplication_Idle);

            DocumentCollection dm = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager;
            dm.DocumentDestroyed += new DocumentDestroyedEventHandler(DocCollection_DocumentDestroyed);

            Autodesk.AutoCAD.Internal.Reactors.ApplicationEventManager.Instance().ApplicationMainWindowMoved
                       += new Autodesk.AutoCAD.Internal.Reactors.ApplicationMainWindowMovedEventHandler(ApplicationEventManager_ApplicationMainWindowMovedSized);

            Autodesk.AutoCAD.Internal.Reactors.ApplicationEventManager.Instance().ApplicationMainWindowSized
                        += new Autodesk.AutoCAD.Internal.Reactors.ApplicationMainWindowSizedEventHandler(ApplicationEventManager_ApplicationMainWindowMovedSized);

            mAcadResponseTimer.Tick += new EventHandler(AcadResponseTimer_Tick);

            Autodesk.AutoCAD.ApplicationServices.Application.EnterModal += new EventHandler(AcadApplication_EnterModal);

            Autodesk.AutoCAD.ApplicationServices.Application.LeaveModal += new EventHandler(AcadApplication_LeaveModal);

            mPlotReactorManager = new PlotReactorManager();

            mPlotReactorManager.BeginPlot += new BeginPlotEventHandler(PlotReactorManager_BeginPlot);
            mPlotReactorManager.EndPlot += new EndPlotEventHandler(PlotReactorManager_EndPlot);
        }

        private void PlotReactorManager_EndPlot(object sender, EndPlotEventArgs e)
        {
            // Shows the frame again after any plot whenever it is hidden. `Hide` from Escape or
            // deactivation also leaves `Visibility` as `Hidden`, so such a frame reappears too.
            if (mQVFrame != null
                && mQVFrame.Visibility == System.Windows.Visibility.Hidden)
            {
                mQVFrame.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void PlotReactorManager_BeginPlot(object sender, BeginPlotEventArgs e)
        {
            if (e == null)
                return;

            // Only preview plots hide the popup; other plot types leave it as it is.
            if (e.PlotType != PlottingServices.PlotType.Preview)
                return;

            if (mQVFrame != null)
            {
                mQVFrame.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void RemoveAcadEventHandlers()
        {

            // Removing with a new delegate instance works because delegates compare equal by
            // target and method.
            Autodesk.AutoCAD.ApplicationServices.Application.SystemVariableChanged -= new SystemVariableChangedEventHandler(AcadApplication_SystemVariableChanged);

            Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= new EventHandler(SystemEvents_DisplaySettingsChanged);

            Autodesk.AutoCAD.ApplicationServices.Application.Idle -= new EventHandler(AcadApplication_Idle);

            DocumentCollection dm = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager;
            dm.DocumentDestroyed -= new DocumentDestroyedEventHandler(DocCollection_DocumentDestroyed);

            Autodesk.AutoCAD.Internal.Reactors.ApplicationEventManager.Instance().ApplicationMainWindowMoved
                    -= new Autodesk.AutoCAD.Internal.Reactors.ApplicationMainWindowMovedEventHandler(ApplicationEventManager_ApplicationMainWindowMovedSized);

            Autodesk.AutoCAD.Internal.Reactors.ApplicationEventManager.Instance().ApplicationMainWindowSized
                        -= new Autodesk.AutoCAD.Internal.Reactors.ApplicationMainWindowSizedEventHandler(ApplicationEventManager_ApplicationMainWindowMovedSized);

            mAcadResponseTimer.Tick -= new EventHandler(AcadResponseTimer_Tick);

            Autodesk.AutoCAD.ApplicationServices.Application.EnterModal -= new EventHandler(AcadApplication_EnterModal);

            Autodesk.AutoCAD.ApplicationServices.Application.LeaveModal -= new EventHandler(AcadApplication_LeaveModal);

            //For plot
            mPlotReactorManager.BeginPlot -= new BeginPlotEventHandler(PlotReactorManager_BeginPlot);
            mPlotReactorManager.EndPlot -= new EndPlotEventHandler(PlotReactorManager_EndPlot);
            // Null marks the handlers as removed for `InvokeQVCtrl`.
            mPlotReactorManager = null;
        }

        private void AcadApplication_LeaveModal(object sender, EventArgs e)
        {
            if (mWih != null)
            {
                // Re-enables the popup when AutoCAD leaves a modal state; `EnterModal` disables
                // it.
                EnableWindow(mWih.Handle, true);
            }
        }

        private void AcadApplication_EnterModal(object sender, EventArgs e)
        {
            if (mWih != null)
            {
                EnableWindow(mWih.Handle, false);
            }
        }

        private void ApplicationEventManager_ApplicationMainWindowMovedSized(object sender, EventArgs e)
        {
            if (mQVFrame != null)
            {
                // Minimizing hides the frame at once. The first move or size while visible hides
                // it and starts the 500 ms timer. Any later event restarts the timer, including
                // one that comes while the frame is already hidden. So moves at 0, 200 and 400 ms
                // bring the frame back at about 900 ms, and a restore after minimizing shows it
                // 500 ms later.
                if (Application.MainWindow.WindowState == Window.State.Minimized)
                {
                    mQVFrame.Visibility = System.Windows.Visibility.Hidden;
                }
                else if (!mAcadResponseTimer.IsEnabled &&
                         mQVFrame.Visibility != System.Windows.Visibility.Hidden)
                {
                    mAcadResponseTimer.Interval = TimeSpan.FromMilliseconds(500);
                    mAcadResponseTimer.Start();
                    mQVFrame.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    mAcadResponseTimer.Stop();
                    mAcadResponseTimer.Start();
                }
            }
        }

        private void AcadResponseTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first, so each start produces exactly one tick.
            mAcadResponseTimer.Stop();
            if (mQVFrame != null)
            {
                //Update the QV frame and then make it visible. Actually get to see it a while after
                //that because of the animations.
                UpdateQuickViewUI(false, true);
                mQVFrame.UpdateQuickViewPlacement(mQVFrame.ActualHeight, true, true);
                mQVFrame.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void CloseHiddenQVWindow()
        {
            // Only an unpinned frame that has content and is not visible gets closed here.
            if (mQVFrame != null
                && mQVFrame.Content != null
                && !((QuickViewControl)mQVFrame.Content).IsPinned
                && !mQVFrame.IsVisible)
            {
                // Owned windows are handed to the main window first, because a WPF owner closes
                // its owned windows when it closes.
                System.Windows.WindowCollection ownedwindows = mQVFrame.OwnedWindows;
                foreach (System.Windows.Window window in ownedwindows)
                {
                    var hostWih = new WindowInteropHelper(window);
                    hostWih.Owner = Autodesk.AutoCAD.ApplicationServices.Application.MainWindow.Handle;
                }

                SetFocus(Autodesk.AutoCAD.ApplicationServices.Application.MainWindow.Handle);
                mQVFrame.Close();
            }
        }


        virtual protected void AcadApplication_Idle(object sender, EventArgs e)
        {
            // While the control animates, everything is skipped, including clearing the flags, so
            // pending updates carry over to a later idle pass.
            if (mQVFrame != null && mQVFrame.Content != null && ((QuickViewControl)mQVFrame.Content).AnimationON)
                return;

            CloseHiddenQVWindow();

            if (mQVDataMgr != null)
            {
                mQVDataMgr.OnIdle();
            }

            if (mUpdateData || mUpdateMargin)
            {
                UpdateQuickViewUI(mUpdateData, mUpdateMargin);
            }

            // Re-enables a control that a task disabled, once the task's work has let AutoCAD go
            // idle.
            EnableQVFrame(true);

            mUpdateData = false;
            mUpdateMargin = false;

        }
   
        /// <summary>
        /// Only sets the flag; the margins are recomputed on the next idle pass.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            //Claim margins again.
             mUpdateMargin = true;
        }
        #endregion

    }
}
