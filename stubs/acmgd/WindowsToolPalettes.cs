// Stand-in for the native tool-palette catalog library (AcTc*: the manager, schemes, catalog
// sets, catalog items with their children, tools, stock tools, images and image lists). Catalogs
// are trees of items in memory; they are saved to and loaded from catalog files (*.atc, a plain
// XML tree of the items) in the tool palette folder: the TOOLPALETTEPATH system variable, or
// ToolPalette under the user's local application data.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.AutoCAD.Windows.ToolPalette;
using StandIn;

namespace AcTc
{
    internal enum AccessRight { ReadOnlyFile = 4, ReadWrite = 2, Read = 1 }
    internal enum ImageType { }
    internal enum ItemOption { }
    internal enum ImageOption { }
    internal enum CatalogItemType { }
    internal enum ToolType { }
}

internal unsafe partial struct AcTcCatalogItem { }
internal unsafe partial struct AcTcCatalog { }
internal unsafe partial struct AcTcCategory { }
internal unsafe partial struct AcTcPackage { }
internal unsafe partial struct AcTcTool { }
internal unsafe partial struct AcTcStockTool { }
internal unsafe partial struct AcTcImage { }
internal unsafe partial struct AcTcImageList { }
internal unsafe partial struct AcTcScheme { }
internal unsafe partial struct AcTcCatalogSet { }
internal unsafe partial struct AcTcManager { }

namespace StandIn.ToolPalettes
{
    internal sealed class TcImage
    {
        internal ImageType Type = ImageType.Bitmap, SaveType = ImageType.Bitmap;
        internal Bitmap Bitmap;
    }

    internal sealed class TcImageList
    {
        internal readonly List<TcImage> Images = new List<TcImage>();
        internal uint Options;
    }

    /// <summary>A catalog item; its type says whether it is a catalog, palette, tool …</summary>
    internal sealed class TcItem
    {
        internal CatalogItemType Type;
        internal Guid Id = Guid.NewGuid();
        internal string Name = "";
        internal CatalogTypeFlags Set = CatalogTypeFlags.Catalog;
        internal string SourceFile, LinkFile;
        internal bool LinkLoaded, Refresh, AutoRefresh;
        internal int AccessRight = (int)Autodesk.AutoCAD.Windows.ToolPalette.AccessRight.ReadWrite;
        internal uint Options;
        internal TcItem Parent;
        internal readonly List<TcItem> Children = new List<TcItem>();
        internal TcImageList Images;
        internal TcImage Overlay;
        internal readonly List<string> TargetProducts = new List<string>();
        internal ToolType ToolType;
        internal TcItem StockTool, ShapePackage, CurrentShape;
        internal bool FlyoutEnabled;

        internal TcItem Root => Parent == null ? this : Parent.Root;

        internal IEnumerable<TcItem> All => new[] { this }.Concat(Children.SelectMany(c => c.All));

        internal XElement ToXml() => new XElement("Item",
            new XAttribute("Type", Type), new XAttribute("Id", Id), new XAttribute("Name", Name),
            new XAttribute("Access", AccessRight), new XAttribute("Options", Options),
            new XAttribute("ToolType", ToolType), new XAttribute("Flyout", FlyoutEnabled),
            StockTool == null ? null : new XAttribute("StockTool", StockTool.Id),
            LinkFile == null ? null : new XAttribute("Link", LinkFile),
            Children.Select(c => c.ToXml()));

        internal static TcItem FromXml(XElement e, Dictionary<TcItem, Guid> stockRefs)
        {
            TcItem item = new TcItem
            {
                Type = (CatalogItemType)Enum.Parse(typeof(CatalogItemType), (string)e.Attribute("Type")),
                Id = (Guid)e.Attribute("Id"),
                Name = (string)e.Attribute("Name") ?? "",
                AccessRight = (int?)e.Attribute("Access") ?? (int)Autodesk.AutoCAD.Windows.ToolPalette.AccessRight.ReadWrite,
                Options = (uint?)e.Attribute("Options") ?? 0,
                ToolType = (ToolType)Enum.Parse(typeof(ToolType), (string)e.Attribute("ToolType") ?? "Unknown"),
                FlyoutEnabled = (bool?)e.Attribute("Flyout") ?? false,
                LinkFile = (string)e.Attribute("Link"),
            };
            if (e.Attribute("StockTool") != null)
                stockRefs[item] = (Guid)e.Attribute("StockTool");
            foreach (XElement child in e.Elements("Item"))
            {
                TcItem c = FromXml(child, stockRefs);
                c.Parent = item;
                item.Children.Add(c);
            }
            return item;
        }
    }

