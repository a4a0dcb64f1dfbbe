using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.ExportLayout
{
    /// <summary>
    /// The regeneration context that a collected drawable sees: the database it is drawn from.
    /// </summary>
    internal sealed class GiContext : Context
    {
        private Database _database;

        internal GiContext(Database db)
        {
            _database = db;
        }

        public override Database Database
        {
            get { return _database; }
        }
    }
}
