/*
 * Declares the shared vocabulary of a managed AutoCAD layer, with no logic of its own. It holds
 * fixed-size value types that stand for unmanaged C++ objects, enums for status codes, modes and
 * option bit sets, event-handler delegates, and interfaces for configuration storage, command
 * metadata, conditions and event-source connection. The numeric values of enum members carry the
 * meaning, since callers compare and combine raw numbers. [Flags] enums combine by bitwise OR,
 * while the plain enums hold one value each. Several enums have no member at zero or reuse a
 * value, which affects default values and name lookup.
 */
using Autodesk.AutoCAD.Runtime;

namespace ATL
{
    /// <summary>
    /// The only field is one private long, and Size = 8 matches it, so a CAtlFile occupies exactly
    /// 8 bytes whether it is embedded or passed by value. NativeCppClass marks the type in metadata
    /// as an unmanaged C++ type, and outside code cannot reach the field. The other ATL structs
    /// below follow the same pattern.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    [Microsoft.VisualC.DebugInfoInPDB, Microsoft.VisualC.MiscellaneousBits(64)]
    internal struct CAtlFile
    {
        private long khk;
    }
    /// <summary>
    /// This has the same 8-byte layout as CAtlFile. Attribute order differs here, but that has no
    /// effect on layout or behaviour.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    [Microsoft.VisualC.DebugInfoInPDB]
    internal struct CCryptHash
    {
        private long khc;
    }
    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.DebugInfoInPDB, Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    internal struct CCryptImportKey
    {
        private long khe;
    }
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    [Microsoft.VisualC.DebugInfoInPDB, Microsoft.VisualC.MiscellaneousBits(64)]
    internal struct CCryptKey
    {
        private long khd;
    }
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    [Microsoft.VisualC.DebugInfoInPDB, Microsoft.VisualC.MiscellaneousBits(64)]
    internal struct CCryptProv
    {
        private long khb;
    }
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB]
    internal struct CCryptSHAHash
    {
        private long khf;
    }
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    [Microsoft.VisualC.DebugInfoInPDB, Microsoft.VisualC.MiscellaneousBits(64)]
    internal struct CHandle
    {
        private long khh;
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>
    /// This is a plain enum, not [Flags], yet every member except ProtectedAutoWrite and None is a
    /// power of two. ProtectedAutoWrite is 20 (0x14), which is the Write bit 0x04 plus 0x10, and no
    /// member names 0x10. Because FlagsAttribute is absent, ToString on a combined value such as 5
    /// (Write | AutoWrite) prints "5" rather than member names.
    /// </summary>
    public enum DocumentLockMode
    {
        ExclusiveWrite = 64, // 0x00000040
        Read = 32, // 0x00000020
        ProtectedAutoWrite = 20, // 0x00000014
        Write = 4,
        NotLocked = 2,
        AutoWrite = 1,
        None = 0,
    }
    /// <summary>
    /// This is a nested name/value store. Sections open or create subsections by name and hold
    /// named properties. It inherits Dispose from IDisposable and also declares Close, so an
    /// implementer must supply both. The three boolean results are marshalled as one-byte values
    /// (UnmanagedType.U1).
    /// </summary>
    public interface IConfigurationSection : System.IDisposable
    {
        IConfigurationSection CreateSubsection(string name);
        IConfigurationSection OpenSubsection(string name);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool ContainsSubsection(string name);
        void DeleteSubsection(string name);
        /// <summary>
        /// The result is typed object. A caller reading a number gets it boxed and must cast or
        /// unbox it to the expected type, and defaultValue should be of that same type so either
        /// path can be cast the same way.
        /// </summary>
        object ReadProperty(string name, object defaultValue);
        void WriteProperty(string name, object value);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool Contains(string name);
        void Delete(string name);
        bool IsReadOnly
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get;
        }
        void Close();

    }

    /// <summary>
    /// Size = 40 while the single long covers only 8 bytes. StructLayout Size makes the runtime
    /// reserve the full 40 bytes, so copies and embeddings carry all of them even though managed
    /// code can name only the first 8.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    internal struct CLongTransactionReactorImpl
    {
        private long kfb;
    }
}
namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// Each member is a single bit. Bits 0 to 11 hold the snap kinds and bits 16 to 21 hold the
    /// modifiers, leaving bits 12 to 15 unnamed. Combine with OR: End | Middle | Center is 1 + 2 +
    /// 4 = 7.
    /// </summary>
    [System.Flags]
    public enum ObjectSnapMasks
    {
        NoneOverride = 2097152,
        RelativePolar = 1048576,
        RelativeCartesian = 524288,
        DisablePerpendicular = 262144,
        AllowTangent = 131072,
        Immediate = 65536,
        ApparentIntersection = 2048,
        Quick = 1024,
        Near = 512,
        Tangent = 256,
        Perpendicular = 128,
        Insertion = 64,
        Intersection = 32,
        Quadrant = 16,
        Node = 8,
        Center = 4,
        Middle = 2,
        End = 1,
    }

    /// <summary>
    /// This holds one value in the range -1 to 11. NoSpecialCursor is -1, so default(CursorType)
    /// and an uninitialised field read as Crosshair (0), not NoSpecialCursor.
    /// </summary>
    public enum CursorType
    {
        PickfirstOrGrips = 11,
        EntitySelectNoPerspective = 10,
        Parallelogram = 9,
        EntitySelect = 8,
        Invisible = 7,
        CrosshairNoRotate = 6,
        RotatedCrosshair = 5,
        TargetBox = 4,
        NotRotated = 3,
        RubberBand = 2,
        RectangularCursor = 1,
        Crosshair = 0,
        NoSpecialCursor = -1,
    }
    /// <summary>
    /// The members run from 1 to 15 with no zero member, so default(SelectionMode) is an unnamed 0.
    /// Enum.IsDefined returns false for it, and ToString prints "0".
    /// </summary>
    public enum SelectionMode
    {
        Multiple = 15,
        Previous = 14,
        Group = 13,
        Extents = 12,
        Every = 11,
        Pick = 10,
        WindowPolygon = 9,
        CrossingPolygon = 8,
        FencePolyline = 7,
        All = 6,
        Entity = 5,
        Last = 4,
        Box = 3,
        Crossing = 2,
        Window = 1,
    }
    /// <summary>
    /// Unavailable is -1, so the zero default is NonGraphical rather than Unavailable.
    /// </summary>
    public enum SelectionMethod
    {
        SubEntity = 5,
        Fence = 4,
        Crossing = 3,
        Window = 2,
        PickPoint = 1,
        NonGraphical = 0,
        Unavailable = -1,
    }
    /// <summary>
    /// Normal (0) is the empty set and the other members are single bits. For example, Duplicates |
    /// NestedEntities is 2 + 4 = 6. Test a bit with (value &amp; flag) != 0, because
    /// HasFlag(Normal) is true for every value.
    /// </summary>
    [System.Flags]
    public enum SelectionFlags
    {
        FailedPickAuto = 512, // 0x00000200
        Undo = 256, // 0x00000100
        SubSelection = 128, // 0x00000080
        PreviousSet = 64, // 0x00000040
        PickfirstSet = 32, // 0x00000020
        SinglePick = 16, // 0x00000010
        SubEntities = 8,
        NestedEntities = 4,
        Duplicates = 2,
        PickPoints = 1,
        Normal = 0,
    }
    public enum DragCursor
    {
        Selection = 2,
        None = 1,
        Normal = 0,
    }
    /// <summary>
    /// DragCallback returns this type. OK is 0, so a zero-initialised status reads as OK.
    /// </summary>
    public enum SamplerStatus
    {
        Cancel = 2,
        NoChange = 1,
        OK = 0,
    }
    /// <summary>
    /// This [Flags] set mixes single bits with multi-bit masks. Bit 0x200 has no member. Because
    /// PickMask and CoordinatePending span several bits, Enum.HasFlag with one of them is true only
    /// when every bit of that mask is set.
    /// </summary>
    [System.Flags]
    public enum PointHistoryBits
    {
        NotInteractive = 1048576, // 0x00100000
        FromKeyboard = 524288, // 0x00080000
        /// <summary>
        /// This is the union of XPending, YPending and ZPending: 0x10000 | 0x20000 | 0x40000 =
        /// 0x70000. It is a mask for "any coordinate pending" tests, not a separate state.
        /// </summary>
        CoordinatePending = 458752, // 0x00070000
        ZPending = 262144, // 0x00040000
        YPending = 131072, // 0x00020000
        XPending = 65536, // 0x00010000
        PickAborted = 32768, // 0x00008000
        UsedObjectSnapBox = 16384, // 0x00004000
        UsedPickBox = 8192, // 0x00002000
        /// <summary>
        /// This is zero, so HasFlag(DidNotPick) is true for every value. Compare (value &amp;
        /// PickMask) == DidNotPick instead.
        /// </summary>
        DidNotPick = 0,
        /// <summary>
        /// The mask covers UsedPickBox 0x2000, UsedObjectSnapBox 0x4000 and PickAborted 0x8000,
        /// which sum to 0xE000. ForcedPick (0x1000) lies just outside it, so masking with PickMask
        /// drops ForcedPick.
        /// </summary>
        PickMask = 57344, // 0x0000E000
        ForcedPick = 4096, // 0x00001000
        AppFiltered = 2048, // 0x00000800
        Aligned = 1024, // 0x00000400
        PolarAngle = 256, // 0x00000100
        ObjectSnapped = 128, // 0x00000080
        CyclingPoint = 64, // 0x00000040
        Ortho = 32, // 0x00000020
        CartSnapped = 16, // 0x00000010
        Gripped = 8,
        LastPoint = 4,
        NotDigitizer = 2,
        Tablet = 1,
    }
    /// <summary>
    /// These are status codes near ±5000, not flags. OK, None, Modeless and Other are positive,
    /// while Error, Cancel and Keyword are negative. A test such as status &lt; 0 therefore treats
    /// Keyword the same as Error and Cancel, so compare against specific members instead.
    /// </summary>
    public enum PromptStatus
    {
        Other = 5028, // 0x00001394
        Modeless = 5027, // 0x00001393
        OK = 5100, // 0x000013EC
        /// <summary>
        /// The hex comments show the 32-bit two's-complement form. For example, -5005 is
        /// 0x100000000 - 5005 = 0xFFFFEC53.
        /// </summary>
        Keyword = -5005, // 0xFFFFEC53
        Error = -5001, // 0xFFFFEC57
        None = 5000, // 0x00001388
        Cancel = -5002, // 0xFFFFEC56
    }
    /// <summary>
    /// The declared size is 32 bytes, of which the private long covers the first 8. The runtime
    /// reserves the rest, and no managed member reaches it.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct AcMgInputContextReactor
    {
        private long jwh;
    }
    /// <summary>
    /// This struct is 16 bytes, with the long covering the first 8, like AcMgRolloverReactor and
    /// SSet below.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.DebugInfoInPDB, Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
    internal struct AcMgInputProcessorExtension
    {
        private long jza;
    }
    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.DebugInfoInPDB, Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
    internal struct AcMgPointMonitor
    {
        private long jyb;
    }
    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.DebugInfoInPDB, Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
    internal struct AcMgRolloverReactor
    {
        private long jxb;
    }
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    internal struct AcMgTransient
    {
        private long jzb;
    }
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    [Microsoft.VisualC.DebugInfoInPDB]
    internal struct FilterExtractor
    {
        private long jxk;
    }
    /// <summary>
    /// InfiniteLine is 0, so an unset PickPointKind reads as InfiniteLine.
    /// </summary>
    public enum PickPointKind
    {
        LineSegment = 2,
        Ray = 1,
        InfiniteLine = 0,
    }
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
    [Microsoft.VisualC.DebugInfoInPDB, Microsoft.VisualC.MiscellaneousBits(64)]
    internal struct SSet
    {
        private long jvp;
    }
    /// <summary>
    /// This is a [Flags] set of bits 0 to 13 plus bit 15 (0x8000), with bit 14 unnamed. It has no
    /// zero member, so "no controls" prints as "0". For example, NullResponseAccepted |
    /// NoZeroResponseAccepted is 2 + 32 = 34.
    /// </summary>
    [System.Flags]
    public enum UserInputControls
    {
        UseBasePointElevation = 32768, // 0x00008000
        NoZDirectionOrtho = 8192, // 0x00002000
        GovernedByUCSDetect = 4096, // 0x00001000
        AcceptOtherInputString = 2048, // 0x00000800
        InitialBlankTerminatesInput = 1024, // 0x00000400
        AnyBlankTerminatesInput = 512, // 0x00000200
        AcceptMouseUpAsPoint = 256, // 0x00000100
        Accept3dCoordinates = 128, // 0x00000080
        NoNegativeResponseAccepted = 64, // 0x00000040
        NoZeroResponseAccepted = 32, // 0x00000020
        NoDwgLimitsChecking = 16, // 0x00000010
        DoNotUpdateLastPoint = 8,
        DoNotEchoCancelForCtrlC = 4,
        NullResponseAccepted = 2,
        GovernedByOrthoMode = 1,
    }
}

