/*
 * Computes bounds for entities whose GeometricExtents alone is too loose or too small.
 * GetGeometricExtents sorts by type. Minserts have their extents grown by the row and column
 * spacing. Multi-column MText is exploded into column parts whose boxes are merged. Single MText
 * is boxed from its actual width, height, location and attachment, then rotated about its
 * location. Any other entity returns GeometricExtents unchanged. AccurateMTextExtents builds the
 * MText box, using AttachmentOffset to step from the location to the top-left corner.
 */
using System;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.ExportLayout
{
    public sealed class GeometricExtentsCalculator
    {
        public static Extents3d GetGeometricExtents(Entity ent)
        {
            MInsertBlock minsert = ent as MInsertBlock;
            if (minsert != null)
            {
                // GeometricExtents doesn't take the spacing into account, so we adjust the
                // results...
                double totalColumnOffset = minsert.ColumnSpacing * minsert.Columns;
                // Example: 3 rows at spacing 10 and 4 columns at spacing 5 give offsets of 30 and
                // 20. Each offset is the spacing times the full count.
                double totalRowOffset = minsert.RowSpacing * minsert.Rows;
                Matrix3d tx = minsert.BlockTransform;
                CoordinateSystem3d coordSystem = tx.CoordinateSystem3d;
                Vector3d up = coordSystem.Yaxis;
                // The axes come from the block transform and are normalized, so the offset follows
                // the insert's rotation while the transform's scale leaves its length unchanged.
                Vector3d normUp = up.GetNormal();
                Vector3d totalVertOffset = totalRowOffset * normUp;
                Vector3d xDir = coordSystem.Xaxis;
                Vector3d normXDir = xDir.GetNormal();
                Vector3d xyOffset = totalColumnOffset * normXDir + totalVertOffset;
                Extents3d accurateRowsExtents = ent.GeometricExtents;
                accurateRowsExtents.ExpandBy(xyOffset);
                return accurateRowsExtents;
            }
            MText mtext = ent as MText;
            if (mtext != null)
            {
                // If we're a columnar MText, we gather all colums together, and get the geometric
                // extents, and we're done.
                if (mtext.ColumnType != ColumnType.NoColumns
                    && mtext.ColumnCount > 1)
                {
                    Extents3d columnarExtents = new Extents3d();
                    bool isFirst = true;
                    // NOTE: must exlode the object into an collection
                    DBObjectCollection results = new DBObjectCollection();
                    try
                    {
                        // If Explode throws, results may stay empty; isFirst then stays true and
                        // the single-box path is used.
                        mtext.Explode(results);
                    }
                    catch (Autodesk.AutoCAD.Runtime.Exception eex)
                    {
                        // simply eat the exception, as we're borrow from the extents.
                        eex=null;
                    }
                    if (0 < results.Count)
                    {
                        for (int idx = 0; idx < results.Count; idx++)
                        {
                            DBObject res = results[idx];
                            MText mTextPart = res as MText;
                            if (mTextPart != null)
                            {
                                Extents3d colExtents = AccurateMTextExtents(mTextPart);
                                // The merge is seeded from the first MText part, so the empty
                                // default Extents3d is never merged in.
                                if (isFirst)
                                    columnarExtents = colExtents;
                                else
                                    columnarExtents.AddExtents(colExtents);
                                isFirst = false;
                            }
                            // Each exploded object is disposed whether or not it was MText, and
                            // the collection itself after the loop.
                            res.Dispose();
                        }
                    }
                    results.Dispose();
                    // isFirst still true means no MText part came out of the explode, so the code
                    // falls back to one box for the whole MText.
                    if (!isFirst)
                    {
                        return columnarExtents;
                    }
                }

                // Otherwise, we just check to see if the mtext is rotated, and if so,
                // we compose the extents...
                return AccurateMTextExtents(mtext);
            }

            // Fall back to the _obviously_ naieve solution for _geometric extents_...
            return ent.GeometricExtents;
        }

        protected static Extents3d AccurateMTextExtents(MText mtext)
        {
            Extents3d accurateExtents = new Extents3d();
            // A null mtext gives back the default Extents3d.
            if (mtext != null)
            {
                double w = mtext.ActualWidth;
                double h = mtext.ActualHeight;
                Point3d origin = mtext.Location;
                // The corners run from the top-left corner, found from the location and the
                // attachment point, down by the height and right by the width.
                if (true)
                {
                    // For BottomRight with w=8 and h=2, a location of (10,5) gives a top-left of
                    // (2,7). The box then spans x 2 to 10 and y 5 to 7.
                    Point3d topLeft = origin + AttachmentOffset(mtext.Attachment, w, h);
                    accurateExtents = new Extents3d(topLeft, topLeft);

                    // The corners are laid out along world X and Y from the top-left, before any
                    // rotation, all at its Z.
                    Point3d bottomLeft = new Point3d(topLeft.X, topLeft.Y - h, topLeft.Z);
                    accurateExtents.AddPoint(bottomLeft);

                    Point3d topRight = new Point3d(topLeft.X + w, topLeft.Y, topLeft.Z);
                    accurateExtents.AddPoint(topRight);

                    Point3d bottomRight = new Point3d(topLeft.X + w, topLeft.Y - h, topLeft.Z);
                    accurateExtents.AddPoint(bottomRight);
                }
                double rot = mtext.Rotation;
                // A rotation within plus or minus 1e-6 radians counts as zero, and the transform
                // is skipped.
                bool pivotReduction = ((rot < 0.000001) && (rot > -0.000001));
                if (!pivotReduction)
                {
                    Vector3d normDir = mtext.Normal;
                    // The rotation pivots about the MText's normal through its location, the same
                    // point the unrotated box was built from.
                    Matrix3d tx = Matrix3d.Rotation(rot, normDir, origin);
                    accurateExtents.TransformBy(tx);
                }
            }
            return accurateExtents;
        }

        private static Vector3d AttachmentOffset(AttachmentPoint attachment, double w, double h)
        {
            double dx = 0.0;
            double dy = 0.0;
            // Horizontal step: Left attachments leave dx at 0, Center attachments move half the
            // width left, and Right attachments move the full width left.
            switch (attachment)
            {
                case AttachmentPoint.TopCenter:
                case AttachmentPoint.MiddleCenter:
                case AttachmentPoint.BottomCenter:
                    dx = -w / 2.0;
                    break;
                case AttachmentPoint.TopRight:
                case AttachmentPoint.MiddleRight:
                case AttachmentPoint.BottomRight:
                    dx = -w;
                    break;
            }
            // Vertical step: Top attachments leave dy at 0, since the location is already on the
            // top edge; Middle attachments move up by half the height, Bottom attachments by the
            // full height.
            switch (attachment)
            {
                case AttachmentPoint.MiddleLeft:
                case AttachmentPoint.MiddleCenter:
                case AttachmentPoint.MiddleRight:
                    dy = h / 2.0;
                    break;
                case AttachmentPoint.BottomLeft:
                case AttachmentPoint.BottomCenter:
                case AttachmentPoint.BottomRight:
                    dy = h;
                    break;
            }
            return new Vector3d(dx, dy, 0.0);
        }
    }
}
