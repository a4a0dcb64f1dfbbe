// Stand-in for the host geometry library's 3D transformation matrix (a 4x4 affine matrix acting
// on column vectors: A * B applies B first), its plane and its coordinate system.
using System;

namespace Autodesk.AutoCAD.Geometry
{
    public unsafe partial struct Matrix3d
    {
        private fixed double m[16];   // row-major; a new Matrix3d() is all zeros, as the host's is

        public static Matrix3d Identity
        {
            get { Matrix3d r = new Matrix3d(); r.m[0] = r.m[5] = r.m[10] = r.m[15] = 1; return r; }
        }

        public static Matrix3d operator *(Matrix3d a, Matrix3d b)
        {
            Matrix3d r = new Matrix3d();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    double s = 0;
                    for (int k = 0; k < 4; k++)
                        s += a.m[i * 4 + k] * b.m[k * 4 + j];
                    r.m[i * 4 + j] = s;
                }
            return r;
        }

        internal Point3d Apply(Point3d p)
        {
            double x = m[0] * p.X + m[1] * p.Y + m[2] * p.Z + m[3];
            double y = m[4] * p.X + m[5] * p.Y + m[6] * p.Z + m[7];
            double z = m[8] * p.X + m[9] * p.Y + m[10] * p.Z + m[11];
            double w = m[12] * p.X + m[13] * p.Y + m[14] * p.Z + m[15];
            return w == 1 || w == 0 ? new Point3d(x, y, z) : new Point3d(x / w, y / w, z / w);
        }

        internal Vector3d Apply(Vector3d v) => new Vector3d(
            m[0] * v.X + m[1] * v.Y + m[2] * v.Z,
            m[4] * v.X + m[5] * v.Y + m[6] * v.Z,
            m[8] * v.X + m[9] * v.Y + m[10] * v.Z);

