// Stand-in for the host's managed multiline services (namespace Autodesk.AutoCAD.Internal: style
// names, the display background, the multiline edit tools that MLEDIT hands on), as part 007
// calls them.
// Multilines are picked at the command line by handle, optionally followed by the picked point
// ("2A 5,0"). The stand-in's multilines hold no per-element breaks, so the tools that only cut or
// mend breaks (crosses, tees, cuts, weld) say so and change nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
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
            if (code != CommandCode.AddVertex && code != CommandCode.DeleteVertex && code != CommandCode.CornerJoint)
            {
                HostCore.WriteLine(code + ": multilines of the stand-in database hold no breaks; nothing changed.");
                return;
            }
            Database db = HostCore.Current.Database;
            for (;;)
            {
                Point3d pick2 = Point3d.Origin;
                ObjectId first = PickMline(db, code == CommandCode.CornerJoint ? "Select first mline: " : "Select mline: ", out Point3d pick1);
                ObjectId second = first.IsNull || code != CommandCode.CornerJoint ? ObjectId.Null : PickMline(db, "Select second mline: ", out pick2);
                if (first.IsNull || (code == CommandCode.CornerJoint && second.IsNull))
                    return;
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    Mline mline = (Mline)tr.GetObject(first, OpenMode.ForWrite);
                    List<Point3d> pts = Vertices(mline);
                    if (code == CommandCode.AddVertex)
                    {
                        int k = NearestSegment(mline, pts, pick1, out Point3d foot);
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
                    else if (!CornerJoint(mline, pts, pick1, (Mline)tr.GetObject(second, OpenMode.ForWrite), pick2))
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
                    string[] xyz = parts.Length > 1 ? parts[1].Split(',') : new string[0];
                    double[] c = new double[3];
                    bool ok = xyz.Length == 0 || xyz.Length >= 2;
                    for (int i = 0; ok && i < xyz.Length && i < 3; i++)
                        ok = double.TryParse(xyz[i], NumberStyles.Float, CultureInfo.InvariantCulture, out c[i]);
                    if (ok)
                    {
                        if (xyz.Length > 0)
                            pick = new Point3d(c[0], c[1], c[2]);
                        return id;
                    }
                }
                HostCore.WriteLine("Select a multiline by its handle (and the picked point x,y).");
            }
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

        /// <summary>The segment (from vertex k) nearest to a point, and the point's foot on it.</summary>
        private static int NearestSegment(Mline mline, List<Point3d> pts, Point3d p, out Point3d foot)
        {
            int best = 0;
            foot = pts[0];
            double bestDistance = double.MaxValue;
            for (int k = 0; k < (mline.IsClosed ? pts.Count : pts.Count - 1); k++)
            {
                Point3d a = pts[k];
                Vector3d d = pts[(k + 1) % pts.Count] - a;
                double t = d.Length == 0 ? 0 : Math.Max(0, Math.Min(1, (p - a).DotProduct(d) / d.DotProduct(d)));
                Point3d f = a + t * d;
                if (f.DistanceTo(p) < bestDistance)
                {
                    bestDistance = f.DistanceTo(p);
                    best = k;
                    foot = f;
                }
            }
            return best;
        }

        /// <summary>
        /// Trims or extends the picked segments of both multilines to the intersection of their
        /// lines, keeping each one's part on the side of its picked point (in the XY plane).
        /// </summary>
        private static bool CornerJoint(Mline m1, List<Point3d> pts1, Point3d pick1, Mline m2, Point3d pick2)
        {
            List<Point3d> pts2 = Vertices(m2);
            int k1 = NearestSegment(m1, pts1, pick1, out _), k2 = NearestSegment(m2, pts2, pick2, out _);
            Point3d a1 = pts1[k1], a2 = pts2[k2];
            Vector3d d1 = pts1[(k1 + 1) % pts1.Count] - a1, d2 = pts2[(k2 + 1) % pts2.Count] - a2;
            double cross = d1.X * d2.Y - d1.Y * d2.X;
            if (Math.Abs(cross) < 1e-12)
                return false;
            Point3d x = a1 + (((a2.X - a1.X) * d2.Y - (a2.Y - a1.Y) * d2.X) / cross) * d1;
            Keep(pts1, k1, pick1, x);
            Keep(pts2, k2, pick2, x);
            m1.IsClosed = m2.IsClosed = false;
            SetVertices(m2, pts2);
            return true;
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
