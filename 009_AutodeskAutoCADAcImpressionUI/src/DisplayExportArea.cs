/*
 * Defines the export area for the current display. Its clip points are recomputed from the display
 * window info both on restore and on commit. Its preview renders the owner's layout at the current
 * display size, with no view handler.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    public class DisplayExportArea : AExportArea
    {
        #region Constructor

        public DisplayExportArea(ObjectId owner)
            : base(mkDisplayInternalName, StringTable.DisplayOption, owner)
        {
        }

        #endregion

        #region Properties

        public override PlotType Type
        {
            get
            {
                return PlotType.Display;
            }
        }

        #endregion

        #region Internal

        /// <summary>
        /// Recomputes the points instead of reading stored records; this class saves nothing.
        /// </summary>
        protected override void RestoreData()
        {
            GenerateClipPoints();
        }

        protected override void GenerateClipPoints()
        {
            ClipPoints = AcadUtility.GetDispalyWindowInfo();
        }

        /// <summary>
        /// The render size is the current display size fitted into previewSize. GetAutoFitImage
        /// then letterboxes the temporary bitmap and disposes it.
        /// </summary>
        protected override void GeneratePreview(System.Drawing.Size previewSize)
        {
            System.Drawing.Color backgroundColor;
            System.Drawing.Size fitSize;
            AutoFitImage(AcadUtility.CurrentDisplaySize, previewSize, out fitSize);
            System.Drawing.Rectangle clipRectangle =
              new System.Drawing.Rectangle(new System.Drawing.Point(), fitSize);
            System.Drawing.Bitmap tmpPreview =
                AcadUtility.GetViewPreview(LayoutId, fitSize,
                                           clipRectangle, null,
                                           out backgroundColor);
            Preview = GetAutoFitImage(tmpPreview, previewSize, backgroundColor);
        }

        #endregion

        #region Data Members

        /// <summary>
        /// Used as the internal name that IsEqualInternal compares, together with the owner.
        /// </summary>
        private const string mkDisplayInternalName = "*Display";

        #endregion
    }
}
