// Stand-in for the host database's application services (the working database, the product's
// registry root and folders) and its symbol utility services.
using System;
using System.IO;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>What the database library asks of the program that hosts it; the host sets Current and WorkingDatabase.</summary>
    public class HostApplicationServices
    {
        /// <summary>
        /// One current services object serves the whole process; setting it to null puts a fresh
        /// default in its place. The working database sits beside it as a plain settable property.
        /// The symbol utilities look up well-known table records of a database and check symbol
        /// names.
        /// </summary>
        private static HostApplicationServices s_current = new HostApplicationServices();

        public static HostApplicationServices Current { get => s_current; set => s_current = value ?? new HostApplicationServices(); }
        public static Database WorkingDatabase { get; set; }

        /// <summary>
        /// The names and registry root are fixed strings here, and the folders lie under the temp
        /// path, where AutoCAD reports those of the running product.
        /// </summary>
        public virtual string Program => "cadhost";
        public virtual string Product => "CadHost";
        public virtual string CompanyName => "CadHost";
        public virtual string RegistryProductRootKey => @"Software\CadHost\R1.0\HOST-1001:409";
        public virtual string UserRegistryProductRootKey => RegistryProductRootKey;
        public virtual string MachineRegistryProductRootKey => RegistryProductRootKey;
        public virtual string LocalRootFolder => Path.Combine(Path.GetTempPath(), "CadHost", "Local");
        public virtual string RoamableRootFolder => Path.Combine(Path.GetTempPath(), "CadHost", "Roaming");

        /// <summary>Finds a file by its name: as given, then beside the drawing, then in the program's folder.</summary>
        public virtual string FindFile(string fileName, Database database, FindFileHint hint)
        {
            if (File.Exists(fileName)) return Path.GetFullPath(fileName);
            string name = Path.GetFileName(fileName);
            string dwgDir = database != null && !string.IsNullOrEmpty(database.Filename) ? Path.GetDirectoryName(database.Filename) : null;
            foreach (string dir in new[] { dwgDir, AppDomain.CurrentDomain.BaseDirectory, Environment.CurrentDirectory })
                if (dir != null && File.Exists(Path.Combine(dir, name))) return Path.Combine(dir, name);
            throw new Runtime.Exception(ErrorStatus.FileNotFound, fileName);
        }
    }

    public enum FindFileHint { Default = 0, FontFile = 1, CompiledShapeFile = 2, TrueTypeFontFile = 3, EmbeddedImageFile = 4, XRefDrawing = 5, PatternFile = 6, ArxApplication = 7, FontMapFile = 8, UnderlayFile = 9 }

    public static class SymbolUtilityServices
    {
        public static ObjectId GetBlockModelSpaceId(Database db) => db.RecordId(db.BlockTableId, BlockTableRecord.ModelSpace);
        public static ObjectId GetBlockPaperSpaceId(Database db) => db.RecordId(db.BlockTableId, BlockTableRecord.PaperSpace);
        public static ObjectId GetLayerZeroId(Database db) => db.LayerZero;
        public static ObjectId GetLinetypeContinuousId(Database db) => db.ContinuousLinetype;
        public static ObjectId GetLinetypeByLayerId(Database db) => db.ByLayerLinetype;
        public static ObjectId GetTextStyleStandardId(Database db) => db.RecordId(db.TextStyleTableId, "Standard");
        public static bool IsBlockModelSpaceName(string name) => string.Equals(name, BlockTableRecord.ModelSpace, StringComparison.OrdinalIgnoreCase);
        public static bool IsBlockPaperSpaceName(string name) => name != null && name.StartsWith(BlockTableRecord.PaperSpace, StringComparison.OrdinalIgnoreCase);
        public static string BlockModelSpaceName => BlockTableRecord.ModelSpace;
        public static string BlockPaperSpaceName => BlockTableRecord.PaperSpace;

        /// <summary>Throws for a name the symbol tables don't take (empty, too long, or with &lt;&gt;/\":;?*|,=`).</summary>
        public static void ValidateSymbolName(string name, bool allowVerticalBar)
        {
            if (string.IsNullOrEmpty(name) || name.Length > 255 || name.Trim() != name) throw new Runtime.Exception(ErrorStatus.InvalidInput, name);
            foreach (char c in name)
                if ("<>/\\\":;?*,=`".IndexOf(c) >= 0 || (c == '|' && !allowVerticalBar)) throw new Runtime.Exception(ErrorStatus.InvalidInput, name);
        }
    }
}
