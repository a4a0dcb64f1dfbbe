using System;
using System.Windows.Forms;
using Autodesk.Windows;
using Autodesk.Internal.Windows;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    /// <summary>
    /// This class represent a button that display a pop ribbon tips window when user's mouse move over it. The ribbon tips window will need some time
    /// to show up, it's called delay. And when user's mouse out of the button, we will hide the up window.
    /// </summary>
    public class ToolTipButton : Button
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        public ToolTipButton()
        {
            // Created once; setting ToolTip only replaces its content.
            mToolTip = new Autodesk.Internal.Windows.ToolTip();
        }

        private Autodesk.Internal.Windows.ToolTip mToolTip;
        /// <summary>
        /// Tool tips that is displayed when the mouse cursor is over the button
        /// </summary>
        public RibbonToolTip ToolTip
        {
            get
            {
                // Null when the content is not a RibbonToolTip.
                return mToolTip.Content as RibbonToolTip;
            }
            set
            {
                mToolTip.Content = value;
            }
        }

        //**************************************************
        #region Event Related Code
        /// <summary>
        /// Be called when the mouse cursor enters the button.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // Entering starts the delay instead of showing the tip at once.
            StartToolTipTimer();
        }

        /// <summary>
        /// Be called when the mouse cursor leaves the button.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            HideToolTip();
        }

        /// <summary>
        /// Be called when the button is clicked, hides the tool tip.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // A click closes the tip and stops any pending delay.
            HideToolTip();
        }

        /// <summary>
        /// Be called when the tool tip delay has elapsed, shows the tool tip.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolTipTimerTick(Object sender, EventArgs e)
        {
            // Stopped first so the tip shows once per hover, not on every tick.
            mToolTipTimer.Stop();

            if (mToolTip != null)
            {
                mToolTip.Show();
            }
        }
        #endregion
        //***************************************************

        //**************************************************
        #region Private Code Area
        /// <summary>
        /// Hide ribbon tool tips
        /// </summary>
        private void HideToolTip()
        {
            // check to see if the timer is running - if so, kill it, and
            // kill the tool tip
            if (mToolTipTimer != null)
            {
                mToolTipTimer.Stop();
            }

            if (mToolTip != null)
            {
                // Closed on both leave and click, whether or not the delay has elapsed.
                mToolTip.Close(false);
            }
        }

        /// <summary>
        /// Use a timer to get ribbon tool tip appear, this is a V12's style.
        /// </summary>
        private void StartToolTipTimer()
        {
            if (null == mToolTip)
                return;

            // Created on the first hover and reused afterwards.
            if (null == mToolTipTimer)
            {
                mToolTipTimer = new Timer();
                mToolTipTimer.Enabled = true;
                mToolTipTimer.Interval = V12ToolTip.StandardDelay;
                mToolTipTimer.Tick += ToolTipTimerTick;
            }
            mToolTipTimer.Start();
        }
        #endregion
        //***************************************************

        //***************************************************
        #region Data Members
        private Timer mToolTipTimer;
        #endregion
        //***************************************************
    }
}
