// Stand-in for the host database's annotation entities: dimensions (their lines and text computed
// from their points and style), leaders, multileaders, tables, multilines, arrays of block
// references, and the entity kinds the parts only test for (surfaces, helixes, lights, OLE frames,
// proxies).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>A dimension: its measured geometry is drawn as lines and text, scaled by its style.</summary>
    [Wrapper("AcDbDimension")]
    public abstract class Dimension : Entity
    {
        private ObjectId m_styleId, m_blockId;
        private string m_text = "";
        private Point3d m_textPosition;
        private bool m_userTextPosition;
        private Vector3d m_normal = Vector3d.ZAxis;
        private double m_dimscale, m_dimtxt, m_dimasz;

        protected Dimension() { }

        public ObjectId DimensionStyle { get => m_styleId.IsNull ? NameDatabase?.Dimstyle ?? ObjectId.Null : m_styleId; set => m_styleId = value; }
        public string DimensionStyleName => DimensionStyle.Target is DimStyleTableRecord r ? r.Name : "";
        public string DimensionText { get => m_text; set => m_text = value ?? ""; }
        public Vector3d Normal { get => m_normal; set => m_normal = value.GetNormal(); }
        public Point3d TextPosition { get => m_userTextPosition ? m_textPosition : DefaultTextPosition(); set { m_textPosition = value; m_userTextPosition = true; } }
        public bool UsingDefaultTextPosition => !m_userTextPosition;
        public ObjectId DimBlockId { get => m_blockId; set => m_blockId = value; }
        private DimStyleTableRecord Style => DimensionStyle.Target as DimStyleTableRecord;
        public double Dimscale { get => m_dimscale > 0 ? m_dimscale : Style?.Dimscale ?? 1; set => m_dimscale = value; }
        public double Dimtxt { get => m_dimtxt > 0 ? m_dimtxt : Style?.Dimtxt ?? 2.5; set => m_dimtxt = value; }
        public double Dimasz { get => m_dimasz > 0 ? m_dimasz : Style?.Dimasz ?? 2.5; set => m_dimasz = value; }
        public abstract double Measurement { get; }

        internal abstract Point3d DefaultTextPosition();
        internal abstract void MovePoints(Matrix3d transform);
        /// <summary>The dimension's lines (in WCS).</summary>
        internal abstract IEnumerable<Point3d[]> Lines();

        /// <summary>
        /// Only DIMDEC and DIMLFAC shape the number here, written with a period and fixed decimals.
        /// AutoCAD also applies the style's unit format, rounding, zero suppression and decimal
        /// separator.
        /// </summary>
        internal string FormattedText()
        {
            int dec = Style?.Dimdec ?? 2;
            string value = (Measurement * (Style?.Dimlfac ?? 1)).ToString("F" + dec, System.Globalization.CultureInfo.InvariantCulture);
            return m_text.Length == 0 ? value : m_text.Replace("<>", value);
        }

        public override void TransformBy(Matrix3d transform)
        {
            double scale = Vector3d.XAxis.TransformBy(transform).Length;
            MovePoints(transform);
            m_textPosition = m_textPosition.TransformBy(transform);
            m_normal = Geo.TransformNormal(m_normal, transform);
            if (m_dimscale > 0) m_dimscale *= scale;
        }

        /// <summary>The pieces the dimension is drawn with: its lines and its text.</summary>
        internal List<Entity> Pieces()
        {
            // Only the dimension and extension lines and the text are produced here, and the
            // Dimasz size goes unused. AutoCAD also draws the arrowheads and applies the style's
            // extension-line offset and extension.
            var list = new List<Entity>();
            foreach (Point3d[] l in Lines()) list.Add(Piece(new Line(l[0], l[1]) { Normal = m_normal }));
            Point3d[] first = null;
            foreach (Point3d[] l in Lines()) { first = l; break; }
            Vector3d dir = first != null && !(first[1] - first[0]).IsZeroLength() ? (first[1] - first[0]).GetNormal() : Geo.OcsX(m_normal);
            double h = Dimtxt * Dimscale;
            var text = new MText { Location = TextPosition, Normal = m_normal, Direction = dir, TextHeight = h, Attachment = AttachmentPoint.BottomCenter, Contents = FormattedText() };
            list.Add(Piece(text));
            return list;
        }

        /// <summary>Rebuilds the anonymous block that holds the drawn dimension.</summary>
        public void RecomputeDimensionBlock(bool forceUpdate)
        {
            Database db = Database;
            if (db == null) return;
            var bt = (BlockTable)db.BlockTableId.Target;
            if (!(m_blockId.Target is BlockTableRecord block) || block.IsErased)
            {
                string name = "*D";
                for (int i = 1; bt.Has(name); i++) name = "*D" + i;
                block = new BlockTableRecord { Name = name };
                bt.Add(block);
                Touch();
                m_blockId = block.ObjectId;
            }
            foreach (ObjectId id in new List<ObjectId>(block)) id.Target.Erase();
            foreach (Entity e in Pieces()) block.AppendEntity(e);
        }

        public void GenerateLayout() => RecomputeDimensionBlock(true);

        protected internal override bool SubWorldDraw(WorldDraw wd)
        {
            foreach (Entity e in Pieces()) wd.Geometry.Draw(e);
            return true;
        }

        internal override IEnumerable<Entity> SubExplode() => Pieces();
    }

    [Wrapper("AcDbAlignedDimension"), DxfName("DIMENSION_ALIGNED")]
    public class AlignedDimension : Dimension
    {
        public AlignedDimension() { }
        public AlignedDimension(Point3d xLine1Point, Point3d xLine2Point, Point3d dimLinePoint, string dimText, ObjectId dimStyle)
        { XLine1Point = xLine1Point; XLine2Point = xLine2Point; DimLinePoint = dimLinePoint; DimensionText = dimText; DimensionStyle = dimStyle; }

        public Point3d XLine1Point { get; set; }
        public Point3d XLine2Point { get; set; }
        public Point3d DimLinePoint { get; set; }
        public override double Measurement => XLine1Point.DistanceTo(XLine2Point);

        internal virtual Vector3d Direction => XLine2Point - XLine1Point;

        /// <summary>The dimension line's two ends: the extension points projected onto the line through DimLinePoint.</summary>
        internal void DimLine(out Point3d a, out Point3d b)
        {
            Vector3d d = Direction.IsZeroLength() ? Geo.OcsX(Normal) : Direction.GetNormal();
            a = DimLinePoint + (XLine1Point - DimLinePoint).DotProduct(d) * d;
            b = DimLinePoint + (XLine2Point - DimLinePoint).DotProduct(d) * d;
        }

        internal override Point3d DefaultTextPosition() { DimLine(out Point3d a, out Point3d b); return a + 0.5 * (b - a); }

        internal override IEnumerable<Point3d[]> Lines()
        {
            DimLine(out Point3d a, out Point3d b);
            yield return new[] { a, b };
            if (!XLine1Point.IsEqualTo(a)) yield return new[] { XLine1Point, a };
            if (!XLine2Point.IsEqualTo(b)) yield return new[] { XLine2Point, b };
        }

        internal override void MovePoints(Matrix3d m) { XLine1Point = XLine1Point.TransformBy(m); XLine2Point = XLine2Point.TransformBy(m); DimLinePoint = DimLinePoint.TransformBy(m); }
    }

    [Wrapper("AcDbRotatedDimension"), DxfName("DIMENSION_LINEAR")]
    public class RotatedDimension : AlignedDimension
    {
        public RotatedDimension() { }
        public RotatedDimension(double rotation, Point3d line1Point, Point3d line2Point, Point3d dimensionLinePoint, string dimensionText, ObjectId dimensionStyle)
            : base(line1Point, line2Point, dimensionLinePoint, dimensionText, dimensionStyle) { Rotation = rotation; }

        public double Rotation { get; set; }
        internal override Vector3d Direction => new Vector3d(Math.Cos(Rotation), Math.Sin(Rotation), 0).TransformBy(Geo.Ocs(Normal));
        public override double Measurement => Math.Abs((XLine2Point - XLine1Point).DotProduct(Direction));

        internal override void MovePoints(Matrix3d m)
        {
            Vector3d d = Direction.TransformBy(m);
            base.MovePoints(m);
            Rotation = Geo.AngleInOcs(d, Geo.TransformNormal(Normal, m));
        }
    }

    [Wrapper("AcDbRadialDimension"), DxfName("DIMENSION_RADIAL")]
    public class RadialDimension : Dimension
    {
        public RadialDimension() { }
        public RadialDimension(Point3d center, Point3d chordPoint, double leaderLength, string dimensionText, ObjectId dimensionStyle)
        { Center = center; ChordPoint = chordPoint; LeaderLength = leaderLength; DimensionText = dimensionText; DimensionStyle = dimensionStyle; }

        public Point3d Center { get; set; }
        public Point3d ChordPoint { get; set; }
        public double LeaderLength { get; set; }
        public override double Measurement => Center.DistanceTo(ChordPoint);
        internal override Point3d DefaultTextPosition() => ChordPoint + LeaderLength * (ChordPoint - Center).GetNormal();
        internal override IEnumerable<Point3d[]> Lines() { yield return new[] { Center, DefaultTextPosition() }; }
        internal override void MovePoints(Matrix3d m) { Center = Center.TransformBy(m); ChordPoint = ChordPoint.TransformBy(m); LeaderLength *= Vector3d.XAxis.TransformBy(m).Length; }
    }

    [Wrapper("AcDbDiametricDimension"), DxfName("DIMENSION_DIAMETER")]
    public class DiametricDimension : Dimension
    {
        public DiametricDimension() { }
        public DiametricDimension(Point3d chordPoint, Point3d farChordPoint, double leaderLength, string dimensionText, ObjectId dimensionStyle)
        { ChordPoint = chordPoint; FarChordPoint = farChordPoint; LeaderLength = leaderLength; DimensionText = dimensionText; DimensionStyle = dimensionStyle; }

        public Point3d ChordPoint { get; set; }
        public Point3d FarChordPoint { get; set; }
        public double LeaderLength { get; set; }
        public override double Measurement => ChordPoint.DistanceTo(FarChordPoint);
        internal override Point3d DefaultTextPosition() => ChordPoint + LeaderLength * (ChordPoint - FarChordPoint).GetNormal();
        internal override IEnumerable<Point3d[]> Lines() { yield return new[] { FarChordPoint, DefaultTextPosition() }; }
        internal override void MovePoints(Matrix3d m) { ChordPoint = ChordPoint.TransformBy(m); FarChordPoint = FarChordPoint.TransformBy(m); LeaderLength *= Vector3d.XAxis.TransformBy(m).Length; }
    }

    /// <summary>A leader: a polyline of vertices from its arrow to its annotation.</summary>
    [Wrapper("AcDbLeader"), DxfName("LEADER")]
    public class Leader : Curve
    {
        private List<Point3d> m_vertices = new List<Point3d>();

        public Leader() { }

        public ObjectId DimensionStyle { get; set; }
        public ObjectId Annotation { get; set; }
        public bool HasArrowHead { get; set; } = true;
        public bool IsSplined { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double Dimscale { get; set; } = 1;
        public double Dimasz { get; set; } = 2.5;
        public int NumVertices => m_vertices.Count;
        public override Point3d StartPoint { get => m_vertices.Count > 0 ? m_vertices[0] : Geo.Origin; set { if (m_vertices.Count > 0) m_vertices[0] = value; } }
        public override Point3d EndPoint { get => m_vertices.Count > 0 ? m_vertices[m_vertices.Count - 1] : Geo.Origin; set { if (m_vertices.Count > 0) m_vertices[m_vertices.Count - 1] = value; } }
        public override double EndParam => Math.Max(0, m_vertices.Count - 1);

        public bool AppendVertex(Point3d vertex) { m_vertices.Add(vertex); return true; }
        public Point3d VertexAt(int index) => m_vertices[index];
        public void SetVertexAt(int index, Point3d point) => m_vertices[index] = point;
        public void RemoveLastVertex() => m_vertices.RemoveAt(m_vertices.Count - 1);

        /// <summary>Brings the last vertex to the annotation's position (when it has one).</summary>
        public void EvaluateLeader()
        {
            if (m_vertices.Count < 2) throw new Runtime.Exception(ErrorStatus.InvalidInput, "A leader needs two vertices");
            Point3d? at = Annotation.Target is MText t ? t.Location : Annotation.Target is DBText d ? d.Position : Annotation.Target is BlockReference b ? b.Position : (Point3d?)null;
            if (at.HasValue) m_vertices[m_vertices.Count - 1] = at.Value;
        }

        public override void TransformBy(Matrix3d transform)
        {
            for (int i = 0; i < m_vertices.Count; i++) m_vertices[i] = m_vertices[i].TransformBy(transform);
            Normal = Geo.TransformNormal(Normal, transform);
        }

        internal override IEnumerable<Curve3d> Pieces(bool extend)
        {
            for (int i = 0; i + 1 < m_vertices.Count; i++) yield return new LineSegment3d(m_vertices[i], m_vertices[i + 1]);
        }

        internal override IEnumerable<Entity> SubExplode() { foreach (Curve3d p in Pieces(false)) yield return Piece(new Line(p.StartPoint, p.EndPoint)); }

        protected internal override bool SubWorldDraw(WorldDraw wd)
        {
            var pts = new Point3dCollection();
            pts.AddRange(m_vertices);
            // The vertices are always joined by straight segments, and no arrowhead is drawn
            // whatever IsSplined and HasArrowHead hold. AutoCAD draws a spline for a splined
            // leader and an arrowhead when the leader has one.
            if (pts.Count >= 2) wd.Geometry.Polyline(pts, Normal, IntPtr.Zero);
            return true;
        }
    }

    public enum ContentType { NoneContent = 0, BlockContent = 1, MTextContent = 2, ToleranceContent = 3 }

    /// <summary>A multileader: leader lines from their arrows to one text content.</summary>
    [Wrapper("AcDbMLeader"), DxfName("MULTILEADER")]
    public class MLeader : Entity
    {
        private List<Point3d> m_vertices = new List<Point3d>();
        private MText m_text;

        public MLeader() { }

        public ContentType ContentType { get; set; } = ContentType.MTextContent;
        public MText MText { get => m_text == null ? null : (MText)m_text.Clone(); set { m_text = value == null ? null : (MText)value.Clone(); ContentType = ContentType.MTextContent; } }
        public ObjectId MLeaderStyle { get; set; }
        public double Scale { get; set; } = 1;
        public int AddLeaderLine(Point3d point) { m_vertices.Add(point); return m_vertices.Count - 1; }
        public Point3d TextLocation { get => m_text?.Location ?? Geo.Origin; set { if (m_text != null) m_text.Location = value; } }

        public override void TransformBy(Matrix3d transform)
        {
            for (int i = 0; i < m_vertices.Count; i++) m_vertices[i] = m_vertices[i].TransformBy(transform);
            m_text?.TransformBy(transform);
        }

        protected internal override bool SubWorldDraw(WorldDraw wd)
        {
            // Each leader line runs straight from its point to the text location, with no
            // arrowhead or landing, and is drawn with a fixed world Z normal. AutoCAD draws the
            // arrowheads and landing that the multileader style sets.
            foreach (Point3d p in m_vertices)
                if (m_text != null) wd.Geometry.Polyline(new Point3dCollection { p, m_text.Location }, Vector3d.ZAxis, IntPtr.Zero);
            if (m_text != null) wd.Geometry.Draw(m_text);
            return true;
        }

        internal override IEnumerable<Entity> SubExplode()
        {
            if (m_text == null) yield break;
            foreach (Point3d p in m_vertices) yield return Piece(new Line(p, m_text.Location));
            yield return Piece((MText)m_text.Clone());
        }
    }

    /// <summary>A table: rows and columns of text cells from its position down and to the right.</summary>
    [Wrapper("AcDbTable"), DxfName("ACAD_TABLE")]
    public class Table : BlockReference
    {
        private List<double> m_rowHeights = new List<double>(), m_columnWidths = new List<double>();
        private List<string> m_cells = new List<string>();

        public Table() { }

        public ObjectId TableStyle { get; set; }
        public int NumRows => m_rowHeights.Count;
        public int NumColumns => m_columnWidths.Count;
        public Vector3d Direction { get; set; } = Vector3d.XAxis;
        public double TextHeight { get; set; } = 2.5;

        public void SetSize(int rows, int columns)
        {
            var cells = new List<string>();
            for (int r = 0; r < rows; r++) for (int c = 0; c < columns; c++) cells.Add(r < NumRows && c < NumColumns ? m_cells[r * NumColumns + c] : "");
            while (m_rowHeights.Count < rows) m_rowHeights.Add(TextHeight * 3); m_rowHeights.RemoveRange(rows, m_rowHeights.Count - rows);
            while (m_columnWidths.Count < columns) m_columnWidths.Add(TextHeight * 25); m_columnWidths.RemoveRange(columns, m_columnWidths.Count - columns);
            m_cells = cells;
        }

        public void SetRowHeight(double height) { for (int i = 0; i < m_rowHeights.Count; i++) m_rowHeights[i] = height; }
        public void SetColumnWidth(double width) { for (int i = 0; i < m_columnWidths.Count; i++) m_columnWidths[i] = width; }
        public void SetTextString(int row, int column, string text) => m_cells[row * NumColumns + column] = text ?? "";
        public string TextString(int row, int column) => m_cells[row * NumColumns + column];
        public double Width { get { double w = 0; foreach (double c in m_columnWidths) w += c; return w; } }
        public double Height { get { double h = 0; foreach (double r in m_rowHeights) h += r; return h; } }

        /// <summary>The grid lines and cell texts.</summary>
        private List<Entity> Pieces()
        {
            var list = new List<Entity>();
            Vector3d x = Direction.GetNormal(), y = Geo.Neg(Normal.CrossProduct(x));
            double yy = 0;
            for (int r = 0; r <= NumRows; r++)
            {
                list.Add(Piece(new Line(Position + yy * y, Position + yy * y + Width * x)));
                if (r < NumRows) yy += m_rowHeights[r];
            }
            double xx = 0;
            for (int c = 0; c <= NumColumns; c++)
            {
                list.Add(Piece(new Line(Position + xx * x, Position + xx * x + Height * y)));
                if (c < NumColumns) xx += m_columnWidths[c];
            }
            yy = 0;
            for (int r = 0; r < NumRows; r++)
            {
                xx = 0;
                for (int c = 0; c < NumColumns; c++)
                {
                    string s = m_cells[r * NumColumns + c];
                    // Every cell uses the one TextHeight and the same middle-centre placement.
                    // AutoCAD takes text height, alignment and margins from the table style's
                    // title, header and data cell styles.
                    if (s.Length > 0) list.Add(Piece(new MText { Location = Position + (xx + m_columnWidths[c] / 2) * x + (yy + m_rowHeights[r] / 2) * y, Direction = x, Normal = Normal, TextHeight = TextHeight, Attachment = AttachmentPoint.MiddleCenter, Contents = s }));
                    xx += m_columnWidths[c];
                }
                yy += m_rowHeights[r];
            }
            return list;
        }

        /// <summary>Rebuilds the anonymous block that holds the drawn table.</summary>
        public void RecomputeTableBlock(bool forceUpdate)
        {
            Database db = Database;
            if (db == null) return;
            var bt = (BlockTable)db.BlockTableId.Target;
            if (!(BlockTableRecord.Target is BlockTableRecord block) || block.IsErased)
            {
                string name = "*T";
                for (int i = 1; bt.Has(name); i++) name = "*T" + i;
                block = new BlockTableRecord { Name = name };
                bt.Add(block);
                Touch();
                BlockTableRecord = block.ObjectId;
            }
            foreach (ObjectId id in new List<ObjectId>(block)) id.Target.Erase();
            Matrix3d toBlock = BlockTransform.Inverse();
            foreach (Entity e in Pieces()) { e.TransformBy(toBlock); block.AppendEntity(e); }
        }

        public void GenerateLayout() => RecomputeTableBlock(true);

        public override void TransformBy(Matrix3d transform)
        {
            Direction = Direction.TransformBy(transform).GetNormal();
            double s = Vector3d.XAxis.TransformBy(transform).Length;
            for (int i = 0; i < m_rowHeights.Count; i++) m_rowHeights[i] *= s;
            for (int i = 0; i < m_columnWidths.Count; i++) m_columnWidths[i] *= s;
            TextHeight *= s;
            Position = Position.TransformBy(transform);
            Normal = Geo.TransformNormal(Normal, transform);
        }

        protected internal override bool SubWorldDraw(WorldDraw wd) { foreach (Entity e in Pieces()) wd.Geometry.Draw(e); return true; }
        internal override IEnumerable<Entity> SubExplode() => Pieces();
    }

    [Wrapper("AcDbTableStyle"), DxfName("TABLESTYLE")]
    public class TableStyle : DBObject
    {
        private List<string> m_cellStyles = new List<string> { "_TITLE", "_HEADER", "_DATA" };
        public TableStyle() { }
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public string[] CellStyles => m_cellStyles.ToArray();
        public void CreateCellStyle(string cellStyle) { if (!m_cellStyles.Contains(cellStyle)) m_cellStyles.Add(cellStyle); }
        public void DeleteCellStyle(string cellStyle) => m_cellStyles.Remove(cellStyle);
    }

    /// <summary>A block inserted as a grid of rows and columns.</summary>
    [Wrapper("AcDbMInsertBlock"), DxfName("MINSERT")]
    public class MInsertBlock : BlockReference
    {
        public MInsertBlock() { }
        public MInsertBlock(Point3d position, ObjectId blockTableRecord, int columns, int rows, double columnSpacing, double rowSpacing) : base(position, blockTableRecord)
        { Columns = columns; Rows = rows; ColumnSpacing = columnSpacing; RowSpacing = rowSpacing; }

        public int Columns { get; set; } = 1;
        public int Rows { get; set; } = 1;
        public double ColumnSpacing { get; set; }
        public double RowSpacing { get; set; }

        /// <summary>The displacement of each copy, in the insertion's rotated plane.</summary>
        private IEnumerable<Matrix3d> Copies()
        {
            Matrix3d ocs = Geo.Ocs(Normal), rot = Matrix3d.Rotation(Rotation, Vector3d.ZAxis, Geo.Origin);
            for (int r = 0; r < Math.Max(1, Rows); r++)
                for (int c = 0; c < Math.Max(1, Columns); c++)
                    yield return Matrix3d.Displacement(new Vector3d(c * ColumnSpacing, r * RowSpacing, 0).TransformBy(rot).TransformBy(ocs));
        }

        protected internal override bool SubWorldDraw(WorldDraw wd)
        {
            foreach (Matrix3d m in Copies())
            {
                wd.Geometry.PushModelTransform(m);
                base.SubWorldDraw(wd);
                wd.Geometry.PopModelTransform();
            }
            return true;
        }

        internal override IEnumerable<Entity> SubExplode()
        {
            foreach (Matrix3d m in Copies())
            {
                var copy = Piece(new BlockReference(Position, BlockTableRecord) { ScaleFactors = ScaleFactors, Rotation = Rotation, Normal = Normal });
                copy.TransformBy(m);
                yield return copy;
            }
        }
    }

    public enum MlineJustification { Top = 0, Zero = 1, Bottom = 2 }

    /// <summary>A multiline: the lines of its style drawn parallel to its vertices, mitred at the joints, less their gaps (breaks).</summary>
    [Wrapper("AcDbMline"), DxfName("MLINE")]
    public class Mline : Entity
    {
        private List<Point3d> m_vertices = new List<Point3d>();

        public Mline() { }

        public ObjectId Style { get; set; }
        public double Scale { get; set; } = 1;
        public MlineJustification Justification { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public bool IsClosed { get; set; }
        public int NumberOfVertices => m_vertices.Count;
        public void AppendSegment(Point3d newVertex) => m_vertices.Add(newVertex);
        public Point3d VertexAt(int index) => m_vertices[index];
        public void MoveVertexAt(int index, Point3d newPosition) => m_vertices[index] = newPosition;
        public void RemoveLastSegment(Point3d lastVertex) => m_vertices.RemoveAt(m_vertices.Count - 1);

        /// <summary>A gap in one element (index in the style) along one segment (from vertex Segment), From..To in 0..1 of the segment.</summary>
        private class Gap { public int Element, Segment; public double From, To; }
        private List<Gap> m_gaps = new List<Gap>();

        /// <summary>Breaks element e between positions s1 and s2 on its line (segment index + parameter), or mends (welds) what is broken there.</summary>
        internal void Break(int e, double s1, double s2, bool weld)
        {
            for (int k = (int)Math.Floor(Math.Min(s1, s2)); k < Math.Max(s1, s2); k++)
            {
                double a = Math.Max(Math.Min(s1, s2) - k, 0), b = Math.Min(Math.Max(s1, s2) - k, 1);
                if (a >= b) continue;
                if (!weld) m_gaps.Add(new Gap { Element = e, Segment = k, From = a, To = b });
                else foreach (Gap g in m_gaps.FindAll(g => g.Element == e && g.Segment == k && g.From < b && g.To > a))
                {
                    m_gaps.Remove(g);
                    if (g.From < a) m_gaps.Add(new Gap { Element = e, Segment = k, From = g.From, To = a });
                    if (g.To > b) m_gaps.Add(new Gap { Element = e, Segment = k, From = b, To = g.To });
                }
            }
        }

        /// <summary>The drawn pieces of the element lines: each line without its gaps.</summary>
        private IEnumerable<Point3dCollection> DrawnLines()
        {
            int e = 0;
            foreach (Point3dCollection line in ElementLines())
            {
                var piece = new Point3dCollection();
                for (int k = 0; k + 1 < line.Count; k++)
                {
                    Vector3d d = line[k + 1] - line[k];
                    double t = 0;
                    foreach (Gap g in m_gaps.FindAll(g => g.Element == e && g.Segment == k).OrderBy(g => g.From))
                    {
                        if (g.To <= t) continue;
                        if (g.From > t) { if (piece.Count == 0) piece.Add(line[k] + t * d); piece.Add(line[k] + g.From * d); }
                        if (piece.Count > 1) yield return piece;
                        piece = new Point3dCollection();
                        t = g.To;
                    }
                    if (t < 1) { if (piece.Count == 0) piece.Add(line[k] + t * d); piece.Add(line[k + 1]); }
                }
                if (piece.Count > 1) yield return piece;
                e++;
            }
        }

        /// <summary>Each element's line through the vertices, offset along the mitre at each vertex.</summary>
        internal IEnumerable<Point3dCollection> ElementLines()
        {
            var style = Style.Target as MlineStyle ?? (NameDatabase?.CmlStyleID.Target as MlineStyle);
            if (style == null || m_vertices.Count < 2) yield break;
            double shift = Justification == MlineJustification.Top ? -style.Elements[0].Offset : Justification == MlineJustification.Bottom ? -style.Elements[style.Elements.Count - 1].Offset : 0;
            int n = m_vertices.Count;
            foreach (MlineStyleElement el in style.Elements)
            {
                double off = (el.Offset + shift) * Scale;
                var pts = new Point3dCollection();
                for (int i = 0; i < n; i++)
                {
                    Vector3d dIn = i > 0 ? (m_vertices[i] - m_vertices[i - 1]).GetNormal() : IsClosed ? (m_vertices[0] - m_vertices[n - 1]).GetNormal() : (m_vertices[1] - m_vertices[0]).GetNormal();
                    Vector3d dOut = i < n - 1 ? (m_vertices[i + 1] - m_vertices[i]).GetNormal() : IsClosed ? (m_vertices[0] - m_vertices[i]).GetNormal() : dIn;
                    Vector3d left = Normal.CrossProduct(dIn + dOut).GetNormal();
                    double cos = left.DotProduct(Normal.CrossProduct(dOut));
                    pts.Add(m_vertices[i] + (off / (Math.Abs(cos) < 1e-9 ? 1 : cos)) * left);
                }
                if (IsClosed) pts.Add(pts[0]);
                yield return pts;
            }
        }

        public override void TransformBy(Matrix3d transform)
        {
            for (int i = 0; i < m_vertices.Count; i++) m_vertices[i] = m_vertices[i].TransformBy(transform);
            Scale *= Vector3d.XAxis.TransformBy(transform).Length;
            Normal = Geo.TransformNormal(Normal, transform);
        }

        protected internal override bool SubWorldDraw(WorldDraw wd)
        {
            // Only the element lines, less their gaps, are drawn. AutoCAD also draws the style's
            // start and end caps, joint lines and fill when the style asks for them.
            foreach (Point3dCollection pts in DrawnLines()) wd.Geometry.Polyline(pts, Normal, IntPtr.Zero);
            return true;
        }

        internal override IEnumerable<Entity> SubExplode()
        {
            foreach (Point3dCollection pts in DrawnLines())
                for (int i = 0; i + 1 < pts.Count; i++) yield return Piece(new Line(pts[i], pts[i + 1]));
        }
    }

    public enum GraphicsMetafileType { None = 0, BoundingBox = 1, FullGraphics = 2 }

    /// <summary>An entity of a class whose program is not loaded: kept with its saved graphics kind.</summary>
    [Wrapper("AcDbProxyEntity"), DxfName("ACAD_PROXY_ENTITY")]
    public class ProxyEntity : Entity
    {
        public ProxyEntity() { }
        public GraphicsMetafileType GraphicsMetafileType { get; set; }
        public string OriginalClassName { get; set; } = "";
        public override void TransformBy(Matrix3d transform) => throw new Runtime.Exception(ErrorStatus.NotApplicable, "Proxy entities cannot be transformed");
    }

    [Wrapper("AcDbSurface")] public abstract class Surface : Entity { protected Surface() { } }
    /// <summary>
    /// Only the type exists here. AutoCAD's Helix also carries its geometry, such as turns, height
    /// and base and top radii.
    /// </summary>
    [Wrapper("AcDbHelix"), DxfName("HELIX")] public class Helix : Entity { public Helix() { } }
    /// <summary>
    /// Transforming a light changes nothing here. In AutoCAD a light moves and turns with the
    /// transform like other entities.
    /// </summary>
    [Wrapper("AcDbLight"), DxfName("LIGHT")] public class Light : Entity { public Light() { } public override void TransformBy(Matrix3d transform) { } }
    [Wrapper("AcDbOle2Frame"), DxfName("OLE2FRAME")] public class Ole2Frame : Entity { public Ole2Frame() { } }
}
