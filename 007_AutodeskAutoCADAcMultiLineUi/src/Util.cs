/*
 * Works with multiline style dictionaries, each read inside its own transaction. One helper lists
 * a drawing's styles as parallel name and id arrays sorted by name. Another checks a candidate
 * name for syntax and for duplicates against such a sorted list. A debug-only routine opens every
 * dictionary entry of the active document as a style.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Internal.UiHandlers;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.AcMultiLineUi
{
    class Util
    {
        /// <summary>
        /// With Conditional("DEBUG"), the compiler drops every call, arguments included, from
        /// builds without DEBUG defined. In debug builds, a dictionary value that is not an
        /// MlineStyle makes the cast throw.
        /// </summary>
        [Conditional("DEBUG")]
        public static void AssertStyleDictionaryIsValid()
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction transaction = db.TransactionManager.StartTransaction())
            {
                ObjectId dictId = db.MLStyleDictionaryId;
                DBDictionary dict = (DBDictionary)transaction.GetObject(dictId, OpenMode.ForRead);

                System.Globalization.CultureInfo ci = ResourceUtil.GetCultureInfo();
                foreach (DictionaryEntry entry in dict)
                {
                    string name = (string)entry.Key;
                    ObjectId id = (ObjectId)entry.Value;
                    MlineStyle style = (MlineStyle)transaction.GetObject(id, OpenMode.ForRead);
                    string name2 = style.Name;
                    style.Dispose();
                }
            }
        }

        /// <summary>
        /// Rejects names MlinesMgdServices refuses, then searches for the upper-cased name. The
        /// list must therefore hold upper-cased names sorted for the default comparer; for example,
        /// "std" becomes "STD" and counts as a duplicate only if "STD" is present.
        /// </summary>
        public static bool IsValidName(string name, string[] sortedStyleNames)
        {
            if (!MlinesMgdServices.IsValidStyleName(name))
                return false;

            // BinarySearch returns a non-negative index only on an exact match.
            if (Array.BinarySearch(sortedStyleNames, name.ToUpper(ResourceUtil.GetCultureInfo())) >= 0)
            {
                // duplicate styles are not legal
                return false;
            }
            return true;
        }

        public static void GetOrderedStyleIds(
            Database database,
            out ObjectId[] styleIds,
            out String[] styleNames)
        {
            styleIds = null;
            styleNames = null;
            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                ObjectId dictId = database.MLStyleDictionaryId;
                DBDictionary dict = (DBDictionary)transaction.GetObject(dictId, OpenMode.ForRead);

                // Both arrays are sized to the dictionary count, and count fills one slot per
                // entry.
                styleNames = new String[dict.Count];
                styleIds = new ObjectId[dict.Count];

                int count = 0;
                foreach (DictionaryEntry entry in dict)
                {
                    styleIds[count] = (ObjectId)entry.Value;
                    MlineStyle style = (MlineStyle)transaction.GetObject(styleIds[count],
                                                                        OpenMode.ForRead);
                    styleNames[count] = style.Name;
                    count++;
                }

                // Sorts the names with the default comparer and moves each id along with its name,
                // so styleIds[k] still belongs to styleNames[k]. For example, entries B→id1 and
                // A→id2 give names [A, B] and ids [id2, id1].
                Array.Sort(styleNames, styleIds);
                transaction.Commit();
            }
        }
    }
}
