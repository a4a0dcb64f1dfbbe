// Stand-in for the host's PDF underlay module: the pages of a PDF file (one underlay item each, its
// media box in inches) and the file's layers (its optional content groups, on unless the default
// configuration lists them as off), read with the PdfPig package.
using System.Collections.Generic;
using System.Globalization;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Parser.Parts;
using UglyToad.PdfPig.Tokenization.Scanner;
using UglyToad.PdfPig.Tokens;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>
    /// Reads a PDF with PdfPig. Each page becomes an underlay item named by its page number, with
    /// its media box divided by 72 to turn points into inches. Each optional content group that has
    /// a Name becomes a layer, which is off only when the default configuration's OFF array holds a
    /// reference to it.
    /// </summary>
    internal static class PdfFile
    {
        internal static List<UnderlayItem> ReadPages(byte[] file)
        {
            var items = new List<UnderlayItem>();
            using (PdfDocument pdf = PdfDocument.Open(file))
                foreach (Page page in pdf.GetPages())
                {
                    PdfRectangle box = page.MediaBox.Bounds;
                    items.Add(new UnderlayItem(page.Number.ToString(CultureInfo.InvariantCulture), Geo.E2(box.Left / 72, box.Bottom / 72, box.Right / 72, box.Top / 72), UnitsValue.Inches));
                }
            return items;
        }

        internal static UnderlayLayer[] ReadLayers(byte[] file)
        {
            var layers = new List<UnderlayLayer>();
            using (PdfDocument pdf = PdfDocument.Open(file))
            {
                IPdfTokenScanner scanner = pdf.Structure.TokenScanner;
                DictionaryToken props = Get<DictionaryToken>(pdf.Structure.Catalog.CatalogDictionary, "OCProperties", scanner);
                ArrayToken ocgs = Get<ArrayToken>(props, "OCGs", scanner), off = Get<ArrayToken>(Get<DictionaryToken>(props, "D", scanner), "OFF", scanner);
                var offRefs = new HashSet<IndirectReference>();
                if (off != null) foreach (IToken t in off.Data) if (t is IndirectReferenceToken r) offRefs.Add(r.Data);
                if (ocgs != null)
                    foreach (IToken t in ocgs.Data)
                        if (DirectObjectFinder.TryGet(t, scanner, out DictionaryToken ocg) && Get<StringToken>(ocg, "Name", scanner) is StringToken name)
                            layers.Add(new UnderlayLayer(name.Data, t is IndirectReferenceToken r && offRefs.Contains(r.Data) ? UnderlayLayerState.Off : UnderlayLayerState.On));
            }
            return layers.ToArray();
        }

        private static T Get<T>(DictionaryToken dictionary, string key, IPdfTokenScanner scanner) where T : class, IToken
            => dictionary != null && dictionary.TryGet(NameToken.Create(key), out IToken token) && DirectObjectFinder.TryGet(token, scanner, out T value) ? value : null;
    }
}
