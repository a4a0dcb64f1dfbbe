using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.ExportLayout
{
    internal enum BindXrefStatus
    {
        BindSucceeded = 0,
        BindNotAllowed = 1,
        BindVetoed = 2
    }

    internal sealed class DatabaseUtilities
    {
        /// <summary>
        /// A plain block reference (or an array of one): not a table and not a custom class
        /// derived from a block reference.
        /// </summary>
        internal static bool IsTrueBlockReference(Entity ent)
        {
            if (ent == null)
            {
                return false;
            }
            Type type = ent.GetType();
            return type == typeof(BlockReference) || type == typeof(MInsertBlock);
        }

        /// <summary>
        /// The prefix followed by the first number that no record of the table has yet.
        /// </summary>
        internal static string CreateUniqueNameForSymbolTableRecord(string prefix, SymbolTable table)
        {
            for (int i = 1; ; i++)
            {
                if (!table.Has(prefix + i))
                {
                    return prefix + i;
                }
            }
        }

        /// <summary>
        /// Binds every loaded external reference of the database: the referenced drawing's model
        /// space is copied into the reference's block, which then stops being an xref. An xref
        /// whose drawing cannot be found or read cannot be bound.
        /// </summary>
        internal static BindXrefStatus BindXrefs(Database db)
        {
            List<ObjectId> xrefIds = new List<ObjectId>();
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                foreach (ObjectId id in bt)
                {
                    BlockTableRecord btr = tr.GetObject(id, OpenMode.ForRead) as BlockTableRecord;
                    if (btr != null && btr.IsFromExternalReference && !btr.IsUnloaded)
                    {
                        xrefIds.Add(id);
                    }
                }
                tr.Commit();
            }
            if (xrefIds.Count == 0)
            {
                return BindXrefStatus.BindSucceeded;
            }

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId xrefId in xrefIds)
                {
                    BlockTableRecord btr = tr.GetObject(xrefId, OpenMode.ForWrite) as BlockTableRecord;
                    using (Database xdb = new Database(false, true))
                    {
                        try
                        {
                            string path = HostApplicationServices.Current.FindFile(btr.PathName, db, FindFileHint.XRefDrawing);
                            xdb.ReadDwgFile(path, System.IO.FileShare.Read, true, "");
                        }
                        catch (Runtime.Exception)
                        {
                            return BindXrefStatus.BindNotAllowed;
                        }
                        ObjectIdCollection ids = new ObjectIdCollection();
                        using (Transaction xtr = xdb.TransactionManager.StartTransaction())
                        {
                            BlockTableRecord ms = xtr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(xdb), OpenMode.ForRead) as BlockTableRecord;
                            foreach (ObjectId id in ms)
                            {
                                ids.Add(id);
                            }
                            xtr.Commit();
                        }
                        if (ids.Count > 0)
                        {
                            xdb.WblockCloneObjects(ids, xrefId, new IdMapping(), DuplicateRecordCloning.Ignore, false);
                        }
                    }
                    btr.PathName = "";
                }
                tr.Commit();
            }
            return BindXrefStatus.BindSucceeded;
        }

        /// <summary>
        /// A text style of the database that draws like the given one (same font files, size,
        /// width factor and obliquing), or null.
        /// </summary>
        internal static TextStyleTableRecord FindCorrespondingTextStyleTableRecord(TextStyle textStyle, Database db)
        {
            TextStyleTable table = db.TextStyleTableId.GetObject(OpenMode.ForRead) as TextStyleTable;
            foreach (ObjectId id in table)
            {
                TextStyleTableRecord rec = id.GetObject(OpenMode.ForRead) as TextStyleTableRecord;
                if (rec != null
                    && String.Equals(rec.FileName, textStyle.FileName, StringComparison.OrdinalIgnoreCase)
                    && String.Equals(rec.BigFontFileName ?? "", textStyle.BigFontFileName ?? "", StringComparison.OrdinalIgnoreCase)
                    && rec.TextSize == textStyle.TextSize
                    && rec.XScale == textStyle.XScale
                    && rec.ObliquingAngle == textStyle.ObliquingAngle)
                {
                    return rec;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds a text style made from the given one, under its own name when that is free.
        /// </summary>
        internal static TextStyleTableRecord CreateTextStyleTableRecord(TextStyle textStyle, Database db)
        {
            TextStyleTable table = db.TextStyleTableId.GetObject(OpenMode.ForWrite) as TextStyleTable;
            TextStyleTableRecord rec = new TextStyleTableRecord();
            string name = textStyle.StyleName;
            rec.Name = (String.IsNullOrEmpty(name) || table.Has(name)) ? CreateUniqueNameForSymbolTableRecord("TextStyle", table) : name;
            rec.FileName = textStyle.FileName;
            rec.BigFontFileName = textStyle.BigFontFileName ?? "";
            rec.TextSize = textStyle.TextSize;
            rec.XScale = textStyle.XScale;
            rec.ObliquingAngle = textStyle.ObliquingAngle;
            rec.Font = textStyle.Font;
            table.Add(rec);
            Transaction tr = db.TransactionManager.TopTransaction;
            if (tr != null)
            {
                tr.AddNewlyCreatedDBObject(rec, true);
            }
            return rec;
        }
    }
}
