/*
 * RecursiveTrim settles one entity at a time against a boundary curve. A containment test answers
 * first. When it can't, a block reference is exploded into the space and its pieces are trimmed by
 * the same method. A supported curve is instead broken by Segments into line and arc segments, cut
 * where the boundary crosses it, and each part is judged by its midpoint. Connected inside parts
 * form runs; each run is rebuilt by Build as a new entity of the source's kind and added to the
 * space through Append, and then the source is erased.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.ExportLayout
{
    /// <summary>
    /// Cuts an exported entity to a viewport's boundary on the new sheet. An entity inside is
    /// kept, one outside is erased; a curve across the edge is replaced by its pieces inside, a
    /// block reference across it by its exploded contents, each trimmed in turn. Other entities
    /// across the edge (text, hatches, dimensions …) are kept whole.
    /// </summary>
    internal sealed class GeometryTrimmer
    {
        /// <summary>
        /// Smallest parameter gap kept as a part; closer cuts, such as a crossing reported twice,
        /// give no part.
        /// </summary>
        private const double ParamTolerance = 1e-9;

        internal GeometryTrimmer()
        {
        }

        /// <summary>
        /// okToKill says whether ent may be erased when it lies wholly outside; pieces made here
        /// are passed true. New pieces go into space under the caller's tr.
        /// </summary>
        internal void RecursiveTrim(Entity ent, Entity boundary, ViewportDataCache psViewportCache,
            Transaction tr, BlockTableRecord space, double customScale, bool okToKill)
        {
            if (ent == null || boundary == null || ent.IsErased)
            {
                return;
            }
            // When the containment test is sure, nothing is cut: the entity is erased if it is
            // wholly outside and okToKill allows, and otherwise kept whole.
            using (Trimmer trimmer = new Trimmer())
            {
                trimmer.CheckContainment(ent, boundary);
                if (trimmer.HasAccurateResults)
                {
                    if (trimmer.EntityCompletelyOutside && okToKill)
                    {
                        ent.Erase();
                    }
                    return;
                }
            }
            // Without a closed curve to cut against, an entity the test couldn't settle stays as
            // it is.
            Curve clip = boundary as Curve;
            if (clip == null || !clip.Closed)
            {
                return;
            }

            // The reference gives way to its exploded contents, each added and trimmed in turn.
            // The reference is erased whatever okToKill says, since its contents stand in for it.
            if (DatabaseUtilities.IsTrueBlockReference(ent))
            {
                DBObjectCollection pieces = new DBObjectCollection();
                ent.Explode(pieces);
                foreach (DBObject obj in pieces)
                {
                    Entity piece = obj as Entity;
                    if (piece != null)
                    {
                        Append(piece, space, tr);
                        RecursiveTrim(piece, boundary, psViewportCache, tr, space, customScale, true);
                    }
                }
                ent.Erase();
                return;
            }

            Curve curve = ent as Curve;
            List<Curve3d> segments = curve == null ? null : Segments(curve, clip);
            // Curves that Segments can't break up, such as splines, stay whole.
            if (segments == null)
            {
                return;
            }

            // cut each segment where the boundary crosses it as seen on the sheet (in the clip's XY
            // plane, as IsPointInside sees it), and place every part
            Point3dCollection hits = new Point3dCollection();
            curve.IntersectWith(clip, Intersect.OnBothOperands, new Plane(clip.StartPoint, Vector3d.ZAxis), hits, IntPtr.Zero, IntPtr.Zero);
            List<Curve3d> parts = new List<Curve3d>();
            List<bool> inside = new List<bool>();
            // Take a line from (0,0) to (10,0) across a square clip spanning x 3 to 7. The cuts
            // are 0, 0.3, 0.7 and 1, the midpoints fall at x 1.5, 5 and 8.5, and the flags read
            // outside, inside, outside.
            foreach (Curve3d segment in segments)
            {
                double t0 = ParamOf(segment, true), t1 = ParamOf(segment, false);
                List<double> cuts = new List<double>();
                cuts.Add(t0);
                foreach (Point3d p in hits)
                {
                    if (segment.IsOn(p))
                    {
                        cuts.Add(segment.GetParameterOf(p));
                    }
                }
                cuts.Add(t1);
                cuts.Sort();
                for (int i = 1; i < cuts.Count; i++)
                {
                    if (cuts[i] - cuts[i - 1] < ParamTolerance)
                    {
                        continue;
                    }
                    parts.Add(Part(segment, cuts[i - 1], cuts[i]));
                    inside.Add(Trimmer.IsPointInside(clip, segment.EvaluatePoint((cuts[i - 1] + cuts[i]) / 2.0)));
                }
            }
            // With nothing outside, the entity is kept as it was rather than rebuilt.
            if (!inside.Contains(false))
            {
                return;
            }
            if (!inside.Contains(true))
            {
                if (okToKill)
                {
                    ent.Erase();
                }
                return;
            }

            // runs of connected parts inside; on a closed curve the last run goes on into the first
            List<List<Curve3d>> runs = new List<List<Curve3d>>();
            for (int i = 0; i < parts.Count; i++)
            {
                if (!inside[i])
                {
                    continue;
                }
                if (i == 0 || !inside[i - 1])
                {
                    runs.Add(new List<Curve3d>());
                }
                runs[runs.Count - 1].Add(parts[i]);
            }
            // A circle whose parts read inside, outside, inside gives runs [p0] and [p2]. Since
            // the circle goes on from p2 into p0, they become one run [p2, p0]. A single run can't
            // reach here with both ends inside, because nothing would lie outside.
            if (curve.Closed && runs.Count > 1 && inside[0] && inside[parts.Count - 1])
            {
                runs[runs.Count - 1].AddRange(runs[0]);
                runs.RemoveAt(0);
            }
            // Each run becomes its own entity. The source is erased whatever okToKill says, since
            // the pieces replace it.
            foreach (List<Curve3d> run in runs)
            {
                Entity kept = Build(curve, run);
                MatchProperties.Match(kept, curve);
                Append(kept, space, tr);
            }
            ent.Erase();
        }

        /// <summary>
        /// The space is opened for write just for the append when it came in read-only, then put
        /// back. AddNewlyCreatedDBObject ties the entity to tr, so it commits or rolls back with
        /// the rest.
        /// </summary>
        private static void Append(Entity ent, BlockTableRecord space, Transaction tr)
        {
            bool wasWritable = space.IsWriteEnabled;
            if (!wasWritable)
            {
                space.UpgradeOpen();
            }
            space.AppendEntity(ent);
            tr.AddNewlyCreatedDBObject(ent, true);
            if (!wasWritable)
            {
                space.DowngradeOpen();
            }
        }

        /// <summary>
        /// The OCS X axis for a normal, by the arbitrary axis rule in PlaneToWorld. Arc angles
        /// count from it, so arcs built on it keep the same angles.
        /// </summary>
        private static Vector3d OcsXAxis(Vector3d normal)
        {
            return Vector3d.XAxis.TransformBy(Matrix3d.PlaneToWorld(normal));
        }

        /// <summary>
        /// The curve as line segments, circular and elliptical arcs, in order (a ray or construction
        /// line as far as it can meet the clip); null for other curves.
        /// </summary>
        private static List<Curve3d> Segments(Curve curve, Curve clip)
        {
            List<Curve3d> list = new List<Curve3d>();
            Line line = curve as Line;
            Arc arc = curve as Arc;
            Circle circle = curve as Circle;
            Polyline pline = curve as Polyline;
            Ellipse ellipse = curve as Ellipse;
            Ray ray = curve as Ray;
            Xline xline = curve as Xline;
            if (line != null)
            {
                list.Add(new LineSegment3d(line.StartPoint, line.EndPoint));
            }
            else if (ray != null || xline != null)
            {
                // beyond this reach from the base point the line can't meet the clip's extents
                Point3d basePoint = ray != null ? ray.BasePoint : xline.BasePoint;
                Vector3d dir = ray != null ? ray.UnitDir : xline.UnitDir;
                Extents3d box = clip.GeometricExtents;
                // By the triangle inequality, every point of the extents lies within this reach of
                // the base point, so the segment covers all of the line that falls in them. Base
                // (0,0) and a box from (10,0) to (13,4) give 10 + 5 + 1 = 16.
                double reach = basePoint.DistanceTo(box.MinPoint) + box.MinPoint.DistanceTo(box.MaxPoint) + 1.0;
                list.Add(new LineSegment3d(ray != null ? basePoint : basePoint - reach * dir, basePoint + reach * dir));
            }
            else if (ellipse != null)
            {
                list.Add(new EllipticalArc3d(ellipse.Center, ellipse.MajorAxis, ellipse.MinorAxis, ellipse.MajorRadius, ellipse.MinorRadius, ellipse.StartParam, ellipse.EndParam));
            }
            else if (curve is Polyline2d || curve is Polyline3d)
            {
                // its exploded lines and arcs, each turned to run on from the end of the one before
                DBObjectCollection pieces = new DBObjectCollection();
                curve.Explode(pieces);
                Point3d at = curve.StartPoint;
                foreach (DBObject obj in pieces)
                {
                    // Each piece is run through this same method and its first segment kept; the
                    // piece is then disposed.
                    Curve3d seg = Segments((Curve)obj, clip)[0];
                    obj.Dispose();
                    // The end nearer the previous end becomes the start. Arcs are rebuilt through
                    // start, midpoint and end, so flipping keeps their bend. Degenerate pieces are
                    // dropped.
                    bool back = seg.EndPoint.DistanceTo(at) < seg.StartPoint.DistanceTo(at);
                    Point3d a = back ? seg.EndPoint : seg.StartPoint, b = back ? seg.StartPoint : seg.EndPoint;
                    if (a.IsEqualTo(b, Tolerance.Global))
                    {
                        continue;
                    }
                    list.Add(seg is CircularArc3d ? (Curve3d)new CircularArc3d(a, seg.EvaluatePoint((ParamOf(seg, true) + ParamOf(seg, false)) / 2.0), b) : new LineSegment3d(a, b));
                    at = b;
                }
            }
            else if (arc != null)
            {
                // Adding TotalAngle keeps the end above the start: an arc from 350° to 10° becomes
                // 350° to 370°.
                list.Add(new CircularArc3d(arc.Center, arc.Normal, OcsXAxis(arc.Normal), arc.Radius, arc.StartAngle, arc.StartAngle + arc.TotalAngle));
            }
            else if (circle != null)
            {
                // A full circle is one arc from 0 to 2π; runs are joined across its seam later.
                list.Add(new CircularArc3d(circle.Center, circle.Normal, OcsXAxis(circle.Normal), circle.Radius, 0.0, 2.0 * Math.PI));
            }
            else if (pline != null)
            {
                int n = pline.NumberOfVertices;
                // The closing segment of a closed polyline runs from the last vertex back to
                // vertex 0 through the modulo.
                int count = pline.Closed ? n : n - 1;
                Matrix3d ocs = Matrix3d.PlaneToWorld(pline.Normal);
                for (int i = 0; i < count; i++)
                {
                    Point2d a = pline.GetPoint2dAt(i), b = pline.GetPoint2dAt((i + 1) % n);
                    if (a.IsEqualTo(b, Tolerance.Global))
                    {
                        continue;
                    }
                    double bulge = pline.GetBulgeAt(i);
                    Point3d a3 = new Point3d(a.X, a.Y, pline.Elevation).TransformBy(ocs);
                    Point3d b3 = new Point3d(b.X, b.Y, pline.Elevation).TransformBy(ocs);
                    if (Math.Abs(bulge) < 1e-12)
                    {
                        list.Add(new LineSegment3d(a3, b3));
                        continue;
                    }
                    // the arc's middle lies right of a→b by the sagitta for a positive bulge
                    double dx = b.X - a.X, dy = b.Y - a.Y, chord = Math.Sqrt(dx * dx + dy * dy);
                    double sagitta = bulge * chord / 2.0;
                    // For a at (0,0), b at (2,0) and bulge 1, chord 2 and sagitta 1 put the middle
                    // at (1,-1), making a half circle.
                    Point3d m3 = new Point3d((a.X + b.X) / 2.0 + sagitta * dy / chord, (a.Y + b.Y) / 2.0 - sagitta * dx / chord, pline.Elevation).TransformBy(ocs);
                    list.Add(new CircularArc3d(a3, m3, b3));
                }
            }
            else
            {
                return null;
            }
            return list;
        }

        /// <summary>
        /// Arcs are parameterized by angle, and line segments here by 0 to 1.
        /// </summary>
        private static double ParamOf(Curve3d segment, bool start)
        {
            CircularArc3d arc = segment as CircularArc3d;
            EllipticalArc3d ellipse = segment as EllipticalArc3d;
            if (arc != null)
            {
                return start ? arc.StartAngle : arc.EndAngle;
            }
            if (ellipse != null)
            {
                return start ? ellipse.StartAngle : ellipse.EndAngle;
            }
            return start ? 0.0 : 1.0;
        }

        private static Curve3d Part(Curve3d segment, double t0, double t1)
        {
            CircularArc3d arc = segment as CircularArc3d;
            EllipticalArc3d ellipse = segment as EllipticalArc3d;
            if (arc != null)
            {
                return new CircularArc3d(arc.Center, arc.Normal, arc.ReferenceVector, arc.Radius, t0, t1);
            }
            if (ellipse != null)
            {
                return new EllipticalArc3d(ellipse.Center, ellipse.MajorAxis, ellipse.MinorAxis, ellipse.MajorRadius, ellipse.MinorRadius, t0, t1);
            }
            return new LineSegment3d(segment.EvaluatePoint(t0), segment.EvaluatePoint(t1));
        }

        /// <summary>An entity of the source curve's kind made of a run of connected parts (a line for a ray or construction line).</summary>
        private static Entity Build(Curve source, List<Curve3d> run)
        {
            Curve3d first = run[0], last = run[run.Count - 1];
            Line line = source as Line;
            if (line != null || source is Ray || source is Xline)
            {
                // Parts of a straight curve are collinear, so one line from the run's first start
                // to its last end covers them. Only a Line has a normal and thickness to copy.
                Line piece = new Line(first.StartPoint, last.EndPoint);
                if (line != null)
                {
                    piece.Normal = line.Normal;
                    piece.Thickness = line.Thickness;
                }
                return piece;
            }
            Ellipse ellipse = source as Ellipse;
            if (ellipse != null)
            {
                // the constructor takes the angles of the run's end parameters from the major axis
                double t0 = ((EllipticalArc3d)first).StartAngle, t1 = ((EllipticalArc3d)last).EndAngle, ratio = ellipse.RadiusRatio;
                return new Ellipse(ellipse.Center, ellipse.Normal, ellipse.MajorAxis, ratio,
                    Math.Atan2(ratio * Math.Sin(t0), Math.Cos(t0)), Math.Atan2(ratio * Math.Sin(t1), Math.Cos(t1)));
            }
            Point3dCollection points = new Point3dCollection();
            foreach (Curve3d part in run)
            {
                points.Add(part.StartPoint);
            }
            points.Add(last.EndPoint);
            if (source is Polyline3d)
            {
                return new Polyline3d(Poly3dType.SimplePoly, points, false);
            }
            Polyline pline = source as Polyline;
            if (pline == null && !(source is Polyline2d))
            {
                // an arc or a circle: one arc from the run's start to its end, in the OCS
                CircularArc3d a = (CircularArc3d)first, b = (CircularArc3d)last;
                Vector3d normal = source is Arc ? ((Arc)source).Normal : ((Circle)source).Normal;
                // The angles come from the run's ends, relative to the OCS X axis the segments
                // used. A run joined across a circle's seam, 300° to 360° then 0° to 30°, gives an
                // arc from 300° to 30° through 0°.
                Arc piece = new Arc(a.Center, normal, a.Radius, a.StartAngle, b.EndAngle);
                piece.Thickness = source is Arc ? ((Arc)source).Thickness : ((Circle)source).Thickness;
                return piece;
            }

            // a polyline: the parts' starts and the run's end in the OCS, with the arcs' bulges
            Polyline2d pline2d = source as Polyline2d;
            Vector3d plineNormal = pline != null ? pline.Normal : pline2d.Normal;
            Matrix3d toOcs = Matrix3d.PlaneToWorld(plineNormal).Inverse();
            DoubleCollection bulges = new DoubleCollection();
            for (int i = 0; i < points.Count; i++)
            {
                double bulge = 0.0;
                CircularArc3d arc = i < run.Count ? run[i] as CircularArc3d : null;
                if (arc != null)
                {
                    // A bulge is the tangent of a quarter of the sweep, so a half circle gives 1.
                    // Three-point arcs may face either way; one whose normal opposes the
                    // polyline's runs clockwise in the OCS and takes a negative bulge.
                    bulge = Math.Tan((arc.EndAngle - arc.StartAngle) / 4.0);
                    if (arc.Normal.DotProduct(plineNormal) < 0.0)
                    {
                        bulge = -bulge;
                    }
                }
                bulges.Add(bulge);
                // Points move into the OCS and drop Z, which the elevation carries. The last point
                // only ends the run and keeps a bulge of 0.
                Point3d p = points[i].TransformBy(toOcs);
                points[i] = new Point3d(p.X, p.Y, 0.0);
            }
            if (pline2d != null)
            {
                Polyline2d result2d = new Polyline2d(Poly2dType.SimplePoly, points, pline2d.Elevation, false, 0.0, 0.0, bulges);
                result2d.Normal = plineNormal;
                result2d.Thickness = pline2d.Thickness;
                return result2d;
            }
            Polyline result = new Polyline(run.Count + 1);
            result.Normal = pline.Normal;
            result.Elevation = pline.Elevation;
            result.Plinegen = pline.Plinegen;
            result.Thickness = pline.Thickness;
            for (int i = 0; i < points.Count; i++)
            {
                result.AddVertexAt(i, new Point2d(points[i].X, points[i].Y), bulges[i], 0.0, 0.0);
            }
            return result;
        }
    }
}
