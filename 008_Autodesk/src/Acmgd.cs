using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

#pragma warning disable 1591

/// <summary>
/// Size fixes the struct at exactly 8 bytes, which here equals the size of the single long field,
/// so no padding is added.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcApRecentDocumentIterator
{
    /// <summary>
    /// The long field is never read; it gives the struct 8-byte alignment and a nonzero size, so
    /// native memory it maps onto lines up.
    /// </summary>
    long dummy;
};

/// <summary>
/// Size 56 makes the struct 56 bytes although its field fills only the first 8, so the remaining 48
/// bytes are padding that matches the native layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 56)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcDMMEPlotProperties
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcDMMEntityReactorInfo
{
    long dummy;
};

/// <summary>
/// Size 16 with an 8-byte field leaves 8 bytes past the field; changing Size would change every
/// array stride and pointer offset using this type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcDMMNode
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcDMMReactor
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 24)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcDMMResourceInfo
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcDMMSheetReactorInfo
{
    long dummy;
};

/// <summary>
/// At 48 bytes, a copy of this struct moves all 48 bytes, not just the 8-byte field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 48)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcDbDimData
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 16)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcDbPlotSettings
{
    long dummy;
};

/// <summary>
/// Unlike the other structs, this one holds an int and has Size 4, so it takes 4-byte alignment and
/// has no padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[DebugInfoInPDB]
[MiscellaneousBits(65)]
internal struct ACPL_PREVIEWENDPLOT
{
    /// <summary>
    /// A 4-byte placeholder that keeps the struct at its declared size and alignment.
    /// </summary>
    int dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 16)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcApLongTransactionReactor
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct Ac3dDwfNavTreeNode
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 16)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcNameValuePair
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcEdInputPoint
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcEdInputPointFilterResult
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcEdInputPointManager
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcEdInputPointMonitorResult
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcEdInputContextReactor
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 16)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
public partial struct AcEdJig
{
    /// <summary>
    /// Placeholder field for the 16-byte AcEdJig; the struct is public, unlike the internal types
    /// around it, so it is visible outside the assembly.
    /// </summary>
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcEdSSGetFilter
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcEdSelectionSetService
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcGiDrawableTraits
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcGiWorldDraw
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 24)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcMgJigEntity
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 16)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal partial struct AcPlDSDEntry
{
    /// <summary>
    /// The first 8 of this struct's 16 bytes; the rest is padding set by Size.
    /// </summary>
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 16)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcPlObject
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 16)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcPlPlotConfig
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcPlPlotLogger
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcPlPlotProgress
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcPlPlotProgressDialog
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcPublishAggregationInfo
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcPublishBeforeJobInfo
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcPublishBeginJobInfo
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcPublishUIReactorInfo
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcPublishReactor
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcPublishReactorInfo
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcPublishSheetInfo
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcPublishUIReactor
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 16)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcRxCollectionProperty
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 16)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcRxValueIterator
{
    long dummy;
};

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct AcTransaction
{
    long dummy;
};

/// <summary>
/// Size 24 reserves 24 bytes for this reactor type while exposing no members.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct CApplicationReactorImpl
{
    long dummy;
};

/// <summary>
/// Size 40 is the largest of the reactor types here; only the first 8 bytes are covered by the
/// field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 40)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct CEditorReactorImpl
{
    long dummy;
};
#pragma warning restore 1591
