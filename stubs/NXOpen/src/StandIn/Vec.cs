// Stand-in for the NX host API: small vector helpers for the in-memory geometry.
using System;

namespace NXOpen.StandIn
{
    /// <summary>Point and vector arithmetic on Point3d/Vector3d, by axis index (0 = X, 1 = Y, 2 = Z).</summary>
    public static class Vec
    {
        public static double Get(Point3d p, int axis)
        {
            return axis == 0 ? p.X : axis == 1 ? p.Y : p.Z;
        }

        public static Point3d Set(Point3d p, int axis, double value)
        {
            if (axis == 0)
            {
                p.X = value;
            }
            else if (axis == 1)
            {
                p.Y = value;
            }
            else
            {
                p.Z = value;
            }

            return p;
        }

        /// <summary>The unit vector along an axis, times sign.</summary>
        public static Vector3d Axis(int axis, double sign)
        {
            return new Vector3d(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
        }

        public static Vector3d Sub(Point3d a, Point3d b)
        {
            return new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static Point3d Add(Point3d p, Vector3d v)
        {
            return new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        }

        public static Point3d Mid(Point3d a, Point3d b)
        {
            return new Point3d((a.X + b.X) / 2, (a.Y + b.Y) / 2, (a.Z + b.Z) / 2);
        }

        public static double Distance(Point3d a, Point3d b)
        {
            var d = Sub(a, b);
            return Math.Sqrt(d.X * d.X + d.Y * d.Y + d.Z * d.Z);
        }

        public static Point3d Min(Point3d a, Point3d b)
        {
            return new Point3d(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Min(a.Z, b.Z));
        }

        public static Point3d Max(Point3d a, Point3d b)
        {
            return new Point3d(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y), Math.Max(a.Z, b.Z));
        }
    }
}