    /// <summary>A list of catalogs of one or more kinds, as the manager or a scheme holds them.</summary>
    internal sealed class TcCatalogSet
    {
        internal readonly List<TcItem> Items = new List<TcItem>();
        internal TcScheme Scheme;
        internal CatalogTypeFlags Kinds;
        internal string Folder;

        /// <summary>Every catalog file of the folder whose kind is asked for.</summary>
        internal bool Load(CatalogTypeFlags kinds)
        {
            Unload(kinds);
            if (!Directory.Exists(Folder))
                return true;
            List<TcItem> loaded = new List<TcItem>();
            Dictionary<TcItem, Guid> stockRefs = new Dictionary<TcItem, Guid>();
            foreach (string file in Directory.GetFiles(Folder, "*.atc").OrderBy(f => f, StringComparer.Ordinal))
            {
                XElement root = XDocument.Load(file).Root;
                CatalogTypeFlags set = (CatalogTypeFlags)Enum.Parse(typeof(CatalogTypeFlags), (string)root.Attribute("Set"));
                if ((set & kinds) == 0)
                    continue;
                TcItem catalog = TcItem.FromXml(root.Element("Item"), stockRefs);
                catalog.Set = set;
                catalog.SourceFile = file;
                loaded.Add(catalog);
            }
            Items.AddRange(loaded);
            List<TcItem> stock = TcManager.Instance.StockToolCatalogs.Items.SelectMany(c => c.All).ToList();
            foreach (KeyValuePair<TcItem, Guid> r in stockRefs)
                r.Key.StockTool = stock.FirstOrDefault(s => s.Id == r.Value);
            return true;
        }

        internal bool Unload(CatalogTypeFlags kinds)
        {
            Items.RemoveAll(c => (c.Set & kinds) != 0);
            return true;
        }

        /// <summary>Each catalog goes back to its own file, a new one to {id}.atc in the folder.</summary>
        internal bool Save(CatalogTypeFlags kinds)
        {
            Directory.CreateDirectory(Folder);
            foreach (TcItem catalog in Items.Where(c => (c.Set & kinds) != 0))
            {
                catalog.SourceFile = catalog.SourceFile ?? Path.Combine(Folder, catalog.Id.ToString("B") + ".atc");
                new XDocument(new XElement("Catalog", new XAttribute("Set", catalog.Set), catalog.ToXml())).Save(catalog.SourceFile);
            }
            return true;
        }
    }

    internal sealed class TcScheme
    {
        internal string Name = "";
        internal readonly Dictionary<CatalogTypeFlags, TcCatalogSet> Sets = new Dictionary<CatalogTypeFlags, TcCatalogSet>();

        internal TcCatalogSet Set(CatalogTypeFlags kinds)
        {
            if (!Sets.TryGetValue(kinds, out TcCatalogSet set))
                Sets[kinds] = set = new TcCatalogSet { Scheme = this, Kinds = kinds, Folder = Path.Combine(TcManager.Folder, Name) };
            return set;
        }
    }

    internal sealed class TcManager
    {
        internal static readonly TcManager Instance = new TcManager();
        internal readonly TcCatalogSet Catalogs = new TcCatalogSet { Kinds = CatalogTypeFlags.Catalog };
        internal readonly TcCatalogSet StockToolCatalogs = new TcCatalogSet { Kinds = CatalogTypeFlags.StockToolCatalog };
        internal readonly TcCatalogSet ShapeCatalogs = new TcCatalogSet { Kinds = CatalogTypeFlags.ShapeCatalog };
        internal readonly List<TcScheme> Schemes = new List<TcScheme>();

