// Stand-in for the NX host API: affine transforms (rotation/reflection + translation) computed for
// real, and what they do to points, vectors, orientations and box bodies.
using System;

namespace NXOpen.StandIn
{
    /// <summary>p' = R p + T, with R a 3x3 matrix (R[row, col]) and T a translation. The same 12
    /// numbers as the UF transform arrays: row by row, [r00 r01 r02 t0 r10 r11 r12 t1 r20 r21 r22 t2].</summary>
    public sealed class Affine
    {
        public readonly double[,] R = new double[3, 3];
        public readonly double[] T = new double[3];

        public static Affine Identity
        {
            get
            {
                var a = new Affine();
                a.R[0, 0] = a.R[1, 1] = a.R[2, 2] = 1;
                return a;
            }
        }

        /// <summary>From the 12 numbers of a UF transform array (row-major 3x4).</summary>
        public static Affine FromArray(double[] m)
        {
            var a = new Affine();
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    a.R[i, j] = m[i * 4 + j];
                }

                a.T[i] = m[i * 4 + 3];
            }

            return a;
        }

        public double[] ToArray()
        {
            var m = new double[12];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    m[i * 4 + j] = R[i, j];
                }

                m[i * 4 + 3] = T[i];
            }

            return m;
        }

        public static Affine Translation(Vector3d v)
        {
            var a = Identity;
            a.T[0] = v.X;
            a.T[1] = v.Y;
            a.T[2] = v.Z;
            return a;
        }

        /// <summary>Rotation by an angle in degrees about an axis through a point (right hand rule).</summary>
        public static Affine Rotation(Point3d point, Vector3d axis, double degrees)
        {
            var u = Unit(axis);
            double t = degrees * Math.PI / 180, c = Math.Cos(t), s = Math.Sin(t), k = 1 - c;
            var a = new Affine();
            a.R[0, 0] = c + u.X * u.X * k;
            a.R[0, 1] = u.X * u.Y * k - u.Z * s;
            a.R[0, 2] = u.X * u.Z * k + u.Y * s;
            a.R[1, 0] = u.Y * u.X * k + u.Z * s;
            a.R[1, 1] = c + u.Y * u.Y * k;
            a.R[1, 2] = u.Y * u.Z * k - u.X * s;
            a.R[2, 0] = u.Z * u.X * k - u.Y * s;
            a.R[2, 1] = u.Z * u.Y * k + u.X * s;
            a.R[2, 2] = c + u.Z * u.Z * k;
            a.Clean();
            return a.AroundPoint(point);
        }

        /// <summary>Reflection in the plane through a point with a normal.</summary>
        public static Affine Mirror(Point3d point, Vector3d normal)
        {
            var n = Unit(normal);
            var a = new Affine();
            var nv = new[] { n.X, n.Y, n.Z };
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    a.R[i, j] = (i == j ? 1 : 0) - 2 * nv[i] * nv[j];
                }
            }

            a.Clean();
            return a.AroundPoint(point);
        }

        /// <summary>Maps coordinates given in the frame (origin, matrix rows = axes) to absolute.</summary>
        public static Affine FromFrame(Point3d origin, Matrix3x3 m)
        {
            var a = new Affine();
            var rows = Rows(m);
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    a.R[i, j] = Vec.Get(ToPoint(rows[j]), i);
                }
            }

            a.T[0] = origin.X;
            a.T[1] = origin.Y;
            a.T[2] = origin.Z;
            return a;
        }

        /// <summary>Maps absolute coordinates into the frame (origin, matrix rows = axes).</summary>
        public static Affine ToFrame(Point3d origin, Matrix3x3 m)
        {
            return FromFrame(origin, m).Inverse();
        }

        /// <summary>First this, then next.</summary>
        public Affine Then(Affine next)
        {
            var a = new Affine();
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    double s = 0;
                    for (int k = 0; k < 3; k++)
                    {
                        s += next.R[i, k] * R[k, j];
                    }

                    a.R[i, j] = s;
                }

                a.T[i] = next.R[i, 0] * T[0] + next.R[i, 1] * T[1] + next.R[i, 2] * T[2] + next.T[i];
            }

            return a;
        }

        public Affine Inverse()
        {
            double[,] m = R;
            double det = m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1])
                - m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0])
                + m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);
            if (Math.Abs(det) < 1e-12)
            {
                throw new NXException("Singular transform");
            }

            var a = new Affine();
            a.R[0, 0] = (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1]) / det;
            a.R[0, 1] = (m[0, 2] * m[2, 1] - m[0, 1] * m[2, 2]) / det;
            a.R[0, 2] = (m[0, 1] * m[1, 2] - m[0, 2] * m[1, 1]) / det;
            a.R[1, 0] = (m[1, 2] * m[2, 0] - m[1, 0] * m[2, 2]) / det;
            a.R[1, 1] = (m[0, 0] * m[2, 2] - m[0, 2] * m[2, 0]) / det;
            a.R[1, 2] = (m[0, 2] * m[1, 0] - m[0, 0] * m[1, 2]) / det;
            a.R[2, 0] = (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]) / det;
            a.R[2, 1] = (m[0, 1] * m[2, 0] - m[0, 0] * m[2, 1]) / det;
            a.R[2, 2] = (m[0, 0] * m[1, 1] - m[0, 1] * m[1, 0]) / det;
            for (int i = 0; i < 3; i++)
            {
                a.T[i] = -(a.R[i, 0] * T[0] + a.R[i, 1] * T[1] + a.R[i, 2] * T[2]);
            }

            return a;
        }

        public Point3d Apply(Point3d p)
        {
            return new Point3d(
                R[0, 0] * p.X + R[0, 1] * p.Y + R[0, 2] * p.Z + T[0],
                R[1, 0] * p.X + R[1, 1] * p.Y + R[1, 2] * p.Z + T[1],
                R[2, 0] * p.X + R[2, 1] * p.Y + R[2, 2] * p.Z + T[2]);
        }

        public Vector3d ApplyVector(Vector3d v)
        {
            return new Vector3d(
                R[0, 0] * v.X + R[0, 1] * v.Y + R[0, 2] * v.Z,
                R[1, 0] * v.X + R[1, 1] * v.Y + R[1, 2] * v.Z,
                R[2, 0] * v.X + R[2, 1] * v.Y + R[2, 2] * v.Z);
        }

        /// <summary>The orientation after the transform (each axis row turned; a reflection keeps
        /// the frame right-handed by turning the Z axis back).</summary>
        public Matrix3x3 ApplyMatrix(Matrix3x3 m)
        {
            var rows = Rows(m);
            var x = ApplyVector(rows[0]);
            var y = ApplyVector(rows[1]);
            var z = Cross(x, y);
            return FromRows(x, y, z);
        }

        /// <summary>The box that holds the 8 transformed corners of a box (exact when the transform
        /// keeps the axes, as moves, 90° turns and mirrors in axis planes do).</summary>
        public void ApplyBox(Point3d min, Point3d max, out Point3d newMin, out Point3d newMax)
        {
            newMin = new Point3d(double.MaxValue, double.MaxValue, double.MaxValue);
            newMax = new Point3d(double.MinValue, double.MinValue, double.MinValue);
            for (int c = 0; c < 8; c++)
            {
                var p = Apply(new Point3d((c & 1) == 0 ? min.X : max.X, (c & 2) == 0 ? min.Y : max.Y, (c & 4) == 0 ? min.Z : max.Z));
                newMin = Vec.Min(newMin, p);
                newMax = Vec.Max(newMax, p);
            }

            newMin = Round(newMin);
            newMax = Round(newMax);
        }

        // ----- vector helpers -----

        public static Vector3d Unit(Vector3d v)
        {
            double l = Math.Sqrt(v.X * v.X + v.Y * v.Y + v.Z * v.Z);
            return l < 1e-12 ? new Vector3d(0, 0, 1) : new Vector3d(v.X / l, v.Y / l, v.Z / l);
        }

        public static Vector3d Cross(Vector3d a, Vector3d b)
        {
            return new Vector3d(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        public static double Dot(Vector3d a, Vector3d b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }

        public static Vector3d[] Rows(Matrix3x3 m)
        {
            return new[] { new Vector3d(m.Xx, m.Xy, m.Xz), new Vector3d(m.Yx, m.Yy, m.Yz), new Vector3d(m.Zx, m.Zy, m.Zz) };
        }

        public static Matrix3x3 FromRows(Vector3d x, Vector3d y, Vector3d z)
        {
            return new Matrix3x3 { Xx = x.X, Xy = x.Y, Xz = x.Z, Yx = y.X, Yy = y.Y, Yz = y.Z, Zx = z.X, Zy = z.Y, Zz = z.Z };
        }

        /// <summary>An orientation from an X and a Y direction (Y made square to X, Z = X × Y).</summary>
        public static Matrix3x3 FromXY(Vector3d x, Vector3d y)
        {
            x = Unit(x);
            double d = Dot(x, y);
            y = Unit(new Vector3d(y.X - d * x.X, y.Y - d * x.Y, y.Z - d * x.Z));
            return FromRows(x, y, Cross(x, y));
        }

        /// <summary>An orientation whose Z axis is the given direction (X picked square to it).</summary>
        public static Matrix3x3 FromZ(Vector3d z)
        {
            z = Unit(z);
            var x0 = Math.Abs(z.X) > 0.9 ? new Vector3d(0, 1, 0) : new Vector3d(1, 0, 0);
            double d = Dot(x0, z);
            var x = Unit(new Vector3d(x0.X - d * z.X, x0.Y - d * z.Y, x0.Z - d * z.Z));
            return FromRows(x, Cross(z, x), z);
        }

        public static Point3d ToPoint(Vector3d v)
        {
            return new Point3d(v.X, v.Y, v.Z);
        }

        /// <summary>Drops the rounding noise of sines and cosines (1e-12).</summary>
        public static Point3d Round(Point3d p)
        {
            return new Point3d(Round(p.X), Round(p.Y), Round(p.Z));
        }

        public static double Round(double v)
        {
            double r = Math.Round(v, 9);
            return Math.Abs(r - v) < 1e-9 ? r : v;
        }

        private void Clean()
        {
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    R[i, j] = Round(R[i, j]);
                }
            }
        }

        /// <summary>The same linear part, applied about a point instead of the origin.</summary>
        private Affine AroundPoint(Point3d p)
        {
            var rp = new Point3d(R[0, 0] * p.X + R[0, 1] * p.Y + R[0, 2] * p.Z, R[1, 0] * p.X + R[1, 1] * p.Y + R[1, 2] * p.Z, R[2, 0] * p.X + R[2, 1] * p.Y + R[2, 2] * p.Z);
            T[0] = p.X - rp.X;
            T[1] = p.Y - rp.Y;
            T[2] = p.Z - rp.Z;
            return this;
        }
    }
}