        /// <summary>The inverse, by Gauss-Jordan elimination with partial pivoting; a singular matrix throws.</summary>
        public Matrix3d Inverse()
        {
            double* a = stackalloc double[16];
            Matrix3d r = Identity;
            for (int i = 0; i < 16; i++) a[i] = m[i];
            for (int c = 0; c < 4; c++)
            {
                int p = c;
                for (int i = c + 1; i < 4; i++)
                    if (Math.Abs(a[i * 4 + c]) > Math.Abs(a[p * 4 + c])) p = i;
                if (Math.Abs(a[p * 4 + c]) < 1e-300)
                    throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput, "Matrix is singular.");
                for (int j = 0; j < 4; j++)
                {
                    double t = a[c * 4 + j]; a[c * 4 + j] = a[p * 4 + j]; a[p * 4 + j] = t;
                    t = r.m[c * 4 + j]; r.m[c * 4 + j] = r.m[p * 4 + j]; r.m[p * 4 + j] = t;
                }
                double d = a[c * 4 + c];
                for (int j = 0; j < 4; j++) { a[c * 4 + j] /= d; r.m[c * 4 + j] /= d; }
                for (int i = 0; i < 4; i++)
                {
                    if (i == c) continue;
                    double f = a[i * 4 + c];
                    if (f == 0) continue;
                    for (int j = 0; j < 4; j++) { a[i * 4 + j] -= f * a[c * 4 + j]; r.m[i * 4 + j] -= f * r.m[c * 4 + j]; }
                }
            }
            return r;
        }

        private Vector3d Column(int c) => new Vector3d(m[c], m[4 + c], m[8 + c]);

        public CoordinateSystem3d CoordinateSystem3d =>
            new CoordinateSystem3d(new Point3d(m[3], m[7], m[11]), Column(0), Column(1));

        /// <summary>The largest scale factor the matrix applies along its axes.</summary>
        public double GetScale() => Math.Max(Column(0).Length, Math.Max(Column(1).Length, Column(2).Length));

        /// <summary>True when the matrix only rotates, mirrors, moves and scales evenly (no skew, no uneven scale).</summary>
        public bool IsUniscaledOrtho()
        {
            Tolerance tol = Tolerance.Global;
            Vector3d x = Column(0), y = Column(1), z = Column(2);
            double s = x.Length, eps = tol.EqualVector * Math.Max(1, s * s);
            return s > tol.EqualVector && Math.Abs(y.Length - s) <= tol.EqualVector * Math.Max(1, s) && Math.Abs(z.Length - s) <= tol.EqualVector * Math.Max(1, s)
                && Math.Abs(x.DotProduct(y)) <= eps && Math.Abs(y.DotProduct(z)) <= eps && Math.Abs(z.DotProduct(x)) <= eps
                && m[12] == 0 && m[13] == 0 && m[14] == 0 && m[15] == 1;
        }

        private static Matrix3d FromAxes(Point3d o, Vector3d x, Vector3d y, Vector3d z)
        {
            Matrix3d r = Identity;
            r.m[0] = x.X; r.m[1] = y.X; r.m[2] = z.X; r.m[3] = o.X;
            r.m[4] = x.Y; r.m[5] = y.Y; r.m[6] = z.Y; r.m[7] = o.Y;
            r.m[8] = x.Z; r.m[9] = y.Z; r.m[10] = z.Z; r.m[11] = o.Z;
            return r;
        }

        public static Matrix3d Displacement(Vector3d vector) => FromAxes(new Point3d() + vector, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis);

        public static Matrix3d Scaling(double scaleAll, Point3d center)
        {
            Matrix3d r = Identity;
            r.m[0] = r.m[5] = r.m[10] = scaleAll;
            r.m[3] = center.X * (1 - scaleAll); r.m[7] = center.Y * (1 - scaleAll); r.m[11] = center.Z * (1 - scaleAll);
            return r;
        }

        /// <summary>Rotation by angle, counter-clockwise seen from the tip of axis, about the line through center.</summary>
        public static Matrix3d Rotation(double angle, Vector3d axis, Point3d center)
        {
            Vector3d u = axis.GetNormal();
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            Matrix3d r = Identity;
            r.m[0] = t * u.X * u.X + c;       r.m[1] = t * u.X * u.Y - s * u.Z; r.m[2] = t * u.X * u.Z + s * u.Y;
            r.m[4] = t * u.X * u.Y + s * u.Z; r.m[5] = t * u.Y * u.Y + c;       r.m[6] = t * u.Y * u.Z - s * u.X;
            r.m[8] = t * u.X * u.Z - s * u.Y; r.m[9] = t * u.Y * u.Z + s * u.X; r.m[10] = t * u.Z * u.Z + c;
            Vector3d shift = center - center.TransformBy(r);
            r.m[3] = shift.X; r.m[7] = shift.Y; r.m[11] = shift.Z;
            return r;
        }

        /// <summary>The X axis that the arbitrary-axis rule gives the plane with this normal.</summary>
        internal static Vector3d ArbitraryXAxis(Vector3d normal)
        {
            Vector3d n = normal.GetNormal();
            Vector3d x = (Math.Abs(n.X) < 1.0 / 64 && Math.Abs(n.Y) < 1.0 / 64 ? Vector3d.YAxis : Vector3d.ZAxis).CrossProduct(n);
            return x.GetNormal();
        }

        /// <summary>Maps the plane's coordinates (axes by the arbitrary-axis rule) to world coordinates.</summary>
        public static Matrix3d PlaneToWorld(Vector3d normal) => PlaneToWorld(new Plane(new Point3d(), normal));
        public static Matrix3d PlaneToWorld(Plane plane)
        {
            Vector3d z = plane.Normal, x = ArbitraryXAxis(z);
            return FromAxes(plane.PointOnPlane, x, z.CrossProduct(x), z);
        }

        public static Matrix3d WorldToPlane(Vector3d normal) => PlaneToWorld(normal).Inverse();
        public static Matrix3d WorldToPlane(Plane plane) => PlaneToWorld(plane).Inverse();

        private bool IsEqualTo(Matrix3d other, Tolerance tol)
        {
            for (int i = 0; i < 16; i++)
                if (Math.Abs(m[i] - other.m[i]) > tol.EqualVector) return false;
            return true;
        }

        public static bool operator ==(Matrix3d a, Matrix3d b) => a.IsEqualTo(b, Tolerance.Global);
        public static bool operator !=(Matrix3d a, Matrix3d b) => !a.IsEqualTo(b, Tolerance.Global);
        public override bool Equals(object obj) => obj is Matrix3d o && IsEqualTo(o, new Tolerance(0, 0));
        public override int GetHashCode() { double h = 0; for (int i = 0; i < 16; i++) h = h * 31 + m[i]; return h.GetHashCode(); }

        public override string ToString()
        {
            string s = "";
            for (int i = 0; i < 4; i++) s += Fmt.Of(m[i * 4], m[i * 4 + 1], m[i * 4 + 2], m[i * 4 + 3]);
            return "(" + s + ")";
        }
    }

    /// <summary>An infinite plane through a point with a normal; its X axis follows the arbitrary-axis rule.</summary>
    public partial class Plane
    {
        public Plane(Point3d origin, Vector3d normal)
        {
            PointOnPlane = origin;
            Normal = normal.GetNormal();
        }

        public Point3d PointOnPlane { get; }
        public Vector3d Normal { get; }
    }

    public partial struct CoordinateSystem3d
    {
        public CoordinateSystem3d(Point3d origin, Vector3d xAxis, Vector3d yAxis)
        {
            Origin = origin;
            Xaxis = xAxis;
            Yaxis = yAxis;
        }

        public Point3d Origin { get; }
        public Vector3d Xaxis { get; }
        public Vector3d Yaxis { get; }
    }
}

namespace Autodesk.AutoCAD.Geometry
{
    public unsafe partial struct Matrix3d
    {
        /// <summary>Maps the first coordinate system onto the second.</summary>
        public static Matrix3d AlignCoordinateSystem(Point3d fromOrigin, Vector3d fromXAxis, Vector3d fromYAxis, Vector3d fromZAxis,
                                                     Point3d toOrigin, Vector3d toXAxis, Vector3d toYAxis, Vector3d toZAxis) =>
            FromAxes(toOrigin, toXAxis, toYAxis, toZAxis) * FromAxes(fromOrigin, fromXAxis, fromYAxis, fromZAxis).Inverse();
    }

    public partial struct Point3d
    {
        public static Point3d Origin => new Point3d(0, 0, 0);
    }
}