        internal static string Folder =>
            HostCore.GetVariable("TOOLPALETTEPATH") as string is string path && path.Length > 0
                ? path.Split(';')[0]
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ToolPalette");

        internal IEnumerable<TcCatalogSet> Sets(CatalogTypeFlags kinds)
        {
            if ((kinds & CatalogTypeFlags.StockToolCatalog) != 0)
                yield return StockToolCatalogs;
            if ((kinds & CatalogTypeFlags.Catalog) != 0)
                yield return Catalogs;
            if ((kinds & CatalogTypeFlags.ShapeCatalog) != 0)
                yield return ShapeCatalogs;
        }

        internal bool Load(uint kinds) => Sets((CatalogTypeFlags)kinds).All(s => { s.Folder = Folder; return s.Load(s.Kinds); });

        internal bool Unload(uint kinds) => Sets((CatalogTypeFlags)kinds).All(s => s.Unload(s.Kinds));

        internal bool Save(uint kinds) => Sets((CatalogTypeFlags)kinds).All(s => { s.Folder = Folder; return s.Save(s.Kinds); });
    }
}

namespace Autodesk.AutoCAD.Windows.ToolPalette
{
    using StandIn.ToolPalettes;

    internal static unsafe partial class Module1
    {
        private static TcItem I(void* p) => Native.Get<TcItem>(p);
        private static AcTcCatalogItem* P(TcItem item) => (AcTcCatalogItem*)Native.ToPointer(item);
        private static TcImage Img(AcTcImage* p) => Native.Get<TcImage>(p);
        private static TcImageList L(AcTcImageList* p) => Native.Get<TcImageList>(p);
        private static TcCatalogSet S(AcTcCatalogSet* p) => Native.Get<TcCatalogSet>(p);
        private static TcScheme Sc(AcTcScheme* p) => Native.Get<TcScheme>(p);
        private static TcManager M(AcTcManager* p) => Native.Get<TcManager>(p);
        private static int B(bool value) => value ? 1 : 0;

        internal static int GetType(AcTcCatalogItem* p) => (int)I(p).Type;
        internal static Guid GetID(AcTcCatalogItem* p) => I(p).Id;
        internal static string GetName(AcTcScheme* p) => Sc(p).Name;

        // Catalog items
        internal static int dkf(AcTcCatalogItem* p) => B(I(p).Children.Count > 0);
        internal static int dkc(AcTcCatalogItem* p) => I(p).AccessRight;
        internal static bool dkb(AcTcCatalogItem* p, AcTc.AccessRight value) { I(p).AccessRight = (int)value; return true; }
        internal static int dka(AcTcCatalogItem* p) => B(I(p).AccessRight != (int)AccessRight.ReadWrite);
        internal static AcTcCatalogItem* dis(AcTcCatalogItem* p) => P(I(p).Root);
        internal static AcTcScheme* dir(AcTcCatalogItem* p)
        {
            TcItem root = I(p).Root;
            TcScheme scheme = TcManager.Instance.Schemes.FirstOrDefault(s => s.Sets.Values.Any(set => set.Items.Contains(root)));
            return scheme == null ? null : (AcTcScheme*)Native.ToPointer(scheme);
        }
        internal static AcTcCatalogItem* diq(AcTcCatalogItem* p) => I(p).Parent == null ? null : P(I(p).Parent);
        internal static void dip(AcTcCatalogItem* p, AcTcCatalogItem* parent) => I(p).Parent = I(parent);
        internal static int dio(AcTcCatalogItem* p) => B(I(p).Parent == null);
        internal static int din(AcTcCatalogItem* p) => B(I(p).LinkFile != null);
        internal static int dim(AcTcCatalogItem* p) => B(I(p).LinkLoaded);
        internal static AcTcImageList* dil(AcTcCatalogItem* p) => (AcTcImageList*)Native.ToPointer(I(p).Images ?? (I(p).Images = new TcImageList()));
        internal static int dif(AcTcCatalogItem* p) => B(I(p).Refresh);
        internal static void die(AcTcCatalogItem* p, int value) => I(p).Refresh = value != 0;
        internal static int did(AcTcCatalogItem* p) => B(I(p).LinkFile != null);
        internal static int dic(AcTcCatalogItem* p) => B(I(p).AutoRefresh);
        internal static void dib(AcTcCatalogItem* p, int value) => I(p).AutoRefresh = value != 0;
        internal static AcTcImage* dhr(AcTcCatalogItem* p) => I(p).Overlay == null ? null : (AcTcImage*)Native.ToPointer(I(p).Overlay);
        internal static bool dhq(AcTcCatalogItem* p, AcTcImage* image) { I(p).Overlay = Img(image); return true; }
        internal static uint dhl(AcTcCatalogItem* p) => (uint)I(p).TargetProducts.Count;
        internal static uint dkj(AcTcCatalogItem* p) => (uint)I(p).Children.Count;
        internal static uint dkj(AcTcCatalogItem* p, AcTc.CatalogItemType type) =>
            (uint)I(p).Children.Count(c => type == 0 || ((int)c.Type & (int)type) != 0);
        internal static uint dhg(AcTcCatalogItem* p) => I(p).Options;
        internal static bool dhf(AcTcCatalogItem* p, AcTc.ItemOption value) { I(p).Options = (uint)value; return true; }

