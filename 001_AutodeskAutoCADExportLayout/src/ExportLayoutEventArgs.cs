using System;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ExportLayout
{
    public delegate void ExportLayoutEventHandler(object sender, ExportLayoutEventArgs e);

    /// <summary>
    /// Carries the database exported from and the new database exported to; both are still open
    /// while the event is raised.
    /// </summary>
    public sealed class ExportLayoutEventArgs : EventArgs
    {
        private Database _sourceDatabase;
        private Database _targetDatabase;

        public ExportLayoutEventArgs(Database sourceDatabase, Database targetDatabase)
        {
            _sourceDatabase = sourceDatabase;
            _targetDatabase = targetDatabase;
        }

        public Database SourceDatabase
        {
            get { return _sourceDatabase; }
        }

        public Database TargetDatabase
        {
            get { return _targetDatabase; }
        }
    }
}
