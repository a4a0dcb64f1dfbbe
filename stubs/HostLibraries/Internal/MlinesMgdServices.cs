// Stand-in for the host's managed multiline services (namespace Autodesk.AutoCAD.Internal: style
// names, the display background, the multiline edit tools that MLEDIT hands on), as part 007
// calls them.
// Multilines are picked at the command line by handle, optionally followed by the picked point
// ("2A 5,0"); the cut and weld tools then ask for a second point. Breaks are kept by the multiline
// per element and segment (Mline.Break).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using StandIn;
using Color = Autodesk.AutoCAD.Colors.Color;

namespace Autodesk.AutoCAD.Internal
{
    public static class MlinesMgdServices
    {
        public enum CommandCode { None = 0, ClosedCross, OpenCross, MergedCross, ClosedTee, OpenTee, MergedTee, CornerJoint, AddVertex, DeleteVertex, CutSingle, CutAll, WeldAll }

        /// <summary>Whether a multiline style may have this name (the symbol-name rules).</summary>
        public static bool IsValidStyleName(string name)
        {
            try
            {
                SymbolUtilityServices.ValidateSymbolName(name, false);
                return true;
            }
            catch (Runtime.Exception)
            {
                return false;
            }
        }

        /// <summary>Fills the given colour with the drawing area's background (black in the stand-in).</summary>
        public static void GetDisplayBGColor(Color color)
        {
            Color background = Color.FromRgb(0, 0, 0);
            foreach (FieldInfo f in typeof(Color).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                f.SetValue(color, f.GetValue(background));
        }

        /// <summary>A colour too close to the background becomes black or white, whichever stands out.</summary>
        public static void AdjustColorToBackground(ref System.Drawing.Color color, System.Drawing.Color background)
        {
            if (Math.Abs(color.R - background.R) + Math.Abs(color.G - background.G) + Math.Abs(color.B - background.B) < 96)
                color = background.GetBrightness() > 0.5f ? System.Drawing.Color.Black : System.Drawing.Color.White;
        }

        /// <summary>Runs an edit tool on multilines picked at the command line, until an empty answer.</summary>
        public static void ProcessMlEditCommand(CommandCode code)
        {
            if (code == CommandCode.None)
                return;
            bool two = code <= CommandCode.CornerJoint, cut = code >= CommandCode.CutSingle;
            Database db = HostCore.Current.Database;
            for (;;)
            {
                Point3d pick2 = Point3d.Origin;
                ObjectId first = PickMline(db, two ? "Select first mline: " : "Select mline: ", out Point3d pick1);
                ObjectId second = first.IsNull || !two ? ObjectId.Null : PickMline(db, "Select second mline: ", out pick2);
                if (first.IsNull || (two && second.IsNull) || (cut && !ReadPoint("Select second point: ", out pick2)))
                    return;
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    Mline mline = (Mline)tr.GetObject(first, OpenMode.ForWrite);
                    List<Point3d> pts = Vertices(mline);
                    if (code == CommandCode.AddVertex)
                    {
                        int k = NearestSegment(pts, mline.IsClosed, pick1, out Point3d foot, out _);
                        pts.Insert(k + 1, foot);
                    }
                    else if (code == CommandCode.DeleteVertex)
                    {
                        int nearest = 0;
                        for (int i = 1; i < pts.Count; i++)
                            if (pts[i].DistanceTo(pick1) < pts[nearest].DistanceTo(pick1))
                                nearest = i;
                        if (pts.Count > 2)
                            pts.RemoveAt(nearest);
                        else
                            HostCore.WriteLine("A multiline keeps at least two vertices.");
                    }
                    else if (cut)
                    {
                        Cut(mline, code, pick1, pick2);
                    }
                    else if (!Joint(code, mline, pts, pick1, (Mline)tr.GetObject(second, OpenMode.ForWrite), pick2))
                    {
                        HostCore.WriteLine("The multilines are parallel.");
                    }
                    SetVertices(mline, pts);
                    tr.Commit();
                }
            }
        }

