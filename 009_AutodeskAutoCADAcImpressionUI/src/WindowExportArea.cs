/*
 * Defines the export area for a rectangular window that the user picks in the drawing. Picking
 * hides the dialog form until the selection finishes. The two corners are saved as point records
 * in the owner's extension dictionary, only when they differ from what is stored, and are read
 * back on restore. IsEditable is overridden to true so Edit prompts again. The preview converts
 * the corners to device coordinates and zooms the view to that rectangle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Internal;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    public class WindowExportArea : AExportArea
    {
        #region Constructor

        public WindowExportArea(ObjectId owner)
            : base(mkWindowInternalName, StringTable.WindowOption, owner)
        {
        }

        #endregion

        #region Methods

        public override bool IsEditable
        {
            get
            {
                return true;
            }
        }

        public override PlotType Type
        {
            get
            {
                return PlotType.Window;
            }
        }

        #endregion

        #region Internal

        /// <summary>
        /// Writes only when there are exactly two points; each corner is stored as a point-typed
        /// value under the UcsOrg type code.
        /// </summary>
        protected override void SaveData()
        {
            // Only store the clip points when they differ from the stored ones.
            if (IsModified)
            {
                if ((ClipPoints != null) && (ClipPoints.Length == 2))
                {
                    TypedValue point1 = new TypedValue((int)DxfCode.UcsOrg, ClipPoints[0]);
                    SetData(mkWindowClipPoint1, point1);
                    TypedValue point2 = new TypedValue((int)DxfCode.UcsOrg, ClipPoints[1]);
                    SetData(mkWindowClipPoint2, point2);
                }
            }
        }

        /// <summary>
        /// Restores only when both records exist; otherwise ClipPoints keeps its prior value, which
        /// is null after construction.
        /// </summary>
        protected override void RestoreData()
        {
            TypedValue point1 = GetData(mkWindowClipPoint1);

            // GetData returns an Invalid type code for a record that is absent.
            if (point1.TypeCode != (short)DxfCode.Invalid)
            {
                TypedValue point2 = GetData(mkWindowClipPoint2);
                if (point2.TypeCode != (short)DxfCode.Invalid)
                {
                    ClipPoints = new Point3d[] { (Point3d)point1.Value, (Point3d)point2.Value };
                }
            }
        }

        /// <summary>
        /// Points that are already present, for example restored by Init, skip the prompt, so Click
        /// succeeds with no user input. A null form, as the parameterless Click passes, skips
        /// hiding the form.
        /// </summary>
        protected override bool DoClickOperation(Form form)
        {
            if (ClipPoints != null)
                return true;
            if (form != null)
                BeginEditorCommand(form);
            ClipPoints = AcadUtility.GetSelectWindowInfo();
            if (form != null)
                CompleteEditorCommand(form);
            // A null selection makes Click return false.
            return (ClipPoints != null);
        }

        /// <summary>
        /// Old points and the old preview are kept when the selection returns null; this overload
        /// does not save.
        /// </summary>
        protected override void EditInternal(Form form, System.Drawing.Size previewSize)
        {
            BeginEditorCommand(form);
            Point3d[] newPoints = AcadUtility.GetSelectWindowInfo();
            if (newPoints != null)
            {
                ClipPoints = newPoints;
                GeneratePreview(previewSize);
            }
            CompleteEditorCommand(form);
        }

        protected override void EditInternal()
        {
            Point3d[] newPoints = AcadUtility.GetSelectWindowInfo();
            if (newPoints != null)
            {
                ClipPoints = newPoints;
            }
        }

        /// <summary>
        /// The corners are mapped into device space and the Y values are swapped. Device corners
        /// (10,40) and (90,5) become zoom points (10,5) and (90,40). No zoom happens when the
        /// rectangle has zero width or height. The render size is the current display size fitted
        /// into previewSize.
        /// </summary>
        protected override void GeneratePreview(System.Drawing.Size previewSize)
        {
            if (ClipPoints == null)
                return;
            System.Drawing.Color backgroundColor;
            System.Drawing.Size fitSize;
            AutoFitImage(AcadUtility.CurrentDisplaySize, previewSize, out fitSize);
            AcadUtility.ViewHandler handler = delegate(Autodesk.AutoCAD.GraphicsSystem.View view)
            {
                // Indexes 0 and 1 rely on ClipPoints holding at least two points.
                Point3d point1 = ClipPoints[0].TransformBy(view.WorldToDeviceMatrix);
                Point3d point2 = ClipPoints[1].TransformBy(view.WorldToDeviceMatrix);
                Point2d zoomPoint1 = new Point2d(point1.X, point2.Y);
                Point2d zoomPoint2 = new Point2d(point2.X, point1.Y);
                if ((zoomPoint1.X != zoomPoint2.X) &&
                    (zoomPoint1.Y != zoomPoint2.Y))
                {
                    view.ZoomWindow(zoomPoint1, zoomPoint2);
                }
            };
            System.Drawing.Bitmap tmpPreview =
                AcadUtility.GetViewPreview(LayoutId, fitSize, ClipPoints,
                                           handler, out backgroundColor);
            Preview = GetAutoFitImage(tmpPreview, previewSize, backgroundColor);
        }

        /// <summary>
        /// True only when clip points exist and either nothing is stored or either corner differs
        /// from the stored one. Null ClipPoints gives false, so nothing is written.
        /// </summary>
        private bool IsModified
        {
            get
            {
                Point3d[] current = null;

                TypedValue point1 = GetData(mkWindowClipPoint1);
                if (point1.TypeCode != (short)DxfCode.Invalid)
                {
                    TypedValue point2 = GetData(mkWindowClipPoint2);
                    if (point2.TypeCode != (short)DxfCode.Invalid)
                    {
                        current = new Point3d[] { (Point3d)point1.Value, (Point3d)point2.Value };
                    }
                }

                bool result = false;

                if (ClipPoints != null)
                {
                    if (current == null)
                        result = true;
                    else if ((ClipPoints[0] != current[0]) ||
                             (ClipPoints[1] != current[1]))
                        result = true;
                }
                return result;
            }
        }

        /// <summary>
        /// Activates the AutoCAD main window and hides the form so the user can pick in the
        /// drawing; CompleteEditorCommand must follow to show the form again.
        /// </summary>
        private void BeginEditorCommand(Form form)
        {
            Win32.SetActiveWindow(Autodesk.AutoCAD.ApplicationServices.Application.MainWindow.Handle);
            form.Visible = false;
        }

        private void CompleteEditorCommand(Form form)
        {
            form.Visible = true;
        }

        #endregion

        #region Data Members

        private const string mkWindowInternalName = "*Window";
        /// <summary>
        /// Record names in the owner's extension dictionary; renaming them stops RestoreData and
        /// IsModified from finding points saved earlier.
        /// </summary>
        private const string mkWindowClipPoint1 = "ImpressionWindowClipPoint1";
        private const string mkWindowClipPoint2 = "ImpressionWindowClipPoint2";


        #endregion
    }
}
