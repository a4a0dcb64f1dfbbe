/*
 * Turns graphics-interface world-draw calls into AutoCAD database entities and collects them in a
 * DisplayIngredients sink. Each primitive builds an entity, moves it by the model transform on top
 * of a private stack, and appends it. The fill type in the draw's sub-entity traits decides
 * whether shapes come out as outlines or as Solids and wide polylines. The draw's SourceEntity
 * steers how polylines and text are rebuilt. Draw swaps that entity while a nested drawable draws
 * itself, and the stack gives correct results only while every PushModelTransform is matched by a
 * PopModelTransform around the geometry it should affect.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Internal;

namespace Autodesk.AutoCAD.ExportLayout
{
    /// <summary>
    /// Most primitive overrides return false once they have appended their entity. True is returned
    /// for degenerate input (a mesh with under two rows or columns, a shell with too few points or
    /// face entries, a polyline with under two vertices), for unfilled chord and sector arcs, after
    /// a nested Draw, and from the model-transform push and pop calls.
    /// </summary>
    internal sealed class GiWorldGeometry : WorldGeometry
    {
        // Members -------------------------------------
        private GiWorldDraw _worldDraw;
        private GiContext _context;
        /// <summary>
        /// Each entry holds the matrix as pushed plus, in xtm, the product of every matrix pushed
        /// so far. Only the top entry is read, so each primitive is placed by the transforms active
        /// at the moment it is drawn.
        /// </summary>
        private System.Collections.Generic.Stack<MatrixPair> _transformStack;
        /// <summary>
        /// Every entity and text style name produced by this class is appended here. Entities are
        /// appended after they have been transformed to world space.
        /// </summary>
        private DisplayIngredients _ingredients;

        // Constructors --------------------------------
        public GiWorldGeometry(GiWorldDraw wd, GiContext ctx, ref DisplayIngredients ing)
        {
            _worldDraw = wd;
            _context   = ctx;
            // The stack starts empty, so geometry drawn before any push uses the identity
            // transform.
            _transformStack = new System.Collections.Generic.Stack<MatrixPair>();
            _ingredients = ing;
        }

        // Get Properties ------------------------------
        public override Autodesk.AutoCAD.Geometry.Matrix3d ModelToWorldTransform
        {
            get
            {
                // Returns the accumulated product held in the top entry's xtm, not just the matrix
                // pushed last. For example, after pushing A and then B this gives A*B.
                if (_transformStack.Count > 0)
                    return _transformStack.Peek().xtm;
                return Autodesk.AutoCAD.Geometry.Matrix3d.Identity;
            }
        }

        public override Autodesk.AutoCAD.Geometry.Matrix3d WorldToModelTransform
        {
            get
            {
                // The inverse is recomputed on every read. It is not cached on the stack.
                if (_transformStack.Count > 0)
                    return _transformStack.Peek().xtm.Inverse();
                return Autodesk.AutoCAD.Geometry.Matrix3d.Identity;
            }
        }

        // Methods -------------------------------------

        public override System.Boolean Circle(Autodesk.AutoCAD.Geometry.Point3d center, System.Double radius, Autodesk.AutoCAD.Geometry.Vector3d normal)
        {
            // is there an entity trait fill present? if so, construct a donut of solid polylines
            if (_worldDraw.SubEntityTraits.FillType == Autodesk.AutoCAD.GraphicsInterface.FillType.FillAlways)
            {
                // A filled circle becomes a closed wide polyline shaped like a donut with no hole.
                // See CreateFilledCircle.
                CreateFilledCircle(center, radius, normal);
            }
            else
            {
                Autodesk.AutoCAD.DatabaseServices.Circle circle =
                    new Autodesk.AutoCAD.DatabaseServices.Circle(center, normal, radius);
                // The circle is built in model coordinates and then moved into world space by the
                // current stack top.
                circle.TransformBy(ModelToWorldTransform);
                _ingredients.Append(circle);
            }
            return false;
        }
        public override System.Boolean Circle(Autodesk.AutoCAD.Geometry.Point3d firstPoint, Autodesk.AutoCAD.Geometry.Point3d secondPoint, Autodesk.AutoCAD.Geometry.Point3d thirdPoint)
        {
            // The arc through the three points supplies the center, radius and normal, and both
            // branches below use those. The three input points are not used again.
            Autodesk.AutoCAD.Geometry.CircularArc3d arc = new Autodesk.AutoCAD.Geometry.CircularArc3d(firstPoint, secondPoint, thirdPoint);

            if (_worldDraw.SubEntityTraits.FillType == Autodesk.AutoCAD.GraphicsInterface.FillType.FillAlways)
            {
                CreateFilledCircle(arc.Center, arc.Radius, arc.Normal);
            }
            else
            {
                Autodesk.AutoCAD.DatabaseServices.Circle circle =
                    new Autodesk.AutoCAD.DatabaseServices.Circle(arc.Center, arc.Normal, arc.Radius);
                circle.TransformBy(ModelToWorldTransform);
                _ingredients.Append(circle);
            }
            return false;
        }
        public override System.Boolean CircularArc(Autodesk.AutoCAD.Geometry.Point3d start, Autodesk.AutoCAD.Geometry.Point3d point, Autodesk.AutoCAD.Geometry.Point3d endingPoint, Autodesk.AutoCAD.GraphicsInterface.ArcType arcType)
        {
            // The fill trait decides only the chord and sector cases. A simple arc is always drawn
            // as an outline.
            bool bFilled = (_worldDraw.SubEntityTraits.FillType == Autodesk.AutoCAD.GraphicsInterface.FillType.FillAlways);

            Autodesk.AutoCAD.Geometry.CircularArc3d inArc = 
                new Autodesk.AutoCAD.Geometry.CircularArc3d(start, point, endingPoint);
            switch (arcType)
            {
                case Autodesk.AutoCAD.GraphicsInterface.ArcType.ArcSimple:
                    {
                        // The database Arc measures its angles in the plane through the center
                        // with this normal. The curve's own reference vector is projected onto
                        // that plane to get its angle there.
                        Plane plane = new Plane(inArc.Center, inArc.Normal);
                        double referenceAngle = inArc.ReferenceVector.AngleOnPlane(plane);
                        // The curve's start and end angles are counted from its reference vector,
                        // so that vector's plane angle is added to both before they are passed to
                        // the Arc.
                        double nStartAngle = inArc.StartAngle + referenceAngle;
                        double nEndAngle = inArc.EndAngle + referenceAngle;
                        Autodesk.AutoCAD.DatabaseServices.Arc arc = 
                            new Autodesk.AutoCAD.DatabaseServices.Arc(inArc.Center, inArc.Normal,
                              inArc.Radius, nStartAngle, nEndAngle);
                        arc.TransformBy(ModelToWorldTransform);
                        _ingredients.Append(arc);
                    }
                    break;
                case Autodesk.AutoCAD.GraphicsInterface.ArcType.ArcChord:
                    {
                        // The chord region is filled with Solid triangles from the three-point
                        // arc's center, the given start point and the curve's start and end
                        // angles.
                        if (bFilled)
                            CreateFilledChordArc(inArc.Center, start, inArc.StartAngle, inArc.EndAngle, inArc.Normal);
                        else
                        {
                            // An unfilled chord arc only raises a debug assertion and returns
                            // true. Nothing is appended.
                            Autodesk.AutoCAD.Internal.DebugUtil.Assert(false,"Arc, unfilled, with ArcType.ArcChord, is not yet supported.");
                            return true;
                        }
                    }
                    break;
                case Autodesk.AutoCAD.GraphicsInterface.ArcType.ArcSector:  // pie slice
                    {
                        if (bFilled)
                        {
                            // The sweep passed on is the absolute difference of the curve's end
                            // and start angles, so it is never negative.
                            CreateFilledSectorArc(inArc.Center, start, endingPoint, inArc.Radius, inArc.Normal, System.Math.Abs(inArc.EndAngle - inArc.StartAngle));
                        }
                        else
                        {
                            Autodesk.AutoCAD.Internal.DebugUtil.Assert(false, "Arc, unfilled, with ArcType.ArcSector, is not yet supported.");
                            return true;
                        }
                    }
                    break;
            }
            return false;
        }
        public override System.Boolean CircularArc(Autodesk.AutoCAD.Geometry.Point3d center, System.Double radius, Autodesk.AutoCAD.Geometry.Vector3d normal, Autodesk.AutoCAD.Geometry.Vector3d startVector, System.Double sweepAngle, Autodesk.AutoCAD.GraphicsInterface.ArcType arcType)
        {
            bool bFilled = (_worldDraw.SubEntityTraits.FillType == Autodesk.AutoCAD.GraphicsInterface.FillType.FillAlways);
            switch (arcType)
            {
                case Autodesk.AutoCAD.GraphicsInterface.ArcType.ArcSimple:
                    {
                        Plane plane = new Plane(center, normal);
                        // The start angle is the start vector's angle on the arc plane, and the
                        // end angle adds the sweep. For example, a start vector at 0.5 rad with a
                        // sweep of 1 rad gives an arc from 0.5 to 1.5 rad.
                        double nStartAngle = startVector.AngleOnPlane(plane);
                        double nEndAngle = nStartAngle + sweepAngle;
                        Autodesk.AutoCAD.DatabaseServices.Arc arc = 
                            new Autodesk.AutoCAD.DatabaseServices.Arc(center, normal, radius, nStartAngle, nEndAngle);
                        arc.TransformBy(ModelToWorldTransform);
                        _ingredients.Append(arc);
                    }
                    break;
                case Autodesk.AutoCAD.GraphicsInterface.ArcType.ArcSector:  
                    {
                        if (bFilled)
                        {
                            // The overload that takes a start vector rotates the start point by
                            // the sweep to find the end point, then builds the same wide polyline
                            // sector.
                            CreateFilledSectorArc(center, radius, normal, startVector, sweepAngle);
                        }
                        else
                        {
                            Autodesk.AutoCAD.Internal.DebugUtil.Assert(false, "Arc, unfilled, with ArcType.ArcSector, is not yet supported.");
                            return true;
                        }
                    }
                    break;
                case Autodesk.AutoCAD.GraphicsInterface.ArcType.ArcChord:
                    {
                        if (bFilled)
                        {
                            // Get the start point
                            Autodesk.AutoCAD.Geometry.Point3d endPt = center + startVector;
                            
                            // calculate the start and end angle
                            double startAngle = Math.Atan2(endPt.Y-center.Y, endPt.X-center.X);
                            // The start angle comes from Atan2 of the start vector's X and Y, so
                            // it is measured in the XY plane of the coordinates given, whatever
                            // the normal is.
                            double endAngle = startAngle + sweepAngle;                           

                            // endPt is the point on the circle at the start of the sweep, even
                            // though the name says end. The helper rotates from it toward the
                            // other end of the chord.
                            CreateFilledChordArc(center, endPt, startAngle, endAngle, normal);
                        }
                        else
                        {
                            Autodesk.AutoCAD.Internal.DebugUtil.Assert(false, "Arc, unfilled, with ArcType.ArcChord, is not yet supported.");
                            return true;
                        }
                    }
                    break;
            }
            return false;
        }
        public override System.Boolean Draw(Autodesk.AutoCAD.GraphicsInterface.Drawable ent)
        {
            // The nested drawable receives this draw's traits. If they are not DrawableTraits,
            // nothing is drawn and false is returned.
            DrawableTraits saveTraits = _worldDraw.SubEntityTraits as DrawableTraits;
            if (saveTraits == null)
                return false;

            // The current source entity is saved so it can be restored after the nested drawable
            // finishes. Polyline and Text branch on it, so leaving the nested entity in place
            // would change how later primitives of the outer entity are rebuilt.
            Autodesk.AutoCAD.DatabaseServices.Entity ed = _worldDraw.SourceEntity;
            // A drawable that is not a database Entity sets SourceEntity to null, and primitives
            // that depend on the source entity then take their fallback branches.
            _worldDraw.SourceEntity = ent as Autodesk.AutoCAD.DatabaseServices.Entity;

            ent.SetAttributes(saveTraits);
            // When WorldDraw returns false, the drawable also gets a ViewportDraw pass through a
            // GiViewportDraw built on this same world draw.
            if (ent.WorldDraw(_worldDraw) == false)
            {
                Autodesk.AutoCAD.ExportLayout.GiViewportDraw vd = new Autodesk.AutoCAD.ExportLayout.GiViewportDraw(_worldDraw);
                ent.ViewportDraw(vd);
            }

            // The saved entity is restored after both passes.
            _worldDraw.SourceEntity = ed;
            return true;
        }
        public override System.Boolean Mesh(System.Int32 rows, System.Int32 columns, Autodesk.AutoCAD.Geometry.Point3dCollection points, 
            Autodesk.AutoCAD.GraphicsInterface.EdgeData edgeData, Autodesk.AutoCAD.GraphicsInterface.FaceData faceData, 
            Autodesk.AutoCAD.GraphicsInterface.VertexData vertexData, System.Boolean bAutoGenerateNormals)
        {
            // A mesh needs at least a 2 by 2 grid of points to form one cell. Smaller input
            // returns true without appending anything.
            if (rows < 2 || columns < 2)
                return true;


            // is there an entity trait fill present? if so, construct a surface of faces
            if (_worldDraw.SubEntityTraits.FillType == Autodesk.AutoCAD.GraphicsInterface.FillType.FillAlways)
            {
                // Points are stored row by row, columns per row. nCurrLevelColIndex walks the
                // current row and nNextLevelColIndex walks the same column one row below.
                Autodesk.AutoCAD.Geometry.Point3d[] tmpPts = new Autodesk.AutoCAD.Geometry.Point3d[4];
                int nCurrLevelColIndex = 0;
                int nNextLevelColIndex = columns;

                // Each cell's four corners are taken from the two rows. For example, with rows=3
                // and columns=3, cell (0,0) uses points 0,1,4,3 and the indices end the row at 2
                // and 5.
                for (int rowCount = 0; rowCount < rows - 1; rowCount++)
                {
                    for (int colCount = 0; colCount < columns - 1; colCount++)
                    {
                        // The corners are gathered in order around the cell: top left, top right,
                        // bottom right, bottom left.
                        tmpPts[0] = points[nCurrLevelColIndex];
                        tmpPts[1] = points[nCurrLevelColIndex + 1];
                        tmpPts[2] = points[nNextLevelColIndex + 1];
                        tmpPts[3] = points[nNextLevelColIndex];

                        DebugUtil.Assert(nCurrLevelColIndex != nNextLevelColIndex, "Indexing problem in Mesh.");

                        // there is some problem with 3dfaces and transforming, so we'll use solids to fill the surface of the mesh
                        Autodesk.AutoCAD.DatabaseServices.Solid solid = 
                            new Autodesk.AutoCAD.DatabaseServices.Solid(tmpPts[0], tmpPts[1], tmpPts[3]);
                        // The cell is split along the diagonal between its top right and bottom
                        // left corners. The first triangle is top left, top right and bottom left,
                        // and the second is top right, bottom left and bottom right. A Solid given
                        // three points is a triangle.
                        solid.TransformBy(ModelToWorldTransform);
                        _ingredients.Append(solid);
                        Autodesk.AutoCAD.DatabaseServices.Solid solid2 =
                            new Autodesk.AutoCAD.DatabaseServices.Solid(tmpPts[1], tmpPts[3], tmpPts[2]);
                        solid2.TransformBy(ModelToWorldTransform);
                        _ingredients.Append(solid2);

                        // Both indices move one column right for the next cell in the same row.
                        nCurrLevelColIndex++;
                        nNextLevelColIndex++;
                    }
                    // The inner loop stops one column short of the row end, so one extra step
                    // skips each row's last point. In the 3 by 3 example the indices go from 2 and
                    // 5 to 3 and 6, and cell (1,0) then uses points 3,4,7,6.
                    nCurrLevelColIndex++;
                    nNextLevelColIndex++;
                }

                return false;   // FALSE forces geometry to break down into simpler elements
            }

            // construct polymesh to represent this surface
            Autodesk.AutoCAD.DatabaseServices.PolygonMesh polyMesh = 
                new Autodesk.AutoCAD.DatabaseServices.PolygonMesh(PolyMeshType.SimpleMesh, rows, columns,points, false, false);
            // An unfilled mesh keeps its grid as one simple PolygonMesh, open in both directions,
            // transformed as a whole.
            polyMesh.TransformBy(ModelToWorldTransform);
            _ingredients.Append(polyMesh);
            return false;
        }
        public override System.Boolean Polygon(Autodesk.AutoCAD.Geometry.Point3dCollection points)
        {
            // is the fill turned off? if so, construct a closed polygon outline
            if (_worldDraw.SubEntityTraits.FillType == Autodesk.AutoCAD.GraphicsInterface.FillType.FillNever)
            {
                // The outline is a closed Polyline3d, so it needs no repeated first point.
                Autodesk.AutoCAD.DatabaseServices.Polyline3d polygon =
                    new Autodesk.AutoCAD.DatabaseServices.Polyline3d(Poly3dType.SimplePoly, points, true);
                polygon.TransformBy(ModelToWorldTransform);
                _ingredients.Append(polygon);
                return false;   // FALSE forces geometry to break down into simpler elements
            }

            // A filled polygon needs at least three points. Fewer returns false with nothing
            // appended.
            if (points.Count < 3)
            {
                // polygons must have at least 3 points
                return false;
            }
            // The points are filled from both ends inward: each step pairs i with j and draws a
            // quad or triangle between them. For example, with 6 points the steps are (0,5) giving
            // 0,1,5,4, then (1,4) giving 1,2,4,3. With 5 points the second step (1,3) gives the
            // triangle 1,2,3.
            for (int i = 0, j = points.Count - 1; j - i >= 2; i++, j--)
                Polygon(points, i, j);
            return false;   // FALSE forces geometry to break down into simpler elements
        }
        public override System.Boolean Polyline(Autodesk.AutoCAD.Geometry.Point3dCollection points, Autodesk.AutoCAD.Geometry.Vector3d normal, System.IntPtr subEntityMarker)
        {
            bool bClosed = false;
            // Closure is detected only with three or more points, when the first point equals the
            // last within the default tolerance. The repeated last point stays in the vertex list.
            if (points.Count > 2)
            {
                // we can't use the Closed property here of the Polyline3d,
                //  because then we won't get our extra vertex that we check here.
                bClosed = (points[0].IsEqualTo(points[points.Count - 1]) == true);
            }

            Entity ent=null;
            // A source Line whose geometry arrives as two points is rebuilt as a Line. With any
            // other count it falls through to the later branches.
            if ((_worldDraw.SourceEntity is Line) && points.Count == 2)
            {
                ent = new Line(points[0], points[1]);
            }
            else if ((_worldDraw.SourceEntity is Autodesk.AutoCAD.DatabaseServices.Polyline) || (_worldDraw.SourceEntity is Polyline2d))
            {
                // For lightweight and 2D polyline sources only X and Y of each point are kept.
                // Bulges are 0, and the -1 widths are passed as given.
                Autodesk.AutoCAD.DatabaseServices.Polyline pline = new Autodesk.AutoCAD.DatabaseServices.Polyline(points.Count);
                for (int i = 0; i < points.Count; i++)
                {
                    pline.AddVertexAt(i, new Point2d(points[i].X, points[i].Y), 0.0, -1, -1);
                }
                if (bClosed == true)
                {

                    pline.Closed = bClosed;
                }
                ent = pline;
            }
            else if ((_worldDraw.SourceEntity is Polyline3d))
            {
                // A 3D polyline source keeps full 3D points. Closed is set only when the ends
                // matched.
                Polyline3d poly3d = new Polyline3d(Poly3dType.SimplePoly, points, false);
                if (bClosed)
                {
                    poly3d.Closed = bClosed;
                }
                ent = poly3d;
            }
            else if (points.Count == 2)
            {
                // for performance reasons, convert this to a line if we do not have a matching subentity
                ent = new Line(points[0], points[1]);
            }
            else
            {
                // Any other source with three or more points, or with no source entity, becomes a
                // 3D polyline, and two points become a Line.
                Polyline3d poly3d = new Polyline3d(Poly3dType.SimplePoly, points, false);
                if (bClosed)
                {
                    poly3d.Closed = bClosed;
                }
                ent = poly3d;
            }
            ent.TransformBy(ModelToWorldTransform);
            _ingredients.Append(ent);
            return false;
        }
        public override System.Boolean Polyline(Autodesk.AutoCAD.DatabaseServices.Polyline srcpl, System.Int32 fromIndex, System.Int32 segments)
        {
            // Only a request for the whole polyline is accepted. Any nonzero start index or
            // segment count throws an AutoCAD runtime exception with status 310.
            if (fromIndex !=0 || segments != 0)
                throw new Autodesk.AutoCAD.Runtime.Exception((Autodesk.AutoCAD.Runtime.ErrorStatus)310);
            // A polyline with fewer than two vertices returns true without being copied.
            if (srcpl.NumberOfVertices < 2)
                return true;    // use Win32 default

            int nv = srcpl.NumberOfVertices;
            Autodesk.AutoCAD.DatabaseServices.Polyline pl = new Autodesk.AutoCAD.DatabaseServices.Polyline(nv);

            // Each vertex is copied with its bulge and start and end widths, so arcs and tapered
            // segments survive.
            for (int vert = 0; vert < nv; vert++)
            {
                Point2d p2d = srcpl.GetPoint2dAt(vert);
                double bulge = srcpl.GetBulgeAt(vert);
                double startw = srcpl.GetStartWidthAt(vert);
                double endw = srcpl.GetEndWidthAt(vert);
                pl.AddVertexAt(vert, p2d, bulge, startw, endw);
            }

            // Closure, linetype generation, elevation, thickness and normal are copied after the
            // vertices, then the copy is moved by the current model transform.
            pl.Closed = srcpl.Closed;
            pl.Plinegen = srcpl.Plinegen;
            pl.Elevation = srcpl.Elevation;
            pl.Thickness = srcpl.Thickness;
            pl.Normal = srcpl.Normal;
            pl.TransformBy(ModelToWorldTransform);
            _ingredients.Append(pl);
            return false;
        }
        public override System.Boolean Polypoint(Autodesk.AutoCAD.Geometry.Point3dCollection points, Autodesk.AutoCAD.Geometry.Vector3dCollection normals, Autodesk.AutoCAD.Geometry.IntPtrCollection subentityMarkers)
        {
            // Point primitives produce no ingredients.
            return false;
        }
        /// <summary>
        /// Clip boundaries are never pushed, so there is nothing to pop.
        /// </summary>
        public override void PopClipBoundary()
        {
        }
        /// <summary>
        /// Popping an empty stack is ignored, and true is returned either way.
        /// </summary>
        public override System.Boolean PopModelTransform()
        {
            if (_transformStack.Count > 0)
            {
                _transformStack.Pop();
            }
            return true;
        }
        /// <summary>
        /// Returns false and keeps no boundary.
        /// </summary>
        public override System.Boolean PushClipBoundary(Autodesk.AutoCAD.GraphicsInterface.ClipBoundary boundary)
        {
            return false;
        }
        public override System.Boolean PushModelTransform(Autodesk.AutoCAD.Geometry.Matrix3d matrix)
        {
            // In debug builds the pushed matrix is expected to be orthogonal with uniform scale.
            DebugUtil.Assert(matrix.IsUniscaledOrtho());

            if (_transformStack.Count > 0)
            {
                // The new matrix is multiplied on the right of the accumulated one, so it applies
                // to geometry before the transforms pushed earlier.
                _transformStack.Push(new MatrixPair(matrix, _transformStack.Peek().xtm * matrix));
            }
            else
            {
                _transformStack.Push(new MatrixPair(matrix, matrix));
            }
            return true;
        }
        public override System.Boolean PushModelTransform(Autodesk.AutoCAD.Geometry.Vector3d normal)
        {
            // PlaneToWorld builds the matrix from the normal alone, and it is then stacked exactly
            // like a pushed matrix.
            Autodesk.AutoCAD.Geometry.Matrix3d mat = Autodesk.AutoCAD.Geometry.Matrix3d.PlaneToWorld(normal);
            if (_transformStack.Count > 0)
            {
                _transformStack.Push(new MatrixPair(mat, _transformStack.Peek().xtm * mat));
            }
            else
            {
                _transformStack.Push(new MatrixPair(mat, mat));
            }
            return true;
        }
        public override System.Boolean Ray(Autodesk.AutoCAD.Geometry.Point3d point1, Autodesk.AutoCAD.Geometry.Point3d point2)
        {
            // The ray keeps both given points as base and second point before it is transformed to
            // world space.
            Autodesk.AutoCAD.DatabaseServices.Ray r = new Autodesk.AutoCAD.DatabaseServices.Ray();
            r.BasePoint = point1;
            r.SecondPoint = point2;
            r.TransformBy(ModelToWorldTransform);
            _ingredients.Append(r);
            return false;
        }
        public override System.Boolean Shell(Autodesk.AutoCAD.Geometry.Point3dCollection points, Autodesk.AutoCAD.Geometry.IntegerCollection faces, 
            Autodesk.AutoCAD.GraphicsInterface.EdgeData edgeData, Autodesk.AutoCAD.GraphicsInterface.FaceData faceData, 
            Autodesk.AutoCAD.GraphicsInterface.VertexData vertexData, System.Boolean bAutoGenerateNormals)
        {
            // Draw each face of the shape
            if (points.Count < 3 || faces.Count < 4)
                return true;

            // is there an entity trait fill present? if so, construct solids versus faces
            bool bFilled = (_worldDraw.SubEntityTraits.FillType == Autodesk.AutoCAD.GraphicsInterface.FillType.FillAlways);

            // EdgeData, when present, supplies one visibility byte per face edge, and the bytes
            // are read in the same order as the face list.
            byte[] visBytes = (edgeData != null) ? edgeData.GetVisibility() : (byte[])null;
            bool bVisArrayPresent = (visBytes != null);

            int faceCount = 0;
            int visCount  = 0;
            int sideCount = 0;
            // The face list is a run of entries: a vertex count (whose sign is ignored) followed
            // by that many point indices. For example, [3,0,1,2,4,2,3,4,5] is a triangle on points
            // 0,1,2 followed by a quad on points 2,3,4,5.
            while (faceCount < faces.Count)
            {
                // After this, faceCount points at the face's first vertex index, and visCount at
                // its first edge's visibility byte.
                sideCount = System.Math.Abs(faces[faceCount]);
                faceCount++;

                if (sideCount == 3)
                {
                    if (bFilled)
                    {
                        // A filled triangle becomes a three-point Solid.
                        Autodesk.AutoCAD.DatabaseServices.Solid solid = new Autodesk.AutoCAD.DatabaseServices.Solid(
                            points[faces[faceCount]], points[faces[faceCount + 1]], points[faces[faceCount + 2]]);
                        solid.TransformBy(ModelToWorldTransform);
                        _ingredients.Append(solid);
                    }
                    else
                    {
                        // An outline triangle becomes a Face. The first three visibility bytes, or
                        // true when there is no edge data, are passed with a fixed false in the
                        // third flag position.
                        Autodesk.AutoCAD.DatabaseServices.Face f = new Autodesk.AutoCAD.DatabaseServices.Face(
                            points[faces[faceCount]], points[faces[faceCount + 1]], points[faces[faceCount + 2]],
                            bVisArrayPresent ? (visBytes[visCount] != 0) : true,
                            bVisArrayPresent ? (visBytes[visCount + 1] != 0) : true,
                            false,
                            bVisArrayPresent ? (visBytes[visCount + 2] != 0) : true
                            );
                        f.TransformBy(ModelToWorldTransform);
                        _ingredients.Append(f);
                    }
                }
                else if (sideCount == 4)
                {
                    if (bFilled)
                    {
                        // The third and fourth vertices are swapped because a Solid joins its
                        // corners in the order 1-2-4-3, so the quad is traced around without
                        // crossing.
                        Autodesk.AutoCAD.DatabaseServices.Solid solid = new Autodesk.AutoCAD.DatabaseServices.Solid(
                            points[faces[faceCount]], points[faces[faceCount + 1]], points[faces[faceCount + 3]], points[faces[faceCount + 2]]);
                        solid.TransformBy(ModelToWorldTransform);
                        _ingredients.Append(solid);
                    }
                    else
                    {
                        // A four-sided Face takes its vertices in list order and one visibility
                        // flag per edge.
                        Autodesk.AutoCAD.DatabaseServices.Face f = new Autodesk.AutoCAD.DatabaseServices.Face(
                            points[faces[faceCount]], points[faces[faceCount + 1]], points[faces[faceCount + 2]], points[faces[faceCount + 3]],
                            bVisArrayPresent ? (visBytes[visCount] != 0) : true,
                            bVisArrayPresent ? (visBytes[visCount + 1] != 0) : true,
                            bVisArrayPresent ? (visBytes[visCount + 2] != 0) : true,
                            bVisArrayPresent ? (visBytes[visCount + 3] != 0) : true
                            );
                        f.TransformBy(ModelToWorldTransform);
                        _ingredients.Append(f);
                    }
                }
                else if (sideCount > 4)
                {
                    // only does this for polygons that are not composed of tris or quads
                    for (int k = 0; k < (int) sideCount; ++k)
                    {
                        // Faces with more than four sides are drawn only as edge lines, whatever
                        // the fill type. An edge whose visibility byte is zero is skipped.
                        if (bVisArrayPresent && visBytes[visCount + k] == 0)
                            continue;

                        Autodesk.AutoCAD.DatabaseServices.Line line = null;

                        // Each edge joins a vertex to the next one. The last edge joins back to
                        // the face's first vertex, closing the outline.
                        if (k < sideCount - 1)
                            line = new Autodesk.AutoCAD.DatabaseServices.Line(points[faces[faceCount + k]], points[faces[faceCount + k + 1]]);
                        else
                            line = new Autodesk.AutoCAD.DatabaseServices.Line(points[faces[faceCount + k]], points[faces[faceCount]]);
                        line.TransformBy(ModelToWorldTransform);
                        _ingredients.Append(line);
                    }
                }

                // Both counters skip past this face's indices and edge bytes, so the next loop
                // pass reads the next face's count.
                faceCount += (int) sideCount;
                visCount  += (int) sideCount;
            }

            return false; // to continue processing of Element Decomposition
        }
        public override System.Boolean Text(Point3d position, Vector3d normal, 
            Vector3d direction, String message, System.Boolean raw, TextStyle textStyle)
        {
            Entity textEnt = null;
            // The style name defaults to the one given in the TextStyle and is replaced below when
            // the source entity provides its own.
            String strTextStyleName = textStyle.StyleName;

            // For an MText source a new MText is built from the source entity's contents,
            // attachment, location and direction. The position, direction and message passed to
            // this call are not used for it, but the normal and the style's text size are.
            if (_worldDraw.SourceEntity is MText)
            {
                MText mtext = _worldDraw.SourceEntity as MText;
                MText newMText = new MText();
                textEnt = newMText;
                newMText.Annotative = AnnotativeStates.True;
                newMText.Normal = normal;
                // If Field is present, then export the original Mtext string containing the field
                //      so the viewer may show the field.
                newMText.Contents = mtext.getMTextWithFieldCodes();
                // Location and direction come from the source MText, so the new MText sits where
                // the source does before the model transform is applied.
                newMText.Attachment = mtext.Attachment;
                newMText.Location = mtext.Location;
                newMText.Direction = mtext.Direction;
                newMText.TextHeight = textStyle.TextSize;

                if ((mtext.TextStyleName  != null) && (mtext.TextStyleName.Length > 0))
                    strTextStyleName = mtext.TextStyleName;
            }
            else
            {
                // oldText stays null when the source is not DBText, and the style lookup below
                // then falls through to the database search.
                DBText oldText = null;
                if (_worldDraw.SourceEntity is DBText)
                {
                    oldText = _worldDraw.SourceEntity as DBText;
                }

                // Plain text is left-aligned on the baseline at the given position, so the
                // insertion point needs no alignment adjustment.
                DBText newText = new DBText();
                textEnt = newText;
                newText.Annotative = AnnotativeStates.True;
                newText.HorizontalMode = TextHorizontalMode.TextLeft;
                newText.VerticalMode = TextVerticalMode.TextBase;
                newText.Position = position;
                newText.Normal = normal;
                // Acos of the unit direction's X gives an angle from 0 to pi only, so a direction
                // below the X axis has to be reflected.
                newText.Rotation = System.Math.Acos(direction.GetNormal().X);
                // For example, direction (0,-1) gives Acos(0)=pi/2, and because Y is negative the
                // rotation becomes 2*pi-pi/2=3*pi/2.
                if (direction.GetNormal().Y < 0.0)
                {
                    newText.Rotation = 2 * System.Math.PI - newText.Rotation;
                }
                newText.TextString = message;
                newText.Height = textStyle.TextSize;
                newText.Oblique = textStyle.ObliquingAngle;
                newText.WidthFactor = textStyle.XScale;

                // When the source has no usable DBText style name but there is a source entity, a
                // style table record matching the TextStyle is looked up in that entity's database
                // and created when missing. Without a source entity the TextStyle's own name is
                // kept.
                if (oldText != null && oldText.TextStyleName != null && oldText.TextStyleName.Length > 0)
                    strTextStyleName = oldText.TextStyleName;
                else if (_worldDraw.SourceEntity != null)
                {
                    // If there is a source entity that is not DBText, or has no style name, a matching text style
                    // record is found in the source database. If none exists, one is created
                    // there.
                    TextStyleTableRecord ttr = DatabaseUtilities.FindCorrespondingTextStyleTableRecord(textStyle, _worldDraw.SourceEntity.Database);
                    // CreateTextStyleTableRecord is reached only when the lookup finds nothing.
                    if (ttr == null)
                    {
                        ttr = DatabaseUtilities.CreateTextStyleTableRecord(textStyle, _worldDraw.SourceEntity.Database);
                    }
                    if (DebugUtil.Verify(ttr != null))
                        strTextStyleName = ttr.Name;
                }
            }

            // A non-empty style name is recorded as a TextStyle ingredient before the text entity
            // itself.
            if (strTextStyleName != null && strTextStyleName.Length > 0)
            {
                _ingredients.Append(strTextStyleName, ObjectIngredient.IngType.TextStyle);
            }

            // transform after we collect the dependent table records.
            textEnt.TransformBy(ModelToWorldTransform);
            // The text entity is appended whichever branch built it.
            _ingredients.Append(textEnt);
            return false;
        }
        public override System.Boolean Text(Autodesk.AutoCAD.Geometry.Point3d position, Autodesk.AutoCAD.Geometry.Vector3d normal, 
            Autodesk.AutoCAD.Geometry.Vector3d direction, System.Double height, System.Double width, System.Double oblique, System.String message)
        {
            DBText textEnt = new DBText();
            textEnt.Annotative = AnnotativeStates.True;
            textEnt.HorizontalMode = TextHorizontalMode.TextLeft;
            textEnt.VerticalMode = TextVerticalMode.TextBase;
            textEnt.Position = position;
            textEnt.Normal = normal;
            // The rotation uses the same Acos and reflection for negative Y as the other Text
            // overload.
            textEnt.Rotation = System.Math.Acos(direction.GetNormal().X);
            if (direction.GetNormal().Y < 0.0)
            {
                textEnt.Rotation = 2 * System.Math.PI - textEnt.Rotation;
            }
            textEnt.Height = height;
            // Width is given as an absolute size, and WidthFactor is its ratio to height. For
            // example, width 3 and height 2 give a factor of 1.5.
            textEnt.WidthFactor = width / height;
            textEnt.Oblique = oblique;
            textEnt.TextString = message;
            String strTextStyleName = null;
            // The style name is taken only from a DBText or MText source. Otherwise no TextStyle
            // ingredient is appended.
            if (_worldDraw.SourceEntity is DBText)
            {
                DBText dbt = _worldDraw.SourceEntity as DBText;
                if (dbt != null)
                    strTextStyleName = dbt.TextStyleName;
            }
            else if (_worldDraw.SourceEntity is MText)
            {
                MText mtext = _worldDraw.SourceEntity as MText;
                if (mtext != null)
                    strTextStyleName = mtext.TextStyleName;
            }
            
            if (strTextStyleName != null && strTextStyleName.Length > 0)
            {
                _ingredients.Append(strTextStyleName, ObjectIngredient.IngType.TextStyle);
            }
            textEnt.TransformBy(ModelToWorldTransform);
            _ingredients.Append(textEnt);
            return false;
        }
        public override System.Boolean WorldLine(Autodesk.AutoCAD.Geometry.Point3d startPoint, Autodesk.AutoCAD.Geometry.Point3d endPoint)
        {
            Autodesk.AutoCAD.DatabaseServices.Line l =new Autodesk.AutoCAD.DatabaseServices.Line(startPoint, endPoint);
            // Unlike the other primitives, this line is appended without applying
            // ModelToWorldTransform, so its points go into the output exactly as given.
            _ingredients.Append(l);
            return false;  
        }
        public override System.Boolean Xline(Autodesk.AutoCAD.Geometry.Point3d point1, Autodesk.AutoCAD.Geometry.Point3d point2)
        {
            // The Xline is built from its two points and transformed the same way as Ray.
            Autodesk.AutoCAD.DatabaseServices.Xline r = new Autodesk.AutoCAD.DatabaseServices.Xline();
            r.BasePoint = point1;
            r.SecondPoint = point2;
            r.TransformBy(ModelToWorldTransform);
            _ingredients.Append(r);
            return false;
        }
        public override Autodesk.AutoCAD.Geometry.Matrix3d PushPositionTransform(Autodesk.AutoCAD.GraphicsInterface.PositionBehavior behavior, 
            Autodesk.AutoCAD.Geometry.Point2d offset)
        {
            // These transform requests push nothing onto _transformStack, so later geometry is
            // placed as before. Each returns a newly constructed Matrix3d.
            return new Autodesk.AutoCAD.Geometry.Matrix3d();
        }
        public override Autodesk.AutoCAD.Geometry.Matrix3d PushPositionTransform(Autodesk.AutoCAD.GraphicsInterface.PositionBehavior behavior, 
            Autodesk.AutoCAD.Geometry.Point3d offset)
        {
            return new Autodesk.AutoCAD.Geometry.Matrix3d();
        }
        public override Autodesk.AutoCAD.Geometry.Matrix3d PushScaleTransform(Autodesk.AutoCAD.GraphicsInterface.ScaleBehavior behavior, 
            Autodesk.AutoCAD.Geometry.Point2d scale)
        {
            return new Autodesk.AutoCAD.Geometry.Matrix3d();
        }
        public override Autodesk.AutoCAD.Geometry.Matrix3d PushScaleTransform(Autodesk.AutoCAD.GraphicsInterface.ScaleBehavior behavior, 
            Autodesk.AutoCAD.Geometry.Point3d scale)
        {
            return new Autodesk.AutoCAD.Geometry.Matrix3d();
        }
        public override Autodesk.AutoCAD.Geometry.Matrix3d PushOrientationTransform(Autodesk.AutoCAD.GraphicsInterface.OrientationBehavior behavior)
        {
            return new Autodesk.AutoCAD.Geometry.Matrix3d();
        }
        /// <summary>
        /// Images, rows of dots, elliptical arcs, polypolygons, GI polylines, polypolylines and
        /// owner-drawn objects return false without appending anything.
        /// </summary>
        public override System.Boolean Image(Autodesk.AutoCAD.GraphicsInterface.ImageBGRA32 imageSource, Autodesk.AutoCAD.Geometry.Point3d position, Autodesk.AutoCAD.Geometry.Vector3d u, Autodesk.AutoCAD.Geometry.Vector3d v)
        {
            return false;
        }
        public override System.Boolean Image(Autodesk.AutoCAD.GraphicsInterface.ImageBGRA32 imageSource, Autodesk.AutoCAD.Geometry.Point3d position, Autodesk.AutoCAD.Geometry.Vector3d u, Autodesk.AutoCAD.Geometry.Vector3d v, Autodesk.AutoCAD.GraphicsInterface.TransparencyMode transparencyMode)
        {
            return false;
        }
        public override System.Boolean RowOfDots(System.Int32 count, Autodesk.AutoCAD.Geometry.Point3d start, Autodesk.AutoCAD.Geometry.Vector3d step)
        {
            return false;
        }
        public override System.Boolean EllipticalArc(Autodesk.AutoCAD.Geometry.Point3d center, Autodesk.AutoCAD.Geometry.Vector3d normal, System.Double majorAxisLength, System.Double minorAxisLength, System.Double startDegreeInRads, System.Double endDegreeInRads, System.Double tiltDegreeInRads, Autodesk.AutoCAD.GraphicsInterface.ArcType arcType)
        {
            return false;
        }
        public override System.Boolean PolyPolygon(Autodesk.AutoCAD.Geometry.UInt32Collection numPolygonPositions, Autodesk.AutoCAD.Geometry.Point3dCollection polygonPositions, Autodesk.AutoCAD.Geometry.UInt32Collection numPolygonPoints, Autodesk.AutoCAD.Geometry.Point3dCollection polygonPoints, Autodesk.AutoCAD.Colors.EntityColorCollection outlineColors, Autodesk.AutoCAD.GraphicsInterface.LinetypeCollection outlineTypes, Autodesk.AutoCAD.Colors.EntityColorCollection fillColors, Autodesk.AutoCAD.Colors.TransparencyCollection fillOpacities)
        {
            return false;
        }
        public override System.Boolean Polyline(Autodesk.AutoCAD.GraphicsInterface.Polyline polylineObj)
        {
            return false;
        }
        public override System.Boolean PolyPolyline(Autodesk.AutoCAD.GraphicsInterface.PolylineCollection polylines)
        {
            return false;
        }
        public override System.Boolean OwnerDraw(Autodesk.AutoCAD.GraphicsInterface.GdiDrawObject gdiDrawObject, Autodesk.AutoCAD.Geometry.Point3d position, Autodesk.AutoCAD.Geometry.Vector3d u, Autodesk.AutoCAD.Geometry.Vector3d v)
        {
            return false;
        }

        // -------------------------------------------------
        // helper methods

        private void CreateFilledCircle(Autodesk.AutoCAD.Geometry.Point3d center, System.Double radius, Autodesk.AutoCAD.Geometry.Vector3d normal)
        {
            // Two vertices at half the radius on either side of the center, each with bulge 1 (a
            // half circle), form a circle of radius r/2. A constant width of r makes the band
            // reach from the center out to r. For example, radius 4 puts vertices at -2 and +2
            // with width 4, covering 0 to 4.
            double dHalfRadius = radius / 2;
            Autodesk.AutoCAD.DatabaseServices.Polyline polygon = new Autodesk.AutoCAD.DatabaseServices.Polyline(2);
            polygon.Closed = true;
            polygon.Plinegen = true;
            polygon.Normal = normal;
            // Plinegen is set on this polyline, and the width is what turns the outline into a
            // filled disc.
            polygon.ConstantWidth = radius;
            // Polyline vertices lie in the plane of the normal, so the center is first taken into
            // that plane. Its X and Y give the vertices and its Z the elevation.
            Autodesk.AutoCAD.Geometry.Point3d planeCenter = center.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.WorldToPlane(normal));
            polygon.Elevation = planeCenter.Z;
            // The vertices are placed along the plane's X axis through the projected center.
            polygon.AddVertexAt(0, new Autodesk.AutoCAD.Geometry.Point2d(planeCenter.X - dHalfRadius, planeCenter.Y), 1.0, -1, -1);
            polygon.AddVertexAt(1, new Autodesk.AutoCAD.Geometry.Point2d(planeCenter.X + dHalfRadius, planeCenter.Y), 1.0, -1, -1);
            polygon.TransformBy(ModelToWorldTransform);
            _ingredients.Append(polygon);
        }

        private void CreateFilledSectorArc(Autodesk.AutoCAD.Geometry.Point3d center, Autodesk.AutoCAD.Geometry.Point3d startPoint, Autodesk.AutoCAD.Geometry.Point3d endPoint, double radius,
            Autodesk.AutoCAD.Geometry.Vector3d normal, double sweepAngle)
        {
            //  Approximated polyline arc sector drawing
            Autodesk.AutoCAD.DatabaseServices.Polyline polyArc_1 = new Autodesk.AutoCAD.DatabaseServices.Polyline(2);
            // The sector is drawn as one open wide arc segment: a polyline of width radius along
            // the arc of radius r/2. This covers the band from the center out to the full radius.
            polyArc_1.Closed = false;
            polyArc_1.Normal = normal;
            // The elevation comes from the start point's Z, and the vertices below use only X and
            // Y of the given points.
            polyArc_1.Elevation = startPoint.Z;
            polyArc_1.ConstantWidth = radius;
            polyArc_1.Plinegen = false;

            // add the first vertex at midpoint of center and start angle
            Autodesk.AutoCAD.Geometry.Point2d ptMidPt = new Autodesk.AutoCAD.Geometry.Point2d((startPoint.X + center.X) / 2, (startPoint.Y + center.Y) / 2);
            // The midpoints of the center-to-start and center-to-end segments lie on the
            // half-radius arc and become the two ends of the polyline's single segment.
            polyArc_1.AddVertexAt(0, ptMidPt, 0, -1, -1);

            // add a second vertex at the midpoint of center and end angle
            Autodesk.AutoCAD.Geometry.Point2d ptMidPt_1 = new Autodesk.AutoCAD.Geometry.Point2d((center.X + endPoint.X) / 2, (center.Y + endPoint.Y) / 2);
            // The bulge set below is tan(sweep/4), the bulge of a segment whose arc spans the
            // sweep. For example, a sweep of pi/2 gives tan(pi/8), about 0.414.
            polyArc_1.AddVertexAt(1, ptMidPt_1, 0, -1, -1);

            // calculate the bulge
            double dBulge_1 = System.Math.Tan(sweepAngle / 4);

            // set the bulge for the arc
            polyArc_1.SetBulgeAt(0, dBulge_1);

            // add it to this entities list of ingredient
            polyArc_1.TransformBy(ModelToWorldTransform);
            _ingredients.Append(polyArc_1);

        }

        private void CreateFilledSectorArc(Autodesk.AutoCAD.Geometry.Point3d center, double radius,
            Autodesk.AutoCAD.Geometry.Vector3d normal, Autodesk.AutoCAD.Geometry.Vector3d startVector, double sweepAngle)
        {            
            // get the start and end angle of the sweep, then call our exisiting construction method to build
            // this arc
            Autodesk.AutoCAD.Geometry.Point3d startPt = center + startVector;
            // The end point is the start point rotated by the sweep about the normal through the
            // center.
            Autodesk.AutoCAD.Geometry.Point3d endPt = startPt.RotateBy(sweepAngle, normal, center);
            CreateFilledSectorArc(center,startPt, endPt,radius, normal, sweepAngle);                      
        }


        private void CreateFilledChordArc(Autodesk.AutoCAD.Geometry.Point3d center, Autodesk.AutoCAD.Geometry.Point3d startPoint, double startAngle, 
            double endAngle, Autodesk.AutoCAD.Geometry.Vector3d normal)
        {
            // calculate the sweep angle
            double dSweepAngle = System.Math.Abs(endAngle - startAngle);

            // The chord region is filled with a fan of Solid triangles, one for every 5 degrees
            // (pi/36) of sweep.
            double dAngle = 0.0;
            int iTriangles = 0;



            Autodesk.AutoCAD.Geometry.Point3d drawCenter = new Autodesk.AutoCAD.Geometry.Point3d();
            bool bHalfCircle = false;
            // For a sweep of pi or more the center lies inside the chord region. The fan starts at
            // the center, and an extra center-start-end triangle fills the part between the chord
            // and the center.
            if (dSweepAngle >= System.Math.PI)
            {
                // Truncation means the step is recomputed as sweep divided by the count, so the
                // steps cover the sweep exactly. For example, a sweep of pi gives 36 triangles of
                // 5 degrees each.
                iTriangles = (int)(dSweepAngle / (System.Math.PI / 36));
                dAngle = dSweepAngle / iTriangles;

                drawCenter = center;
                bHalfCircle = true;
            }
            else
            {
                // For sweeps under pi the count can truncate to zero, for example a sweep of 0.05
                // rad against a step of about 0.087 rad. It is then raised to one, so the whole
                // sweep becomes a single triangle.
                iTriangles = (int)(dSweepAngle / (System.Math.PI / 36));

                if (iTriangles == 0)
                    iTriangles = 1;

                dAngle = dSweepAngle / iTriangles;

                // Below pi the fan starts at the chord's midpoint, found from the start point and
                // the start point rotated by the whole sweep.
                Autodesk.AutoCAD.Geometry.Point3d endPt = startPoint.RotateBy(dSweepAngle, normal, center);
                drawCenter = new Autodesk.AutoCAD.Geometry.Point3d(
                    (startPoint.X + endPt.X)/2,
                    (startPoint.Y + endPt.Y)/2,
                    (startPoint.Z + endPt.Z)/2);
            }

            // The helper receives the step angle and count, the center used as the rotation pivot,
            // the start point and the fan apex.
            SolidFilledAngle(dAngle, iTriangles, center,startPoint,drawCenter, normal, bHalfCircle);
        }


        private void SolidFilledAngle(double angle, int num, Autodesk.AutoCAD.Geometry.Point3d center, Autodesk.AutoCAD.Geometry.Point3d start, Autodesk.AutoCAD.Geometry.Point3d drawCenter, Autodesk.AutoCAD.Geometry.Vector3d normal, bool bHalfCircle)
        {
            // angle*num is the whole sweep, so this end point is the far end of the chord. It is
            // used only by the extra half-circle triangle.
            Autodesk.AutoCAD.Geometry.Point3d end = start.RotateBy(angle * num, normal, center);
            // The extra triangle joins the fan apex to both chord ends. In the half-circle case
            // the apex is the center.
            if (bHalfCircle)
            {
                Autodesk.AutoCAD.DatabaseServices.Solid solid = new Autodesk.AutoCAD.DatabaseServices.Solid(drawCenter, start, end);
                solid.TransformBy(ModelToWorldTransform);
                _ingredients.Append(solid);
            }

            // Each step rotates the current point by one step angle about the center and emits the
            // triangle apex-start-end. The new point then becomes the next start, so the triangles
            // share edges around the arc.
            for (int i = 0; i < num; i++)
            {
                end = start.RotateBy(angle, normal, center);
                Autodesk.AutoCAD.DatabaseServices.Solid solid = new Autodesk.AutoCAD.DatabaseServices.Solid(drawCenter, start, end);
                solid.TransformBy(ModelToWorldTransform);
                _ingredients.Append(solid);
                start = end;
            }
        }


        /// <summary>
        /// Extents are ignored.
        /// </summary>
        public override void SetExtents(Extents3d extents)
        {
        }
        /// <summary>
        /// Attribute segments need no handling here.
        /// </summary>
        public override void StartAttributesSegment()
        {
        }

        /// <summary>
        /// Fills the part of the polygon between indices start and end. The caller steps both ends
        /// inward, so each call covers only the outermost band.
        /// </summary>
        private void Polygon(Point3dCollection points, int start, int end)
        {
            // we should have at least three succesive points
            if (end - start < 2)
                throw new System.InvalidOperationException();

            // When exactly three points remain between the ends they form the final triangle. With
            // a gap under two the helper throws.
            if (end - start == 2)
            {
                Autodesk.AutoCAD.DatabaseServices.Solid solid =
                    new Autodesk.AutoCAD.DatabaseServices.Solid(
                    points[start], points[start + 1], points[end]);
                solid.TransformBy(ModelToWorldTransform);
                _ingredients.Append(solid);
            } 
            else 
            {
                // A Solid joins its corners in the order 1-2-4-3. Passing end third and end-1
                // fourth therefore traces start, start+1, end-1, end around the outline without
                // crossing.
                Autodesk.AutoCAD.DatabaseServices.Solid solid =
                    new Autodesk.AutoCAD.DatabaseServices.Solid(
                    points[start], points[start + 1], points[end], points[end - 1]);
                // The quad is transformed and appended like every other Solid.
                solid.TransformBy(ModelToWorldTransform);
                _ingredients.Append(solid);
            }
         }

      } // end class GiWorldGeometry
} // end AutoCAD namspace