        /// <summary>A multiline typed as "handle [x,y[,z]]" and the picked point (its first vertex when none is typed).</summary>
        private static ObjectId PickMline(Database db, string prompt, out Point3d pick)
        {
            pick = Point3d.Origin;
            for (;;)
            {
                string line = HostCore.ReadLine(prompt);
                if (string.IsNullOrEmpty(line) || line == "*Cancel*")
                    return ObjectId.Null;
                string[] parts = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (long.TryParse(parts[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out long handle)
                    && db.TryGetObjectId(new Handle(handle), out ObjectId id) && !id.IsErased && id.Target is Mline mline)
                {
                    pick = mline.VertexAt(0);
                    if (parts.Length == 1 || TryPoint(parts[1], out pick))
                        return id;
                }
                HostCore.WriteLine("Select a multiline by its handle (and the picked point x,y).");
            }
        }

        private static bool ReadPoint(string prompt, out Point3d p)
        {
            for (;;)
            {
                string line = HostCore.ReadLine(prompt);
                p = Point3d.Origin;
                if (string.IsNullOrEmpty(line) || line == "*Cancel*")
                    return false;
                if (TryPoint(line, out p))
                    return true;
                HostCore.WriteLine("Enter a point x,y[,z].");
            }
        }

        private static bool TryPoint(string text, out Point3d p)
        {
            string[] xyz = text.Split(',');
            double[] c = new double[3];
            bool ok = xyz.Length == 2 || xyz.Length == 3;
            for (int i = 0; ok && i < xyz.Length; i++)
                ok = double.TryParse(xyz[i], NumberStyles.Float, CultureInfo.InvariantCulture, out c[i]);
            p = new Point3d(c[0], c[1], c[2]);
            return ok;
        }

        private static List<Point3d> Vertices(Mline mline)
        {
            var pts = new List<Point3d>();
            for (int i = 0; i < mline.NumberOfVertices; i++)
                pts.Add(mline.VertexAt(i));
            return pts;
        }

        private static void SetVertices(Mline mline, List<Point3d> pts)
        {
            while (mline.NumberOfVertices > pts.Count)
                mline.RemoveLastSegment(mline.VertexAt(mline.NumberOfVertices - 1));
            while (mline.NumberOfVertices < pts.Count)
                mline.AppendSegment(pts[mline.NumberOfVertices]);
            for (int i = 0; i < pts.Count; i++)
                mline.MoveVertexAt(i, pts[i]);
        }

        /// <summary>The segment (from vertex k) nearest to a point, the point's foot on it and the foot's parameter t (0..1).</summary>
        private static int NearestSegment(List<Point3d> pts, bool closed, Point3d p, out Point3d foot, out double t)
        {
            int best = 0;
            foot = pts[0];
            t = 0;
            double bestDistance = double.MaxValue;
            for (int k = 0; k < (closed ? pts.Count : pts.Count - 1); k++)
            {
                Point3d a = pts[k];
                Vector3d d = pts[(k + 1) % pts.Count] - a;
                double u = d.Length == 0 ? 0 : Math.Max(0, Math.Min(1, (p - a).DotProduct(d) / d.DotProduct(d)));
                Point3d f = a + u * d;
                if (f.DistanceTo(p) < bestDistance)
                {
                    bestDistance = f.DistanceTo(p);
                    best = k;
                    foot = f;
                    t = u;
                }
            }
            return best;
        }

        /// <summary>A point's place on an element's line: the nearest segment's index plus the foot's parameter.</summary>
        private static double Position(Point3dCollection line, Point3d p) => NearestSegment(line, false, p, out _, out double t) + t;

        /// <summary>
        /// Cut single breaks the element nearest to the first point, cut all every element, between
        /// the two points' feet on the element's line; weld all mends every element's breaks there.
        /// </summary>
        private static void Cut(Mline mline, CommandCode code, Point3d p1, Point3d p2)
        {
            List<Point3dCollection> lines = mline.ElementLines().ToList();
            Func<int, double> distance = e => { NearestSegment(lines[e], false, p1, out Point3d foot, out _); return foot.DistanceTo(p1); };
            int nearest = Enumerable.Range(0, lines.Count).OrderBy(distance).FirstOrDefault();
            for (int e = 0; e < lines.Count; e++)
                if (code != CommandCode.CutSingle || e == nearest)
                    mline.Break(e, Position(lines[e], p1), Position(lines[e], p2), code == CommandCode.WeldAll);
        }

        /// <summary>
        /// Corner joint: the picked segments of both multilines are trimmed or extended to where
        /// their axes meet, each keeping its picked side (in the XY plane). Tees: only the first is
        /// trimmed or extended so, to the second's middle line (halfway between its outer elements);
        /// then, as for the crosses (which break the multilines wherever they cross): closed, the
        /// first's elements are broken inside the second (between its outer elements) and the second
        /// stays whole; open, also the second's outer elements are broken inside the first; merged,
        /// only the outer elements of both are broken inside the other and the inner ones run on.
        /// </summary>
        private static bool Joint(CommandCode code, Mline m1, List<Point3d> pts1, Point3d pick1, Mline m2, Point3d pick2)
        {
            if (code >= CommandCode.ClosedTee)
            {
                List<Point3d> pts2 = Vertices(m2);
                int k1 = NearestSegment(pts1, m1.IsClosed, pick1, out _, out _), k2 = NearestSegment(pts2, m2.IsClosed, pick2, out _, out _);
                Point3d a1 = pts1[k1], a2 = pts2[k2];
                List<Point3dCollection> lb = m2.ElementLines().ToList();
                if (code != CommandCode.CornerJoint && lb.Count > 0)
                    a2 = lb[0][k2] + 0.5 * (lb[lb.Count - 1][k2] - lb[0][k2]);
                Vector3d d1 = pts1[(k1 + 1) % pts1.Count] - a1, d2 = pts2[(k2 + 1) % pts2.Count] - a2;
                double cross = d1.X * d2.Y - d1.Y * d2.X;
                if (Math.Abs(cross) < 1e-12)
                    return false;
                Point3d x = a1 + (((a2.X - a1.X) * d2.Y - (a2.Y - a1.Y) * d2.X) / cross) * d1;
                Keep(pts1, k1, pick1, x);
                m1.IsClosed = false;
                SetVertices(m1, pts1);
                if (code != CommandCode.CornerJoint)
                    return Joint(code - 3, m1, pts1, pick1, m2, pick2); // then as the cross of the same kind
                Keep(pts2, k2, pick2, x);
                m2.IsClosed = false;
                SetVertices(m2, pts2);
                return true;
            }
            BreakInside(m1, code == CommandCode.MergedCross, m2);
            if (code != CommandCode.ClosedCross)
                BreakInside(m2, true, m1);
            return true;
        }

        /// <summary>Breaks the elements of a (its outer ones only, or all) where they run inside b, between b's outer elements.</summary>
        private static void BreakInside(Mline a, bool outerOnly, Mline b)
        {
            List<Point3dCollection> la = a.ElementLines().ToList(), lb = b.ElementLines().ToList();
            for (int e = 0; lb.Count > 0 && e < la.Count; e++)
                if (!outerOnly || e == 0 || e == la.Count - 1)
                    for (int k = 0; k + 1 < la[e].Count; k++)
                        for (int j = 0; j + 1 < lb[0].Count; j++)
                        {
                            double t0 = 0, t1 = 1;
                            if (Clip(la[e][k], la[e][k + 1], new[] { lb[0][j], lb[0][j + 1], lb[lb.Count - 1][j + 1], lb[lb.Count - 1][j] }, ref t0, ref t1))
                                a.Break(e, k + t0, k + t1, false);
                        }
        }

        /// <summary>Narrows t0..t1 to the part of p→q inside a convex polygon (XY plane); false when nothing is left.</summary>
        private static bool Clip(Point3d p, Point3d q, Point3d[] poly, ref double t0, ref double t1)
        {
            Func<Vector3d, Vector3d, double> cross = (u, v) => u.X * v.Y - u.Y * v.X;
            double area = 0;
            for (int i = 1; i + 1 < poly.Length; i++)
                area += cross(poly[i] - poly[0], poly[i + 1] - poly[0]);
            for (int i = 0; i < poly.Length; i++)
            {
                Vector3d edge = poly[(i + 1) % poly.Length] - poly[i];
                double inside = Math.Sign(area) * cross(edge, p - poly[i]), rate = Math.Sign(area) * cross(edge, q - p);
                if (Math.Abs(rate) < 1e-12 && inside < 1e-9)
                    return false;
                if (rate > 1e-12)
                    t0 = Math.Max(t0, -inside / rate);
                else if (rate < -1e-12)
                    t1 = Math.Min(t1, -inside / rate);
            }
            return Math.Abs(area) > 1e-12 && t1 - t0 > 1e-9;
        }

        private static void Keep(List<Point3d> pts, int k, Point3d pick, Point3d x)
        {
            Vector3d d = pts[(k + 1) % pts.Count] - pts[k];
            var kept = new List<Point3d>();
            if ((pick - pts[k]).DotProduct(d) < (x - pts[k]).DotProduct(d))
            {
                kept.AddRange(pts.GetRange(0, k + 1));
                kept.Add(x);
            }
            else
            {
                kept.Add(x);
                kept.AddRange(pts.GetRange(k + 1, pts.Count - k - 1));
            }
            pts.Clear();
            pts.AddRange(kept);
        }
    }
}