namespace Autodesk.AutoCAD.PlottingServices
{
    /// <summary>
    /// This [Flags] set has no zero member, so an empty set is an unnamed 0. Plot | NextSheet is 3.
    /// </summary>
    [System.Flags]
    public enum PreviewEngineFlags
    {
        PreviousSheet = 4,
        NextSheet = 2,
        Plot = 1,
    }
    /// <summary>
    /// This is one value, not flags. Its numbering differs from PreviewEngineFlags: Next is 3 here
    /// but NextSheet is 2 there, and Previous and PreviousSheet happen to share 4. Mapping between
    /// the two needs explicit member-by-member code, not a cast.
    /// </summary>
    public enum PreviewEndPlotStatus
    {
        Previous = 4,
        Next = 3,
        Cancel = 2,
        Plot = 1,
        Normal = 0,
    }
    /// <summary>
    /// NotPlotting is 0 and is the default value.
    /// </summary>
    public enum ProcessPlotState
    {
        BackgroundPlotting = 2,
        ForegroundPlotting = 1,
        NotPlotting = 0,
    }

    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB]
    internal struct UnmanagedPlotReactor
    {
        private long kij;
    }
}
namespace Autodesk.AutoCAD.Publishing
{
    /// <summary>
    /// All of these follow the (object sender, args) shape. Four of them take PublishEventArgs, so
    /// one method with that signature converts to any of AboutToEndPublishing, AboutToMoveFile,
    /// CancelledOrFailedPublishing and EndPublish handler types.
    /// </summary>
    public delegate void AboutToBeginBackgroundPublishingEventHandler(object sender, AboutToBeginBackgroundPublishingEventArgs e);
    public delegate void AboutToBeginPublishingEventHandler(object sender, AboutToBeginPublishingEventArgs e);
    public delegate void AboutToEndPublishingEventHandler(object sender, PublishEventArgs e);
    public delegate void AboutToMoveFileEventHandler(object sender, PublishEventArgs e);
    public delegate void BeginAggregationEventHandler(object sender, BeginAggregationEventArgs e);
    public delegate void BeginEntityEventHandler(object sender, PublishEntityEventArgs e);
    public delegate void BeginPublishingSheetEventHandler(object sender, BeginPublishingSheetEventArgs e);
    public delegate void BeginSheetEventHandler(object sender, PublishSheetEventArgs e);
    public delegate void CancelledOrFailedPublishingEventHandler(object sender, PublishEventArgs e);
    public delegate void EndEntityEventHandler(object sender, PublishEntityEventArgs e);
    public delegate void EndPublishEventHandler(object sender, PublishEventArgs e);
    public delegate void EndSheetEventHandler(object sender, PublishSheetEventArgs e);
    public delegate void InitPublishOptionsDialogEventHandler(object sender, PublishUIEventArgs e);

