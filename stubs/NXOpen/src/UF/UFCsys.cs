// Stand-in for the NX host API: UF Csys (the WCS, matrix objects, temporary coordinate systems
// and mapping points between absolute coordinates and the WCS).
using NXOpen.StandIn;

namespace NXOpen.UF
{
    /// <summary>UF Csys: coordinate systems of the work part. A matrix array holds 9 values, rows X, Y, Z.</summary>
    public partial class UFCsys
    {
        /// <summary>A temporary copy of the current WCS, so that SetWcs with it later puts the WCS back.</summary>
        public void AskWcs(out Tag wcs)
        {
            var current = UFModelTools.Wcs;
            wcs = NewTemporary(current.Origin, current.Orientation.Element).Tag;
        }

        /// <summary>Moves the work part's WCS onto a coordinate system.</summary>
        public void SetWcs(Tag csys)
        {
            var c = UFModelTools.Get<CoordinateSystem>(csys);
            var part = Session.GetSession().Parts.Work ?? UFModelTools.DisplayPart;
            part.WCS.SetOriginAndMatrix(c.Origin, c.Orientation.Element);
        }

        /// <summary>Makes a matrix object from 9 values (rows X, Y, Z).</summary>
        public void CreateMatrix(double[] matrixValues, out Tag matrix)
        {
            matrix = new NXMatrix(UFModelTools.ToMatrix(matrixValues)).Tag;
        }

        public void CreateTempCsys(double[] origin, Tag matrix, out Tag csys)
        {
            var m = UFModelTools.Get<NXMatrix>(matrix);
            csys = NewTemporary(UFModelTools.ToPoint(origin), m.Element).Tag;
        }

        /// <summary>Maps a point between absolute coordinates (UF_CSYS_ROOT_COORDS) and the WCS
        /// (UF_CSYS_ROOT_WCS_COORDS, and UF_CSYS_WORK_COORDS as the callers use it).</summary>
        public void MapPoint(int inputCsys, double[] point, int outputCsys, double[] result)
        {
            var wcs = UFModelTools.Wcs;
            var p = UFModelTools.ToPoint(point);
            var abs = inputCsys == UFConstants.UF_CSYS_ROOT_COORDS ? p : Affine.FromFrame(wcs.Origin, wcs.Orientation.Element).Apply(p);
            var mapped = outputCsys == UFConstants.UF_CSYS_ROOT_COORDS ? abs : Affine.ToFrame(wcs.Origin, wcs.Orientation.Element).Apply(abs);
            UFModelTools.Fill(result, Affine.Round(mapped));
        }

        /// <summary>A temporary coordinate system of the work part (not listed, not saved).</summary>
        internal static CartesianCoordinateSystem NewTemporary(Point3d origin, Matrix3x3 matrix)
        {
            var csys = new CartesianCoordinateSystem { Origin = origin, Orientation = new NXMatrix(matrix), IsTemporary = true };
            csys.StandInOwner = Session.GetSession().Parts.Work;
            return csys;
        }
    }

    /// <summary>UF Mtx3: 3x3 matrices as 9-value arrays (rows X, Y, Z).</summary>
    public partial class UFMtx3
    {
        /// <summary>An orthonormal matrix from an X direction and a Y direction near it: rows X, Y, X x Y.</summary>
        public void Initialize(double[] xVector, double[] yVector, double[] matrix)
        {
            UFModelTools.ToArray(Affine.FromXY(Vector(xVector), Vector(yVector))).CopyTo(matrix, 0);
        }

        /// <summary>The vector in the matrix's axes: each row dotted with the vector.</summary>
        public void VecMultiply(double[] vector, double[] matrix, double[] result)
        {
            var rows = Affine.Rows(UFModelTools.ToMatrix(matrix));
            var v = Vector(vector);
            for (int i = 0; i < 3; i++)
            {
                result[i] = Affine.Dot(rows[i], v);
            }
        }

        internal static Vector3d Vector(double[] v)
        {
            return new Vector3d(v[0], v[1], v[2]);
        }
    }

    /// <summary>UF Vec3: 3-value vectors.</summary>
    public partial class UFVec3
    {
        /// <summary>result = point + scale * vector.</summary>
        public void AffineComb(double[] point, double scale, double[] vector, double[] result)
        {
            UFModelTools.Fill(result, new Point3d(point[0] + scale * vector[0], point[1] + scale * vector[1], point[2] + scale * vector[2]));
        }

        public void Cross(double[] a, double[] b, double[] result)
        {
            UFModelTools.Fill(result, Affine.ToPoint(Affine.Cross(UFMtx3.Vector(a), UFMtx3.Vector(b))));
        }

        public void Negate(double[] vector, double[] result)
        {
            UFModelTools.Fill(result, new Point3d(-vector[0], -vector[1], -vector[2]));
        }
    }
}
