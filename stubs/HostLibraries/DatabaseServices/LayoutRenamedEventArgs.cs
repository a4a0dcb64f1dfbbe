// Stand-in for the host database's layout events (continued): the arguments of LayoutRenamed, which
// carry the layout's old name beside its new one.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public delegate void LayoutRenamedEventHandler(object sender, LayoutRenamedEventArgs e);

    public class LayoutRenamedEventArgs : LayoutEventArgs
    {
        public LayoutRenamedEventArgs(ObjectId id, string oldName, string newName) : base(id, newName) { OldName = oldName; }
        public string OldName { get; }
    }
}
