// Stand-in for the host database's layer, linetype, text style, dimension style, view and viewport
// table records.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>Per-viewport overrides of a layer's properties.</summary>
    public sealed class LayerViewportProperties
    {
        public Color Color { get; set; }
        public ObjectId LinetypeObjectId { get; set; }
        public LineWeight LineWeight { get; set; } = LineWeight.ByLayer;
        public string PlotStyleName { get; set; }
        public Transparency Transparency { get; set; }
        public bool IsColorOverridden => Color != null;
        public bool IsLinetypeOverridden => !LinetypeObjectId.IsNull;
        public bool IsLineWeightOverridden => LineWeight != LineWeight.ByLayer;
        public bool IsPlotStyleOverridden => PlotStyleName != null;
        public bool IsTransparencyOverridden => Transparency.IsByAlpha;
    }

    [Wrapper("AcDbLayerTableRecord"), DxfName("LAYER")]
    public sealed class LayerTableRecord : SymbolTableRecord
    {
        private Dictionary<ObjectId, LayerViewportProperties> m_viewportOverrides = new Dictionary<ObjectId, LayerViewportProperties>();

        public LayerTableRecord() { }

        public Color Color { get; set; } = Color.FromColorIndex(ColorMethod.ByAci, 7);
        public ObjectId LinetypeObjectId { get; set; }
        public LineWeight LineWeight { get; set; } = LineWeight.ByLineWeightDefault;
        public Transparency Transparency { get; set; }
        public bool IsOff { get; set; }
        public bool IsFrozen { get; set; }
        public bool IsLocked { get; set; }
        public bool IsPlottable { get; set; } = true;
        public bool IsHidden { get; set; }
        public bool IsReconciled { get; set; } = true;
        public bool ViewportVisibilityDefault { get; set; }
        public string Description { get; set; } = "";
        public string PlotStyleName { get; set; } = "Normal";
        public ObjectId PlotStyleNameId { get; set; }
        public ObjectId MaterialId { get; set; }
        /// <summary>
        /// IsUsed is always true in this stub, whatever GenerateUsageData did; in AutoCAD, once
        /// usage data has been generated, a layer that nothing uses reports false.
        /// </summary>
        public bool IsUsed => true;

        public bool HasOverrides(ObjectId viewportId) => m_viewportOverrides.ContainsKey(viewportId);
        public bool HasViewportOverrides(ObjectId viewportId) => HasOverrides(viewportId);

        public LayerViewportProperties GetViewportOverrides(ObjectId viewportId)
        {
            if (!m_viewportOverrides.TryGetValue(viewportId, out LayerViewportProperties p))
            {
                Touch();
                m_viewportOverrides[viewportId] = p = new LayerViewportProperties();
            }
            return p;
        }

        public void RemoveViewportOverrides(ObjectId viewportId) { Touch(); m_viewportOverrides.Remove(viewportId); }
        public void RemoveAllOverrides() { Touch(); m_viewportOverrides.Clear(); }
    }

    [Wrapper("AcDbLinetypeTableRecord"), DxfName("LTYPE")]
    public sealed class LinetypeTableRecord : SymbolTableRecord
    {
        private List<double> m_dashes = new List<double>();

        public LinetypeTableRecord() { }

        public string AsciiDescription { get; set; } = "";
        public string Comments { get => AsciiDescription; set => AsciiDescription = value; }
        public double PatternLength { get; set; }
        public bool IsScaledToFit { get; set; }
        public int NumDashes { get => m_dashes.Count; set { while (m_dashes.Count < value) m_dashes.Add(0); if (m_dashes.Count > value) m_dashes.RemoveRange(value, m_dashes.Count - value); } }
        public double DashLengthAt(int index) => m_dashes[index];
        public void SetDashLengthAt(int index, double value) => m_dashes[index] = value;
    }

    [Wrapper("AcDbTextStyleTableRecord"), DxfName("STYLE")]
    public sealed class TextStyleTableRecord : SymbolTableRecord
    {
        public TextStyleTableRecord() { }

        public string FileName { get; set; } = "txt";
        public string BigFontFileName { get; set; } = "";
        public double TextSize { get; set; }
        public double XScale { get; set; } = 1;
        public double ObliquingAngle { get; set; }
        public double PriorSize { get; set; } = 2.5;
        public bool IsShapeFile { get; set; }
        public bool IsVertical { get; set; }
        public byte FlagBits { get; set; }
        public GraphicsInterface.FontDescriptor Font { get; set; }
        public AnnotativeStates AnnotativeText => Annotative;
    }

    [Wrapper("AcDbDimStyleTableRecord"), DxfName("DIMSTYLE")]
    public sealed class DimStyleTableRecord : SymbolTableRecord
    {
        public DimStyleTableRecord() { }

        public double Dimscale { get; set; } = 1;
        public double Dimasz { get; set; } = 2.5;
        public double Dimtxt { get; set; } = 2.5;
        public double Dimexe { get; set; } = 1.25;
        public double Dimexo { get; set; } = 0.625;
        public double Dimgap { get; set; } = 0.625;
        public double Dimlfac { get; set; } = 1;
        public int Dimdec { get; set; } = 2;
        public ObjectId Dimtxsty { get; set; }
        public Color Dimclrd { get; set; } = Color.FromColorIndex(ColorMethod.ByBlock, 0);
        public Color Dimclre { get; set; } = Color.FromColorIndex(ColorMethod.ByBlock, 0);
        public Color Dimclrt { get; set; } = Color.FromColorIndex(ColorMethod.ByBlock, 0);
    }

    [Wrapper("AcDbAbstractViewTableRecord")]
    public abstract class AbstractViewTableRecord : SymbolTableRecord
    {
        protected AbstractViewTableRecord() { }

        public Point2d CenterPoint { get; set; }
        public double Height { get; set; } = 297;
        public double Width { get; set; } = 420;
        public Point3d Target { get; set; }
        public Vector3d ViewDirection { get; set; } = Vector3d.ZAxis;
        public double ViewTwist { get; set; }
        public double LensLength { get; set; } = 50;
        public double FrontClipDistance { get; set; }
        public double BackClipDistance { get; set; }
        public bool PerspectiveEnabled { get; set; }
        public bool FrontClipEnabled { get; set; }
        public bool BackClipEnabled { get; set; }
        public ObjectId VisualStyleId { get; set; }
        public Point3d Ucsorg { get; set; }
        public Vector3d UcsXdir { get; set; } = Vector3d.XAxis;
        public Vector3d UcsYdir { get; set; } = Vector3d.YAxis;
    }

    [Wrapper("AcDbViewTableRecord"), DxfName("VIEW")]
    public class ViewTableRecord : AbstractViewTableRecord
    {
        public ViewTableRecord() { }

        public bool IsPaperspaceView { get; set; }
        public string CategoryName { get; set; } = "";
        public string LayerState { get; set; } = "";
        public ObjectId LayoutId { get; set; }
        public ObjectId ThumbnailId { get; set; }
        public bool IsViewAssociatedToViewport { get; set; }
    }

    [Wrapper("AcDbViewportTableRecord"), DxfName("VPORT")]
    public sealed class ViewportTableRecord : AbstractViewTableRecord
    {
        public ViewportTableRecord() { }

        public Point2d LowerLeftCorner { get; set; }
        public Point2d UpperRightCorner { get; set; } = new Point2d(1, 1);
        public bool GridEnabled { get; set; }
        public bool SnapEnabled { get; set; }
        public Vector2d GridIncrements { get; set; } = new Vector2d(10, 10);
        public Vector2d SnapIncrements { get; set; } = new Vector2d(10, 10);
        public int CircleSides { get; set; } = 1000;
    }
}
