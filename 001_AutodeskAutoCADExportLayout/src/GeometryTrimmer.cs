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
        private const double ParamTolerance = 1e-9;

        internal GeometryTrimmer()
        {
        }

        internal void RecursiveTrim(Entity ent, Entity boundary, ViewportDataCache psViewportCache,
            Transaction tr, BlockTableRecord space, double customScale, bool okToKill)
        {
            if (ent == null || boundary == null || ent.IsErased)
            {
                return;
            }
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
            Curve clip = boundary as Curve;
            if (clip == null || !clip.Closed)
            {
                return;
            }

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
            List<Curve3d> segments = curve == null ? null : Segments(curve);
            if (segments == null)
            {
                return;
            }

            // cut each segment where the boundary crosses it, and place every part
            Point3dCollection hits = new Point3dCollection();
            curve.IntersectWith(clip, Intersect.OnBothOperands, hits, IntPtr.Zero, IntPtr.Zero);
            List<Curve3d> parts = new List<Curve3d>();
            List<bool> inside = new List<bool>();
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
            if (curve.Closed && runs.Count > 1 && inside[0] && inside[parts.Count - 1])
            {
                runs[runs.Count - 1].AddRange(runs[0]);
                runs.RemoveAt(0);
            }
            foreach (List<Curve3d> run in runs)
            {
                Entity kept = Build(curve, run);
                MatchProperties.Match(kept, curve);
                Append(kept, space, tr);
            }
            ent.Erase();
        }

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

        private static Vector3d OcsXAxis(Vector3d normal)
        {
            return Vector3d.XAxis.TransformBy(Matrix3d.PlaneToWorld(normal));
        }

        /// <summary>The curve as line segments and circular arcs, in order; null for other curves.</summary>
        private static List<Curve3d> Segments(Curve curve)
        {
            List<Curve3d> list = new List<Curve3d>();
            Line line = curve as Line;
            Arc arc = curve as Arc;
            Circle circle = curve as Circle;
            Polyline pline = curve as Polyline;
            if (line != null)
            {
                list.Add(new LineSegment3d(line.StartPoint, line.EndPoint));
            }
            else if (arc != null)
            {
                list.Add(new CircularArc3d(arc.Center, arc.Normal, OcsXAxis(arc.Normal), arc.Radius, arc.StartAngle, arc.StartAngle + arc.TotalAngle));
            }
            else if (circle != null)
            {
                list.Add(new CircularArc3d(circle.Center, circle.Normal, OcsXAxis(circle.Normal), circle.Radius, 0.0, 2.0 * Math.PI));
            }
            else if (pline != null)
            {
                int n = pline.NumberOfVertices;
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

        private static double ParamOf(Curve3d segment, bool start)
        {
            CircularArc3d arc = segment as CircularArc3d;
            if (arc != null)
            {
                return start ? arc.StartAngle : arc.EndAngle;
            }
            return start ? 0.0 : 1.0;
        }

        private static Curve3d Part(Curve3d segment, double t0, double t1)
        {
            CircularArc3d arc = segment as CircularArc3d;
            if (arc != null)
            {
                return new CircularArc3d(arc.Center, arc.Normal, arc.ReferenceVector, arc.Radius, t0, t1);
            }
            return new LineSegment3d(segment.EvaluatePoint(t0), segment.EvaluatePoint(t1));
        }

        /// <summary>An entity of the source curve's kind made of a run of connected parts.</summary>
        private static Entity Build(Curve source, List<Curve3d> run)
        {
            Curve3d first = run[0], last = run[run.Count - 1];
            Line line = source as Line;
            if (line != null)
            {
                Line piece = new Line(first.StartPoint, last.EndPoint);
                piece.Normal = line.Normal;
                piece.Thickness = line.Thickness;
                return piece;
            }
            Polyline pline = source as Polyline;
            if (pline == null)
            {
                // an arc or a circle: one arc from the run's start to its end, in the OCS
                CircularArc3d a = (CircularArc3d)first, b = (CircularArc3d)last;
                Vector3d normal = source is Arc ? ((Arc)source).Normal : ((Circle)source).Normal;
                Arc piece = new Arc(a.Center, normal, a.Radius, a.StartAngle, b.EndAngle);
                piece.Thickness = source is Arc ? ((Arc)source).Thickness : ((Circle)source).Thickness;
                return piece;
            }
            Matrix3d toOcs = Matrix3d.PlaneToWorld(pline.Normal).Inverse();
            Polyline result = new Polyline(run.Count + 1);
            result.Normal = pline.Normal;
            result.Elevation = pline.Elevation;
            result.Plinegen = pline.Plinegen;
            result.Thickness = pline.Thickness;
            for (int i = 0; i < run.Count; i++)
            {
                double bulge = 0.0;
                CircularArc3d arc = run[i] as CircularArc3d;
                if (arc != null)
                {
                    bulge = Math.Tan((arc.EndAngle - arc.StartAngle) / 4.0);
                    if (arc.Normal.DotProduct(pline.Normal) < 0.0)
                    {
                        bulge = -bulge;
                    }
                }
                Point3d p = run[i].StartPoint.TransformBy(toOcs);
                result.AddVertexAt(i, new Point2d(p.X, p.Y), bulge, 0.0, 0.0);
            }
            Point3d end = last.EndPoint.TransformBy(toOcs);
            result.AddVertexAt(run.Count, new Point2d(end.X, end.Y), 0.0, 0.0, 0.0);
            return result;
        }
    }
}
