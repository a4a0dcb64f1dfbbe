/*
 * Defines the export area for a whole layout other than the owner. It uses the layout's name as
 * both its internal and UI name and reports the Extents plot type. It overrides LayoutId so that
 * previews and LayoutName use that layout. To render the preview it makes the layout current,
 * zooms to its paper-space extents, and then switches back to the owner's layout.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Internal;

namespace Autodesk.AutoCAD.AcImpressionUI
{
  public class LayoutExportArea : AExportArea
  {
    #region Constructor

    public LayoutExportArea(ObjectId layout, ObjectId owner)
      : base(AcadUtility.GetLayoutName(layout), AcadUtility.GetLayoutName(layout), owner)
    {
      this.mLayout = layout;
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

    protected override ObjectId LayoutId
    {
      get
      {
        return this.mLayout;
      }
    }

    /// <summary>
    /// Steps run in order: options-change notifications are suspended, the target layout is made
    /// current, the preview is rendered, the owner's layout is restored and notifications resume.
    /// </summary>
    protected override void GeneratePreview(System.Drawing.Size previewSize)
    {
      // Prevent the status bar, layout tab and model tab from blinking
      OptionsManager.Manager.SuspendOptionsChanged();
      // We need to change the layout to have the change effective
      LayoutManager.Current.CurrentLayout = AcadUtility.GetLayoutName(this.mLayout);
      // Get the display info
      System.Drawing.Color backgroundColor;
      System.Drawing.Size fitSize;
      // The render size is the current display size fitted into previewSize.
      AutoFitImage(AcadUtility.CurrentDisplaySize, previewSize, out fitSize);
      System.Drawing.Rectangle clipRectangle =
        new System.Drawing.Rectangle(new System.Drawing.Point(), fitSize);
      // Get the layout from the object id
      Database db = null;
      AcadUtility.OpenLayout(LayoutId, OpenMode.ForRead, delegate(Layout layout)
      {
        db = layout.Database;
      });
      // Generate the preview that requires the extents
      AcadUtility.ViewHandler handler = delegate(Autodesk.AutoCAD.GraphicsSystem.View view)
      {
        // The handler reads the database's paper-space extents when the view is rendered.
        Point3d extMin = db.Pextmin;
        Point3d extMax = db.Pextmax;
        view.ZoomExtents(extMin, extMax);
      };
      System.Drawing.Bitmap tmpPreview =
        AcadUtility.GetViewPreview(LayoutId, fitSize, clipRectangle, handler, out backgroundColor);
      Preview = GetAutoFitImage(tmpPreview, previewSize, backgroundColor);
      // Restore the layout to the owner's layout
      LayoutManager.Current.CurrentLayout = AcadUtility.GetLayoutName(Owner);
      OptionsManager.Manager.ResumeOptionsChanged();
    }

    /// <summary>
    /// Compares only the target layout id and ignores the owner and the internal name, unlike the
    /// base comparison.
    /// </summary>
    protected override bool IsEqualInternal(object obj)
    {
      LayoutExportArea p = obj as LayoutExportArea;
      if (p == null)
        return false;
      return p.mLayout == this.mLayout;
    }

    #endregion

    #region Data Members

    private ObjectId mLayout;

    #endregion
  }
}