    /// <summary>
    /// Size = 24 reserves 24 bytes around the single 8-byte field.
    /// </summary>
    [Microsoft.VisualC.DebugInfoInPDB, Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
    internal struct MgDwfMetadataManagerReactor
    {
        private long koh;
    }
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    internal struct MgPublishReactor
    {
        private long kof;
    }
    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
    [Microsoft.VisualC.DebugInfoInPDB]
    internal struct MgPublishUIReactor
    {
        private long kog;
    }
}

namespace Autodesk.AutoCAD.Publishing
{
    internal partial class PublishEventConnection : Autodesk.AutoCAD.Runtime.DeferredEventConnection
    {
        /// <summary>
        /// This is a raw pointer to a 32-byte MgPublishReactor in unmanaged memory. Every access
        /// needs an unsafe context, and the garbage collector neither tracks nor frees what the
        /// pointer refers to.
        /// </summary>
        private unsafe MgPublishReactor* m_pPublishReactor;
    }
}
namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// Both methods take and return nothing, so an implementer keeps all connection state itself.
    /// The interface imposes no order between the two calls.
    /// </summary>
    internal interface IEventSourceConnection
    {
        void ConnectToEventSource();
        void DisconnectFromEventSource();
    }
    /// <summary>
    /// This exposes read-only command metadata. Flags uses the CommandFlags type, and
    /// ContextMenuExtensionType is a System.Type, not an instance.
    /// </summary>
    public interface ICommandLineCallable
    {
        string GlobalName { get; }
        string LocalizedNameId { get; }
        string GroupName { get; }
        CommandFlags Flags { get; }
        string HelpFileName { get; }
        string HelpTopic { get; }
        System.Type ContextMenuExtensionType { get; }
    }
    /// <summary>
    /// The result is marshalled as a one-byte boolean (UnmanagedType.U1), matching the other
    /// bool-returning members in this namespace group.
    /// </summary>
    public interface ICondition
    {
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool Evaluate();
    }
    /// <summary>
    /// Current is -1 and sits apart from the concrete formats 0 to 4. Degrees (0) is therefore the
    /// default, not Current.
    /// </summary>
    public enum AngularUnitFormat
    {
        Surveyor = 4,
        Radians = 3,
        Grads = 2,
        DegreesMinutesSeconds = 1,
        Degrees = 0,
        Current = -1,
    }
    /// <summary>
    /// This enum has no zero member, and the concrete formats start at Scientific = 1.
    /// default(DistanceUnitFormat) is an unnamed 0 that is neither Current nor any named format.
    /// </summary>
    public enum DistanceUnitFormat
    {
        Fractional = 5,
        Architectural = 4,
        Engineering = 3,
        Decimal = 2,
        Scientific = 1,
        Current = -1,
    }

