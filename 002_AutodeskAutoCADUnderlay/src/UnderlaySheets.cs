using System;
using System.Globalization;
using System.IO;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Underlay
{
    /// <summary>
    /// The sheets (DWF), models (DGN) or pages (PDF) of an underlay file, as its host reads them,
    /// and the definitions made for the ones chosen.
    /// </summary>
    public sealed class UnderlaySheets : IDisposable
    {
        private UnderlayFile m_file;

        internal UnderlaySheets(string fileName, UnderlayFile file)
        {
            FileName = fileName;
            m_file = file;
        }

        public string FileName { get; private set; }

        public int Count
        {
            get { return m_file == null ? 0 : m_file.ItemCount; }
        }

        public UnderlayItem GetItem(int index)
        {
            return m_file.GetItem(index);
        }

        /// <summary>
        /// The index of the sheet of that name, or of that number counted from 1; -1 if none.
        /// </summary>
        public int IndexOf(string name)
        {
            for (int i = 0; i < Count; i++)
            {
                if (string.Equals(GetItem(i).Name, name, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            int number;
            if (int.TryParse(name, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) && number >= 1 && number <= Count)
                return number - 1;
            return -1;
        }

        /// <summary>
        /// Makes a definition of the sheet in the definitions dictionary of its kind (made if the
        /// drawing has none), under a key of the file and sheet names not in use yet.
        /// </summary>
        public UnderlayAttachDlgParameters AddDefinition(int index, Type definitionType, Transaction trans)
        {
            Database db = ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            DBDictionary namedObjs = (DBDictionary)trans.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForWrite);
            string dictKey = UnderlayDefinition.GetDictionaryKey(definitionType);
            DBDictionary defDict;
            if (namedObjs.Contains(dictKey))
            {
                defDict = (DBDictionary)trans.GetObject(namedObjs.GetAt(dictKey), OpenMode.ForWrite);
            }
            else
            {
                defDict = new DBDictionary();
                namedObjs.SetAt(dictKey, defDict);
                trans.AddNewlyCreatedDBObject(defDict, true);
            }

            UnderlayItem item = GetItem(index);
            string baseKey = Path.GetFileNameWithoutExtension(FileName) + "-" + item.Name;
            string key = baseKey;
            for (int n = 1; defDict.Contains(key); n++)
                key = baseKey + "(" + n + ")";

            UnderlayDefinition def = (UnderlayDefinition)Activator.CreateInstance(definitionType);
            def.SourceFileName = FileName;
            def.ItemName = item.Name;
            defDict.SetAt(key, def);
            trans.AddNewlyCreatedDBObject(def, true);
            def.Load(null);
            return new UnderlayAttachDlgParameters(key, index + 1, item.Units, item.Extents);
        }

        public void Dispose()
        {
            m_file = null;
        }
    }
}
