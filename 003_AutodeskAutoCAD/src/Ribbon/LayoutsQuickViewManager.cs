/*
 * Runs the layouts quick view popup. It is a single shared manager that `GetInstance` creates on
 * demand. Construction builds the layouts data manager, hooks `DocumentActivated`, and attaches a
 * layout events listener to the active drawing's database. `InvokeQVCtrl` lets the base build an
 * empty frame, then fills it with a `QuickViewLayoutsControl` whose task events go to `LayoutTask`
 * (activate, plot, publish or rename a layout). On each idle pass the listener's state becomes
 * update flags, the base applies them, layout data is refreshed if needed, and the listener is
 * reset. Closing the frame saves the preview size, unhooks the handlers and clears the singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using System.Windows.Interop;
using WSize = System.Windows.SizeToContent;
using WStyle = System.Windows.WindowStyle;
using WMedia = System.Windows.Media;
using WInput = System.Windows.Input;
using WCancel = System.ComponentModel;
using WControl = System.Windows.Controls;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Windows.Data;
using Autodesk.AutoCAD.Customization;
using Autodesk.AutoCAD.Internal.Reactors;
using Autodesk.AutoCAD.Publishing;
using System.Windows.Controls.Primitives;
using Autodesk.AutoCAD.UIFramework;


namespace Autodesk.AutoCAD.Ribbon
{
    internal class LayoutsQuickViewManager : QuickViewManager
    {
        #region Fields

        /// <summary>
        /// Shared instance handed out by `GetInstance`. It is set back to null in
        /// `QuickViewFrame_Closed`, so the next `GetInstance` builds a fresh manager with fresh
        /// subscriptions.
        /// </summary>
        private static LayoutsQuickViewManager mSelf = null;
        /// <summary>
        /// Only stored and returned through `GettingListBoxData`; nothing in this class reads it.
        /// </summary>
        private bool mGettingListBoxData = false;
        /// <summary>
        /// Set by the idle handler when the listener reports `eLayoutModified`, and cleared once
        /// `RefreshLayoutData` has run.
        /// </summary>
        private bool mUpdateLayout = false;
        /// <summary>
        /// Starts true, so the first idle pass after construction regenerates all layout data.
        /// Document activation sets it again, and it is passed straight to `RefreshLayoutData`.
        /// </summary>
        private bool mRegenAll = true;

        /// <summary>
        /// Tracks layout changes in one database. It stays null when no document or database was
        /// available, and is replaced on every document activation.
        /// </summary>
        private QuickViewLayoutEventsListener mEventsListener;
        #endregion

        #region Public properties

        public bool GettingListBoxData
        {
            get { return mGettingListBoxData; }
            set { mGettingListBoxData = value; }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor. Subscribes to events raised by Autocad, Database etc.
        /// </summary>
        private LayoutsQuickViewManager()
            : base(1)
        {
            // `base(1)` has already run, so the shared AutoCAD handlers are hooked before the
            // layouts data manager and the document-level handlers are added.
            mQVDataMgr = new LayoutsQuickViewDataManager(this);
            AddAdditionalAcadEventHandlers();
        }

        #endregion

        #region AutoCAD Event handlers

        private void AddAdditionalAcadEventHandlers()
        {

            DocumentCollection dm = Application.DocumentManager;
            //Subscribes to DocumentActivated to update size etc.
            dm.DocumentActivated += new DocumentCollectionEventHandler(DocCollection_DocumentActivated);

            // With no drawing open, `MdiActiveDocument` can be null and dereferencing it throws.
            // The catch leaves `db` null, so no listener is created.
            Database db = null;
            try
            {
                db = dm.MdiActiveDocument.Database;
            }
            catch (NullReferenceException)
            {
                db = null;
            }

            if (db != null)
            {
                mEventsListener = new QuickViewLayoutEventsListener(db);
            }
        }

        private void RemoveAdditionalAcadEventHandlers()
        {
            DocumentCollection dm = Application.DocumentManager;
            // Removes only the handlers added by this class; the base `Closed` handler removes the
            // shared ones.
            dm.DocumentActivated -= DocCollection_DocumentActivated;
            if (mEventsListener != null)
                mEventsListener.UnsubscribeLayoutEvents();
        }

        /// <summary>
        /// AutoCAD document activated handler. Reregisters events to the newly activated document.
        /// </summary>
        private void DocCollection_DocumentActivated(object sender, DocumentCollectionEventArgs e)
        {
            // Setting all three flags makes the next idle pass push new data and margins to the
            // control and regenerate every layout for the newly active drawing.
            mUpdateData = true;
            mUpdateMargin = true;
            mRegenAll = true;

            Document doc = e.Document;

            // The old listener is unsubscribed before it is replaced, so changes in the previously
            // active database stop feeding the state read on idle.
            if (mEventsListener != null)
            {
                mEventsListener.UnsubscribeLayoutEvents();
                mEventsListener = null;
            }

            Database db = null;
            try
            {
                db = doc.Database;
            }
            catch (NullReferenceException)
            {
                db = null;
            }

            if (db != null)
            {
                mEventsListener = new QuickViewLayoutEventsListener(db); 
            }
        }
        #endregion

        #region Create/Dispose QuickViewFrame

        public static LayoutsQuickViewManager GetInstance()
        {
            // Creates the manager on the first call, or on the first call after the previous one
            // was closed.
            if (mSelf == null)
                mSelf = new LayoutsQuickViewManager();

            return mSelf;
        }

        public override void InvokeQVCtrl()
        {
            // The base call creates an empty, hidden frame and sets `mQVFrame`; the control is
            // attached as its content before `Show`.
            base.InvokeQVCtrl();

            if (mQVFrame != null)
            {

                // The system variable is read as a short and widened to int. It seeds the
                // mouse-wheel thumbnail size, and the closed handler writes `nMouseWheel` back
                // into it.
                int nPreferredImageWidthMouseWheel = (short)Application.GetSystemVariable("QVDRAWINGPREVIEWSIZE");

                QuickViewLayoutsControl qvCtrl = new QuickViewLayoutsControl(
                                                    new QuickViewControl.GetListBoxData(mQVDataMgr.GetListBoxData),
                                                    nPreferredImageWidthMouseWheel
                                                    );
                qvCtrl.PerformTask += new QuickViewControl.PerformTaskEventHandler(QuickViewLayoutsControl_PerformTask);
                mQVFrame.Content = qvCtrl;
                mQVFrame.Title = ResxResource.GetString("QV_LayoutsTitle");

                mQVFrame.Show();

                // Brings the new control's pin state into line with `QVLAYOUTPIN`; it does nothing
                // when they already agree.
                UpdatePopupStyle();

                QuickViewManagerUtility.CIPQVLayoutOpenedStateLog(qvCtrl.IsPinned ? "PINNED" : "UNPINNED");
            }
        }
        #endregion


        #region AutoCADSysVarsChanged event

        protected override void AcadApplication_SystemVariableChanged(object sender, SystemVariableChangedEventArgs e)
        {
            base.AcadApplication_SystemVariableChanged(sender, e);
            if (e.Changed)
            {
                // Keeps an open control's pin state in step with `QVLAYOUTPIN`. Only a value of 1
                // counts as pinned, so 0 or any other value means unpinned.
                if (string.CompareOrdinal(e.Name, "QVLAYOUTPIN") == 0)
                {
                    if (mQVFrame != null)
                    {
                        QuickViewLayoutsControl qvCtrl = (QuickViewLayoutsControl)mQVFrame.Content;

                        if (qvCtrl != null)
                        {
                            bool bPin = (short)Application.GetSystemVariable("QVLAYOUTPIN") == 1;
                            if (bPin != qvCtrl.IsPinned)
                            {
                                qvCtrl.IsPinned = bPin;
                                UpdateQVPinButtonState(bPin);

                                // Unpinning moves keyboard focus to the quick view window itself;
                                // pinning already sent focus to the main window inside
                                // `UpdateQVPinButtonState`.
                                if (!bPin && mWih != null)
                                    QuickViewManager.SetFocus(mWih.Handle);
                            }
                        }

                    }
                }
            }
        }

        protected override void AcadApplication_Idle(object sender, EventArgs e)
        {
            // With no listener the expression is null, matches no case, and no flag changes.
            switch (mEventsListener?.State)
            {
                case QuickViewLayoutUpdateState.eLayoutModified:
                    mUpdateLayout = true;
                    break;

                case QuickViewLayoutUpdateState.eLayoutDictionaryModified:
                    mUpdateData = true;
                    mUpdateMargin = true;
                    break;
            }

            // Runs after the flags are set, so a dictionary change reaches `UpdateQuickViewUI` in
            // the same pass. The base returns early while the control is animating, but the layout
            // refresh below still runs.
            base.AcadApplication_Idle(sender, e);

            if (mUpdateLayout || mRegenAll)
            {
                // The flags are cleared only when a data manager exists, so a pending refresh
                // waits for a later idle pass. The base `Closed` handler nulls the data manager.
                if (mQVDataMgr != null)
                {
                    ((LayoutsQuickViewDataManager)mQVDataMgr).RefreshLayoutData(mRegenAll);
                    mUpdateLayout = false;
                    mRegenAll = false;
                }
            }

            // Reset on every idle pass, so each reported change is acted on once.
            if (mEventsListener != null)
                mEventsListener.ResetState();
        }
        #endregion

        #region QuickViewLayoutsControl event

        public void QuickViewLayoutsControl_PerformTask(object sender, QuickViewControl.PerformTaskEventArgs e)
        {

            if (e == null)
                return;

            // Tasks are dropped while the control is not idle. `EnableQVFrame(false)` then marks
            // it busy until the base idle handler calls `EnableQVFrame(true)`.
            QuickViewControl qvCtrl = (QuickViewControl)mQVFrame.Content;
            if (qvCtrl!= null && qvCtrl.Idle == false)
                return;

            EnableQVFrame(false);

            // Only level 0 is handled; other levels leave the control disabled until the next idle
            // pass.
            switch (e.Level)
            {
                case 0:
                    LayoutTask(e);
                    break;
            }
        }
        #endregion

        #region Layout specific Tasks
        private void LayoutTask(QuickViewControl.PerformTaskEventArgs e)
        {
            if (mQVDataMgr == null || e == null)
                return;
 
            switch (e.TaskSource)
            {
                         
                // Activates the layout at `e.Index` and then plots. `RightIcon` publishes without
                // changing the active layout.
                case QuickViewControl.TaskSource.LeftIcon:
                    QuickViewManagerUtility.ActivateLayout(
                                ((LayoutsQuickViewDataManager)mQVDataMgr).LayoutDataList, e.Index);

                    QuickViewManagerUtility.Plot();

                    break;

                case QuickViewControl.TaskSource.RightIcon:
                    QuickViewManagerUtility.Publish();
                    break;
                    
                case QuickViewControl.TaskSource.Thumbnail:
                    QuickViewManagerUtility.ActivateLayout(
                                        ((LayoutsQuickViewDataManager)mQVDataMgr).LayoutDataList, e.Index);

                    // Re-enables the control at once, without waiting for the next idle pass.
                    EnableQVFrame(true);

                    break;

                case QuickViewControl.TaskSource.TextLabel:
                    // The old and new names come only from the `RenameTaskEventArgs` subtype. The
                    // quick view window handle is passed to `RenameLayout` with the layout list
                    // and index.
                    QuickViewControl.RenameTaskEventArgs ev = null;
                    if (e is QuickViewControl.RenameTaskEventArgs)
                    {
                        ev = e as QuickViewControl.RenameTaskEventArgs;
                    }

                    QuickViewControl qvCtrl = (QuickViewControl)mQVFrame.Content;
                    if (qvCtrl != null)
                    {
                        List<QuickViewData> qvData = ((LayoutsQuickViewDataManager)mQVDataMgr).LayoutDataList;
                        QuickViewManagerUtility.RenameLayout(mWih.Handle, qvData, ev.Index, ev.OldName, ev.NewName);

                    }
                    break;
            }
        }
        #endregion

        #region Protected methods

        protected override void QuickViewFrame_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (mQVFrame == null)
                return;

            QuickViewLayoutsControl qvCtrl = (QuickViewLayoutsControl)mQVFrame.Content;

            // While the control has opened external UI, the base mouse-leave handling is skipped,
            // so focus is not pushed to the main window.
            if (qvCtrl == null || qvCtrl.InvokedExternalUI)
                return;

            base.QuickViewFrame_MouseLeave(sender, e);
        }

        private void UpdatePopupStyle()
        {

            QuickViewControl qvCtrl = (QuickViewControl)mQVFrame.Content;
            if (qvCtrl == null)
                return;


            // Same pin check as the system variable handler, run once when the popup opens.
            bool pin = (short)Application.GetSystemVariable("QVLAYOUTPIN") == 1;
            if (pin == qvCtrl.IsPinned)
                return;

            qvCtrl.IsPinned = pin;
            UpdateQVPinButtonState(pin);

        }
        #endregion

        #region Base overridable methods

        /// <summary>
        /// Empty override, so closing is never cancelled.
        /// </summary>
        protected override void QuickViewFrame_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }
        protected override void QuickViewFrame_Closed(object sender, EventArgs e)
        {
            // Persists the current mouse-wheel size. An AutoCAD runtime exception from
            // `SetSystemVariable` is swallowed so the close can still finish.
            try
            {
                if (mQVFrame != null)
                {
                    QuickViewControl qvCtrl = (QuickViewControl)mQVFrame.Content;
                    if (qvCtrl != null)
                    {
                        Application.SetSystemVariable("QVDRAWINGPREVIEWSIZE", qvCtrl.nMouseWheel);
                    }
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception)
            { }

            // The base frees the data and removes the shared handlers first. Then the
            // document-level handlers go, and clearing `mSelf` lets `GetInstance` start over.
            base.QuickViewFrame_Closed(sender, e);
            RemoveAdditionalAcadEventHandlers();
            mSelf = null;
        }
        #endregion
    }
}
