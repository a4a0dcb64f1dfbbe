// Stand-in for the native core's parts that 008's Internal services reach through pointers and
// Module1/NativeMethods functions: menu groups and macros, layout iteration, the command-line
// monitor, layer and table flags, the reactors behind the event managers, the calculator, the
// property-inspector collections and the in-place editor states. Each native object is a managed
// stand-in object whose pointer StandIn.Native made; a function that does work hands it on to
// that object, to StandIn.HostCore or to the drawing database.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using StandIn;

// Namespaces that 008's Internal files import without using anything from them.
namespace BlkParameterConstraints { namespace BlockParameterType { } namespace NumericType { } namespace StringParameterType { } namespace BoundaryType { } namespace EnumType { } }
namespace BlkActionExecution { }
namespace BlkParameterRsaFramework { }
namespace BlkLookupParameterRsaFramework { }
namespace BlkParameterAssocNetwork { }
namespace EvalExprFramework { }
namespace IMManagementConsole { }
namespace Autodesk.AutoCAD.LayerManager { }
namespace Autodesk.AutoCAD.Runtime.Cpp { }

namespace AcDb
{
    /// <summary>The native lineweight: hundredths of a millimetre, or -1/-2/-3 for ByLayer/ByBlock/default.</summary>
    internal enum LineWeight { }
}

namespace Gdiplus
{
    internal unsafe partial struct Bitmap { }
}

internal enum AdUiIconSize { kSmall = 0, kLarge = 1 }
internal enum angle_units { kAngleDegree = 0, kAngleDegreeMinSec = 1, kAngleGrad = 2, kAngleRadian = 3, kAngleSurveyor = 4 }
internal enum BeditConstraintColor { }
internal enum LayoutContextMenuRequestCode { eNone = 0, eDisable = 1, eRemove = 2 }

internal unsafe partial struct CAcColorTheme
{
    internal enum AcThemeElement { kColorTheme_PaletteBackground, kColorTheme_InspectorItem, kColorTheme_InspectorBGHighlight }
}

internal unsafe partial struct CAcTcUiScheme
{
    internal enum ShowOption { Hide = 0, Show = 1 }
}

public unsafe partial struct AcCalCompoundUnit
{
    public enum DistanceBaseUnitType { kDistanceInches = 0, kDistanceFeet = 1, kDistanceMeters = 2 }
}

// Opaque native objects: only their pointers pass through 008. Those that appear in public
// signatures of 008 are public; AcString, IUnknown and CAdUiQuickStartLink take the other part's access.
unsafe partial struct AcString { }
unsafe partial struct IUnknown { }
internal unsafe partial struct tagVARIANT { }
internal unsafe partial struct AcDbDatabase { }
internal unsafe partial struct AcDbLayerTable { }
internal unsafe partial struct AcDbLayerTableRecord { }
internal unsafe partial struct AcDbObjectIdArray { }
internal unsafe partial struct AcCmColor { }
internal unsafe partial struct CGdiObject { }
internal unsafe partial struct CBitmap { }
internal unsafe partial struct CAdUiGroupCtrl { }
internal unsafe partial struct CAcLayoutTabCtrl { }
internal unsafe partial struct CAcLayoutTabCtrlImp { }
unsafe partial struct CAdUiQuickStartLink { }
internal unsafe partial struct CAcUiTrueColorComboBoxEx { }
internal unsafe partial struct ail { }
internal unsafe partial struct AcMgGroupControl { }
public unsafe partial struct AcBlockPreviewInfo { }
public unsafe partial struct AcBlockPreviewGenerationlState { }
internal unsafe partial struct AcViewTransitionServices { }
internal unsafe partial struct AcApCommandPiper { }
internal unsafe partial struct AcApPiperCub { }
internal unsafe partial struct AcPiCmdStackItem { }
internal unsafe partial struct IAcMonitoredSysvar { }
internal unsafe partial struct IAcMonitoredSysvarValue { }
internal unsafe partial struct IAcSysvarMonitorIterator { }
internal unsafe partial struct IAcSysvarMonitorIteratorExtend { }
internal unsafe partial struct IAcSysvarMonitorExtend { }
internal unsafe partial struct CSyncManagerReactorImpl { }
internal unsafe partial struct AcDbEvalGraph { }
internal unsafe partial struct AcDbEvalExpr { }
internal unsafe partial struct AcDbEvalConnectable { }
internal unsafe partial struct AcDbBlockElement { }
internal unsafe partial struct AcDbBlockElementEntity { }
internal unsafe partial struct AcDbBlockParameter { }
internal unsafe partial struct AcDbBlock1PtParameter { }
internal unsafe partial struct AcDbBlock2PtParameter { }
internal unsafe partial struct AcDbBlockFlipParameter { }
internal unsafe partial struct AcDbBlockLookupParameter { }
internal unsafe partial struct AcDbBlockUserParameter { }
internal unsafe partial struct AcDbBlockAction { }
internal unsafe partial struct AcDbBlockLookupAction { }
internal unsafe partial struct AcDbBlockLookupActionEntity { }
internal unsafe partial struct AcDbBlkParamPropDescArray { }
internal unsafe partial struct AcDbLookupColumnDescArray { }
internal unsafe partial struct AcDbBlockPropertiesTable { }

