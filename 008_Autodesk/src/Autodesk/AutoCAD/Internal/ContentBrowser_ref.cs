/*
 * Declares enums and callbacks used around recent files and content items. They cover consent
 * states, table item kinds, item kinds, local-server usage, and lifecycle states for thumbnails
 * and recent-block serialization. An internal collection contract for recent-document actions is
 * included.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime.Cpp;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;


namespace Autodesk.AutoCAD.Internal
{
    public enum ConsentStateEnum
    {
        kUnspecified = 0,
        kGranted = 1,
        kRevoked = 2,
        kRevokePending = 3
    }

    public enum TableItem
    {
        TableItemInvalid = 0,
        TableItemCell = 1,
        TableItemRow = 2,
        TableItemColumn = 3
    }

    public delegate void ShareRecentFileCallback(string path, int nAccessTime);

    public delegate void GetSharedRecentFilesCallback(List<SharedRecentFileData> data, int nItems);

    /// <summary>
    /// U1 marshals the Boolean result as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool GetDMFileItemCallback(string filePath, DMFileData fileData);

    internal interface IRecentDocumentActionCollection
    {
        RecentDocumentAction Add(string id);

        void Clear();

        void Iterate();
    }

    public enum ItemTypeEnum
    {
        kBlock = 0,
        kDrawingAsBlock = 1,
        kDrawing = 2,
        kFolder = 3
    }

    public enum LocalServerUsage
    {
        kDisabled = 0,
        kForActivity = 1,
        kForMetaData = 2,
        /// <summary>
        /// 3 also equals kForActivity | kForMetaData (1 | 2), so a bit test for either usage is
        /// true for this member.
        /// </summary>
        kForBothActivityAndMetadata = 3
    }
    
    /// <summary>
    /// Members take implicit values 0 through 3 in listed order, so inserting one renumbers those
    /// after it.
    /// </summary>
    public enum ThumbnailGenerateState
    {
        kRaw,
        kRequired,
        kGenerating,
        kGenerated
    }

    public enum RecentBlockSerializeState
    {
        kInMemory,
        kSerializable,
        kSerializing,
        kSerialized,
        kDeleted
    }
}
