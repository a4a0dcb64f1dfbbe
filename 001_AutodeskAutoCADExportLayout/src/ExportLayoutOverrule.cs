using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ExportLayout
{
    /// <summary>
    /// Put on the classes of converted custom objects that refused to be erased, while the
    /// converter erases them a second time: an erase that still fails leaves the object in
    /// place instead of stopping the export.
    /// </summary>
    internal sealed class ExportLayoutOverrule : ObjectOverrule
    {
        public override void Erase(DBObject dbObject, bool erasing)
        {
            try
            {
                base.Erase(dbObject, erasing);
            }
            catch (Runtime.Exception ex)
            {
                Internal.DebugUtil.Assert(false, ex.Message);
            }
        }
    }
}