    /// <summary>
    /// These are type codes in the range 5000 to 5021, with gaps at 5011 to 5013, 5015 and 5020.
    /// ListBegin and ListEnd are 5016 and 5017, and they bracket nested items.
    /// </summary>
    public enum LispDataType
    {
        T_atom = 5021, // 0x000013BD
        Nil = 5019, // 0x000013BB
        DottedPair = 5018, // 0x000013BA
        ListEnd = 5017, // 0x000013B9
        ListBegin = 5016, // 0x000013B8
        Void = 5014, // 0x000013B6
        Int32 = 5010, // 0x000013B2
        Point3d = 5009, // 0x000013B1
        Orientation = 5008, // 0x000013B0
        SelectionSet = 5007, // 0x000013AF
        ObjectId = 5006, // 0x000013AE
        Text = 5005, // 0x000013AD
        Angle = 5004, // 0x000013AC
        Int16 = 5003, // 0x000013AB
        Point2d = 5002, // 0x000013AA
        Double = 5001, // 0x000013A9
        /// <summary>
        /// This shares the number 5000 with PromptStatus.None. The two enums are distinct types and
        /// need an explicit cast to compare, which compares only the numbers.
        /// </summary>
        None = 5000, // 0x00001388
    }
}

namespace std
{
    /// <summary>
    /// This is the same 8-byte, single-long pattern used for the ATL structs.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    internal struct _Aux_cont
    {
        private long jqb;
    }
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct _Container_base_aux
    {
        private long jqc;
    }
    /// <summary>
    /// This is 16 bytes with one 8-byte field. It differs from its neighbours only in the
    /// MiscellaneousBits argument.
    /// </summary>
    [Microsoft.VisualC.MiscellaneousBits(65)]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.DebugInfoInPDB]
    internal struct _Fac_node
    {
        private long lgu;
    }
    /// <summary>
    /// This is 64 bytes, of which the long covers 8. UnsafeValueType appears only on the three
    /// 64-byte structs in this namespace.
    /// </summary>
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 64)]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct out_of_range
    {
        private long jqg;
    }
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.CompilerServices.UnsafeValueType]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 64)]
    internal struct logic_error
    {
        private long jqd;
    }
    [Microsoft.VisualC.DebugInfoInPDB, Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 64)]
    internal struct length_error
    {
        private long jqf;
    }
}
namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// The event handlers here take (object sender, args). DragCallback instead returns a
    /// SamplerStatus.
    /// </summary>
    public delegate void DeviceInputEventHandler(object sender, DeviceInputEventArgs e);
    /// <summary>
    /// The matrix is passed by ref with In and Out, so the callee reads the current transform and
    /// writes back the one to use. The returned SamplerStatus reports OK, NoChange or Cancel.
    /// </summary>
    public delegate SamplerStatus DragCallback(Autodesk.AutoCAD.Geometry.Point3d current,
                                                    [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref Geometry.Matrix3d xform);
    public delegate void DraggingEventHandler(object sender, DraggingEventArgs e);
    public delegate void DraggingEndedEventHandler(object sender, DraggingEndedEventArgs e);
    public delegate void PointFilterEventHandler(object sender, PointFilterEventArgs e);
    public delegate void PointInputEventHandler(object sender, PointInputEventArgs e);
    public delegate void PointMonitorEventHandler(object sender, PointMonitorEventArgs e);
    public delegate void PromptAngleOptionsEventHandler(object sender, PromptAngleOptionsEventArgs e);
    public delegate void PromptDistanceOptionsEventHandler(object sender, PromptDistanceOptionsEventArgs e);
    public delegate void PromptDoubleOptionsEventHandler(object sender, PromptDoubleOptionsEventArgs e);
    public delegate void PromptDoubleResultEventHandler(object sender, PromptDoubleResultEventArgs e);
    public delegate void PromptEntityOptionsEventHandler(object sender, PromptEntityOptionsEventArgs e);
    public delegate void PromptEntityResultEventHandler(object sender, PromptEntityResultEventArgs e);
    public delegate void PromptIntegerOptionsEventHandler(object sender, PromptIntegerOptionsEventArgs e);
    public delegate void PromptIntegerResultEventHandler(object sender, PromptIntegerResultEventArgs e);
    public delegate void PromptKeywordOptionsEventHandler(object sender, PromptKeywordOptionsEventArgs e);
    public delegate void PromptNestedEntityOptionsEventHandler(object sender, PromptNestedEntityOptionsEventArgs e);
    public delegate void PromptNestedEntityResultEventHandler(object sender, PromptNestedEntityResultEventArgs e);
    public delegate void PromptPointOptionsEventHandler(object sender, PromptPointOptionsEventArgs e);
    public delegate void PromptPointResultEventHandler(object sender, PromptPointResultEventArgs e);
    public delegate void PromptSelectionOptionsEventHandler(object sender, PromptSelectionOptionsEventArgs e);
    public delegate void PromptSelectionResultEventHandler(object sender, PromptSelectionResultEventArgs e);
    public delegate void PromptStringOptionsEventHandler(object sender, PromptStringOptionsEventArgs e);
    public delegate void PromptStringResultEventHandler(object sender, PromptStringResultEventArgs e);
    public delegate void RolloverEventHandler(object sender, RolloverEventArgs e);
    public delegate void SelectionAddedEventHandler(object sender, SelectionAddedEventArgs e);
    public delegate void PromptForEntityEndingEventHandler(object sender, PromptForEntityEndingEventArgs e);
    public delegate void PromptForSelectionEndingEventHandler(object sender, PromptForSelectionEndingEventArgs e);
    public delegate void SelectionRemovedEventHandler(object sender, SelectionRemovedEventArgs e);
    public delegate void SelectionTextInputEventHandler(object sender, SelectionTextInputEventArgs e);
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>
    /// These are standard (object sender, args) handler types, one per event-argument class.
    /// </summary>
    public delegate void SystemVariableChangedEventHandler(object sender, SystemVariableChangedEventArgs e);
    public delegate void SystemVariableChangingEventHandler(object sender, SystemVariableChangingEventArgs e);
    public delegate void LispWillStartEventHandler(object sender, LispWillStartEventArgs e);
    public delegate void UnknownCommandEventHandler(object sender, UnknownCommandEventArgs e);
    public delegate void BeginDoubleClickEventHandler(object sender, BeginDoubleClickEventArgs e);
    public delegate void CheckingOutEventHandler(object sender, CheckingOutEventArgs e);
    public delegate void CommandEventHandler(object sender, CommandEventArgs e);
    public delegate void DocumentActivationChangedEventHandler(object sender, DocumentActivationChangedEventArgs e);
    public delegate void DocumentBeginCloseEventHandler(object sender, DocumentBeginCloseEventArgs e);
    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);
    public delegate void DocumentDestroyedEventHandler(object sender, DocumentDestroyedEventArgs e);
    public delegate void DocumentLockModeChangeVetoedEventHandler(object sender, DocumentLockModeChangeVetoedEventArgs e);
    public delegate void DocumentLockModeChangedEventHandler(object sender, DocumentLockModeChangedEventArgs e);
    public delegate void DocumentLockModeWillChangeEventHandler(object sender, DocumentLockModeWillChangeEventArgs e);
    public delegate void DrawingOpenEventHandler(object sender, DrawingOpenEventArgs e);
    /// <summary>
    /// This is the one delegate in this group without a sender. The single object parameter
    /// receives whatever the caller passed, including null.
    /// </summary>
    public delegate void ExecuteInApplicationContextCallback(object userData);
    public delegate void LongTransactionEventHandler(object sender, LongTransactionEventArgs e);
    public delegate void PreTranslateMessageEventHandler(object sender, PreTranslateMessageEventArgs e);
    public delegate void ProfileEventHandler(object sender, ProfileEventArgs e);

}