        /// <summary>A link's items are read from the catalog file it names.</summary>
        internal static bool dkp(AcTcCatalogItem* p)
        {
            TcItem item = I(p);
            if (item.LinkFile == null || !File.Exists(item.LinkFile))
                return false;
            TcItem linked = TcItem.FromXml(XDocument.Load(item.LinkFile).Root.Element("Item"), new Dictionary<TcItem, Guid>());
            foreach (TcItem child in linked.Children)
            {
                child.Parent = item;
                item.Children.Add(child);
            }
            item.LinkLoaded = true;
            return true;
        }

        internal static uint dkn(AcTcCatalogItem* p, AcTcCatalogItem* child) => dkm(p, I(p).Children.Count, child);
        internal static uint dkm(AcTcCatalogItem* p, int index, AcTcCatalogItem* child)
        {
            TcItem item = I(p), c = I(child);
            c.Parent?.Children.Remove(c);
            index = Math.Max(0, Math.Min(index, item.Children.Count));
            item.Children.Insert(index, c);
            c.Parent = item;
            return (uint)index;
        }
        internal static bool dkl(AcTcCatalogItem* p, AcTcCatalogItem* child)
        {
            if (!dkk(p, child))
                return false;
            Native.Release(new IntPtr(child));
            return true;
        }
        internal static bool dkk(AcTcCatalogItem* p, AcTcCatalogItem* child)
        {
            TcItem c = I(child);
            if (!I(p).Children.Remove(c))
                return false;
            c.Parent = null;
            return true;
        }
        internal static AcTcCatalogItem* dki(AcTcCatalogItem* p, int index) => P(I(p).Children[index]);
        internal static AcTcCatalogItem* dkh(AcTcCatalogItem* p, int index, AcTc.CatalogItemType type)
        {
            List<TcItem> children = I(p).Children;
            for (int i = Math.Max(0, index + 1); i < children.Count; i++)
                if (type == 0 || ((int)children[i].Type & (int)type) != 0)
                    return P(children[i]);
            return null;
        }
        internal static bool dkg(AcTcCatalogItem* p)
        {
            foreach (TcItem child in I(p).Children.ToArray())
                dkl(p, P(child));
            return true;
        }
        internal static bool dhx(AcTcCatalogItem* p, int recursive)
        {
            foreach (TcItem item in recursive != 0 ? I(p).All : new[] { I(p) })
                item.Id = Guid.NewGuid();
            return true;
        }
        /// <summary>Images live in memory here: there is no image file to delete.</summary>
        internal static bool dhw(AcTcCatalogItem* p, int recursive) => true;
        internal static bool dhm(AcTcCatalogItem* p, int recursive) => true;
        internal static bool dhu(AcTcCatalogItem* p, int recursive)
        {
            foreach (TcItem item in recursive != 0 ? I(p).All : new[] { I(p) })
                if (item.LinkFile != null && File.Exists(item.LinkFile))
                    File.Delete(item.LinkFile);
            return true;
        }
        internal static bool dhi(AcTcCatalogItem* p, int index)
        {
            List<string> products = I(p).TargetProducts;
            if (index < 0 || index >= products.Count)
                return false;
            products.RemoveAt(index);
            return true;
        }

