using System;
using System.Drawing;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    /// <summary>
    /// A common combo box item class used as separator specialization
    /// </summary>
    public class CommonComboBoxSeparatorItem : CommonComboBoxItem
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public CommonComboBoxSeparatorItem()
            : base(string.Empty)
        {
        }

        //***********************************************************
        #region Public Interface
        /// <summary>
        /// Override the DrawItem method in base class, we draw a solid line to show a splitter
        /// </summary>
        /// <param name="e"></param>
        public override void DrawItem(System.Windows.Forms.DrawItemEventArgs e)
        {
            Rectangle rect = e.Bounds;
            // Vertical middle of the item bounds; for Top 10 and Bottom 30 the line is drawn at y
            // 20 across the full width.
            int y = (rect.Top + e.Bounds.Bottom) / 2;
            e.Graphics.DrawLine(Pens.Black, e.Bounds.Left, y, e.Bounds.Right, y);
        }

        /// <summary>
        /// Override the CanSelected method in base class, just return false, separator can not be selected
        /// </summary>
        /// <param name="droppedDown"></param>
        /// <returns></returns>
        public override bool CanSelected(bool droppedDown)
        {
            // False whatever the dropped-down state, so a separator is never selectable.
            return false;
        }
        #endregion
        //***********************************************************

        //***********************************************************
        #region Event Related code
        /// <summary>
        /// A separator can not be clicked, so the click event is suppressed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClick(EventArgs e)
        {
        }
        #endregion
        //***********************************************************
    }
}