// The reactors behind the event managers: each is the stand-in object that the manager made
// when its first handler was added; deleting the reactor detaches it.
internal unsafe partial struct AcEdIPEReactorImpl { }
internal unsafe partial struct AcEdOPMObjectFilterReactorImpl { }
internal unsafe partial struct AcEdUcsReactorImpl { }
internal unsafe partial struct AcEdViewFinalChangeReactorImpl { }
internal unsafe partial struct AcEdPropertyInspectorReactorImpl { }
internal unsafe partial struct AcMgdDictionaryReactor { }
internal unsafe partial struct AcVsESWObjectReactor { }
internal unsafe partial struct AcVsESWDictionaryReactor { }
internal unsafe partial struct MyCmdThroatReactor { }

/// <summary>The document's input monitor: the command stack that the stand-in's command line keeps.</summary>
internal unsafe partial struct AcPiMonitor { }

/// <summary>The reactor of a CommandLineMonitor: which of its events have handlers.</summary>
internal unsafe partial struct AcPiMonitorReactorImpl
{
    [Flags]
    internal enum ReactorFlags
    {
        kCommandWillStartReactors = 0x1,
        kCommandEndedReactors = 0x2,
        kUnknownCommandReactors = 0x4,
        kSelectWillStartReactors = 0x8,
        kSelectEndedReactors = 0x10,
        kGetDistanceWillStartReactors = 0x20,
        kGetDistanceEndedReactors = 0x40,
        kGetAngleWillStartReactors = 0x80,
        kGetAngleEndedReactors = 0x100,
        kSelectOperationReactors = 0x200,
        kBeginSSGetCustomKeywordCallbackReactors = 0x400,
        kEndSSGetCustomKeywordCallbackReactors = 0x800,
        kPickfirstWillStartReactors = 0x1000,
        kPickfirstEndedReactors = 0x2000,
        kGetInputReactors = 0x4000,
    }
}

/// <summary>A menu group that the host has loaded: its type, name and customization file.</summary>
public unsafe partial struct AcMenuGroupData { }

/// <summary>A menu macro of a loaded customization file (a stand-in holds its images, if any).</summary>
public unsafe partial struct AcMenuMacroData { }

/// <summary>The native side of the calculator: its evaluator, context and global variables.</summary>
internal unsafe partial struct AcCalEvaluator { }
internal unsafe partial struct AcCalcContext { }
internal unsafe partial struct AcCalGlobalVar { }
internal unsafe partial struct AcCalGlobalVarCollection { }
internal unsafe partial struct CAcCalcGlobalVarServicesForManaged { }
internal unsafe partial struct CAcCalcHostServicesForManaged { }

/// <summary>The property inspector's native collections (a stand-in list) and their items.</summary>
internal unsafe partial struct CCollectionVector { }
internal unsafe partial struct CCollectableObject { }

/// <summary>The in-place editor's state records; 008 reads their first field.</summary>
internal unsafe partial struct IPECharState { private fixed byte m_data[64]; }
internal unsafe partial struct IPEParaState { private fixed byte m_data[64]; }
internal unsafe partial struct IPEDimState { private fixed byte m_data[16]; }
internal unsafe partial struct IPEState { private fixed byte m_data[64]; }

/// <summary>The host's data-sync service: the stand-in has no cloud account, so nothing is signed in or synchronized.</summary>
internal unsafe partial struct AcDataSyncManager
{
    internal static bool isLoggedIn(AcDataSyncManager* self) => false;
    internal static bool enableSync(AcDataSyncManager* self) => false;
    internal static bool disableSync(AcDataSyncManager* self) => true;
    internal static bool syncNow(AcDataSyncManager* self) => false;
    internal static bool isCustomizationDataUpdated(AcDataSyncManager* self) => false;
    internal static bool isCustomizationDataAvailableInSyncFolder(AcDataSyncManager* self) => false;
    internal static bool isCustomizationDataAvailableInCloud(AcDataSyncManager* self) => false;
    internal static void viewOnlineAccount(AcDataSyncManager* self) { }
    internal static bool backupSettings(AcDataSyncManager* self, IntPtr reserved) => false;
    internal static bool restoreSettings(AcDataSyncManager* self, IntPtr reserved) => false;
    internal static bool deleteBackupSettings(AcDataSyncManager* self) => false;
    internal static bool isBackupAvailable(AcDataSyncManager* self) => false;
    internal static void loadCustomSettings(AcDataSyncManager* self, IntPtr reserved) { }
    internal static bool isSyncSettingsFirstTime(AcDataSyncManager* self) => false;
}

/// <summary>A sync error: the id of the setting it concerns, kept as an ANSI string.</summary>
internal unsafe partial struct AcDataSyncError
{
    internal static IntPtr getSettingId(AcDataSyncError* self) => Native.Get<StandInSyncError>(self)?.SettingId ?? IntPtr.Zero;
}

internal sealed class StandInSyncError
{
    internal IntPtr SettingId;
}
