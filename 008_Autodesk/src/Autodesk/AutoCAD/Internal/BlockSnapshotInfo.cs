/*
 * Holds a snapshot URL and a target block name, both set once by the constructor and exposed
 * through read-only properties.
 */
namespace Autodesk.AutoCAD.Internal
{
    public class BlockSnapshotInfo
    {
        private string _snapshotUrl;
        private string _targetBlockName;

        public BlockSnapshotInfo(string snapshotUrl, string targetBlockName)
        {
            _snapshotUrl = snapshotUrl;
            _targetBlockName = targetBlockName;
        }

        public string snapshotUrl => _snapshotUrl;
        public string targetBlockName => _targetBlockName;
    }
}