namespace Autodesk.AutoCAD.GraphicsSystem
{
    /// <summary>
    /// Both handlers take plain System.EventArgs, so their events carry no data beyond the sender.
    /// </summary>
    public delegate void ConfigWasModifiedEventHandler(object sender, System.EventArgs e);
    public delegate void GsToBeUnloadedEventHandler(object sender, System.EventArgs e);
    /// <summary>
    /// DefaultLinePattern and Dotted are both 2. Parsing either name yields the same value, and
    /// converting 2 back to a name may give either one, so do not rely on ToString for this value.
    /// </summary>
    public enum LinePattern
    {
        DefaultLinePattern = 2,
        SparseDot = 16, // 0x00000010
        MediumDashDotShortDashDot = 15, // 0x0000000F
        LongDashDot = 14, // 0x0000000E
        LongDashDotDot = 13, // 0x0000000D
        LongDashShortDash = 12, // 0x0000000C
        MediumDashShortDashShortDash = 11, // 0x0000000B
        MediumLongDash = 10, // 0x0000000A
        DoubleLongDash = 9,
        DoubleMediumDash = 8,
        DoubleShortDash = 7,
        LongDash = 6,
        MediumDash = 5,
        ShortDash = 4,
        DashDot = 3,
        Dotted = 2,
        Dashed = 1,
        Solid = 0,
    }

