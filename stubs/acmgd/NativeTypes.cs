// Stand-in for the native core's types that 008's Module1 and the other files directly in 008/src
// reach only through pointers (std.*, ATL.*, the short global names, the native Ac*/C* classes):
// opaque structs with no members, since nothing here reads them but through casts. Also the
// namespaces of absent libraries that Module1.cs imports without using a type from them.
using System;

namespace std
{
    internal unsafe partial struct _Exact_args_t { }
    internal unsafe partial struct _Ref_count_base { }
    internal unsafe partial struct px { internal partial struct _Clear_guard { } }
    internal unsafe partial struct pv { internal partial struct _Clear_guard { } }
    internal unsafe partial struct fu { }
    internal unsafe partial struct gg { }
    internal unsafe partial struct gj { }
    internal unsafe partial struct mw { }
    internal unsafe partial struct op { }
    internal unsafe partial struct ql { }
    internal unsafe partial struct sa { }
    internal unsafe partial struct sb { }
    internal unsafe partial struct sn { }
    internal unsafe partial struct tj { }
    internal unsafe partial struct tm { }
    internal unsafe partial struct tn { }
    internal unsafe partial struct tp { }
    internal unsafe partial struct ty { }
    internal unsafe partial struct tz { }
    internal unsafe partial struct ub { }
    internal unsafe partial struct uc { }
    internal unsafe partial struct ud { }
    internal unsafe partial struct ue { }
    internal unsafe partial struct uf { }
    internal unsafe partial struct ug { }
    internal unsafe partial struct uh { }
    internal unsafe partial struct uj { }
    internal unsafe partial struct ul { }
    internal unsafe partial struct um { }
    internal unsafe partial struct un { }
    internal unsafe partial struct uo { }
    internal unsafe partial struct uq { }
    internal unsafe partial struct ur { }
    internal unsafe partial struct ut { }
    internal unsafe partial struct uu { }
    internal unsafe partial struct vf { }
    internal unsafe partial struct wh { }
    internal unsafe partial struct wj { }
    internal unsafe partial struct wk { }
    internal unsafe partial struct wl { }
    internal unsafe partial struct wm { }
    internal unsafe partial struct wn { }
    internal unsafe partial struct wo { }
    internal unsafe partial struct wp { }
    internal unsafe partial struct wu { }
    internal unsafe partial struct wv { }
    internal unsafe partial struct ww { }
    internal unsafe partial struct wx { }
    internal unsafe partial struct wy { }
    internal unsafe partial struct xc { }
    internal unsafe partial struct aem { }
    internal unsafe partial struct aen { }
    internal unsafe partial struct aeo { }
    internal unsafe partial struct afd { }
    internal unsafe partial struct afe { }
    internal unsafe partial struct aff { }
    internal unsafe partial struct afh { }
    internal unsafe partial struct afi { }
    internal unsafe partial struct afj { }
    internal unsafe partial struct afm { }
    internal unsafe partial struct afn { }
    internal unsafe partial struct afr { }
    internal unsafe partial struct afs { }
    internal unsafe partial struct aft { }
    internal unsafe partial struct afu { }
    internal unsafe partial struct afv { }
    internal unsafe partial struct afw { }
    internal unsafe partial struct afx { }
    internal unsafe partial struct afy { }
    internal unsafe partial struct afz { }
    internal unsafe partial struct aga { }
    internal unsafe partial struct agb { }
    internal unsafe partial struct agc { }
    internal unsafe partial struct agd { }
    internal unsafe partial struct age { }
    internal unsafe partial struct agf { }
    internal unsafe partial struct agp { }
    internal unsafe partial struct ajf { }
    internal unsafe partial struct akm { }
    internal unsafe partial struct akn { }
    internal unsafe partial struct akq { }
    internal unsafe partial struct akr { }
    internal unsafe partial struct aku { }
    internal unsafe partial struct ald { }
    internal unsafe partial struct ale { }
    internal unsafe partial struct alf { }
    internal unsafe partial struct alg { }
    internal unsafe partial struct alh { }
    internal unsafe partial struct ali { }
    internal unsafe partial struct alj { }
    internal unsafe partial struct ama { }
    internal unsafe partial struct amf { }
    internal unsafe partial struct ami { }
    internal unsafe partial struct amk { }
    internal unsafe partial struct amq { }
}

namespace ATL
{
    internal unsafe partial struct bg { }
    internal unsafe partial struct bh { }
    internal unsafe partial struct CComBSTR { }
    internal unsafe partial struct CComVariant { }
}

