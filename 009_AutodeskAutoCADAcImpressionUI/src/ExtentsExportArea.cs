using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Internal;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    /// <summary>
    /// Export area for the drawing extents, previewed by zooming to the model or paper space
    /// extents of the owner's layout.
    /// </summary>
    public class ExtentsExportArea : AExportArea
    {
        #region Constructor

        public ExtentsExportArea(ObjectId owner)
            : base(mkExtentsInternalName, StringTable.ExtentsOption, owner)
        {
        }

        #endregion

        #region Properties

        public override PlotType Type
        {
            get
            {
                return PlotType.Extents;
            }
        }

        #endregion

        #region Internal

        protected override void GeneratePreview(System.Drawing.Size previewSize)
        {
            Point3d extMin, extMax;

            // We need to know if we're in Model Space or not as they use different calls to get the
            // extents.
            bool isInModelSpace = false;

            // We need access to the db but can't keep the Layout object around
            Database db = null;

            // The layout object is valid only inside the callback. Just its flag and database are
            // copied out.
            AcadUtility.OpenLayout(LayoutId, OpenMode.ForRead, delegate(Layout layout)
            {
                isInModelSpace = layout.ModelType;
                db = layout.Database;
            });

            // Ensure the database has its extents set
            using (AcadUtility.ActiveDocument.LockDocument())
            {
                // Extents are refreshed first. Stale Extmin/Extmax values would zoom the preview to
                // the wrong region.
                db.UpdateExt(false); // false = To calculate the extents of the drawing entities visible on screen.
            }

            System.Drawing.Color backgroundColor;
            System.Drawing.Size fitSize;
            AutoFitImage(AcadUtility.CurrentDisplaySize, previewSize, out fitSize);
            System.Drawing.Rectangle clipRectangle =
              new System.Drawing.Rectangle(new System.Drawing.Point(), fitSize);

            // Determine whether or not the layout is in model space, and get the corresponding extents.
            if (isInModelSpace)
            {
                // Model space uses Extmin/Extmax and paper space uses Pextmin/Pextmax. Reading the
                // wrong pair previews the other space.
                extMin = db.Extmin;
                extMax = db.Extmax;
            }
            else
            {
                extMin = db.Pextmin;
                extMax = db.Pextmax;
            }

            // We need a handler to zoom to the extents of the drawing
            AcadUtility.ViewHandler handler = delegate(Autodesk.AutoCAD.GraphicsSystem.View view)
            {
                // For an empty drawing, min exceeds max, so the zoom is skipped and the view is
                // left unchanged.
                if (extMax.X >= extMin.X && extMax.Y >= extMin.Y && extMax.Z >= extMin.Z) // otherwise drawing is empty
                    view.ZoomExtents(extMin, extMax);
            };
            System.Drawing.Bitmap tmpPreview =
                AcadUtility.GetViewPreview(LayoutId, fitSize, clipRectangle, handler, out backgroundColor);
            Preview = GetAutoFitImage(tmpPreview, previewSize, backgroundColor);
        }

        #endregion

        #region Data Members

        private const string mkExtentsInternalName = "*Extents";

        #endregion
    }
}
