// Stand-in for the host's own XCLIP and VPCLIP commands, to which 008's AttachUtil.XClip and VPClip
// (and so 002's CLIP) hand the picked block reference or viewport through the pickfirst set. ON and
// OFF show or hide the clip, Delete removes it, New boundary takes a rectangle of two corners or a
// polygon of three or more points. A block reference keeps its clip as a spatial filter in its
// extension dictionary (ACAD_FILTER/SPATIAL: the boundary in world coordinates and the reference's
// inverse block transform at the time); a viewport keeps a closed polyline beside it in its layout
// as its non-rectangular clip. Both are saved with the drawing.
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.DatabaseServices.Filters;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

internal static partial class Module1
{
    private static void XClipCommand() => ClipCommand(false);

    private static void VPClipCommand() => ClipCommand(true);

    private static void ClipCommand(bool viewports)
    {
        Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
        PromptSelectionResult picked = ed.SelectImplied();
        ed.SetImpliedSelection(new ObjectId[0]);
        if (picked.Status != PromptStatus.OK)
            picked = ed.GetSelection();
        if (picked.Status != PromptStatus.OK)
            return;
        PromptKeywordOptions options = new PromptKeywordOptions("\nEnter clipping option [ON/OFF/Delete/New boundary]", "ON OFF Delete New");
        options.Keywords.Default = "New";
        PromptResult option = ed.GetKeywords(options);
        Point2dCollection boundary = null;
        if (option.Status != PromptStatus.OK || option.StringResult == "New" && (boundary = GetClipBoundary(ed)) == null)
            return;

        Database db = Application.DocumentManager.MdiActiveDocument.Database;
        using (Transaction tr = db.TransactionManager.StartTransaction())
        {
            foreach (ObjectId id in picked.Value.GetObjectIds())
            {
                DBObject obj = tr.GetObject(id, OpenMode.ForRead);
                ObjectId vpId = viewports && !(obj is Viewport) ? LayoutManager.Current.GetNonRectangularViewportIdFromClipId(id) : ObjectId.Null;
                if (!vpId.IsNull)
                    obj = tr.GetObject(vpId, OpenMode.ForRead);
                if (viewports ? obj is Viewport vp && !ClipViewport(tr, vp, option.StringResult, boundary) : obj is BlockReference br && !ClipBlock(tr, br, option.StringResult, boundary))
                    ed.WriteMessage("\nThe object has no clipping boundary.");
            }
            tr.Commit();
        }
    }

    /// <summary>A rectangle's four corners or a polygon's points (until an empty answer; at least three), in world coordinates.</summary>
    private static Point2dCollection GetClipBoundary(Editor ed)
    {
        PromptKeywordOptions typeOptions = new PromptKeywordOptions("\nSpecify clipping boundary [Polygonal/Rectangular]", "Polygonal Rectangular");
        typeOptions.Keywords.Default = "Rectangular";
        PromptResult type = ed.GetKeywords(typeOptions);
        if (type.Status != PromptStatus.OK)
            return null;
        Matrix3d ucs = ed.CurrentUserCoordinateSystem;
        Point2dCollection points = new Point2dCollection();
        if (type.StringResult == "Rectangular")
        {
            PromptPointResult first = ed.GetPoint("\nSpecify first corner:");
            if (first.Status != PromptStatus.OK)
                return null;
            PromptPointResult second = ed.GetCorner("\nSpecify opposite corner:", first.Value);
            if (second.Status != PromptStatus.OK)
                return null;
            Point3d a = first.Value, b = second.Value;
            foreach (Point3d p in new[] { a, new Point3d(b.X, a.Y, a.Z), b, new Point3d(a.X, b.Y, a.Z) })
                points.Add(World2d(p, ucs));
            return points;
        }
        for (;;)
        {
            PromptPointOptions pointOptions = new PromptPointOptions(points.Count == 0 ? "\nSpecify first point:" : "\nSpecify next point:");
            pointOptions.AllowNone = points.Count >= 3;
            PromptPointResult result = ed.GetPoint(pointOptions);
            if (result.Status == PromptStatus.None)
                return points;
            if (result.Status != PromptStatus.OK)
                return null;
            points.Add(World2d(result.Value, ucs));
        }
    }

