using System.Text.RegularExpressions;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ExportLayout
{
    /// <summary>
    /// Fields in cloned text would be evaluated again in the new drawing (its own file name, its
    /// own variables). Each field of a cloned text is replaced by the value it has in the source
    /// drawing, so the export shows what the sheet showed.
    /// </summary>
    internal sealed class FieldAjustment
    {
        private static readonly Regex FieldCode = new Regex(@"%<\\.*?>%");

        internal static void AdjustFieldText(Database sourceDb, Database targetDb, IdMapping idMap, ObjectIdCollection sourceObjIds)
        {
            using (Transaction tr = targetDb.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in sourceObjIds)
                {
                    if (!idMap.Contains(id))
                    {
                        continue;
                    }
                    ObjectId targetId = idMap[id].Value;
                    if (targetId.IsNull || targetId.IsErased)
                    {
                        continue;
                    }
                    DBObject obj = tr.GetObject(targetId, OpenMode.ForRead);
                    MText mtext = obj as MText;
                    DBText text = obj as DBText;
                    if (mtext != null && FieldCode.IsMatch(mtext.Contents))
                    {
                        mtext.UpgradeOpen();
                        mtext.Contents = Evaluate(mtext.Contents, sourceDb);
                    }
                    else if (text != null && FieldCode.IsMatch(text.TextString))
                    {
                        text.UpgradeOpen();
                        text.TextString = Evaluate(text.TextString, sourceDb);
                    }
                }
                tr.Commit();
            }
        }

        /// <summary>The text with each field code replaced by its value in the source drawing.</summary>
        private static string Evaluate(string text, Database sourceDb)
        {
            Database working = HostApplicationServices.WorkingDatabase;
            HostApplicationServices.WorkingDatabase = sourceDb;
            try
            {
                return FieldCode.Replace(text, delegate(Match m)
                {
                    using (Field field = new Field(m.Value))
                    {
                        field.Evaluate();
                        return field.Value;
                    }
                });
            }
            finally
            {
                HostApplicationServices.WorkingDatabase = working;
            }
        }
    }
}
