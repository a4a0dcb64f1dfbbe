// Stand-in for the host's type-description provider that classes name in their
// [TypeDescriptionProvider] attribute: it describes the type as the framework's default does.
namespace Autodesk.AutoCAD.ComponentModel
{
    public class TypeDescriptionProvider<T> : System.ComponentModel.TypeDescriptionProvider
    {
        public TypeDescriptionProvider() : base(System.ComponentModel.TypeDescriptor.GetProvider(typeof(object))) { }
    }
}
