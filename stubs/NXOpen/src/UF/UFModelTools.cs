// Stand-in for the NX host API: helpers the UF functions share (objects by tag, the work part, the
// WCS, matrices as the UF arrays hold them). Not an NX API.
using NXOpen.StandIn;

namespace NXOpen.UF
{
    /// <summary>Shared work of the UF stand-in: objects by tag, the work part, the WCS, 9-value matrices.</summary>
    internal static class UFModelTools
    {
        /// <summary>The object with this tag as T; an NXException when there is none.</summary>
        public static T Get<T>(Tag tag) where T : TaggedObject
        {
            return Model.Find(tag) as T ?? throw new NXException("Invalid object tag " + (uint)tag + " (" + typeof(T).Name + " expected)");
        }

        public static Part WorkPart => Session.GetSession().Parts.Work ?? throw new NXException("No work part");

        public static Part DisplayPart => Session.GetSession().Parts.Display ?? throw new NXException("No displayed part");

        /// <summary>A 9-value row-major array (rows X, Y, Z) as a matrix.</summary>
        public static Matrix3x3 ToMatrix(double[] m)
        {
            return new Matrix3x3 { Xx = m[0], Xy = m[1], Xz = m[2], Yx = m[3], Yy = m[4], Yz = m[5], Zx = m[6], Zy = m[7], Zz = m[8] };
        }

        public static double[] ToArray(Matrix3x3 m)
        {
            return new[] { m.Xx, m.Xy, m.Xz, m.Yx, m.Yy, m.Yz, m.Zx, m.Zy, m.Zz };
        }

        /// <summary>A point from 3 values (a sheet point may have 2: Z is 0).</summary>
        public static Point3d ToPoint(double[] p)
        {
            return new Point3d(p[0], p[1], p.Length > 2 ? p[2] : 0);
        }

        public static void Fill(double[] target, Point3d p)
        {
            target[0] = p.X;
            target[1] = p.Y;
            target[2] = p.Z;
        }

        /// <summary>The WCS of the work part (falling back to the displayed part).</summary>
        public static CartesianCoordinateSystem Wcs
        {
            get
            {
                var parts = Session.GetSession().Parts;
                var part = parts.Work ?? parts.Display ?? throw new NXException("No work part");
                return part.WCS.CoordinateSystem;
            }
        }
    }
}
