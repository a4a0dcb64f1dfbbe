using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ExportLayout
{
    /// <summary>
    /// What one block holds, sorted for the custom object conversion: custom objects to redraw,
    /// references to blocks that hold custom objects at any depth, and native objects.
    /// </summary>
    internal sealed class BlockTableRecordData
    {
        private ObjectId _blockTableRecordId;
        private ObjectIdCollection _customObjects = new ObjectIdCollection();
        private ObjectIdCollection _blockReferencesWithCustomObject = new ObjectIdCollection();
        private ObjectIdCollection _nativeObjects = new ObjectIdCollection();

        internal BlockTableRecordData(ObjectId blockTableRecordId)
        {
            _blockTableRecordId = blockTableRecordId;
        }

        internal ObjectId BlockTableRecordId { get { return _blockTableRecordId; } }
        internal ObjectIdCollection CustomObjects { get { return _customObjects; } }
        internal ObjectIdCollection BlockReferencesWithCustomObject { get { return _blockReferencesWithCustomObject; } }
        internal ObjectIdCollection NativeObjects { get { return _nativeObjects; } }

        /// <summary>
        /// True when the block holds custom objects itself or through a nested reference.
        /// </summary>
        internal bool HasCustomObjects
        {
            get { return _customObjects.Count > 0 || _blockReferencesWithCustomObject.Count > 0; }
        }
    }

    /// <summary>
    /// A block reference made inside a redrawn block that points at an xref-dependent block; once
    /// the xrefs are bound it is pointed at the bound copy.
    /// </summary>
    internal sealed class BlockReferenceToBlockTableRecordMap
    {
        private ObjectId _blockReferenceId;
        private ObjectId _oldBlockTableRecordId;
        private ObjectId _newBlockTableRecordId;

        internal BlockReferenceToBlockTableRecordMap(ObjectId blockReferenceId, ObjectId oldBlockTableRecordId)
        {
            _blockReferenceId = blockReferenceId;
            _oldBlockTableRecordId = oldBlockTableRecordId;
            _newBlockTableRecordId = oldBlockTableRecordId;
        }

        internal ObjectId BlockReferenceId { get { return _blockReferenceId; } }
        internal ObjectId OldBlockTableRecordId { get { return _oldBlockTableRecordId; } }
        internal ObjectId NewBlockTableRecordId
        {
            get { return _newBlockTableRecordId; }
            set { _newBlockTableRecordId = value; }
        }
    }
}