        // Images
        internal static int dmu(AcTcImage* p) => (int)Img(p).Type;
        internal static int dmt(AcTcImage* p) => (int)Img(p).SaveType;
        internal static bool dms(AcTcImage* p, AcTc.ImageType value) { Img(p).SaveType = (ImageType)value; return true; }
        internal static int dmr(AcTcImage* p) => B(Img(p).Bitmap != null);
        internal static bool dkz(AcTcImage* p, HBITMAP__* bitmap) { Img(p).Bitmap = System.Drawing.Image.FromHbitmap(new IntPtr(bitmap)); return true; }
        internal static bool dmx(AcTcImage* p, AcTc.ImageType type, int transparent) { Img(p).Type = (ImageType)type; return true; }
        internal static bool dmv(AcTcImage* p, HDC__* hdc, int x, int y, int cx, int cy, uint option, int transparent)
        {
            Bitmap bitmap = Img(p).Bitmap;
            if (bitmap == null)
                return false;
            using (Graphics g = Graphics.FromHdc(new IntPtr(hdc)))
                g.DrawImage(bitmap, x, y, cx, cy);
            return true;
        }

        // Image lists
        internal static uint dmo(AcTcImageList* p) => (uint)L(p).Images.Count;
        internal static uint dmn(AcTcImageList* p) => L(p).Options;
        internal static bool dmm(AcTcImageList* p, AcTc.ImageOption value) { L(p).Options = (uint)value; return true; }
        internal static AcTcImage* dmj(AcTcImageList* p, int index) => (AcTcImage*)Native.ToPointer(L(p).Images[index]);
        internal static void dmi(AcTcImageList* p, int index, AcTcImage* image) => L(p).Images[index] = Img(image);
        internal static uint dla(AcTcImageList* p, AcTcImage* image) { L(p).Images.Add(Img(image)); return (uint)L(p).Images.Count - 1; }
        internal static uint dmh(AcTcImageList* p, AcTcImage* image)
        {
            int index = L(p).Images.IndexOf(Img(image));
            return index >= 0 ? (uint)index : dla(p, image);
        }
        internal static bool dmg(AcTcImageList* p, int index) { L(p).Images.RemoveAt(index); return true; }
        internal static bool dmf(AcTcImageList* p) { L(p).Images.Clear(); return true; }
        internal static bool dme(AcTcImageList* p, int index) => L(p).Images[index].Bitmap != null;

