/*
 * Captures the geometry of one NX face. The tag constructor runs Initrial, which asks NX for the
 * face type, a point, a direction, a box, radius data and a normal flag. Initrial then maps the
 * point into the WCS and rotates the direction into WCS axes through DirToWcsDirection. The area
 * is computed on first read of FaceArea and cached. The face comparers read WcsPoint, WcsDirection
 * and FaceArea. Wcs values reflect the work WCS at the moment they were computed, and re-running
 * Initrial refreshes both the point and the direction.
 */
using NXOpen.UF;
using System;

namespace MtNxHelper.Utils.Data;

public class FaceData
{
    /// <summary>
    /// A UF session obtained once per instance and shared by Initrial and DirToWcsDirection.
    /// </summary>
    protected NXOpen.UF.UFSession ufs = UFSession.GetUFSession();

    public FaceTypeEnum FaceType { get; set; }

    /// <summary>
    /// 面上一点
    /// </summary>
    public double[] Point { get; set; } = new double[3];

    /// <summary>
    /// 面法向量
    /// </summary>
    public double[] dir { get; set; } = new double[3];

    /// <summary>
    /// 包围方向
    /// </summary>
    ///  0        1        2      3        4        5
    /// minX     minY     minZ    maxX     maxY     maxZ
    public double[] Box { get; set; } = new double[6];

    /// <summary>
    /// 半径
    /// </summary>
    private double _Radius;

    /// <summary>
    /// Radius, Rad_Data and Norm_Dir have backing fields because AskFaceData writes them as out
    /// arguments, which a property cannot be.
    /// </summary>
    public double Radius
    {
        get { return _Radius; }
        set { _Radius = value; }
    }

    private double _Rad_Data;

    public double Rad_Data
    {
        get { return _Rad_Data; }
        set { _Rad_Data = value; }
    }

    private int _Norm_Dir;

    public int Norm_Dir
    {
        get { return _Norm_Dir; }
        set { _Norm_Dir = value; }
    }

    /// <summary>
    /// Wcs下点
    /// </summary>
    public double[] WcsPoint { get; set; } = new double[3];

    /// <summary>
    /// 绝对点
    /// </summary>
    public double[] AbsPoint { get; set; } = new double[3];

    /// <summary>
    /// Absolute-space copy of dir that DirToWcsDirection rotates into the WCS.
    /// </summary>
    public double[] Direction { get; set; } = new double[3];

    /// <summary>
    /// Wcs下的向量
    /// </summary>
    public double[] WcsDirection { get; set; } = new double[3];

    public NXOpen.Tag NxTag { get; set; }

    public object UserTag { get; set; }

    /// <summary>
    /// int userTag2
    /// </summary>
    public int UserTag2 { get; set; }

    private double _FaceArea;

    public double FaceArea
    {
        get
        {
            // Zero doubles as "not yet computed", so a face whose area comes back as 0 is
            // recalculated on every read.
            if (_FaceArea == 0) _FaceArea = CalcTools.GetFaceArea(NxTag);
            return _FaceArea;
        }
    }

    public FaceData()
    {
    }

    public FaceData(NXOpen.Tag FaceTag)
    {
        this.NxTag = FaceTag;
        Initrial();
    }

    public void Initrial()
    {
        int nType = 0;


        // Requires NxTag to be set; the default constructor leaves it unset unless a caller
        // assigns it before calling this.
        ufs.Modl.AskFaceData(NxTag, out nType, Point, dir, Box, out _Radius, out _Rad_Data, out _Norm_Dir);
        // The integer face type is cast directly, so a value with no matching FaceTypeEnum member
        // passes through unchanged.
        FaceType = (FaceTypeEnum)nType;

        // A new array, so later writes to Point do not alter AbsPoint.
        AbsPoint = new double[] { Point[0], Point[1], Point[2] };

        //绝对坐标转世界坐标
        ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS, AbsPoint, UFConstants.UF_CSYS_ROOT_WCS_COORDS, WcsPoint);

        Direction[0] = dir[0];
        Direction[1] = dir[1];
        Direction[2] = dir[2];

        // Must follow the copy into Direction, which is the vector it converts.
        DirToWcsDirection();
    }

    public void DirToWcsDirection()
    {
        // The WCS orientation rows are the WCS X, Y and Z axes; flattening them row by row lets
        // the product give the direction's component along each WCS axis.
        var matrix = NXOpen.Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;

        double[] newdir = new double[3];
        ufs.Mtx3.VecMultiply(Direction, new double[] { matrix.Xx, matrix.Xy, matrix.Xz, matrix.Yx, matrix.Yy, matrix.Yz, matrix.Zx, matrix.Zy, matrix.Zz }, newdir);

        // Rounding to 7 decimals turns 0.99999999996 into 1 and -1e-12 into zero, so the location
        // comparer treats these as equal to exact axes.
        WcsDirection[0] = Math.Round(newdir[0], 7);
        WcsDirection[1] = Math.Round(newdir[1], 7);
        WcsDirection[2] = Math.Round(newdir[2], 7);
    }

    public override string ToString()
    {
        // Prints the raw absolute direction, not the WCS direction.
        return string.Format("dir:{0}dir:{1}dir:{2}", dir[0], dir[1], dir[2]);
    }
}
