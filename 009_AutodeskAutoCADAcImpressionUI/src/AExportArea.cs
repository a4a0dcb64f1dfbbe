/*
 * Models one selectable export region of a drawing, which has a name pair, clip points and a
 * cached preview bitmap. It is tied to an owner object whose extension dictionary holds per-area
 * data. Callers restore saved data with Init, then Click to run the subclass's selection step,
 * Edit to re-select, and Commit to regenerate clip points and save. Subclasses override the
 * protected hooks, whose base versions do nothing or return true. AutoFitImage and GetAutoFitImage
 * scale a rendered view into a fixed preview box, centred on a background colour.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.AcImpressionUI
{
  public abstract class AExportArea
  {
    #region Constructor

    /// <summary>
    /// Clip points start null; a subclass fills them when it restores data, runs its click step or
    /// regenerates them.
    /// </summary>
    public AExportArea(string internalName, string uiName, ObjectId owner)
    {
      mUIName = uiName;
      mInternalName = internalName;
      mClipPoints = null;
      mOwner = owner;
    }

    #endregion

    #region Properties
    public string UIName
    {
      get
      {
        return mUIName;
      }
    }

    public System.Drawing.Image Image
    {
      get
      {
        return mImage;
      }
      set
      {
        mImage = value;
      }
    }

    public string ToolTipText
    {
      get
      {
        return mToolTipText;
      }
      set
      {
        mToolTipText = value;
      }
    }

    public string InternalName
    {
      get
      {
        return mInternalName;
      }
    }

    /// <summary>
    /// Stays null until a subclass sets it, and GetClipPoints then returns null too.
    /// </summary>
    public Point3d[] ClipPoints
    {
      get
      {
        return mClipPoints;
      }
      protected set
      {
        mClipPoints = value;
      }
    }

    public System.Drawing.Bitmap Preview
    {
      get
      {
        return mPreview;
      }
      protected set
      {
        mPreview = value;
      }
    }

    public virtual bool IsEditable
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Resolved through LayoutId, which is the owner unless a subclass overrides it
    /// (LayoutExportArea does).
    /// </summary>
    public string LayoutName
    {
      get
      {
        return AcadUtility.GetLayoutName(this.LayoutId);
      }
    }

    public abstract PlotType Type
    {
      get;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Builds a new array of the ImpressionTypeLib point type on each call, so changing it does not
    /// touch mClipPoints.
    /// </summary>
    public Autodesk.AutoCAD.AcImpressionUI.ImpressionTypeLib.Point3d[] GetClipPoints()
    {
      return ConvertToImpressionPoint3dArray(this.mClipPoints);
    }

    /// <summary>
    /// An existing preview short-circuits to true, so the click step and preview generation run
    /// once per instance while Preview is non-null. This overload saves nothing; Commit or the
    /// parameterless overloads do.
    /// </summary>
    public bool Click(Form form, System.Drawing.Size previewSize)
    {
      if (this.Preview != null)
        // Been here before and already have a preview so not much work to do
        return true;
      // Do the operation of choosing the extents, or clip window.
      if (DoClickOperation(form))
      {
        // If the operation was successful, generate a viewport preview.
        GeneratePreview(previewSize);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Passes a null form, so every DoClickOperation override must accept null; data is saved only
    /// when the click step succeeds.
    /// </summary>
    public bool Click()
    {
      bool result = DoClickOperation(null);
      if (result)
      {
        SaveData();
      }
      return result;
    }

    /// <summary>
    /// Unlike the parameterless Edit, this overload regenerates the preview inside EditInternal and
    /// does not save.
    /// </summary>
    public void Edit(Form form, System.Drawing.Size previewSize)
    {
      if (IsEditable)
        EditInternal(form, previewSize);
    }

    public void Edit()
    {
      if (IsEditable)
      {
        EditInternal();
        SaveData();
      }
    }

    /// <summary>
    /// Clip points are regenerated before saving so SaveData writes the current values.
    /// </summary>
    public void Commit()
    {
      GenerateClipPoints();
      SaveData();
    }

    public void Init()
    {
      RestoreData();
    }

    public override string ToString()
    {
      return mUIName;
    }

    /// <summary>
    /// Delegates to the virtual IsEqualInternal so subclasses can redefine equality; Equals itself
    /// is not overridden.
    /// </summary>
    public bool IsEqual(object obj)
    {
      return IsEqualInternal(obj);
    }

    /// <summary>
    /// Matches the image's longer side to the same side of the control and scales the other side in
    /// integer arithmetic. For an 800x600 image and a 200x200 control, the else branch gives height
    /// 600*200/800 = 150, so fitSize is 200x150.
    /// </summary>
    public static void AutoFitImage(System.Drawing.Size imageSize,
                                    System.Drawing.Size controlSize,
                                    out System.Drawing.Size fitSize)
    {
      int controlHeight = imageSize.Height;
      int controlWidth = imageSize.Width;
      // A square image takes this branch and is fitted by the control height.
      if (controlHeight >= controlWidth)
      {
        controlWidth = controlWidth * controlSize.Height / controlHeight;
        controlHeight = controlSize.Height;
      }
      else
      {
        controlHeight = controlHeight * controlSize.Width / controlWidth;
        controlWidth = controlSize.Width;
      }
      fitSize = new System.Drawing.Size(controlWidth, controlHeight);
    }

    #endregion

    #region Internals

    protected abstract void GeneratePreview(System.Drawing.Size previewSize);

    protected virtual ObjectId LayoutId
    {
      get
      {
        return this.mOwner;
      }
    }

    protected ObjectId Owner
    {
      get
      {
        return this.mOwner;
      }
    }

    protected virtual bool DoClickOperation(Form form)
    {
      return true;
    }

    protected virtual void GenerateClipPoints()
    {
    }

    protected virtual void SaveData()
    {
    }

    protected virtual void RestoreData()
    {
    }

    /// <summary>
    /// Stores one typed value under recordName in the owner's extension dictionary; GetData reads
    /// it back by the same name.
    /// </summary>
    protected void SetData(string recordName, TypedValue value)
    {
      AcadUtility.SetDataToExtensionDictionary(this.mOwner, recordName, value);
    }

    protected TypedValue GetData(string recordName)
    {
      return AcadUtility.GetDataFromExtensionDictionary(this.mOwner, recordName);
    }

    /// <summary>
    /// Two areas of the same kind on the same owner compare equal, because only the internal name
    /// and the owner are compared.
    /// </summary>
    protected virtual bool IsEqualInternal(object obj)
    {
      AExportArea ea = obj as AExportArea;
      if (ea == null)
        return false;
      return ea.InternalName == this.mInternalName &&
             ea.mOwner == this.mOwner;
    }

    protected virtual void EditInternal(Form form, System.Drawing.Size previewSize)
    {
    }

    protected virtual void EditInternal()
    {
    }

    /// <summary>
    /// Returns a new previewSize bitmap filled with backgroundColor, with the fitted thumbnail
    /// centred on the axis that has spare room. It disposes the bitmap passed in, so callers must
    /// not use it afterwards. A null preview yields a plain background image.
    /// </summary>
    protected System.Drawing.Bitmap GetAutoFitImage(System.Drawing.Bitmap preview, System.Drawing.Size previewSize, System.Drawing.Color backgroundColor)
    {
      System.Drawing.Bitmap resultImage = new System.Drawing.Bitmap(previewSize.Width,
                                                                    previewSize.Height);
      System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(resultImage);
      System.Drawing.Brush backgroundBrush = new System.Drawing.SolidBrush(backgroundColor);
      g.FillRectangle(backgroundBrush,
        new System.Drawing.Rectangle(0, 0, previewSize.Width, previewSize.Height));

      if (preview == null)
      {
        backgroundBrush.Dispose();
        g.Dispose();
        return resultImage;
      }

      System.Drawing.Size autoFitSize;

      AutoFitImage(preview.Size, previewSize, out autoFitSize);
      System.Drawing.Image image = preview.GetThumbnailImage(autoFitSize.Width,
                                                             autoFitSize.Height,
                                                             null, IntPtr.Zero);
      System.Drawing.Point imagePlace;
      // A full-width fit is centred vertically: 200x150 inside 200x200 is drawn at y = (200 - 150)
      // / 2 = 25.
      if (autoFitSize.Width == previewSize.Width)
      {
        imagePlace = new System.Drawing.Point(0, (previewSize.Height - autoFitSize.Height) / 2);
      }
      else
      {
        imagePlace = new System.Drawing.Point((previewSize.Width - autoFitSize.Width) / 2, 0);
      }
      g.DrawImage(image, new System.Drawing.Rectangle(imagePlace, image.Size));

      backgroundBrush.Dispose();
      image.Dispose();
      preview.Dispose();
      g.Dispose();

      return resultImage;
    }

    #endregion

    #region Implementation


    /// <summary>
    /// Null passes through as null; otherwise X, Y and Z are copied one point at a time.
    /// </summary>
    private Autodesk.AutoCAD.AcImpressionUI.ImpressionTypeLib.Point3d[] ConvertToImpressionPoint3dArray(Point3d[] points)
    {
      if (points == null)
        return null;
      List<Autodesk.AutoCAD.AcImpressionUI.ImpressionTypeLib.Point3d> newPoints = new List<Autodesk.AutoCAD.AcImpressionUI.ImpressionTypeLib.Point3d>();

      foreach (Point3d p in points)
      {
        Autodesk.AutoCAD.AcImpressionUI.ImpressionTypeLib.Point3d newPoint = new Autodesk.AutoCAD.AcImpressionUI.ImpressionTypeLib.Point3d();
        newPoint.X = p.X;
        newPoint.Y = p.Y;
        newPoint.Z = p.Z;
        newPoints.Add(newPoint);
      }
      return newPoints.ToArray();
    }

    #endregion

    #region Data Members

    private string mUIName;
    private string mInternalName;
    private Point3d[] mClipPoints;
    private ObjectId mOwner;
    private System.Drawing.Bitmap mPreview;
    private string mToolTipText;
    private System.Drawing.Image mImage;

    #endregion
  }
}