        // Schemes and catalog sets
        internal static AcTcCatalogSet* dnp(AcTcScheme* p, uint flags) => (AcTcCatalogSet*)Native.ToPointer(Sc(p).Set((CatalogTypeFlags)flags));
        internal static bool dnn(AcTcScheme* p) => dnn(p, 3u, 1u);
        /// <summary>
        /// The load options in loadFlags are not used in this stub: the scheme's set for these
        /// kinds reloads every matching catalog file from its folder the same way each time,
        /// whereas the native scheme applies the load options it is given.
        /// </summary>
        internal static bool dnn(AcTcScheme* p, uint flags, uint loadFlags) => Sc(p).Set((CatalogTypeFlags)flags).Load((CatalogTypeFlags)flags);
        internal static bool dnm(AcTcScheme* p) => dnm(p, 3u);
        internal static bool dnm(AcTcScheme* p, uint flags) => Sc(p).Sets.Values.All(s => s.Unload((CatalogTypeFlags)flags));
        internal static bool dnl(AcTcScheme* p) => dnl(p, 3u, 1u);
        /// <summary>
        /// The save options in saveFlags are not used in this stub: every set of the scheme writes
        /// each catalog of the asked kinds as a whole, whereas the native scheme applies the save
        /// options it is given.
        /// </summary>
        internal static bool dnl(AcTcScheme* p, uint flags, uint saveFlags) => Sc(p).Sets.Values.All(s => s.Save((CatalogTypeFlags)flags));
        internal static uint dnk(AcTcManager* m) => (uint)M(m).Schemes.Count;
        internal static AcTcScheme* dnh(AcTcManager* m, int index) => (AcTcScheme*)Native.ToPointer(M(m).Schemes[index]);
        internal static bool dni(AcTcManager* m, AcTcScheme* scheme) => M(m).Schemes.Remove(Sc(scheme));
        internal static AcTcScheme* dgp(AcTcCatalogSet* p) => S(p).Scheme == null ? null : (AcTcScheme*)Native.ToPointer(S(p).Scheme);
        internal static bool dgm(AcTcCatalogSet* p) => S(p).Load(S(p).Kinds);
        /// <summary>
        /// The options argument is dropped in this stub, so this overload loads exactly as the one
        /// without options, unlike the native catalog set, which takes load options from it.
        /// </summary>
        internal static bool dgm(AcTcCatalogSet* p, uint options) => S(p).Load(S(p).Kinds);
        internal static bool dgl(AcTcCatalogSet* p) => S(p).Unload(S(p).Kinds);
        internal static bool dgk(AcTcCatalogSet* p) => S(p).Save(S(p).Kinds);
        /// <summary>
        /// The flags argument is dropped in this stub: the set always saves its own kinds, as the
        /// overload without flags does, unlike the native catalog set, which takes save options
        /// from it.
        /// </summary>
        internal static bool dgk(AcTcCatalogSet* p, uint flags) => S(p).Save(S(p).Kinds);

        // The manager's and the sets' catalog lists
        internal static uint dhd(AcTcManager* m) => (uint)M(m).StockToolCatalogs.Items.Count;
        internal static uint dhc(AcTcManager* m) => (uint)M(m).Catalogs.Items.Count;
        internal static uint dhb(AcTcCatalogSet* p) => (uint)S(p).Items.Count;
        internal static AcTcCatalogItem* dgx(AcTcManager* m, int index) => P(M(m).StockToolCatalogs.Items[index]);
        internal static AcTcCatalogItem* dgv(AcTcManager* m, int index) => P(M(m).Catalogs.Items[index]);
        internal static AcTcCatalogItem* dgq(AcTcCatalogSet* p, int index) => P(S(p).Items[index]);
        internal static void dha(AcTcManager* m, AcTcCatalogItem* item) { I(item).Set = CatalogTypeFlags.StockToolCatalog; M(m).StockToolCatalogs.Items.Add(I(item)); }
        internal static void dgz(AcTcManager* m, AcTcCatalogItem* item) { I(item).Set = CatalogTypeFlags.Catalog; M(m).Catalogs.Items.Add(I(item)); }
        internal static void dgy(AcTcCatalogSet* p, AcTcCatalogItem* item) => S(p).Items.Add(I(item));
        internal static void dgw(AcTcManager* m, int index) => M(m).StockToolCatalogs.Items.RemoveAt(index);
        internal static void dgu(AcTcCatalogSet* p, int index) => S(p).Items.RemoveAt(index);

        /// <summary>A new tool made from a stock tool: a command tool unless defaults are skipped.</summary>
        internal static AcTcTool* dod(AcTcStockTool* stock, int setDefaults)
        {
            TcItem tool = new TcItem { Type = CatalogItemType.ItemTool, StockTool = I(stock), Name = I(stock).Name };
            if (setDefaults != 0)
                tool.ToolType = ToolType.Command;
            return (AcTcTool*)Native.ToPointer(tool);
        }
    }