    private static Point2d World2d(Point3d ucsPoint, Matrix3d ucs)
    {
        Point3d p = ucsPoint.TransformBy(ucs);
        return new Point2d(p.X, p.Y);
    }

    /// <summary>Clips a block reference through its spatial filter; false when it has none to turn on, off or delete.</summary>
    private static bool ClipBlock(Transaction tr, BlockReference br, string option, Point2dCollection boundary)
    {
        bool make = option == "New";
        if (br.ExtensionDictionary.IsNull && make)
        {
            br.UpgradeOpen();
            br.CreateExtensionDictionary();
        }
        if (br.ExtensionDictionary.IsNull)
            return false;
        DBDictionary ext = (DBDictionary)tr.GetObject(br.ExtensionDictionary, OpenMode.ForWrite);
        if (!ext.Contains("ACAD_FILTER") && make)
            AddTo(tr, ext, "ACAD_FILTER", new DBDictionary());
        if (!ext.Contains("ACAD_FILTER"))
            return false;
        DBDictionary filters = (DBDictionary)tr.GetObject(ext.GetAt("ACAD_FILTER"), OpenMode.ForWrite);
        if (!filters.Contains("SPATIAL") && make)
            AddTo(tr, filters, "SPATIAL", new SpatialFilter());
        if (!filters.Contains("SPATIAL"))
            return false;
        SpatialFilter filter = (SpatialFilter)tr.GetObject(filters.GetAt("SPATIAL"), OpenMode.ForWrite);
        SpatialFilterDefinition d = filter.Definition;
        if (option == "Delete")
            filter.Erase();
        else if (make)
        {
            filter.Definition = new SpatialFilterDefinition(boundary, Vector3d.ZAxis, 0, 0, 0, true);
            filter.OriginalInverseBlockTransform = br.BlockTransform.Inverse();
        }
        else
            filter.Definition = new SpatialFilterDefinition(d.GetPoints(), d.Normal, d.Elevation, d.FrontClip, d.BackClip, option == "ON");
        return true;
    }

    private static void AddTo(Transaction tr, DBDictionary dictionary, string key, DBObject obj)
    {
        dictionary.SetAt(key, obj);
        tr.AddNewlyCreatedDBObject(obj, true);
    }

    /// <summary>Clips a viewport by a new closed polyline in its layout; false when it has no clip to turn on, off or delete.</summary>
    private static bool ClipViewport(Transaction tr, Viewport vp, string option, Point2dCollection boundary)
    {
        bool hasClip = !vp.NonRectClipEntityId.IsNull && !vp.NonRectClipEntityId.IsErased;
        if (!hasClip && option != "New")
            return false;
        vp.UpgradeOpen();
        if (hasClip && (option == "New" || option == "Delete"))
            tr.GetObject(vp.NonRectClipEntityId, OpenMode.ForWrite).Erase();
        if (option == "Delete")
            vp.NonRectClipEntityId = ObjectId.Null;
        if (option == "New")
        {
            Polyline clip = new Polyline();
            for (int i = 0; i < boundary.Count; i++)
                clip.AddVertexAt(i, boundary[i], 0, 0, 0);
            clip.Closed = true;
            ((BlockTableRecord)tr.GetObject(vp.OwnerId, OpenMode.ForWrite)).AppendEntity(clip);
            tr.AddNewlyCreatedDBObject(clip, true);
            vp.NonRectClipEntityId = clip.ObjectId;
        }
        vp.NonRectClipOn = option == "New" || option == "ON";
        return true;
    }
}
