// Stand-in for the host database's common non-curve entities: text, multiline text, 2D solids and
// 3D faces, points, block references with their attributes, and paper-space viewports.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum TextHorizontalMode { TextLeft = 0, TextCenter = 1, TextRight = 2, TextAlign = 3, TextMid = 4, TextFit = 5 }
    public enum TextVerticalMode { TextBase = 0, TextBottom = 1, TextVerticalMid = 2, TextTop = 3 }
    public enum AttachmentPoint { TopLeft = 1, TopCenter = 2, TopRight = 3, MiddleLeft = 4, MiddleCenter = 5, MiddleRight = 6, BottomLeft = 7, BottomCenter = 8, BottomRight = 9, BaseLeft = 10, BaseCenter = 11, BaseRight = 12, BaseAlign = 13, BottomAlign = 14, MiddleAlign = 15, TopAlign = 16, BaseFit = 17, BottomFit = 18, MiddleFit = 19, TopFit = 20, BaseMid = 21, BottomMid = 22, MiddleMid = 23, TopMid = 24 }
    public enum FlowDirection { LeftToRight = 1, RightToLeft = 2, TopToBottom = 3, BottomToTop = 4, ByStyle = 5 }
    public enum ColumnType { NoColumns = 0, StaticColumns = 1, DynamicColumns = 2 }

    /// <summary>What text entities share: the text style their characters are drawn with.</summary>
    internal static class TextStyles
    {
        internal static GraphicsInterface.TextStyle For(ObjectId styleId, double height, double widthFactor, double oblique)
        {
            var gi = new GraphicsInterface.TextStyle { TextSize = height, XScale = widthFactor, ObliquingAngle = oblique };
            if (styleId.Target is TextStyleTableRecord r) { gi.StyleName = r.Name; gi.FileName = r.FileName; gi.BigFontFileName = r.BigFontFileName; gi.Font = r.Font; }
            return gi;
        }

        internal static ObjectId Current(Entity e) => e.NameDatabase?.Textstyle ?? ObjectId.Null;
    }

    [Wrapper("AcDbText"), DxfName("TEXT")]
    public class DBText : Entity
    {
        private Point3d m_position, m_alignment;
        private Vector3d m_normal = Vector3d.ZAxis;
        private double m_height = 2.5, m_rotation, m_widthFactor = 1, m_oblique, m_thickness;
        private string m_text = "";
        private ObjectId m_styleId;
        private TextHorizontalMode m_hmode;
        private TextVerticalMode m_vmode;
        private bool m_mirroredX, m_mirroredY;

        public DBText() { }

        public Point3d Position { get => m_position; set => m_position = value; }
        public Point3d AlignmentPoint { get => m_alignment; set => m_alignment = value; }
        public Vector3d Normal { get => m_normal; set => m_normal = value.GetNormal(); }
        public double Height { get => m_height; set => m_height = value; }
        public double Rotation { get => m_rotation; set => m_rotation = value; }
        public double WidthFactor { get => m_widthFactor; set => m_widthFactor = value; }
        public double Oblique { get => m_oblique; set => m_oblique = value; }
        public double Thickness { get => m_thickness; set => m_thickness = value; }
        public string TextString { get => m_text; set => m_text = value ?? ""; }
        public ObjectId TextStyleId { get => m_styleId.IsNull ? TextStyles.Current(this) : m_styleId; set => m_styleId = value; }
        public string TextStyleName => TextStyleId.Target is TextStyleTableRecord r ? r.Name : "";
        public TextHorizontalMode HorizontalMode { get => m_hmode; set => m_hmode = value; }
        public TextVerticalMode VerticalMode { get => m_vmode; set => m_vmode = value; }
        public AttachmentPoint Justify
        {
            // For the Align, Fit and Mid horizontal modes the getter returns a Right variant,
            // because Math.Min caps the column at 2; in AutoCAD those modes map to their own
            // values, such as BaseAlign or BaseFit.
            get => m_hmode == TextHorizontalMode.TextLeft && m_vmode == TextVerticalMode.TextBase ? AttachmentPoint.BaseLeft : (AttachmentPoint)(1 + (3 - (int)m_vmode) * 3 + Math.Min((int)m_hmode, 2));
            set
            {
                int v = (int)value;
                // Values 13 to 24 (the Align, Fit and Mid justifications) are silently ignored
                // here and leave both modes unchanged, unlike AutoCAD, where they select the
                // matching horizontal and vertical modes.
                if (v >= 1 && v <= 12) { m_vmode = (TextVerticalMode)(3 - (v - 1) / 3); m_hmode = (TextHorizontalMode)((v - 1) % 3); }
            }
        }
        public bool IsMirroredInX { get => m_mirroredX; set => m_mirroredX = value; }
        public bool IsMirroredInY { get => m_mirroredY; set => m_mirroredY = value; }
        public bool IsDefaultAlignment => m_hmode == TextHorizontalMode.TextLeft && m_vmode == TextVerticalMode.TextBase;
        /// <summary>
        /// Empty in this stub, so Position is never recomputed from AlignmentPoint; in AutoCAD this
        /// call updates the position of non-default-justified text from its alignment point.
        /// </summary>
        public void AdjustAlignment(Database alternateDatabaseToUse) { }

        /// <summary>The direction of the baseline in WCS.</summary>
        internal Vector3d Direction => new Vector3d(Math.Cos(m_rotation), Math.Sin(m_rotation), 0).TransformBy(Geo.Ocs(m_normal));

        public override void TransformBy(Matrix3d transform)
        {
            Vector3d dir = Direction.TransformBy(transform), up = m_normal.CrossProduct(Direction).TransformBy(transform);
            m_position = m_position.TransformBy(transform);
            m_alignment = m_alignment.TransformBy(transform);
            m_normal = Geo.TransformNormal(m_normal, transform);
            if (Geo.Det(transform) < 0) m_mirroredX = !m_mirroredX;
            m_rotation = Geo.AngleInOcs(m_mirroredX ? Geo.Neg(dir) : dir, m_normal);
            m_height *= up.Length;
            m_widthFactor *= dir.Length / up.Length;
        }

        protected internal override bool SubWorldDraw(WorldDraw wd)
        {
            Vector3d dir = Direction;
            wd.Geometry.Text(m_position, m_normal, dir, m_text, true, TextStyles.For(TextStyleId, m_height, m_widthFactor, m_oblique));
            return true;
        }
    }

    [Wrapper("AcDbMText"), DxfName("MTEXT")]
    public class MText : Entity
    {
        private Point3d m_location;
        private Vector3d m_normal = Vector3d.ZAxis, m_direction = Vector3d.XAxis;
        private double m_textHeight = 2.5, m_width, m_height, m_lineSpacingFactor = 1;
        private string m_contents = "";
        private ObjectId m_styleId;
        private AttachmentPoint m_attachment = AttachmentPoint.TopLeft;
        private FlowDirection m_flow = FlowDirection.LeftToRight;
        private bool m_backgroundFill;

        public MText() { }

        public Point3d Location { get => m_location; set => m_location = value; }
        public Vector3d Normal { get => m_normal; set => m_normal = value.GetNormal(); }
        public Vector3d Direction { get => m_direction; set => m_direction = value.GetNormal(); }
        public double Rotation { get => Geo.AngleInOcs(m_direction, m_normal); set => m_direction = new Vector3d(Math.Cos(value), Math.Sin(value), 0).TransformBy(Geo.Ocs(m_normal)); }
        public double TextHeight { get => m_textHeight; set => m_textHeight = value; }
        public double Width { get => m_width; set => m_width = value; }
        public double Height { get => m_height; set => m_height = value; }
        public double LineSpacingFactor { get => m_lineSpacingFactor; set => m_lineSpacingFactor = value; }
        public string Contents { get => m_contents; set => m_contents = value ?? ""; }
        public ObjectId TextStyleId { get => m_styleId.IsNull ? TextStyles.Current(this) : m_styleId; set => m_styleId = value; }
        public string TextStyleName => TextStyleId.Target is TextStyleTableRecord r ? r.Name : "";
        public AttachmentPoint Attachment { get => m_attachment; set => m_attachment = value; }
        public FlowDirection FlowDirection { get => m_flow; set => m_flow = value; }
        public bool BackgroundFill { get => m_backgroundFill; set => m_backgroundFill = value; }
        public ColumnType ColumnType { get; set; } = ColumnType.NoColumns;
        public int ColumnCount { get; set; } = 1;
        public double ColumnWidth { get; set; }
        public double ColumnGutterWidth { get; set; }
        public string Text => PlainText(m_contents);
        /// <summary>
        /// This is an estimate, not a font measurement as in AutoCAD: each plain-text line counts
        /// as 1.6667 text heights times the spacing factor, so two lines at height 2.5 and factor 1
        /// give about 8.33.
        /// </summary>
        public double ActualHeight => Lines().Length * m_textHeight * 1.6667 * m_lineSpacingFactor;
        /// <summary>
        /// Each character counts as one text height wide, so the longest line "abcd" at height 2.5
        /// gives 10; AutoCAD measures the real glyph extents instead.
        /// </summary>
        public double ActualWidth { get { double w = 0; foreach (string l in Lines()) w = Math.Max(w, l.Length * m_textHeight); return w; } }

        /// <summary>The contents with fields as their codes (here fields are kept as text).</summary>
        public string getMTextWithFieldCodes() => m_contents;

        /// <summary>Contents without formatting codes: \P breaks lines, {\x…;} groups lose their codes.</summary>
        internal static string PlainText(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '{' || c == '}') continue;
                if (c != '\\' || i + 1 >= s.Length) { sb.Append(c); continue; }
                char k = s[++i];
                if (k == 'P') sb.Append('\n');
                else if (k == '\\' || k == '{' || k == '}') sb.Append(k);
                else if ("LlOoKkNn~".IndexOf(k) >= 0) { if (k == '~') sb.Append(' '); }
                else { int semi = s.IndexOf(';', i); if (semi > 0) i = semi; }
            }
            return sb.ToString();
        }

        private string[] Lines() => PlainText(m_contents).Split('\n');

        public override void TransformBy(Matrix3d transform)
        {
            Vector3d dir = m_direction.TransformBy(transform);
            double scale = dir.Length;
            m_location = m_location.TransformBy(transform);
            m_normal = Geo.TransformNormal(m_normal, transform);
            m_direction = dir.GetNormal();
            m_textHeight *= scale; m_width *= scale; m_height *= scale;
        }

        /// <summary>Draws each line as text, placed from the attachment point down the column.</summary>
        protected internal override bool SubWorldDraw(WorldDraw wd)
        {
            string[] lines = Lines();
            Vector3d up = m_normal.CrossProduct(m_direction);
            double lineStep = m_textHeight * 1.6667 * m_lineSpacingFactor;
            int a = (int)m_attachment;
            int col = a >= 1 && a <= 9 ? (a - 1) % 3 : 0, row = a >= 1 && a <= 9 ? (a - 1) / 3 : 0;
            double top = row == 0 ? 0 : row == 1 ? ActualHeight / 2 : ActualHeight;
            var style = TextStyles.For(TextStyleId, m_textHeight, 1, 0);
            for (int i = 0; i < lines.Length; i++)
            {
                double lineWidth = lines[i].Length * m_textHeight;
                double x = col == 0 ? 0 : col == 1 ? -lineWidth / 2 : -lineWidth;
                Point3d p = m_location + x * m_direction + (top - m_textHeight - i * lineStep) * up;
                wd.Geometry.Text(p, m_normal, m_direction, lines[i], true, style);
            }
            return true;
        }

        internal override IEnumerable<Entity> SubExplode()
        {
            var texts = new List<Entity>();
            var collector = new DrawnTextCollector();
            WorldDraw(collector);
            foreach (DBText t in collector.Texts) { t.TextStyleId = TextStyleId; texts.Add(Piece(t)); }
            return texts;
        }
    }

    [Wrapper("AcDbSolid"), DxfName("SOLID")]
    public class Solid : Entity, IPiecewise
    {
        private Point3d[] m_points = new Point3d[4];
        private Vector3d m_normal = Vector3d.ZAxis;
        private double m_thickness;

        public Solid() { }
        public Solid(Point3d pointer1, Point3d pointer2, Point3d pointer3) : this(pointer1, pointer2, pointer3, pointer3) { }
        public Solid(Point3d pointer1, Point3d pointer2, Point3d pointer3, Point3d pointer4) { m_points = new[] { pointer1, pointer2, pointer3, pointer4 }; }

        public Point3d GetPointAt(short index) => m_points[index];
        public void SetPointAt(short index, Point3d point) => m_points[index] = point;
        public Vector3d Normal { get => m_normal; set => m_normal = value.GetNormal(); }
        public double Thickness { get => m_thickness; set => m_thickness = value; }

        public override void TransformBy(Matrix3d transform)
        {
            for (int i = 0; i < 4; i++) m_points[i] = m_points[i].TransformBy(transform);
            m_normal = Geo.TransformNormal(m_normal, transform);
        }

        /// <summary>The outline runs 1-2-4-3.</summary>
        private Point3dCollection Outline() => new Point3dCollection { m_points[0], m_points[1], m_points[3], m_points[2] };

        IEnumerable<Curve3d> IPiecewise.Pieces()
        {
            Point3dCollection o = Outline();
            for (int i = 0; i < 4; i++) if (!o[i].IsEqualTo(o[(i + 1) % 4])) yield return new LineSegment3d(o[i], o[(i + 1) % 4]);
        }

        protected internal override bool SubWorldDraw(WorldDraw wd)
        {
            FillType old = wd.SubEntityTraits.FillType;
            wd.SubEntityTraits.FillType = FillType.FillAlways;
            wd.Geometry.Polygon(Outline());
            wd.SubEntityTraits.FillType = old;
            return true;
        }
    }

    [Wrapper("AcDbTrace"), DxfName("TRACE")]
    public class Trace : Solid
    {
        public Trace() { }
        public Trace(Point3d pointer1, Point3d pointer2, Point3d pointer3, Point3d pointer4) : base(pointer1, pointer2, pointer3, pointer4) { }
    }

    [Wrapper("AcDbFace"), DxfName("3DFACE")]
    public class Face : Entity, IPiecewise
    {
        private Point3d[] m_points = new Point3d[4];
        private bool[] m_visible = { true, true, true, true };

        public Face() { }
        public Face(Point3d pointer1, Point3d pointer2, Point3d pointer3, bool edge1Visibility, bool edge2Visibility, bool edge3Visibility, bool edge4Visibility)
            : this(pointer1, pointer2, pointer3, pointer3, edge1Visibility, edge2Visibility, edge3Visibility, edge4Visibility) { }
        public Face(Point3d pointer1, Point3d pointer2, Point3d pointer3, Point3d pointer4, bool edge1Visibility, bool edge2Visibility, bool edge3Visibility, bool edge4Visibility)
        { m_points = new[] { pointer1, pointer2, pointer3, pointer4 }; m_visible = new[] { edge1Visibility, edge2Visibility, edge3Visibility, edge4Visibility }; }

        public Point3d GetVertexAt(short index) => m_points[index];
        public void SetVertexAt(short index, Point3d point) => m_points[index] = point;
        public bool IsEdgeVisibleAt(short index) => m_visible[index];
        public void MakeEdgeVisibleAt(short index) => m_visible[index] = true;
        public void MakeEdgeInvisibleAt(short index) => m_visible[index] = false;

        public override void TransformBy(Matrix3d transform) { for (int i = 0; i < 4; i++) m_points[i] = m_points[i].TransformBy(transform); }

        IEnumerable<Curve3d> IPiecewise.Pieces()
        {
            for (int i = 0; i < 4; i++) if (!m_points[i].IsEqualTo(m_points[(i + 1) % 4])) yield return new LineSegment3d(m_points[i], m_points[(i + 1) % 4]);
        }

        protected internal override bool SubWorldDraw(WorldDraw wd)
        {
            var pts = new Point3dCollection();
            pts.AddRange(m_points);
            var edges = new EdgeData();
            edges.SetVisibility(Array.ConvertAll(m_visible, v => v ? (byte)1 : (byte)0));
            wd.Geometry.Shell(pts, new IntegerCollection { 4, 0, 1, 2, 3 }, edges, null, null, false);
            return true;
        }

        internal override IEnumerable<Entity> SubExplode()
        {
            for (int i = 0; i < 4; i++)
                if (m_visible[i] && !m_points[i].IsEqualTo(m_points[(i + 1) % 4])) yield return Piece(new Line(m_points[i], m_points[(i + 1) % 4]));
        }
    }

    [Wrapper("AcDbPoint"), DxfName("POINT")]
    public class DBPoint : Entity
    {
        public DBPoint() { }
        public DBPoint(Point3d position) { Position = position; }
        public Point3d Position { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double Thickness { get; set; }
        public override void TransformBy(Matrix3d transform) { Position = Position.TransformBy(transform); Normal = Geo.TransformNormal(Normal, transform); }
        protected internal override bool SubWorldDraw(WorldDraw wd) { wd.Geometry.Polypoint(new Point3dCollection { Position }, null, null); return true; }
    }

    /// <summary>An insertion of a block: its position, scale, rotation and normal, and the attributes it owns.</summary>
    [Wrapper("AcDbBlockReference"), DxfName("INSERT")]
    public class BlockReference : Entity
    {
        private ObjectId m_blockId;
        private Point3d m_position;
        private Scale3d m_scale = new Scale3d(1, 1, 1);
        private double m_rotation;
        private Vector3d m_normal = Vector3d.ZAxis;
        private List<ObjectId> m_attributes = new List<ObjectId>();

        public BlockReference() { }
        public BlockReference(Point3d position, ObjectId blockTableRecord) { m_position = position; m_blockId = blockTableRecord; }

        public ObjectId BlockTableRecord { get => m_blockId; set => m_blockId = value; }
        /// <summary>
        /// Always the block's own record here; in AutoCAD an anonymous dynamic block reference
        /// reports its dynamic block definition instead.
        /// </summary>
        public ObjectId DynamicBlockTableRecord => m_blockId;
        /// <summary>
        /// Fixed at false, whereas AutoCAD reports true for references to dynamic blocks.
        /// </summary>
        public bool IsDynamicBlock => false;
        public string Name => m_blockId.Target is BlockTableRecord b ? b.Name : "";
        public Point3d Position { get => m_position; set => m_position = value; }
        public Scale3d ScaleFactors { get => m_scale; set => m_scale = value; }
        public double Rotation { get => m_rotation; set => m_rotation = value; }
        public Vector3d Normal { get => m_normal; set => m_normal = value.GetNormal(); }
        private UnitsValue m_blockUnit;
        public UnitsValue BlockUnit { get => m_blockUnit != UnitsValue.Undefined ? m_blockUnit : m_blockId.Target is BlockTableRecord b ? b.Units : UnitsValue.Undefined; set => m_blockUnit = value; }
        /// <summary>
        /// Fixed at 1 in this stub; AutoCAD returns the conversion factor between the block's units
        /// and the drawing's units.
        /// </summary>
        public double UnitFactor => 1;
        public AttributeCollection AttributeCollection => new AttributeCollection(this);
        internal List<ObjectId> AttributeIds => m_attributes;

        /// <summary>Block coordinates to world: minus the block's base point, scale, rotate, into the OCS, to the position.</summary>
        public Matrix3d BlockTransform
        {
            get
            {
                Point3d origin = m_blockId.Target is BlockTableRecord b ? b.Origin : Geo.Origin;
                Matrix3d scale = Matrix3d.Identity;
                if (m_scale.X != 1 || m_scale.Y != 1 || m_scale.Z != 1)
                    scale = Matrix3d.AlignCoordinateSystem(Geo.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis,
                        Geo.Origin, m_scale.X * Vector3d.XAxis, m_scale.Y * Vector3d.YAxis, m_scale.Z * Vector3d.ZAxis);
                Matrix3d ocs = Geo.Ocs(m_normal);
                Point3d posOcs = m_position.TransformBy(ocs.Inverse());
                return ocs * Matrix3d.Displacement(posOcs - Geo.Origin) * Matrix3d.Rotation(m_rotation, Vector3d.ZAxis, Geo.Origin) * scale * Matrix3d.Displacement(Geo.Origin - origin);
            }
            set
            {
                Point3d origin = m_blockId.Target is BlockTableRecord b ? b.Origin : Geo.Origin;
                Vector3d x = Vector3d.XAxis.TransformBy(value), y = Vector3d.YAxis.TransformBy(value), z = Vector3d.ZAxis.TransformBy(value);
                m_position = origin.TransformBy(value);
                m_normal = Geo.TransformNormal(Vector3d.ZAxis, value);
                double sign = Geo.Det(value) < 0 ? -1 : 1;
                m_scale = new Scale3d(sign * x.Length, y.Length, z.Length);
                m_rotation = Geo.AngleInOcs(sign < 0 ? Geo.Neg(x) : x, m_normal);
            }
        }

        public override void TransformBy(Matrix3d transform)
        {
            BlockTransform = transform * BlockTransform;
            foreach (ObjectId id in m_attributes) if (id.Target is Entity a) { a.Touch(); a.TransformBy(transform); }
        }

        public ObjectId AppendAttribute(AttributeReference attributeToAppend)
        {
            Database db = Database ?? throw new Runtime.Exception(ErrorStatus.NotInDatabase);
            Touch();
            attributeToAppend.SetDefaultsIfUnset(db);
            ObjectId id = db.AddObject(attributeToAppend, ObjectId);
            m_attributes.Add(id);
            return id;
        }

        /// <summary>Draws the block's entities through the block transform, then the attributes.</summary>
        protected internal override bool SubWorldDraw(WorldDraw wd)
        {
            if (m_blockId.Target is BlockTableRecord btr)
            {
                wd.Geometry.PushModelTransform(BlockTransform);
                foreach (ObjectId id in btr)
                    if (id.Target is Entity e && e.Visible && !(e is AttributeDefinition ad && !ad.Constant)) wd.Geometry.Draw(e);
                wd.Geometry.PopModelTransform();
            }
            foreach (ObjectId id in m_attributes)
                if (id.Target is AttributeReference a && !a.IsErased && !a.Invisible) wd.Geometry.Draw(a);
            return true;
        }

        /// <summary>The block's entities, transformed, and the attributes as text.</summary>
        internal override IEnumerable<Entity> SubExplode()
        {
            var result = new List<Entity>();
            Matrix3d xf = BlockTransform;
            if (m_blockId.Target is BlockTableRecord btr)
                foreach (ObjectId id in btr)
                    if (id.Target is Entity e && !(e is AttributeDefinition ad && !ad.Constant))
                    {
                        var copy = (Entity)e.Clone();
                        copy.TransformBy(xf);
                        result.Add(copy);
                    }
            foreach (ObjectId id in m_attributes)
                if (id.Target is AttributeReference a && !a.IsErased && !a.Invisible)
                    result.Add(a.Piece(new DBText { Position = a.Position, Normal = a.Normal, Height = a.Height, Rotation = a.Rotation, WidthFactor = a.WidthFactor, Oblique = a.Oblique, TextString = a.TextString, TextStyleId = a.TextStyleId }));
            return result;
        }

        public void ExplodeToOwnerSpace()
        {
            var owner = OwnerId.Target as BlockTableRecord ?? throw new Runtime.Exception(ErrorStatus.NotInBlock);
            foreach (Entity e in SubExplode()) owner.AppendEntity(e);
        }

        /// <summary>
        /// Empty in this stub; in AutoCAD this resets a dynamic block reference to its default
        /// state.
        /// </summary>
        public void ResetBlock() { }
    }

    /// <summary>The attribute references of a block reference.</summary>
    public sealed class AttributeCollection : IEnumerable<ObjectId>, IEnumerable
    {
        private readonly BlockReference m_owner;
        internal AttributeCollection(BlockReference owner) { m_owner = owner; }
        private List<ObjectId> Live { get { var l = new List<ObjectId>(); foreach (ObjectId id in m_owner.AttributeIds) if (id.Target != null && !id.IsErased) l.Add(id); return l; } }
        public int Count => Live.Count;
        public ObjectId this[int index] => Live[index];
        public ObjectId AppendAttribute(AttributeReference attributeToAppend) => m_owner.AppendAttribute(attributeToAppend);
        public IEnumerator<ObjectId> GetEnumerator() => Live.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    [Wrapper("AcDbAttributeDefinition"), DxfName("ATTDEF")]
    public class AttributeDefinition : DBText
    {
        public AttributeDefinition() { }
        public AttributeDefinition(Point3d position, string text, string tag, string prompt, ObjectId style)
        { Position = position; TextString = text; Tag = tag; Prompt = prompt; TextStyleId = style; }

        public string Tag { get; set; } = "";
        public string Prompt { get; set; } = "";
        public bool Constant { get; set; }
        public bool Invisible { get; set; }
        public bool Verifiable { get; set; }
        public bool Preset { get; set; }
        public bool LockPositionInBlock { get; set; }
        public int FieldLength { get; set; }
        public bool IsMTextAttributeDefinition { get; set; }
    }

    [Wrapper("AcDbAttribute"), DxfName("ATTRIB")]
    public class AttributeReference : DBText
    {
        public AttributeReference() { }
        public AttributeReference(Point3d position, string text, string tag, ObjectId style) { Position = position; TextString = text; Tag = tag; TextStyleId = style; }

        public string Tag { get; set; } = "";
        public bool Invisible { get; set; }
        public bool Constant { get; set; }
        public bool Verifiable { get; set; }
        public bool LockPositionInBlock { get; set; }
        public int FieldLength { get; set; }
        public bool IsMTextAttribute { get; set; }

        /// <summary>Takes over a definition's text, tag and properties, placed by the block reference's transform.</summary>
        public void SetAttributeFromBlock(AttributeDefinition attributeDefinition, Matrix3d blockTransform)
        {
            DrawingFiler.CopyFields(attributeDefinition, this, typeof(DBText));
            DrawingFiler.CopyFields(attributeDefinition, this, typeof(Entity));
            Tag = attributeDefinition.Tag; Invisible = attributeDefinition.Invisible; Constant = attributeDefinition.Constant;
            Verifiable = attributeDefinition.Verifiable; LockPositionInBlock = attributeDefinition.LockPositionInBlock; FieldLength = attributeDefinition.FieldLength;
            TransformBy(blockTransform);
        }

        public void SetAttributeFromBlock(Matrix3d blockTransform) => TransformBy(blockTransform);
    }

    /// <summary>Collects the text a drawable draws, as text entities (for exploding text).</summary>
    internal sealed class DrawnTextCollector : ExtentsWorldDraw
    {
        internal readonly List<DBText> Texts = new List<DBText>();
        internal override void OnText(Point3d position, Vector3d normal, Vector3d direction, string message, GraphicsInterface.TextStyle style)
        {
            var t = new DBText { Position = position, Normal = normal, TextString = message, Height = style.TextSize, WidthFactor = style.XScale, Oblique = style.ObliquingAngle };
            t.Rotation = Geo.AngleInOcs(direction, normal);
            Texts.Add(t);
        }
    }
}