    public sealed partial class Tool
    {
        private static unsafe TcItem T(void* p) => Native.Get<TcItem>(p);
        private static unsafe AcTcStockTool* AcTcToolGetStockTool(AcTcTool* p) => T(p).StockTool == null ? null : (AcTcStockTool*)Native.ToPointer(T(p).StockTool);
        private static unsafe int AcTcToolGetToolType(AcTcTool* p) => (int)T(p).ToolType;
        private static unsafe bool AcTcToolSetToolType(AcTcTool* p, AcTc.ToolType type) { T(p).ToolType = (ToolType)type; return true; }
        private static unsafe int AcTcToolIsFlyoutEnabled(AcTcTool* p) => T(p).FlyoutEnabled ? 1 : 0;
        private static unsafe AcTcCatalogItem* AcTcToolGetShapePackage(AcTcTool* p) => T(p).ShapePackage == null ? null : (AcTcCatalogItem*)Native.ToPointer(T(p).ShapePackage);
        private static unsafe bool AcTcToolSetShapePackage(AcTcTool* p, AcTcCatalogItem* package) { T(p).ShapePackage = T(package); return true; }
        private static unsafe AcTcTool* AcTcToolGetCurrShape(AcTcTool* p) => T(p).CurrentShape == null ? null : (AcTcTool*)Native.ToPointer(T(p).CurrentShape);
        private static unsafe bool AcTcToolSetCurrShape(AcTcTool* p, AcTcTool* shape) { T(p).CurrentShape = T(shape); return true; }
        private static unsafe bool AcTcToolEnableFlyout(AcTcTool* p, int useFlyout) { T(p).FlyoutEnabled = useFlyout != 0; return true; }
    }

    public sealed partial class ToolPaletteManager
    {
        private static unsafe AcTcManager* AcTcGetManager() => (AcTcManager*)Native.ToPointer(TcManager.Instance);
        private static unsafe TcManager Mgr(AcTcManager* m) => Native.Get<TcManager>(m);
        private static unsafe AcTcCatalogItem* AcTcManagerShapeCatalog(AcTcManager* m) =>
            Mgr(m).ShapeCatalogs.Items.Count == 0 ? null : (AcTcCatalogItem*)Native.ToPointer(Mgr(m).ShapeCatalogs.Items[0]);
        /// <summary>
        /// The options argument is not passed on in this stub, so only the catalog kinds in flags
        /// decide what is loaded, whereas the native manager also applies the load options.
        /// </summary>
        private static unsafe bool AcTcManagerLoadCatalogs(AcTcManager* m, uint flags, uint options) => Mgr(m).Load(flags);
        private static unsafe bool AcTcManagerUnloadCatalogs(AcTcManager* m, uint flags) => Mgr(m).Unload(flags);
        /// <summary>
        /// The options argument is not passed on in this stub, so only the catalog kinds in flags
        /// decide what is saved, whereas the native manager also applies the save options.
        /// </summary>
        private static unsafe bool AcTcManagerSaveCatalogs(AcTcManager* m, uint flags, uint options) => Mgr(m).Save(flags);
    }

    internal sealed partial class CatalogItemEnumeratorImpl
    {
        private static unsafe AcTcCatalogItem* AcTcStockToolCatalogAt(AcTcManager* m, int i) => Module1.dgx(m, i);
        private static unsafe AcTcCatalogItem* AcTcManagerCatalogAt(AcTcManager* m, int i) => Module1.dgv(m, i);
        private static unsafe AcTcCatalogItem* AcTcCatalogSetCatalogItemAt(AcTcCatalogSet* s, int i) => Module1.dgq(s, i);
        private static unsafe uint AcTcManagerStockToolCatalogCount(AcTcManager* m) => Module1.dhd(m);
        private static unsafe uint AcTcManagerCatalogCount(AcTcManager* m) => Module1.dhc(m);
        private static unsafe uint AcTcCatalogSetCatalogItemCount(AcTcCatalogSet* s) => Module1.dhb(s);
    }

    internal sealed partial class SchemeEnumeratorImpl
    {
        private static unsafe uint AcTcManagerSchemeCount(AcTcManager* m) => Module1.dnk(m);
    }
}