namespace f
{
    internal unsafe partial struct __clr_placement_new_t { }
}

namespace AcAp
{
    /// <summary>A document's lock mode as the native document manager passes it.</summary>
    internal enum DocLockMode { }
}

namespace Atil
{
    internal unsafe partial struct Size { }
}

namespace Gdiplus
{
    internal unsafe partial struct Graphics { }
}

namespace MSXML
{
    internal unsafe partial struct IXMLDOMDocument2 { }
}

namespace Autodesk.AutoCAD.Internal
{
    internal unsafe partial struct AcSetInsertingDrawingDirectlyStatus { }
}

internal unsafe partial struct CAdUiHiDpi
{
    internal partial struct ke { }
    internal partial struct kf { }
}

// Holders of a GCHandle (the first 8 bytes) and the other short-named native objects.
internal unsafe partial struct act { }
internal unsafe partial struct adv { }
internal unsafe partial struct afb { }
internal unsafe partial struct ahp { }
internal unsafe partial struct aie { }
internal unsafe partial struct aif { }
internal unsafe partial struct aii { }
internal unsafe partial struct aij { }
internal unsafe partial struct aio { }
internal unsafe partial struct aip { }
internal unsafe partial struct aiq { }
internal unsafe partial struct air { }
internal unsafe partial struct ais { }
internal unsafe partial struct aiz { }
internal unsafe partial struct ajh { }
internal unsafe partial struct aji { }
internal unsafe partial struct ajk { }
internal unsafe partial struct ajq { }
internal unsafe partial struct ajz { }
internal unsafe partial struct aka { }
internal unsafe partial struct akd { }
internal unsafe partial struct akg { }
internal unsafe partial struct akj { }
internal unsafe partial struct akl { }
internal unsafe partial struct alc { }
internal unsafe partial struct ame { }
internal unsafe partial struct amh { }
internal unsafe partial struct amo { }
internal unsafe partial struct lo { }
internal unsafe partial struct lt { }
internal unsafe partial struct lu { }
internal unsafe partial struct nd { }
internal unsafe partial struct so { }
internal unsafe partial struct ta { }
internal unsafe partial struct tb { }
internal unsafe partial struct tl { }
internal unsafe partial struct ux { }
internal unsafe partial struct vj { }
internal unsafe partial struct vk { }
internal unsafe partial struct vl { }
internal unsafe partial struct vm { }
internal unsafe partial struct wc { }
internal unsafe partial struct wr { }
internal unsafe partial struct wt { }
internal unsafe partial struct zl { }

