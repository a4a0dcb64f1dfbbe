// Stand-in for the host database's long transaction (a check-out of objects for editing), as
// 008's LongTransactionManager events hand it over.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public sealed class LongTransaction : DBObject
    {
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>The native core's name of an entity or a selection set: two numbers.</summary>
    public struct AdsName
    {
        public long name1;
        public long name2;
    }
}
