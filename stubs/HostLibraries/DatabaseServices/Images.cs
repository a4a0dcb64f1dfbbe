// Stand-in for the host database's raster images and underlays: image definitions (the file, its
// pixel size read from the file's header) and images placed by an origin and two axes; underlay
// definitions (a sheet, page or model of a DWF, DGN or PDF file) and their references (placed,
// scaled, rotated, clipped, faded, with their layers on or off); and the underlay hosts that read
// what sheets a file has: a PDF's pages, a DWF package's sheets with their paper sizes; a DGN file
// is checked to be a design file, and its model list is a plain stand-in (one default model).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum ClipBoundaryType { Invalid = 0, Rectangle = 1, Poly = 2 }

    [Wrapper("AcDbRasterImageDef"), DxfName("IMAGEDEF")]
    public class RasterImageDef : DBObject
    {
        public RasterImageDef() { }

        public string SourceFileName { get; set; } = "";
        public string ActiveFileName => SourceFileName;
        public bool IsLoaded { get; private set; }
        public Vector2d Size { get; private set; }
        public Vector2d ResolutionMMPerPixel { get; set; } = new Vector2d(1, 1);

        /// <summary>Reads the image's pixel size from its file (PNG, GIF, BMP, JPEG headers).</summary>
        public void Load()
        {
            string path = HostApplicationServices.Current.FindFile(SourceFileName, Database, FindFileHint.EmbeddedImageFile);
            byte[] b = File.ReadAllBytes(path);
            int w = 0, h = 0;
            if (b.Length > 24 && b[0] == 0x89 && b[1] == 'P') { w = Be(b, 16); h = Be(b, 20); }
            else if (b.Length > 10 && b[0] == 'G' && b[1] == 'I') { w = b[6] | b[7] << 8; h = b[8] | b[9] << 8; }
            else if (b.Length > 26 && b[0] == 'B' && b[1] == 'M') { w = BitConverter.ToInt32(b, 18); h = Math.Abs(BitConverter.ToInt32(b, 22)); }
            else if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8)
                for (int i = 2; i + 9 < b.Length;)
                {
                    if (b[i] != 0xFF) { i++; continue; }
                    int marker = b[i + 1], len = b[i + 2] << 8 | b[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC) { h = b[i + 5] << 8 | b[i + 6]; w = b[i + 7] << 8 | b[i + 8]; break; }
                    i += 2 + len;
                }
            if (w <= 0 || h <= 0) throw new Runtime.Exception(ErrorStatus.InvalidInput, "Not an image the stand-in can read: " + SourceFileName);
            Size = new Vector2d(w, h);
            IsLoaded = true;
        }

        private static int Be(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];

        public void Unload(bool modifyDatabase) => IsLoaded = false;

        public static ObjectId GetImageDictionary(Database database)
        {
            var nod = (DBDictionary)database.NamedObjectsDictionaryId.Target;
            return nod.Contains("ACAD_IMAGE_DICT") ? nod.GetAt("ACAD_IMAGE_DICT") : ObjectId.Null;
        }

        public static ObjectId CreateImageDictionary(Database database)
        {
            ObjectId id = GetImageDictionary(database);
            return id.IsNull ? ((DBDictionary)database.NamedObjectsDictionaryId.Target).SetAt("ACAD_IMAGE_DICT", new DBDictionary()) : id;
        }
    }

    /// <summary>What images and underlays share: a plane placement and a clip boundary.</summary>
    public abstract class PlacedImage : Entity
    {
        internal Point2dCollection m_clip = new Point2dCollection();
        protected PlacedImage() { }

        public bool IsClipped { get; set; }
        public ClipBoundaryType ClipBoundaryType { get; private set; } = ClipBoundaryType.Rectangle;
        public Point2dCollection GetClipBoundary() { var c = new Point2dCollection(); c.AddRange(m_clip); return c; }

        public void SetClipBoundary(ClipBoundaryType type, Point2dCollection clipBoundary)
        {
            m_clip = new Point2dCollection();
            if (type == ClipBoundaryType.Rectangle && clipBoundary.Count == 2)
            {
                Point2d a = clipBoundary[0], b = clipBoundary[1];
                m_clip.AddRange(new[] { a, new Point2d(b.X, a.Y), b, new Point2d(a.X, b.Y) });
            }
            else m_clip.AddRange(clipBoundary);
            ClipBoundaryType = type;
        }

        /// <summary>From the boundary's own coordinates to WCS.</summary>
        internal abstract Matrix3d BoundaryToWorld { get; }
        /// <summary>The full outline in the boundary's own coordinates.</summary>
        internal abstract Point2d[] FullOutline { get; }

        protected internal override bool SubWorldDraw(WorldDraw wd)
        {
            var pts = new Point3dCollection();
            Point2d[] outline = IsClipped && m_clip.Count >= 3 ? m_clip.ToArray() : FullOutline;
            foreach (Point2d p in outline) pts.Add(Geo.P3(p, 0).TransformBy(BoundaryToWorld));
            if (pts.Count > 0) pts.Add(pts[0]);
            wd.Geometry.Polyline(pts, Geo.TransformNormal(Vector3d.ZAxis, BoundaryToWorld), IntPtr.Zero);
            return true;
        }
    }

    [Wrapper("AcDbRasterImage"), DxfName("IMAGE")]
    public class RasterImage : PlacedImage
    {
        public RasterImage() { }

        public ObjectId ImageDefId { get; set; }
        public ObjectId ReactorId { get; private set; }
        public Point3d Origin { get; set; }
        public Vector3d U { get; set; } = Vector3d.XAxis;
        public Vector3d V { get; set; } = Vector3d.YAxis;
        public sbyte Brightness { get; set; } = 50;
        public sbyte Contrast { get; set; } = 50;
        public sbyte Fade { get; set; }
        public bool ShowImage { get; set; } = true;
        public double Width => U.Length;
        public double Height => V.Length;
        public string Path => ImageDefId.Target is RasterImageDef d ? d.SourceFileName : "";

        public CoordinateSystem3d Orientation
        {
            get => new CoordinateSystem3d(Origin, U, V);
            set { Origin = value.Origin; U = value.Xaxis; V = value.Yaxis; }
        }

        public Vector2d ImageSize(bool bGetCachedValue) => ImageDefId.Target is RasterImageDef d ? d.Size : new Vector2d(1, 1);
        public void AssociateRasterDef(RasterImageDef imageDef) { ImageDefId = imageDef.ObjectId; }

        /// <summary>Pixel coordinates (one unit a pixel, origin lower left) to WCS.</summary>
        internal override Matrix3d BoundaryToWorld
        {
            get
            {
                Vector2d s = ImageSize(true);
                Vector3d u = U / s.X, v = V / s.Y;
                return Matrix3d.AlignCoordinateSystem(Geo.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis, Origin, u, v, u.CrossProduct(v).GetNormal());
            }
        }

        internal override Point2d[] FullOutline { get { Vector2d s = ImageSize(true); return new[] { new Point2d(0, 0), new Point2d(s.X, 0), new Point2d(s.X, s.Y), new Point2d(0, s.Y) }; } }

        public override void TransformBy(Matrix3d transform)
        {
            Origin = Origin.TransformBy(transform);
            U = U.TransformBy(transform);
            V = V.TransformBy(transform);
        }
    }

    /// <summary>Ids of what a file holds (a sheet, page or model), with its extents and units.</summary>
    public class UnderlayItem
    {
        internal UnderlayItem(string name, Extents2d extents, UnitsValue units) { Name = name; Extents = extents; Units = units; }
        public string Name { get; }
        public Extents2d Extents { get; }
        public UnitsValue Units { get; }
        public System.Drawing.Bitmap Thumbnail => null;
    }

    /// <summary>An opened underlay file and its items.</summary>
    public class UnderlayFile
    {
        private readonly List<UnderlayItem> m_items;
        internal UnderlayFile(string fileName, List<UnderlayItem> items) { FileName = fileName; m_items = items; }
        public string FileName { get; }
        public int ItemCount => m_items.Count;
        public UnderlayItem GetItem(int index) => m_items[index];
        public UnderlayItem GetItem(string name) => m_items.Find(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));
        public UnderlayItem[] Items => m_items.ToArray();
    }

    /// <summary>The reader of one kind of underlay file: what sheets a DWF has, what pages a PDF has, the models of a DGN.</summary>
    public abstract class UnderlayHost
    {
        public static UnderlayHost DwfHost { get; } = new DwfFileHost();
        public static UnderlayHost PdfHost { get; } = new PdfFileHost();
        public static UnderlayHost DgnDocHost { get; } = new DgnFileHost();

        public UnderlayFile GetFile(string fullPath, string password)
        {
            if (!File.Exists(fullPath)) throw new Runtime.Exception(ErrorStatus.FileNotFound, fullPath);
            try { return new UnderlayFile(fullPath, ReadItems(File.ReadAllBytes(fullPath))); }
            catch (System.Exception e) when (!(e is Runtime.Exception)) { throw new Runtime.Exception(ErrorStatus.UnderlayFileSystemError, e.Message); }
        }

        internal abstract List<UnderlayItem> ReadItems(byte[] file);
        /// <summary>The layers of a file (the PDF host's optional content groups); none for the others.</summary>
        internal virtual UnderlayLayer[] ReadLayers(byte[] file) => new UnderlayLayer[0];
    }

    /// <summary>PDF: one item per page (its media box, in inches), pages found in the file's objects and its compressed object streams.</summary>
    internal sealed class PdfFileHost : UnderlayHost
    {
        internal override List<UnderlayItem> ReadItems(byte[] file) => PdfFile.ReadPages(file);
        internal override UnderlayLayer[] ReadLayers(byte[] file) => PdfFile.ReadLayers(file);
    }

    /// <summary>DWF (a zip package): one item per plot section its manifest names, its paper's size and units
    /// (inches or millimetres) read from the section's descriptor.</summary>
    internal sealed class DwfFileHost : UnderlayHost
    {
        internal override List<UnderlayItem> ReadItems(byte[] file)
        {
            var items = new List<UnderlayItem>();
            using (var zip = new ZipArchive(new MemoryStream(file), ZipArchiveMode.Read))
                foreach (XElement section in Named(Xml(zip, "manifest.xml"), "Section").Where(e => (string)e.Attribute("type") == "com.autodesk.dwf.ePlot"))
                {
                    string descriptor = Named(section, "Resource").Where(e => (string)e.Attribute("role") == "descriptor").Select(e => (string)e.Attribute("href")).FirstOrDefault();
                    XElement paper = Named(Xml(zip, descriptor), "Paper").FirstOrDefault() ?? throw new Runtime.Exception(ErrorStatus.InvalidInput, "No paper in the DWF sheet " + (string)section.Attribute("title"));
                    string units = (string)paper.Attribute("units");
                    items.Add(new UnderlayItem((string)section.Attribute("title") ?? "Sheet" + (items.Count + 1), Geo.E2(0, 0, (double)paper.Attribute("width"), (double)paper.Attribute("height")),
                        units == "mm" ? UnitsValue.Millimeters : units == "in" ? UnitsValue.Inches : UnitsValue.Undefined));
                }
            if (items.Count == 0) throw new Runtime.Exception(ErrorStatus.InvalidInput, "No sheets found in the DWF package");
            return items;
        }

        /// <summary>The XML of a file in a zip package (its name matched with either slash), or null.</summary>
        private static XDocument Xml(ZipArchive zip, string name)
        {
            ZipArchiveEntry entry = zip.Entries.FirstOrDefault(e => string.Equals(e.FullName.Replace('\\', '/'), name?.Replace('\\', '/'), StringComparison.OrdinalIgnoreCase));
            if (entry == null) return null;
            using (Stream s = entry.Open()) return XDocument.Load(s);
        }

        private static IEnumerable<XElement> Named(XContainer x, string localName) => x?.Descendants().Where(e => e.Name.LocalName == localName) ?? Enumerable.Empty<XElement>();
    }

    /// <summary>DGN: a V7 design file (its first element the type-9 control block) or a V8 one (a compound
    /// document); another file is refused. The stand-in reads no models of its own: a file's one model is its default model.</summary>
    internal sealed class DgnFileHost : UnderlayHost
    {
        internal override List<UnderlayItem> ReadItems(byte[] file)
        {
            bool v7 = file.Length >= 4 && (file[0] == 0x08 || file[0] == 0xC8) && file[1] == 0x09 && file[2] == 0xFE && file[3] == 0x02;
            bool v8 = file.Length >= 8 && BitConverter.ToUInt64(file, 0) == 0xE11AB1A1E011CFD0;
            if (!v7 && !v8) throw new Runtime.Exception(ErrorStatus.InvalidInput, "Not a design file");
            return new List<UnderlayItem> { new UnderlayItem("Default", Geo.E2(0, 0, 0, 0), UnitsValue.Undefined) };
        }
    }

    /// <summary>A file and the item of it an underlay shows; kept in the named objects dictionary under its kind's key.</summary>
    [Wrapper("AcDbUnderlayDefinition")]
    public abstract class UnderlayDefinition : DBObject
    {
        protected UnderlayDefinition() { }

        public string SourceFileName { get; set; } = "";
        public string ActiveFileName => SourceFileName;
        public string ItemName { get; set; } = "";
        public bool Loaded { get; private set; }
        internal abstract UnderlayHost Host { get; }

        public UnderlayItem UnderlayItem
        {
            get
            {
                UnderlayFile f = Host.GetFile(HostApplicationServices.Current.FindFile(SourceFileName, Database, FindFileHint.UnderlayFile), null);
                return (ItemName.Length > 0 ? f.GetItem(ItemName) : f.ItemCount > 0 ? f.GetItem(0) : null) ?? throw new Runtime.Exception(ErrorStatus.KeyNotFound, ItemName);
            }
        }

        internal UnderlayLayer[] ReadLayers() => Host.ReadLayers(File.ReadAllBytes(HostApplicationServices.Current.FindFile(SourceFileName, Database, FindFileHint.UnderlayFile)));

        public void Load(string password) { _ = UnderlayItem; Loaded = true; }
        public void Unload() => Loaded = false;

        /// <summary>The named-objects dictionary key under which definitions of a kind are kept.</summary>
        public static string GetDictionaryKey(Type objectType)
        {
            if (objectType == typeof(DwfDefinition)) return "ACAD_DWFDEFINITIONS";
            if (objectType == typeof(DgnDefinition)) return "ACAD_DGNDEFINITIONS";
            if (objectType == typeof(PdfDefinition)) return "ACAD_PDFDEFINITIONS";
            throw new Runtime.Exception(ErrorStatus.InvalidInput, objectType?.Name);
        }
    }

    [Wrapper("AcDbDwfDefinition"), DxfName("DWFDEFINITION")]
    public class DwfDefinition : UnderlayDefinition { public DwfDefinition() { } internal override UnderlayHost Host => UnderlayHost.DwfHost; }
    [Wrapper("AcDbDgnDefinition"), DxfName("DGNDEFINITION")]
    public class DgnDefinition : UnderlayDefinition { public DgnDefinition() { } internal override UnderlayHost Host => UnderlayHost.DgnDocHost; }
    [Wrapper("AcDbPdfDefinition"), DxfName("PDFDEFINITION")]
    public class PdfDefinition : UnderlayDefinition { public PdfDefinition() { } internal override UnderlayHost Host => UnderlayHost.PdfHost; }

    /// <summary>A layer of an underlay: its name and whether it is shown.</summary>
    public struct UnderlayLayer
    {
        public UnderlayLayer(string name, UnderlayLayerState state) { Name = name; State = state; }
        public string Name { get; }
        public UnderlayLayerState State { get; }
    }

    public enum UnderlayLayerState { Off = 0, On = 1 }

    [Wrapper("AcDbUnderlayReference")]
    public abstract class UnderlayReference : PlacedImage
    {
        public const int DefaultFade = 25, DefaultContrast = 20, FadeLowerLimit = 0, FadeUpperLimit = 80, ContrastLowerLimit = 20, ContrastUpperLimit = 100;
        private int m_fade = DefaultFade, m_contrast = DefaultContrast;
        private List<UnderlayLayer> m_layers = new List<UnderlayLayer>();

        protected UnderlayReference() { }

        public ObjectId DefinitionId { get; set; }
        public Point3d Position { get; set; }
        public Scale3d ScaleFactors { get; set; } = new Scale3d(1, 1, 1);
        public double Rotation { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public bool Monochrome { get; set; }
        public bool IsOn { get; set; } = true;
        public bool IsClipInverted { get; set; }
        public int Fade { get => m_fade; set => m_fade = Check(value, FadeLowerLimit, FadeUpperLimit); }
        public int Contrast { get => m_contrast; set => m_contrast = Check(value, ContrastLowerLimit, ContrastUpperLimit); }
        private static int Check(int v, int lo, int hi) => v < lo || v > hi ? throw new Runtime.Exception(ErrorStatus.InvalidInput, v + " is out of " + lo + ".." + hi) : v;

        /// <summary>The layers of the definition's file, read when first asked for; their states are the reference's own.</summary>
        private List<UnderlayLayer> Layers
        {
            get
            {
                if (m_layers.Count == 0 && DefinitionId.Target is UnderlayDefinition d)
                    try { m_layers = new List<UnderlayLayer>(d.ReadLayers()); } catch (System.Exception) { }
                return m_layers;
            }
        }

        public int UnderlayLayerCount => Layers.Count;
        public UnderlayLayer GetUnderlayLayer(int index) => Layers[index];
        public void SetUnderlayLayer(int index, UnderlayLayer layer) => Layers[index] = layer;

        /// <summary>Item units (its extents' coordinates) to WCS: scaled, rotated, into the normal's plane, to the position.</summary>
        public Matrix3d Transform
        {
            get
            {
                Matrix3d ocs = Geo.Ocs(Normal);
                Vector3d x = new Vector3d(Math.Cos(Rotation), Math.Sin(Rotation), 0).TransformBy(ocs), y = new Vector3d(-Math.Sin(Rotation), Math.Cos(Rotation), 0).TransformBy(ocs);
                return Matrix3d.AlignCoordinateSystem(Geo.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis, Position, ScaleFactors.X * x, ScaleFactors.Y * y, ScaleFactors.Z * Normal);
            }
        }

        internal override Matrix3d BoundaryToWorld => Transform;

        internal override Point2d[] FullOutline
        {
            get
            {
                Extents2d e;
                try { e = DefinitionId.Target is UnderlayDefinition d ? d.UnderlayItem.Extents : Geo.E2(0, 0, 1, 1); }
                catch (Runtime.Exception) { e = Geo.E2(0, 0, 1, 1); }
                if (e.MaxPoint.X <= e.MinPoint.X) e = Geo.E2(0, 0, 1, 1);
                return new[] { e.MinPoint, new Point2d(e.MaxPoint.X, e.MinPoint.Y), e.MaxPoint, new Point2d(e.MinPoint.X, e.MaxPoint.Y) };
            }
        }

        public override void TransformBy(Matrix3d transform)
        {
            Matrix3d t = transform * Transform;
            Vector3d x = Vector3d.XAxis.TransformBy(t), y = Vector3d.YAxis.TransformBy(t), z = Vector3d.ZAxis.TransformBy(t);
            Position = Geo.Origin.TransformBy(t);
            Normal = Geo.TransformNormal(Vector3d.ZAxis, t);
            ScaleFactors = new Scale3d(x.Length, y.Length, z.Length);
            Rotation = Geo.AngleInOcs(x, Normal);
        }
    }

    [Wrapper("AcDbDwfReference"), DxfName("DWFUNDERLAY")]
    public class DwfReference : UnderlayReference { public DwfReference() { } }
    [Wrapper("AcDbDgnReference"), DxfName("DGNUNDERLAY")]
    public class DgnReference : UnderlayReference { public DgnReference() { } }
    [Wrapper("AcDbPdfReference"), DxfName("PDFUNDERLAY")]
    public class PdfReference : UnderlayReference { public PdfReference() { } }

    /// <summary>A polygon that hides what is drawn under it (drawn by its frame).</summary>
    [Wrapper("AcDbWipeout"), DxfName("WIPEOUT")]
    public class Wipeout : RasterImage
    {
        public Wipeout() { }
        public void SetFrom(Point2dCollection points, Vector3d normal)
        {
            var e = new Extents3d();
            foreach (Point2d p in points) e.AddPoint(Geo.P3(p, 0));
            Origin = e.MinPoint; U = new Vector3d(e.MaxPoint.X - e.MinPoint.X, 0, 0); V = new Vector3d(0, e.MaxPoint.Y - e.MinPoint.Y, 0);
            var clip = new Point2dCollection();
            foreach (Point2d p in points) clip.Add(new Point2d(U.X == 0 ? 0 : (p.X - e.MinPoint.X) / U.X, V.Y == 0 ? 0 : (p.Y - e.MinPoint.Y) / V.Y));
            SetClipBoundary(ClipBoundaryType.Poly, clip);
            IsClipped = true;
        }
    }
}