    public delegate void ViewToBeDestroyedEventHandler(object sender, ViewEventArgs e);

    public delegate void ViewWasCreatedEventHandler(object sender, ViewEventArgs e);
}

namespace Autodesk.AutoCAD.PlottingServices
{
    /// <summary>
    /// These are per-phase plot handlers. Each phase has its own Begin and End argument types.
    /// </summary>
    public delegate void BeginDocumentEventHandler(object sender, BeginDocumentEventArgs e);
    public delegate void BeginPageEventHandler(object sender, BeginPageEventArgs e);
    public delegate void BeginPlotEventHandler(object sender, BeginPlotEventArgs e);
    public delegate void EndDocumentEventHandler(object sender, EndDocumentEventArgs e);
    public delegate void EndPageEventHandler(object sender, EndPageEventArgs e);
    public delegate void EndPlotEventHandler(object sender, EndPlotEventArgs e);

    /// <summary>
    /// Negative members (-3 to -1) sit alongside results 0 to 4. NoPlotYet is -1, so the zero
    /// default is PlotStart.
    /// </summary>
    public enum AppPlotStatus
    {
        PlotHadSystemError = 4,
        PlotHadErrors = 3,
        PlotSuccessful = 2,
        ViewPlotLog = 1,
        PlotStart = 0,
        NoPlotYet = -1,
        PlottingMessage = -2,
        DwfFilePlotted = -3,
    }
    /// <summary>
    /// Possible (0) means no bit is set, and each other member is one condition bit from 0x1 to
    /// 0x2000. For example, RotationRequired | MustCreatePC3 is 0x3, and any value other than 0 has
    /// at least one condition set.
    /// </summary>
    [System.Flags()]
    public enum CustomSizeResults
    {
        DeviceLoadFailed = 0x2000,
        WidthAndHeightMustBePositive = 0x1000,
        PmpFileReadOnly = 0x0800,
        UnknownErrPmpFile = 0x400,
        UnknownErrPC3File = 0x200,
        Exception = 0x100,
        SizeTooBig = 0x80,
        PC3FileReadOnly = 0x40,
        UnknownErrPmpDir = 0x20,
        PmpDirMissing = 0x10,
        PmpDirReadOnly = 0x8,
        PC3DirReadOnly = 0x4,
        RotationRequired = 0x2,
        MustCreatePC3 = 0x1,
        Possible = 0x0,
    }
    /// <summary>
    /// Uninitialized is -1, so default(DeviceType) is SystemPrinter (0), not Uninitialized.
    /// </summary>
    public enum DeviceType
    {
        Uninitialized = -1,
        OneOffConfig = 2,
        PC3File = 1,
        SystemPrinter = 0,
    }
    /// <summary>
    /// The members run from 1 to 4 with no zero member, so an unset value is an unnamed 0.
    /// </summary>
    public enum MatchingPolicy
    {
        MatchEnabledTemporaryCustom = 4,
        MatchEnabledCustom = 3,
        MatchEnabled = 2,
        MatchDisabled = 1,
    }
    /// <summary>
    /// The bits from 0x1 to 0x800000 are contiguous, 24 in all, so the union of every member is
    /// 0xFFFFFF. NoChanges is 0, and any nonzero value has at least one bit set.
    /// </summary>
    [System.Flags()]
    public enum MergeStatus
    {
        PlotTransparency = 0x800000,
        DrawViewportsFirst = 0x400000,
        PrintLineWeights = 0x200000,
        ScaleLineWeights = 0x100000,
        CurrentStyleSheet = 0x80000,
        Scale = 0x40000,
        PlotViewName = 0x20000,
        PlotWindowArea = 0x10000,
        PlotType = 0x8000,
        ShadePlotCustomDpi = 0x4000,
        ShadePlotResLevel = 0x2000,
        ShadePlot = 0x1000,
        PlotHidden = 0x800,
        PlotCentered = 0x400,
        PlotRotation = 0x200,
        ShowPlotStyles = 0x100,
        PlotPlotStyles = 0x80,
        PlotViewportBorders = 0x40,
        PlotPaperUnits = 0x20,
        PlotOrigin = 0x10,
        CanonicalMediaName = 0x8,
        PlotPaperSize = 0x4,
        PlotPaperMargins = 0x2,
        PlotConfigurationName = 0x1,
        NoChanges = 0x0,
    }
    /// <summary>
    /// This takes plain System.EventArgs, like PlotCancelledEventHandler below.
    /// </summary>
    public delegate void PageCancelledEventHandler(object sender, System.EventArgs e);
    /// <summary>
    /// This shares names with SheetCancelStatus but not numbers. CanceledByCaller is 1 here and 3
    /// there, while CanceledByCancelAllButton is 2 in both. Never cast one to the other.
    /// </summary>
    public enum PlotCancelStatus
    {
        CanceledByCancelAllButton = 2,
        CanceledByCaller = 1,
        Continue = 0,
    }
    public delegate void PlotCancelledEventHandler(object sender, System.EventArgs e);
    /// <summary>
    /// The indices run from 0 to 9, and MessageCount is 10, equal to the number of index members.
    /// It suits array sizes and loop bounds, not use as an index itself.
    /// </summary>
    public enum PlotMessageIndex
    {
        MessageCount = 10,
        CancelJobButtonMessage = 9,
        CancelSheetButtonMessage = 8,
        MessageCancelingCurrent = 7,
        MessageCanceling = 6,
        SheetSetProgressCaption = 5,
        SheetProgressCaption = 4,
        Status = 3,
        SheetNameToolTip = 2,
        SheetName = 1,
        DialogTitle = 0,
    }
    /// <summary>
    /// NoPlotToFile is 0 and is the default value.
    /// </summary>
    public enum PlotToFileCapability
    {
        MustPlotToFile = 2,
        PlotToFileAllowed = 1,
        NoPlotToFile = 0,
    }

