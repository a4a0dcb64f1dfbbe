/*
 * Builds drawings in the running host, runs EXPORTLAYOUT on their current layout, and reads the
 * written file back. The checks are that the sheet came out as model-space geometry: viewport
 * contents scaled, turned and cut to each viewport, layers frozen per viewport left out, custom
 * objects replaced by what they draw, and borders and sheet lines kept. MakeDrawing and
 * ExportThroughOneViewport set a drawing up, Export writes and reloads it, and small helpers
 * compare the results with positions worked out by hand or through Turn and ThroughB. The last two
 * tests reach the export assembly's Trimmer and GeometricExtentsCalculator by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using StandIn;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Parts 001 and 006: EXPORTLAYOUT typed at the start, on drawings made here, and the exported
    /// drawing read back; and the engine's rules on their own.
    /// </summary>
    public class ExportLayoutTests
    {
        /// <summary>
        /// Viewport B's twist, 30° in radians. Turn and ThroughB use the same value, so expected
        /// points match what the viewport shows.
        /// </summary>
        private static readonly double Twist = Math.PI / 6;

        // A new drawing as the current document (each test closes it again): model space lines and circles, a circle on a
        // layer that viewport A freezes, a line on the sheet, and on Layout1 (current) viewport A
        // (1:2, view centre 50,50) and viewport B (1:1, turned 30°, showing 50,50 at its centre).
        private static Database MakeDrawing(out ObjectId frozenLayer)
        {
            // NEW makes a fresh document current, and everything below is written into that
            // document's database.
            HostSession.Run("NEW");
            Database db = HostCore.Current.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var layers = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForWrite);
                // The layer's id goes back through the out parameter, so callers can place more
                // entities on it.
                frozenLayer = layers.Add(new LayerTableRecord { Name = "FROZEN_IN_A" });
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                // Model space holds a diagonal through (50,50), a radius 20 circle there, a line
                // from (50,50) running right past viewport A's edge, and a circle at (140,50) that
                // A cuts.
                ms.AppendEntity(new Line(new Point3d(0, 0, 0), new Point3d(100, 100, 0)));
                ms.AppendEntity(new Circle(new Point3d(50, 50, 0), Vector3d.ZAxis, 20));
                ms.AppendEntity(new Line(new Point3d(50, 50, 0), new Point3d(200, 50, 0)));
                ms.AppendEntity(new Circle(new Point3d(140, 50, 0), Vector3d.ZAxis, 20));
                var frozen = new Circle(new Point3d(50, 30, 0), Vector3d.ZAxis, 5);
                ms.AppendEntity(frozen);
                // The small circle is put on the layer only after it is appended.
                frozen.LayerId = frozenLayer;

                // Layout1 becomes the current layout, and the export tests read this layout back.
                LayoutManager.Current.CurrentLayout = "Layout1";
                var layout = (Layout)tr.GetObject(LayoutManager.Current.GetLayoutId("Layout1"), OpenMode.ForRead);
                var ps = (BlockTableRecord)tr.GetObject(layout.BlockTableRecordId, OpenMode.ForWrite);
                ps.AppendEntity(new Line(new Point3d(10, 10, 0), new Point3d(410, 10, 0)));
                // Viewport A is 100 high on the sheet and shows 200 of model height, so its scale
                // is 1:2. Model x and y from -50 to 150 fall inside it.
                var a = new Viewport { CenterPoint = new Point3d(100, 150, 0), Width = 100, Height = 100, ViewCenter = new Point2d(50, 50), ViewHeight = 200, Number = 2 };
                ps.AppendEntity(a);
                // Freezing takes an enumerator over the layer ids.
                a.FreezeLayersInViewport(new List<ObjectId> { frozenLayer }.GetEnumerator());
                Point3d seen = Turn(new Point3d(50, 50, 0));
                // B's view centre is given in turned coordinates: (50,50) turned by the twist, so
                // model (50,50) shows at B's centre. A ViewHeight of 100 over a sheet height of
                // 100 makes it 1:1.
                ps.AppendEntity(new Viewport { CenterPoint = new Point3d(300, 150, 0), Width = 100, Height = 100, ViewCenter = new Point2d(seen.X, seen.Y), ViewHeight = 100, TwistAngle = Twist, Number = 3 });
                tr.Commit();
            }
            return db;
        }

        // Model to sheet through viewport B: turned by the twist, the view centre to (300,150).
        private static Point3d Turn(Point3d p) => p.TransformBy(Matrix3d.Rotation(Twist, Vector3d.ZAxis, Point3d.Origin));
        /// <summary>
        /// The point is rotated about the origin, then shifted so that turned (50,50) lands on
        /// (300,150). ThroughB(50,50) is (300,150), and ThroughB(50,30) is (310, about 132.7),
        /// since (0,-20) turned by 30° is (10, -17.32).
        /// </summary>
        private static Point3d ThroughB(Point3d p) => Turn(p) - (Turn(new Point3d(50, 50, 0)) - new Point3d(300, 150, 0));

        // Runs EXPORTLAYOUT at the command line and reads the drawing it wrote.
        private static List<Entity> Export(string name, out string transcript)
        {
            // A GUID in the name keeps runs apart, and the path is the one line typed after the
            // command.
            string file = Path.Combine(Path.GetTempPath(), "exportlayout-" + name + "-" + Guid.NewGuid().ToString("N") + ".dwg");
            transcript = HostSession.Run("EXPORTLAYOUT", file);
            // A missing file fails with the transcript as the message.
            Assert.True(File.Exists(file), transcript);
            // Database(false, true) starts empty, and ReadDwgFile fills it from the exported file.
            var result = new Database(false, true);
            result.ReadDwgFile(file, FileShare.Read, true, "");
            // TileMode true means model space is the active space of the exported drawing.
            Assert.True(result.TileMode);
            var entities = new List<Entity>();
            using (Transaction tr = result.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(result), OpenMode.ForRead);
                foreach (ObjectId id in ms)
                    entities.Add((Entity)tr.GetObject(id, OpenMode.ForRead));
                tr.Commit();
            }
            // The file is deleted once its model-space entities have been collected.
            File.Delete(file);
            return entities;
        }

        /// <summary>
        /// Both comparisons allow 1e-6, which leaves room for the square roots and rotations in the
        /// expected values.
        /// </summary>
        private static bool Near(Point3d a, Point3d b) => a.DistanceTo(b) < 1e-6;
        private static bool Near(double a, double b) => Math.Abs(a - b) < 1e-6;

        /// <summary>
        /// Direction is not checked: either end may come first.
        /// </summary>
        private static bool HasLine(List<Entity> es, Point3d a, Point3d b) =>
            es.OfType<Line>().Any(l => Near(l.StartPoint, a) && Near(l.EndPoint, b) || Near(l.StartPoint, b) && Near(l.EndPoint, a));

        private static bool HasCircle(List<Entity> es, Point3d c, double r) =>
            es.OfType<Circle>().Any(x => Near(x.Center, c) && Near(x.Radius, r));

        /// <summary>
        /// Text for assertion messages: lines, circles and arcs with their numbers, and any other
        /// entity by type name.
        /// </summary>
        private static string Describe(List<Entity> es) => string.Join("\n", es.Select(e =>
            e is Line l ? "Line " + l.StartPoint + " " + l.EndPoint : e is Circle c ? "Circle " + c.Center + " r" + c.Radius :
            e is Arc a ? "Arc " + a.Center + " r" + a.Radius + " " + a.StartAngle + ".." + a.EndAngle : e.GetType().Name));

        [Fact]
        public void ExportLayoutWritesTheSheetAsModelSpace()
        {
            try
            {
                MakeDrawing(out _);
                List<Entity> es = Export("sheet", out string transcript);
                string all = Describe(es);
                Assert.Contains("exported to model space", transcript);

                // viewport A, 1:2 about (50,50) onto (100,150): scaled, the long line cut at its right edge
                Assert.True(HasLine(es, new Point3d(75, 125, 0), new Point3d(125, 175, 0)), all);
                // Through A, a model point p shows at (100,150) + (p - (50,50)) / 2. The diagonal
                // runs from (75,125) to (125,175), and the radius 20 circle becomes radius 10 at
                // (100,150).
                Assert.True(HasCircle(es, new Point3d(100, 150, 0), 10), all);
                // The line to (200,50) would end at 175 on the sheet, but A's right edge at x 150
                // cuts it.
                Assert.True(HasLine(es, new Point3d(100, 150, 0), new Point3d(150, 150, 0)), all);
                // The circle at (140,50) becomes radius 10 at (145,150). The edge lies 5 to its
                // right, so cos θ = 5/10 and θ = ±π/3; the arc kept runs from π/3 to 5π/3, the
                // part left of the edge.
                Assert.Contains(es.OfType<Arc>(), x => Near(x.Center, new Point3d(145, 150, 0)) && Near(x.Radius, 10) && Near(x.StartAngle, Math.PI / 3) && Near(x.EndAngle, 5 * Math.PI / 3));

                // viewport B, turned 30°: the circle whole, the lines cut at its bottom, top and right edges
                Assert.True(HasCircle(es, new Point3d(300, 150, 0), 20), all);
                // The turned diagonal passes through B's centre steeper than 45°, so it leaves
                // through the bottom and top edges, y 100 and y 200. dx is its run in x per unit
                // of y, used to find x at those edges.
                Point3d p0 = ThroughB(new Point3d(0, 0, 0)), p1 = ThroughB(new Point3d(100, 100, 0));
                double dx = (p1.X - p0.X) / (p1.Y - p0.Y);
                Assert.True(HasLine(es, new Point3d(p0.X + (100 - p0.Y) * dx, 100, 0), new Point3d(p0.X + (200 - p0.Y) * dx, 200, 0)), all);
                // The line from (50,50) starts at B's centre, (300,150), and heads 30° up. At the
                // right edge, x 350, it reaches y 150 + 50·tan 30° ≈ 178.9, below the top edge.
                Point3d q0 = ThroughB(new Point3d(50, 50, 0)), q1 = ThroughB(new Point3d(200, 50, 0));
                Assert.True(HasLine(es, q0, new Point3d(350, q0.Y + (350 - q0.X) * (q1.Y - q0.Y) / (q1.X - q0.X), 0)), all);

                // the sheet's own line and the two viewports' borders
                Assert.True(HasLine(es, new Point3d(10, 10, 0), new Point3d(410, 10, 0)), all);
                // Each viewport border comes out as a closed four-vertex polyline. A's runs from
                // (50,100) to (150,200), its centre ±50.
                Assert.Equal(2, es.OfType<Polyline>().Count(p => p.Closed && p.NumberOfVertices == 4));
                Assert.Contains(es.OfType<Polyline>(), p => Near(p.GetPoint3dAt(0), new Point3d(50, 100, 0)) && Near(p.GetPoint3dAt(2), new Point3d(150, 200, 0)));
                // No viewport entity survives the export.
                Assert.DoesNotContain(es, e => e is Viewport);
            }
            finally
            {
                HostSession.Run("CLOSE");
            }
        }

        [Fact]
        public void ALayerFrozenInOneViewportShowsOnlyThroughTheOther()
        {
            try
            {
                MakeDrawing(out _);
                List<Entity> es = Export("frozen", out _);
                string all = Describe(es);
                // Through A, the frozen circle would be radius 2.5 at (100,140). Only B's copy,
                // radius 5 at about (310,132.7), may appear.
                Assert.False(HasCircle(es, new Point3d(100, 140, 0), 2.5), all);
                Assert.True(HasCircle(es, ThroughB(new Point3d(50, 30, 0)), 5), all);
                // Exactly one small circle of either size exists in the whole output.
                Assert.Single(es.OfType<Circle>(), c => Near(c.Radius, 5) || Near(c.Radius, 2.5));
            }
            finally
            {
                HostSession.Run("CLOSE");
            }
        }

        // What a block reference shows, its nested references exploded in turn.
        private static IEnumerable<Entity> Leaves(Entity e)
        {
            // An entity that is not a block reference is its own leaf.
            if (!(e is BlockReference br))
                return new[] { e };
            var pieces = new DBObjectCollection();
            // Explode gives the block's entities as they sit in the reference. Any that are block
            // references are exploded in turn, so nesting of any depth flattens.
            br.Explode(pieces);
            return pieces.Cast<Entity>().SelectMany(Leaves);
        }

        [Fact]
        public void ABlocksEntityOnALayerFrozenInAViewportIsNotExportedThroughIt()
        {
            try
            {
                Database db = MakeDrawing(out ObjectId frozenLayer);
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
                    var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                    var blk = new BlockTableRecord { Name = "BLK2" };
                    bt.Add(blk);
                    var hidden = new Circle(new Point3d(0, 0, 0), Vector3d.ZAxis, 6);
                    blk.AppendEntity(hidden);
                    // The circle lies inside the block but on the layer that viewport A freezes.
                    hidden.LayerId = frozenLayer;
                    blk.AppendEntity(new Line(new Point3d(0, 0, 0), new Point3d(4, 0, 0)));
                    // BLK2 is inserted at (40,60), which lies inside both viewports.
                    ms.AppendEntity(new BlockReference(new Point3d(40, 60, 0), blk.ObjectId));
                    // a block holding a custom object: redrawn for each viewport, one copy shown in each
                    var custom = new BlockTableRecord { Name = "CUST" };
                    bt.Add(custom);
                    custom.AppendEntity(new CustomMarker(new Point3d(0, 0, 0)));
                    custom.AppendEntity(new Line(new Point3d(0, 0, 0), new Point3d(0, 3, 0)));
                    ms.AppendEntity(new BlockReference(new Point3d(60, 40, 0), custom.ObjectId));
                    tr.Commit();
                }
                // Only what the exported block references show is checked, each reference exploded
                // down to its leaves.
                List<Entity> shown = Export("blockfrozen", out _).OfType<BlockReference>().SelectMany(Leaves).ToList();
                string all = Describe(shown);
                // both viewports show the blocks' lines once; only B BLK2's circle
                Assert.Equal(4, shown.OfType<Line>().Count());
                // Two blocks with one line each, shown in two viewports, give 4 lines. BLK2's
                // circle would be radius 3 through A, so only B's radius 6 copy may appear.
                Assert.Single(shown.OfType<Circle>(), c => Near(c.Radius, 6) || Near(c.Radius, 3));
                // B's copy is centred where B shows the insertion point.
                Assert.True(HasCircle(shown, ThroughB(new Point3d(40, 60, 0)), 6), all);
                // The custom marker's circle appears as radius 4 through B and radius 2 through A,
                // one copy each.
                Assert.Equal(2, shown.OfType<Circle>().Count(c => Near(c.Radius, 4) || Near(c.Radius, 2)));
            }
            finally
            {
                HostSession.Run("CLOSE");
            }
        }

        /// <summary>A new drawing whose model space holds the entity, exported from Layout1 with one viewport
        /// (60 x 40 at (200,100), showing the model from its origin at 1:1).</summary>
        private static List<Entity> ExportThroughOneViewport(Entity entity, string name)
        {
            HostSession.Run("NEW");
            Database db = HostCore.Current.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                ms.AppendEntity(entity);
                LayoutManager.Current.CurrentLayout = "Layout1";
                var layout = (Layout)tr.GetObject(LayoutManager.Current.GetLayoutId("Layout1"), OpenMode.ForRead);
                var ps = (BlockTableRecord)tr.GetObject(layout.BlockTableRecordId, OpenMode.ForWrite);
                // ViewHeight 40 over a height of 40 makes it 1:1. The view shows model x from -30
                // to 30 and y from -20 to 20, and a model point p lands at p + (200,100).
                ps.AppendEntity(new Viewport { CenterPoint = new Point3d(200, 100, 0), Width = 60, Height = 40, ViewCenter = new Point2d(0, 0), ViewHeight = 40, Number = 2 });
                tr.Commit();
            }
            return Export(name, out _);
        }

        [Fact]
        public void ALineAcrossAViewportEdgeIsCutThere()
        {
            try
            {
                List<Entity> es = ExportThroughOneViewport(new Line(new Point3d(-80, 10, 0), new Point3d(20, 10, 0)), "cut");
                // the view shows x from -30 to 30: the line from -80 is cut at the left edge (170 on the sheet)
                Assert.True(HasLine(es, new Point3d(170, 110, 0), new Point3d(220, 110, 0)), Describe(es));
                // The cut piece is the only line in the output.
                Assert.Single(es.OfType<Line>());
            }
            finally
            {
                HostSession.Run("CLOSE");
            }
        }

        [Fact]
        public void AnEllipseAcrossAViewportEdgeComesOutAsTheEllipticalArcInside()
        {
            try
            {
                // Centre (-25,0), a major axis of 20 along x and a ratio of 0.5, so the minor
                // radius is 10. It spans x from -45 to -5 and crosses the left edge at x -30.
                List<Entity> es = ExportThroughOneViewport(new Ellipse(new Point3d(-25, 0, 0), Vector3d.ZAxis, new Vector3d(20, 0, 0), 0.5, 0, 2 * Math.PI), "ellipse");
                // the view shows x from -30 (170 on the sheet): the arc right of it, from below to above
                Ellipse arc = Assert.Single(es.OfType<Ellipse>());
                // At x -30 the point is a quarter of the major radius left of the centre, so y =
                // 10·√(1 - 1/16) = 10·√(15/16) ≈ 9.68.
                double y = 10 * Math.Sqrt(15.0 / 16.0);
                // The centre (-25,0) shows at (175,100), and the radii stay as they are at 1:1.
                Assert.True(Near(arc.Center, new Point3d(175, 100, 0)) && Near(arc.MajorRadius, 20) && Near(arc.MinorRadius, 10), Describe(es));
                // The kept part runs counterclockwise from the lower crossing, through the right
                // side, to the upper crossing.
                Assert.True(Near(arc.StartPoint, new Point3d(170, 100 - y, 0)) && Near(arc.EndPoint, new Point3d(170, 100 + y, 0)), arc.StartPoint + " " + arc.EndPoint);
                Assert.False(arc.Closed);
            }
            finally
            {
                HostSession.Run("CLOSE");
            }
        }

        // An object of a class the host doesn't know (a custom object): it draws a circle and, beside
        // it, a filled square.
        public class CustomMarker : Entity
        {
            /// <summary>
            /// Only the centre is stored. TransformBy moves it, and drawing builds both shapes
            /// around it.
            /// </summary>
            private Point3d m_center;
            public CustomMarker() { }
            public CustomMarker(Point3d center) { m_center = center; }
            public override void TransformBy(Matrix3d transform) => m_center = m_center.TransformBy(transform);
            /// <summary>
            /// Both shapes are drawn in world coordinates: a circle of radius 4 at the centre, and
            /// a square of side 4 spanning 5 to 9 in x and 0 to 4 in y from it. FillAlways makes
            /// the square filled.
            /// </summary>
            protected override bool SubWorldDraw(Autodesk.AutoCAD.GraphicsInterface.WorldDraw wd)
            {
                wd.Geometry.Circle(m_center, 4, Vector3d.ZAxis);
                wd.SubEntityTraits.FillType = Autodesk.AutoCAD.GraphicsInterface.FillType.FillAlways;
                wd.Geometry.Polygon(new Point3dCollection { m_center + new Vector3d(5, 0, 0), m_center + new Vector3d(9, 0, 0), m_center + new Vector3d(9, 4, 0), m_center + new Vector3d(5, 4, 0) });
                return true;
            }
        }

        [Fact]
        public void ACustomObjectIsExportedAsTheGeometryItDraws()
        {
            try
            {
                Database db = MakeDrawing(out _);
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                    // Placed at (60,60), which lies inside both viewports.
                    ms.AppendEntity(new CustomMarker(new Point3d(60, 60, 0)));
                    tr.Commit();
                }
                List<Entity> es = Export("custom", out string transcript);
                // The custom object itself is not carried into the export.
                Assert.DoesNotContain(es, e => e is CustomMarker);
                // drawn once for each viewport, in a block of its own: what each block reference shows
                List<Entity> shown = es.OfType<BlockReference>().SelectMany(Leaves).ToList();
                string all = Describe(shown) + "\n----\n" + Describe(es) + "\n----\n" + transcript;
                // Through A, (60,60) shows at (100,150) + (10,10)/2 = (105,155), with radius 4
                // halved to 2.
                Assert.True(HasCircle(shown, new Point3d(105, 155, 0), 2), all);
                // Through B, the circle keeps radius 4.
                Assert.True(HasCircle(shown, ThroughB(new Point3d(60, 60, 0)), 4), all);
                Assert.Equal(2, shown.OfType<Circle>().Count());
                // a solid runs its corners 1-2-4-3: the third is beside the first, not across the square
                Assert.Equal(2, shown.OfType<Solid>().Count());
                // For a square of side s, both distances equal s. If index 2 were the opposite
                // corner, its distance would be s·√2.
                Assert.All(shown.OfType<Solid>(), q => Assert.True(Near(q.GetPointAt(0).DistanceTo(q.GetPointAt(2)), q.GetPointAt(0).DistanceTo(q.GetPointAt(1))), all));

                // the drawing itself is left as it was: the custom object in place, no layers added
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                    // The source drawing still holds exactly one custom object.
                    Assert.Single(ms.Cast<ObjectId>(), id => tr.GetObject(id, OpenMode.ForRead) is CustomMarker);
                    var layers = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
                    // Two layers remain: "0" and FROZEN_IN_A from MakeDrawing.
                    Assert.Equal(2, layers.Cast<ObjectId>().Count());
                    tr.Commit();
                }
            }
            finally
            {
                HostSession.Run("CLOSE");
            }
        }

        private static Type PartType(string name)
        {
            HostSession.EnsureStarted();
            // The host is started first, the assembly named ExportLayout is taken from those
            // loaded into the domain, and GetType with true throws if the type is missing.
            Assembly part = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == "ExportLayout");
            return part.GetType("Autodesk.AutoCAD.ExportLayout." + name, true);
        }

        [Fact]
        public void TheContainmentTestTellsInsideOnTheBoundaryAndOutside()
        {
            Type trimmerType = PartType("Trimmer");
            // A 100 by 50 rectangle from the origin is the default clip for Place.
            var boundary = new Polyline(4);
            boundary.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
            boundary.AddVertexAt(1, new Point2d(100, 0), 0, 0, 0);
            boundary.AddVertexAt(2, new Point2d(100, 50), 0, 0, 0);
            boundary.AddVertexAt(3, new Point2d(0, 50), 0, 0, 0);
            boundary.Closed = true;

            string Place(Entity ent, Entity clip = null)
            {
                // A fresh Trimmer is made for each call, so no result carries over.
                object trimmer = Activator.CreateInstance(trimmerType);
                trimmerType.GetMethod("CheckContainment").Invoke(trimmer, new object[] { ent, clip ?? boundary });
                bool Get(string p) => (bool)trimmerType.GetProperty(p).GetValue(trimmer);
                // HasAccurateResults must be false exactly when the entity is on the boundary. The
                // flags are then read in the order inside, outside, on.
                Assert.Equal(!Get("EntityOnBoundary"), Get("HasAccurateResults"));
                return Get("EntityCompletelyInside") ? "inside" : Get("EntityCompletelyOutside") ? "outside" : Get("EntityOnBoundary") ? "on" : "?";
            }

            Assert.Equal("inside", Place(new Circle(new Point3d(50, 25, 0), Vector3d.ZAxis, 10)));
            Assert.Equal("inside", Place(new Line(new Point3d(10, 10, 0), new Point3d(90, 10, 0))));
            // The line from (50,25) to x 150 crosses x 100, so it is on the boundary. The next
            // line lies wholly to the right of the rectangle.
            Assert.Equal("on", Place(new Line(new Point3d(50, 25, 0), new Point3d(150, 25, 0))));
            Assert.Equal("outside", Place(new Line(new Point3d(150, 25, 0), new Point3d(200, 40, 0))));
            // around the whole boundary: a box test can't tell
            Assert.Equal("on", Place(new Circle(new Point3d(50, 25, 0), Vector3d.ZAxis, 200)));
            // in the notch of an L-shaped boundary: within its box, but out of it
            var ell = new Polyline(6);
            // The vertices (0,0), (100,0), (100,50), (50,50), (50,100), (0,100) form an L missing
            // its upper right quarter, x 50 to 100 and y 50 to 100.
            double[] xy = { 0, 0, 100, 0, 100, 50, 50, 50, 50, 100, 0, 100 };
            for (int i = 0; i < 6; i++)
                ell.AddVertexAt(i, new Point2d(xy[2 * i], xy[2 * i + 1]), 0, 0, 0);
            ell.Closed = true;
            // The circle at (80,80) with radius 10 spans 70 to 90 both ways, entirely inside the
            // missing quarter.
            Assert.Equal("outside", Place(new Circle(new Point3d(80, 80, 0), Vector3d.ZAxis, 10), ell));
            // The circle at (25,75) spans 15 to 35 by 65 to 85, inside the upper arm.
            Assert.Equal("inside", Place(new Circle(new Point3d(25, 75, 0), Vector3d.ZAxis, 10), ell));
        }

        [Fact]
        public void TheExtentsOfATurnedMTextAreItsTurnedBox()
        {
            Type calculator = PartType("GeometricExtentsCalculator");
            var text = new MText { Location = new Point3d(10, 20, 0), Contents = "ABCD", TextHeight = 2, Rotation = Math.PI / 2 };
            // GetGeometricExtents is static, so Invoke takes null as its target.
            var ext = (Extents3d)calculator.GetMethod("GetGeometricExtents").Invoke(null, new object[] { text });
            // The text's own ActualWidth and ActualHeight are read back, so the expected box does
            // not depend on font metrics.
            double w = text.ActualWidth, h = text.ActualHeight;
            // turned a quarter about its location: the box's width runs up, its height to the right
            Assert.True(Near(ext.MinPoint, new Point3d(10, 20, 0)), ext.ToString());
            // A quarter turn counterclockwise sends an offset (dx,dy) to (-dy,dx). A box lying
            // right of and below the location therefore ends up right of and above it: x from 10
            // to 10+h, y from 20 to 20+w.
            Assert.True(Near(ext.MaxPoint, new Point3d(10 + h, 20 + w, 0)), ext.ToString());

            // set by its middle centre away from the origin, the box lies around the location
            text = new MText { Location = new Point3d(10, 20, 0), Contents = "ABCD", TextHeight = 2, Attachment = AttachmentPoint.MiddleCenter };
            // Rotation stays at 0 here, so the box is w wide and h high, centred on (10,20).
            ext = (Extents3d)calculator.GetMethod("GetGeometricExtents").Invoke(null, new object[] { text });
            Assert.True(Near(ext.MinPoint, new Point3d(10 - w / 2, 20 - h / 2, 0)), ext.ToString());
            Assert.True(Near(ext.MaxPoint, new Point3d(10 + w / 2, 20 + h / 2, 0)), ext.ToString());
        }
    }
}
