using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.Internal
{
    /// <summary>
    /// The attach, clip and adjust steps of raster images and drawing references that the underlay
    /// commands hand over to the host.
    /// </summary>
    public sealed partial class AttachUtil
    {
        private static Editor CurrentEditor => Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;

        private static Database CurrentDatabase => Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;

        /// <summary>
        /// Asks for the files to attach. Several may be picked, quoted and separated by spaces, when
        /// the first one has an extension of multiSelectExts ("*.dwg"). FilterIndex is the filter
        /// chosen in the file dialog; on the command line it is set to the filter that the first
        /// file's extension belongs to. Null when the user cancels.
        /// </summary>
        public static string[] GetOpenFilesResult(PromptOpenFileOptions options, string[] multiSelectExts)
        {
            PromptFileNameResult result = CurrentEditor.GetFileNameForOpen(options);
            if (result.Status != PromptStatus.OK || string.IsNullOrEmpty(result.StringResult))
                return null;
            string answer = result.StringResult.Trim();
            List<string> files = new List<string>();
            if (answer.IndexOf('"') >= 0)
            {
                foreach (string part in answer.Split('"'))
                    if (part.Trim().Length > 0)
                        files.Add(part.Trim());
            }
            else
            {
                files.Add(answer);
            }
            string ext = "*" + Path.GetExtension(files[0]).ToLowerInvariant();
            if (files.Count > 1 && (multiSelectExts == null || Array.IndexOf(multiSelectExts, ext) < 0))
                files.RemoveRange(1, files.Count - 1);
            string[] filter = (options.ShowsDialog ? "" : options.Filter ?? "").Split('|');
            for (int i = 1; i < filter.Length; i += 2)
            {
                if (Array.IndexOf(filter[i].ToLowerInvariant().Split(';'), ext) >= 0)
                {
                    options.FilterIndex = i / 2;
                    break;
                }
            }
            return files.ToArray();
        }

        /// <summary>
        /// True when the file is an image that can be read.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool CheckImageFile(string fileName)
        {
            try
            {
                using (System.Drawing.Image image = System.Drawing.Image.FromFile(fileName))
                    return image.Width > 0 && image.Height > 0;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// True when the file is a drawing that can be read.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool CheckDwgFile(string fileName)
        {
            try
            {
                using (Database db = new Database(false, true))
                {
                    db.ReadDwgFile(fileName, FileShare.Read, true, "");
                    return true;
                }
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The image support is part of the database library here; it only has to be marked loaded.
        /// </summary>
        public static void LoadISM()
        {
            bISMUIDbxLoaded = true;
        }

        /// <summary>
        /// Attaches a raster image: its definition in the image dictionary (one per image name),
        /// then an image in the current space at the point, scale and rotation that are asked for.
        /// At scale 1 the image is one unit wide.
        /// </summary>
        public static void ImageAttach(string fileName)
        {
            LoadISM();
            if (!GetPlacement(out Point3d position, out double scale, out double rotation))
                return;
            Database db = CurrentDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                ObjectId dictId = RasterImageDef.GetImageDictionary(db);
                if (dictId.IsNull)
                    dictId = RasterImageDef.CreateImageDictionary(db);
                DBDictionary images = (DBDictionary)tr.GetObject(dictId, OpenMode.ForWrite);
                string name = Path.GetFileNameWithoutExtension(fileName);
                RasterImageDef def;
                if (images.Contains(name))
                {
                    def = (RasterImageDef)tr.GetObject(images.GetAt(name), OpenMode.ForWrite);
                }
                else
                {
                    def = new RasterImageDef();
                    def.SourceFileName = fileName;
                    def.Load();
                    images.SetAt(name, def);
                    tr.AddNewlyCreatedDBObject(def, true);
                }
                Vector2d size = def.Size;
                Matrix3d rotate = Matrix3d.Rotation(rotation, Vector3d.ZAxis, Point3d.Origin);
                Vector3d u = new Vector3d(scale, 0, 0).TransformBy(rotate);
                Vector3d v = new Vector3d(0, size.X > 0 ? scale * size.Y / size.X : scale, 0).TransformBy(rotate);
                RasterImage image = new RasterImage();
                image.SetDatabaseDefaults(db);
                image.ImageDefId = def.ObjectId;
                image.Orientation = new CoordinateSystem3d(position, u, v);
                BlockTableRecord space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                space.AppendEntity(image);
                tr.AddNewlyCreatedDBObject(image, true);
                image.AssociateRasterDef(def);
                tr.Commit();
            }
        }

        /// <summary>
        /// Attaches each drawing as an external reference (a block named after the file, made unique)
        /// and inserts it into the current space at the point, scale and rotation that are asked for.
        /// </summary>
        public static void XAttach(string[] fileNames)
        {
            Database db = CurrentDatabase;
            foreach (string fileName in fileNames)
            {
                if (!GetPlacement(out Point3d position, out double scale, out double rotation))
                    return;
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    BlockTable blocks = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                    string name = Path.GetFileNameWithoutExtension(fileName);
                    for (int i = 1; blocks.Has(name); i++)
                        name = Path.GetFileNameWithoutExtension(fileName) + "(" + i + ")";
                    ObjectId xrefId = db.AttachXref(fileName, name);
                    BlockReference reference = new BlockReference(position, xrefId);
                    reference.SetDatabaseDefaults(db);
                    reference.ScaleFactors = new Scale3d(scale);
                    reference.Rotation = rotation;
                    BlockTableRecord space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                    space.AppendEntity(reference);
                    tr.AddNewlyCreatedDBObject(reference, true);
                    tr.Commit();
                }
            }
        }

        /// <summary>
        /// Clips an image: ON or OFF shows or hides its clip, Delete removes the clip, New takes a
        /// rectangle of two corners as the new boundary.
        /// </summary>
        public static void ImageClip(ObjectId imageId)
        {
            Editor ed = CurrentEditor;
            PromptKeywordOptions options = new PromptKeywordOptions("\nEnter image clipping option [ON/OFF/Delete/New boundary]", "ON OFF Delete New");
            options.Keywords.Default = "New";
            PromptResult option = ed.GetKeywords(options);
            if (option.Status != PromptStatus.OK)
                return;
            Point3d first = Point3d.Origin, second = Point3d.Origin;
            if (option.StringResult == "New")
            {
                PromptPointResult p1 = ed.GetPoint("\nSpecify first corner point:");
                if (p1.Status != PromptStatus.OK)
                    return;
                PromptPointResult p2 = ed.GetCorner("\nSpecify opposite corner point:", p1.Value);
                if (p2.Status != PromptStatus.OK)
                    return;
                first = p1.Value;
                second = p2.Value;
            }
            using (Transaction tr = imageId.Database.TransactionManager.StartTransaction())
            {
                RasterImage image = (RasterImage)tr.GetObject(imageId, OpenMode.ForWrite);
                switch (option.StringResult)
                {
                    case "ON":
                        image.IsClipped = true;
                        break;
                    case "OFF":
                        image.IsClipped = false;
                        break;
                    case "Delete":
                        image.IsClipped = false;
                        image.SetClipBoundary(ClipBoundaryType.Rectangle, ImageCorners(image, image.Orientation.Origin, image.Orientation.Origin + image.Orientation.Xaxis + image.Orientation.Yaxis));
                        break;
                    default:
                        image.SetClipBoundary(ClipBoundaryType.Rectangle, ImageCorners(image, first, second));
                        image.IsClipped = true;
                        break;
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// Sets brightness, contrast and fade (0 to 100) of the images, offering the first one's
        /// values as defaults.
        /// </summary>
        public static void ImageAdjust(ObjectId[] imageIds)
        {
            if (imageIds == null || imageIds.Length == 0)
                return;
            Editor ed = CurrentEditor;
            Database db = imageIds[0].Database;
            int brightness, contrast, fade;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                RasterImage first = (RasterImage)tr.GetObject(imageIds[0], OpenMode.ForRead);
                brightness = first.Brightness;
                contrast = first.Contrast;
                fade = first.Fade;
                tr.Commit();
            }
            if (!GetPercent(ed, "\nEnter brightness value (0-100)", ref brightness) || !GetPercent(ed, "\nEnter contrast value (0-100)", ref contrast) || !GetPercent(ed, "\nEnter fade value (0-100)", ref fade))
                return;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in imageIds)
                {
                    RasterImage image = (RasterImage)tr.GetObject(id, OpenMode.ForWrite);
                    image.Brightness = (sbyte)brightness;
                    image.Contrast = (sbyte)contrast;
                    image.Fade = (sbyte)fade;
                }
                tr.Commit();
            }
        }

        private static bool GetPercent(Editor ed, string message, ref int value)
        {
            PromptIntegerOptions options = new PromptIntegerOptions(message);
            options.DefaultValue = value;
            options.UseDefaultValue = true;
            options.LowerLimit = 0;
            options.UpperLimit = 100;
            PromptIntegerResult result = ed.GetInteger(options);
            if (result.Status != PromptStatus.OK)
                return false;
            value = result.Value;
            return true;
        }

        /// <summary>
        /// The insertion point, scale factor and rotation angle of an attachment, asked in turn.
        /// </summary>
        private static bool GetPlacement(out Point3d position, out double scale, out double rotation)
        {
            Editor ed = CurrentEditor;
            position = Point3d.Origin;
            scale = 1.0;
            rotation = 0.0;
            PromptPointResult point = ed.GetPoint("\nSpecify insertion point:");
            if (point.Status != PromptStatus.OK)
                return false;
            position = point.Value;
            PromptDoubleOptions scaleOptions = new PromptDoubleOptions("\nSpecify scale factor");
            scaleOptions.DefaultValue = 1.0;
            scaleOptions.UseDefaultValue = true;
            scaleOptions.AllowZero = false;
            scaleOptions.AllowNegative = false;
            PromptDoubleResult scaleResult = ed.GetDouble(scaleOptions);
            if (scaleResult.Status != PromptStatus.OK)
                return false;
            scale = scaleResult.Value;
            PromptAngleOptions angleOptions = new PromptAngleOptions("\nSpecify rotation angle");
            angleOptions.DefaultValue = 0.0;
            angleOptions.UseDefaultValue = true;
            angleOptions.BasePoint = position;
            angleOptions.UseBasePoint = true;
            PromptDoubleResult angle = ed.GetAngle(angleOptions);
            if (angle.Status != PromptStatus.OK)
                return false;
            rotation = angle.Value;
            return true;
        }

        /// <summary>
        /// The rectangle of two drawing points in the image's pixel coordinates (origin at the lower
        /// left, one unit per pixel).
        /// </summary>
        private static Point2dCollection ImageCorners(RasterImage image, Point3d a, Point3d b)
        {
            CoordinateSystem3d cs = image.Orientation;
            Vector2d size = image.ImageSize(true);
            Point2d Pixel(Point3d p)
            {
                Vector3d d = p - cs.Origin;
                return new Point2d(d.DotProduct(cs.Xaxis) / cs.Xaxis.DotProduct(cs.Xaxis) * size.X, d.DotProduct(cs.Yaxis) / cs.Yaxis.DotProduct(cs.Yaxis) * size.Y);
            }
            Point2d p1 = Pixel(a), p2 = Pixel(b);
            Point2dCollection corners = new Point2dCollection();
            corners.Add(new Point2d(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y)));
            corners.Add(new Point2d(Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y)));
            return corners;
        }
    }
}