    /// <summary>
    /// Plot is 0 and is the default value.
    /// </summary>
    public enum PlotType
    {
        BackgroundPlot = 3,
        BackgroundPackaging = 2,
        Preview = 1,
        Plot = 0,
    }

    /// <summary>
    /// All is 0 and is the default value.
    /// </summary>
    public enum RefreshCode
    {
        RefreshPC3DevicesList = 4,
        RefreshSystemDevicesList = 3,
        RefreshStyleList = 2,
        RefreshDevicesList = 1,
        All = 0,
    }

    /// <summary>
    /// CanceledByCancelButton is 1 here, which PlotCancelStatus does not have.
    /// </summary>
    public enum SheetCancelStatus
    {
        CanceledByCaller = 3,
        CanceledByCancelAllButton = 2,
        CanceledByCancelButton = 1,
        Continue = 0,
    }

    /// <summary>
    /// The Single and Multi pairs do not follow one numbering pattern: SingleDwf is 0 and MultiDwf
    /// is 1, but SingleDwfx is 3 and MultiDwfx is 4, with OriginalDevice (2) between them. Test
    /// each member by name.
    /// </summary>
    public enum SheetType
    {
        MultiPdf = 6,
        SinglePdf = 5,
        MultiDwfx = 4,
        SingleDwfx = 3,
        OriginalDevice = 2,
        MultiDwf = 1,
        SingleDwf = 0,
    }

    /// <summary>
    /// NoneDevice is 0 and is the default value, and the members run up to 9.
    /// </summary>
    public enum StdConfiguration
    {
        PublishToWebDWFx = 9,
        DWFxePlot = 8,
        PublishToWebPng = 7,
        PublishToWebJpg = 6,
        PublishToWebDwf = 5,
        DwfEplotOptForViewing = 4,
        DwfEplotOptForPlotting = 3,
        Dwf6ePlot = 2,
        DefaultWindowsSysPrinter = 1,
        NoneDevice = 0,
    }
}
