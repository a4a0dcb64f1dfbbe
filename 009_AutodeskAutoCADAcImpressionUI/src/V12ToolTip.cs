using System;
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    /// <summary>
    /// Class represent a tool tip object.
    /// </summary>
    public class V12ToolTip
    {
        //*************************************************************
        #region Constants values used to array tooltip style
        public static int StandardDelay
        {
            // Hover delay in milliseconds, used by the TipInfo timers and by ToolTipButton.
            get { return 400; }
        }
        #endregion
        //*************************************************************

        //*************************************************************
        #region Accessors

        /// <summary>
        /// Set the tool tip style
        /// </summary>
        /// <param name="tooltip"></param>
        public static void InitializeToolTipStyle(System.Windows.Forms.ToolTip tooltip)
        {
            ThrowHelper.CheckArgumentNull(tooltip, "tooltip");
            // Animation and fading are off so the tip appears at once; ShowAlways lets it show
            // even when the owner's form is not active.
            tooltip.UseAnimation = false;
            tooltip.UseFading = false;
            tooltip.ShowAlways = true;
        }

        /// <summary>
        /// Set the stripe color of 12's tool tip
        /// </summary>
        /// <param name="c"></param>
        public void SetColor(Color c)
        {
            // Remembered so that a tip recreated later gets the same back color.
            mColor = c;
            mColorSet = true;
            if (mTip != null)
            {
                mTip.BackColor = c;
            }
        }
        #endregion
        //*************************************************************

        //*************************************************************
        #region Public Interface
        public V12ToolTip()
        {
            CreateNewTip();
        }

        /// <summary>
        /// Create a new tooltip
        /// </summary>
        private void CreateNewTip()
        {
            // Each recreation builds a fresh WinForms ToolTip, then reapplies the style and any
            // stored color.
            mTip = new System.Windows.Forms.ToolTip();
            mTip.Active = true;
            InitializeToolTipStyle(mTip);
            if (mColorSet == true)
            {
                mTip.BackColor = mColor;
            }
        }

        /// <summary>
        /// Hide current tool tip
        /// </summary>
        public void Hide()
        {
            // you can't call Hide with a null parameter,apparently, 
            // all windows is know about this helper control and it will just hide all forms
            // that are visible
            if (mOwner == null)
            {
                // Nothing has been shown yet, or the owner was disposed, so there is nothing to
                // hide.
                return;
            }

            if(mTip == null)
            {
                CreateNewTip();
            }

            try
            {
                // Hides against the control that was used in the last Show.
                mTip.Hide(mOwner);
            }
            catch (ObjectDisposedException)
            {
                // Sometimes controls cease to exist after they are referenced but before
                // they are used. If the owner control has been disposed, just ignore the
                // exception and create a new tooltip.

                mOwner = null;
                // Clearing the owner makes later Hide calls return early until the next Show.
                CreateNewTip();
            }
        }

        /// <summary>
        /// Get or set tool tip active state.
        /// </summary>
        public bool Active
        {
            get
            {
                if (mTip == null)
                {
                    CreateNewTip();
                }

                // The getter and the setter both recreate the tip if it is missing.
                return mTip.Active;
            }
            set
            {
                if (mTip == null)
                {
                    CreateNewTip();
                }

                mTip.Active = value;
            }
        }

        /// <summary>
        /// Show current tool tip.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="duration"></param>
        public void Show(string msg, int duration)
        {
            // Shows at the cursor with no offset.
            Show(msg, duration, 0, 0);
        }

        /// <summary>
        /// Show current tool tip at a certain position, offset with given x , y value
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="duration"></param>
        /// <param name="xOffset"></param>
        /// <param name="yOffset"></param>
        public void Show(string msg, int duration, int xOffset, int yOffset)
        {
            // Point.Empty is not used, because the cursor position replaces it.
            ShowToolTipInternal(msg, duration, Point.Empty, xOffset, yOffset, true);
        }

        /// <summary>
        /// Show current tool tip at a given screen location, offset with given x , y value
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="duration"></param>
        /// <param name="location"></param>
        /// <param name="xOffset"></param>
        /// <param name="yOffset"></param>
        public void Show(string msg, int duration, Point location, int xOffset, int yOffset)
        {
            // The location is in screen coordinates and is converted to the owner's client space.
            ShowToolTipInternal(msg, duration, location, xOffset, yOffset, false);
        }
        #endregion
        //**************************************************************

        //**************************************************************
        #region Private Area
        private void ShowToolTipInternal(string msg, int duration, Point location, int xOffset, int yOffset, bool useCursorLocation)
        {
            // use the form to position the message
            Form form = Form.ActiveForm;
            // Form.ActiveForm is null when none of this application's forms is active, and the tip
            // is then skipped.
            if (form == null)
            {
                return;
            }

            if (form.Controls == null)
            {
                return;
            }

            Control control;
            // The tip is anchored to the form's first child control, or to the form itself when it
            // has no children.
            if (form.Controls.Count == 0)
            {
                control = form;
            }
            else
            {
                control = form.Controls[0];
            }

            if (control == null)
            {
                return;
            }

            // Recorded before positioning, so a later Hide targets this control.
            mOwner = control;

            // now convert the point to the winform space - if no point is given,
            // use the mouse position
            Point p = control.PointToClient(location);
            // The converted location is replaced by the cursor position when useCursorLocation is
            // set.
            if (useCursorLocation)
            {
                Cursor c = Cursor.Current;
                // No tip is shown when no cursor is set.
                if (c == null)
                {
                    return;
                }

                // The next line moves the point down by the cursor height minus 8, so a 32-pixel
                // cursor puts the tip 24 pixels lower.
                p = control.PointToClient(Cursor.Position);

                // here we assume that 0,0 is the 'upper left' corner, and that the 
                // cursor is standard arrow - in which case we need to offset the text
                // below the cursor. 
                p.Y += (Cursor.Current.Size.Height - 8);
            }

            if (mTip == null)
            {
                CreateNewTip();
            }

            // recreate the tooltip when the owner control gets disposed
            control.Disposed -= OwnerControlDisposed;
            control.Disposed += OwnerControlDisposed;

            // Duration is in milliseconds; TipInfo passes 5000.
            try
            {
                // create a new tooltip and turn it on at this point - the offsets allow the
                // tool tip window and text position to be modified a bit
                mTip.Show(msg, mOwner, new Point(p.X + xOffset, p.Y + yOffset), duration);
            }
            catch (ObjectDisposedException)
            {
                // Sometimes controls cease to exist after they are referenced but before
                // they are used. If the owner control has been disposed, just ignore the
                // exception and create a new tooltip.

                mOwner = null;
                CreateNewTip();
            }
        }

        // if the owner of the control gets nuked, re-create the old tooltip
        private void OwnerControlDisposed(object sender, EventArgs e)
        {
            if (mTip != null)
            {
                // The old tip is disposed and a fresh one created, so later Show calls do not use
                // a tip tied to a disposed control.
                mTip.Dispose();
            }
            mOwner = null;
            CreateNewTip();
        }

        // releases the native tooltip and stops listening to the owner control
        private void ReleaseTip()
        {
            Control owner = mOwner as Control;
            if (owner != null)
            {
                owner.Disposed -= OwnerControlDisposed;
            }
            if (mTip != null)
            {
                mTip.Dispose();
                mTip = null;
            }
        }
        #endregion
        //**************************************************************

        //**************************************************************
        #region Static Area
        /// <summary>
        /// Attach a V12 tool tip to a control if you want to display a tooltip with given control, call this one, no need to 
        /// new a V12 tool tip instance, this one will do all related work for you
        /// </summary>
        /// <param name="c"></param>
        /// <param name="msg"></param>
		public static void AttachTipToControl(Control c, string msg)
        {
            // the 'msg' variable never changes for these controls, so the tip information
            // is stored once in the control's Tag.
            TipInfo info = new TipInfo(c, msg);
            // The handlers are static and find their state through Tag, so no V12ToolTip instance
            // is kept per control.
            c.MouseMove += TipMouseMove;
            c.MouseLeave += TipMouseLeave;
            // Overwrites the control's Tag. The tip works only while Tag stays this TipInfo, and
            // anything stored there before is lost.
            c.Tag = info;
        }

        private static TipInfo GetInfo(object sender)
        {
            Control c = sender as Control;
            if (c == null)
            {
                return null;
            }

            // Null when Tag has been replaced or is not a TipInfo; the handlers then do nothing.
            TipInfo info = c.Tag as TipInfo;

            return info;
        }

        private static void TipMouseLeave(object sender, EventArgs e)
        {
            TipInfo info = GetInfo(sender);
            if (info == null)
            {
                return;
            }

            // Leaving the control cancels the pending delay and hides any tip that is showing.
            info.KillTip();
        }

        private static void TipMouseMove(object sender, MouseEventArgs e)
        {
            TipInfo info = GetInfo(sender);
            if (info == null)
            {
                return;
            }

            // Each mouse move restarts the delay, so the tip appears only after the cursor rests
            // for StandardDelay.
            info.StartTipTimer(e);
        }
        #endregion
        //**************************************************************

        //**************************************************************
        #region Embed Class declare
        /// <summary>
        /// Used to attach a control with a tool tip. 
        /// All these codes assume that 0,0 is the 'upper left' corner, and that the 
        /// cursor is standard arrow - in which case we need to offset the text
        /// below the cursor. 
        /// </summary>
        private class TipInfo
        {
            /// <summary>
            /// Class constructor
            /// </summary>
            /// <param name="c"></param>
            /// <param name="msg"></param>
            public TipInfo(Control c, string msg)
            {
                mControl = c;
                mMessage = msg;
            }

            /// <summary>
            /// We have to use timer to keep 12 effect, 12 can only show the tip when the cursor stay at one place for a while
            /// </summary>
            /// <param name="e"></param>
            public void StartTipTimer(MouseEventArgs e)
            {
                // Any pending timer is cancelled before deciding whether to restart.
                KillTimer();

                Point screenPos = mControl.PointToScreen(new Point(e.X, e.Y));
                // A move event at the same screen point while a tip is showing is ignored, so the
                // tip stays up.
                if (screenPos.X == mTipX && screenPos.Y == mTipY && mTip != null && mTip.Active == true)
                {
                    // if we are moving the mouse but really aren't moving it, nuke out
                    return;
                }
                
                if (mTip != null)
                {
                    // Real movement hides the current tip; a new one is created when the timer
                    // fires.
                    mTip.Hide();
                    mTip.Active = false;
                    mTip.ReleaseTip();
                    mTip = null;
                }

                mTipY = screenPos.Y;
                mTipX = screenPos.X;

                // A new timer is made for each move; the previous one was stopped by KillTimer.
                mTimer = new Timer();
                mTimer.Interval = StandardDelay;
                mTimer.Tick += ToolTipTimerHandler;
                mTimer.Start();
            }

            /// <summary>
            /// Stop the timer and hide the tool tip
            /// </summary>
            public void KillTip()
            {
                KillTimer();
                if (mTip != null)
                {
                    mTip.Hide();
                    mTip.Active = false;
                    mTip.ReleaseTip();
                    mTip = null;
                }
            }

            /// <summary>
            /// A call back handler used to show a tool tip when the timer started by StartTipTimer elapses.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void ToolTipTimerHandler(Object sender, EventArgs e)
            {
                // Stopped before showing, so the tip appears once per rest and not on every tick.
                KillTimer();
                ShowTooltip();
            }

            /// <summary>
            /// This method really used to show tool tip, client code never use this method. 
            /// </summary>
            private void ShowTooltip()
            {
                if (mTip == null)
                {
                    mTip = new V12ToolTip();
                }

                mTip.Active = true;

                // The control can be disposed between the timer start and the tick; nothing is
                // shown then.
                if (!mControl.IsDisposed)
                {
                    mTip.Show(mMessage, 5000);
                }
            }

            /// <summary>
            /// Stop the current timer, client code never use this method. 
            /// </summary>
            private void KillTimer()
            {
                if (mTimer != null)
                {
                    mTimer.Stop();
                    // Null marks that no delay is pending.
                    mTimer = null;
                }
            }

            // data members
            private String mMessage;
            private Control mControl;
            private Timer mTimer;
            private V12ToolTip mTip;
            private int mTipX;
            private int mTipY;
        }
        #endregion
        //**************************************************************

        //**************************************************************
        #region Data members
        private System.Windows.Forms.ToolTip mTip;
        private System.Windows.Forms.IWin32Window mOwner;
        private Color mColor;
        private bool mColorSet;
        #endregion
        //**************************************************************
    }
}
