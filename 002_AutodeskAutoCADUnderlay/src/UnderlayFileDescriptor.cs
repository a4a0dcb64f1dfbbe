using System;

namespace Autodesk.AutoCAD.Underlay
{
    /// <summary>
    /// One kind of attachable object: its definition and reference classes, the name it is shown by,
    /// and the resource id of its file dialog filter.
    /// </summary>
    public sealed class UnderlayFileDescriptor
    {
        public UnderlayFileDescriptor(Type definitionType, Type referenceType, string displayName, string filterId)
        {
            DefinitionType = definitionType;
            ReferenceType = referenceType;
            DisplayName = displayName;
            FilterId = filterId;
        }

        public Type DefinitionType { get; private set; }

        public Type ReferenceType { get; private set; }

        public string DisplayName { get; private set; }

        public string FilterId { get; private set; }
    }
}
