// Stand-in for the host database's multiline style files (.mln): Database.LoadMlineStyleFile and the
// reading of the styles such a file holds (each "MLSTYLE" followed by DXF-like code/value lines:
// 2 name, 3 description, 70 flags, 62 colour, 51/52 start/end angle in degrees, 49 element offset,
// 6 element linetype, 0 end).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public sealed partial class Database
    {
        /// <summary>Adds the style of that name from an .mln file to the multiline style dictionary.</summary>
        public void LoadMlineStyleFile(string name, string filename)
        {
            if (!File.Exists(filename)) throw new Runtime.Exception(ErrorStatus.FileNotFound, filename);
            MlineStyle style = MlnFile.Read(filename, this).Find(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? throw new Runtime.Exception(ErrorStatus.KeyNotFound, name);
            using (Transaction tr = TransactionManager.StartTransaction())
            {
                var dict = (DBDictionary)tr.GetObject(MLStyleDictionaryId, OpenMode.ForWrite);
                if (dict.Contains(style.Name)) throw new Runtime.Exception(ErrorStatus.DuplicateKey, style.Name);
                dict.SetAt(style.Name, style);
                tr.AddNewlyCreatedDBObject(style, true);
                tr.Commit();
            }
        }
    }

    internal static class MlnFile
    {
        /// <summary>The styles of an .mln file, not yet in a database (linetypes looked up in db).</summary>
        internal static List<MlineStyle> Read(string fileName, Database db)
        {
            var styles = new List<MlineStyle>();
            string[] lines = File.ReadAllLines(fileName);
            MlineStyle style = null;
            MlineStyleElement element = null;
            for (int i = 0; i < lines.Length; i++)
            {
                string code = lines[i].Trim();
                if (code.Equals("MLSTYLE", StringComparison.OrdinalIgnoreCase))
                {
                    styles.Add(style = new MlineStyle());
                    element = null;
                    continue;
                }
                if (code == "0") style = null;
                if (style == null || i + 1 >= lines.Length) continue;
                string value = lines[++i].Trim();
                switch (code)
                {
                    case "2": style.Name = value; break;
                    case "3": style.Description = value; break;
                    case "51": style.StartAngle = Number(value) * Math.PI / 180; break;
                    case "52": style.EndAngle = Number(value) * Math.PI / 180; break;
                    case "70":
                        int flags = (int)Number(value);
                        style.Filled = (flags & 1) != 0;
                        style.ShowMiters = (flags & 2) != 0;
                        style.StartSquareCap = (flags & 16) != 0;
                        style.StartInnerArcs = (flags & 32) != 0;
                        style.StartRoundCap = (flags & 64) != 0;
                        style.EndSquareCap = (flags & 256) != 0;
                        style.EndInnerArcs = (flags & 512) != 0;
                        style.EndRoundCap = (flags & 1024) != 0;
                        break;
                    case "62":
                        short index = (short)Number(value);
                        Color color = index == 256 ? Color.FromColorIndex(ColorMethod.ByLayer, 256) : index == 0 ? Color.FromColorIndex(ColorMethod.ByBlock, 0) : Color.FromColorIndex(ColorMethod.ByAci, index);
                        if (element != null) element.Color = color; else style.FillColor = color;
                        break;
                    case "49":
                        element = new MlineStyleElement(Number(value), Color.FromColorIndex(ColorMethod.ByLayer, 256), db.ByLayerLinetype);
                        style.Elements.Add(element, true);
                        break;
                    case "6":
                        ObjectId linetype = db.RecordId(db.LinetypeTableId, value);
                        if (element != null && !linetype.IsNull) element.LinetypeId = linetype;
                        break;
                }
            }
            return styles;
        }

        private static double Number(string text) => double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
    }
}