internal unsafe partial struct AFX_MSGMAP { }
internal unsafe partial struct AcApBlockPropertyTableDialogParams { }
internal unsafe partial struct AcApDocManagerReactor { }
internal unsafe partial struct AcApHostDialog { }
internal unsafe partial struct AcApHostDialogBlockPropertyTableHost { }
internal unsafe partial struct AcApHostDialogParams { }
internal unsafe partial struct AcApProfileManagerReactor { }
internal unsafe partial struct AcApWPFDocWindow { }
internal unsafe partial struct AcBlockDragDropData { }
internal unsafe partial struct AcBlockLibraryList { }
internal unsafe partial struct AcDbBlockPropertiesTable { }
internal unsafe partial struct AcDbLookupColumnDesc { }
internal unsafe partial struct AcDbObject { }
internal unsafe partial struct AcDbObjectId { }
internal unsafe partial struct AcDbSubentId { }
internal unsafe partial struct AcDbTextEditorParagraph { }
internal unsafe partial struct AcDbUcsPlane { }
internal unsafe partial struct AcDiDataValueReactor { }
internal unsafe partial struct AcDragDropBlockIdsTracker { }
internal unsafe partial struct AcEdLivePreviewContextReactor { }
internal unsafe partial struct AcEdUcsReactor { }
internal unsafe partial struct AcEdViewFinalChangeReactor { }
internal unsafe partial struct AcGeMatrix3d { }
internal unsafe partial struct AcGePlane { }
internal unsafe partial struct AcMgGroupControl { }
internal unsafe partial struct AcMgObjectFactoryBase { }
internal unsafe partial struct AcMgdLivePreviewReactor { }
internal unsafe partial struct AcPiPrompts { }
internal unsafe partial struct AcPiValue { }
internal unsafe partial struct AcPiValues { }
internal unsafe partial struct AcRxDLinkerReactor { }
internal unsafe partial struct AcRxObject { }
internal unsafe partial struct AcScopeGuard { }
public unsafe partial struct AcString { }
internal unsafe partial struct AcViewportMonitorReactor { }
internal unsafe partial struct CAcImpInfoBalloonManager { }
internal unsafe partial struct CAcLayoutTabCtrl { }
internal unsafe partial struct CAcLayoutTabCtrlImp { }
internal unsafe partial struct CAcToolTipService { }
internal unsafe partial struct CAcUiLineWeightComboBox { }
internal unsafe partial struct CAcUiTrueColorComboBoxEx { }
internal unsafe partial struct CAdUiComboBox { }
public unsafe partial struct CAdUiQuickStartLink { }
internal unsafe partial struct CAdUiSearchBox { }
internal unsafe partial struct CAdUiTabExtensionManager { }
internal unsafe partial struct CCmdThroatReactor { }
internal unsafe partial struct CFont { }
internal unsafe partial struct CMapPtrToPtr { }
internal unsafe partial struct COleSafeArray { }
internal unsafe partial struct CPtrArray { }
internal unsafe partial struct HKEY__ { }
internal unsafe partial struct HwndControlHostWnd { }
internal unsafe partial struct IAcMgdStatusBarService { }
internal unsafe partial struct IAcSysvarMonitorExtend { }
internal unsafe partial struct IPEState { }
public unsafe partial struct IUnknown { }
internal unsafe partial struct MyCmdThroatReactor { }
internal unsafe partial struct SharedRecentFilesHandlersImp { }
internal unsafe partial struct StringToAnsi { }
internal unsafe partial struct TextIPEAutoNumberingControl { }
internal unsafe partial struct TextIPEAutoStackControl { }
internal unsafe partial struct WritableAcDbObject { }
internal unsafe partial struct _variant_t { }
internal unsafe partial struct resbuf { }
internal unsafe partial struct tagVARIANT { }
internal unsafe partial struct type_info { }

// Namespaces of absent libraries that Module1.cs imports; it names none of their types.
namespace AcInet { }
namespace AcMgdLib { }
namespace AcSmCatlg { }
namespace AcSmLogin { }
namespace AcWebBrowserNet { }
namespace ActS { }
namespace Autodesk.AutoCAD.ADC.UI { }
namespace Autodesk.AutoCAD.AcDragDropWorker { }
namespace Autodesk.AutoCAD.AcLTAppLoader { }
namespace Autodesk.AutoCAD.AcSmStrings { }
namespace Autodesk.AutoCAD.ActiveDocumentManager { }
namespace Autodesk.AutoCAD.CloudBaseService { }
namespace Autodesk.AutoCAD.InfoCenterConn { }
namespace Autodesk.AutoCAD.Internal.ADE { }
namespace Autodesk.AutoCAD.Internal.AWS { }
namespace Autodesk.AutoCAD.Internal.Customization.Publishing { }
namespace Autodesk.AutoCAD.Internal.Geometry { }
namespace Autodesk.AutoCAD.Internal.HWTuner { }
namespace Autodesk.AutoCAD.Internal.Help { }
namespace Autodesk.AutoCAD.Internal.MapNavigator { }
namespace Autodesk.AutoCAD.Internal.Media { }
namespace Autodesk.AutoCAD.Internal.MessageCenter { }
namespace Autodesk.AutoCAD.Internal.Modutil { }
namespace Autodesk.AutoCAD.Internal.PointCloud { }
namespace Autodesk.AutoCAD.Internal.SM.Models { }
namespace Autodesk.AutoCAD.Internal.Security { }
namespace Autodesk.AutoCAD.Internal.Setup { }
namespace Autodesk.AutoCAD.Internal.UXManager { }
namespace Autodesk.AutoCAD.Propertyinspector { }
namespace Autodesk.AutoCAD.Runtime.Converters { }
namespace Autodesk.AutoCAD.ViewModel.Behavior { }
namespace Autodesk.AutoCAD.Windows.DataSources { }
namespace Autodesk.AutoCAD.Windows.DesignCenter { }
namespace Autodesk.AutoCAD.Windows.News { }
namespace Autodesk.AutoCAD.Windows.Ribbon { }
namespace Autodesk.Windows.Behavior { }
namespace Autodesk.Windows.Features { }
namespace Autodesk.Windows.MarkupService { }
namespace Autodesk.Windows.ToolPalette { }
