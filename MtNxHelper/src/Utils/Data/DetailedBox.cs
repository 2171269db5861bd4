/*
 * Holds the exact bounding box of an NX object, measured along a chosen coordinate system's axes
 * and re-expressed in the work part's WCS. The tag constructor picks the coordinate system, using
 * the work WCS when none is given, and calls InitData. InitData queries AskBoundingBoxExact,
 * builds the max corner from the min corner plus each axis times its distance, maps both corners
 * from absolute to WCS coordinates, and fills the WcsMin/Max values and the three extents. The
 * rounded Min/Max properties feed DetailedBoxComparer's ALL* modes, and the Wcs values feed the
 * other comparers. Exceptions inside InitData are swallowed, so a failed query leaves whatever
 * values had been set before the failure.
 */
using System;

namespace MtNxHelper.Utils.Data;

public class DetailedBox
{
    /// <summary>
    /// Leaves Tag and Csys unset and all arrays null; set Tag and Csys before calling InitData,
    /// which reads both.
    /// </summary>
    public DetailedBox()
    {
    }

    /// <summary>
    /// The box of the object along the axes of the work part's current WCS.
    /// </summary>
    public DetailedBox(NXOpen.Tag tag)
        : this(tag, NXOpen.Tag.Null)
    {
    }

    public DetailedBox(NXOpen.Tag tag, NXOpen.Tag csys)
    {
        Tag = tag;
        // A Null csys means the work part's current WCS, read once here; later WCS changes do not
        // update this box.
        if (csys == NXOpen.Tag.Null)
        {
            Csys = NXOpen.Session.GetSession().Parts.Work.WCS.CoordinateSystem.Tag;
        }
        else
        {
            Csys = csys;
        }

        // This must run after Tag and Csys are assigned, since the bounding-box query reads both.
        InitData();
    }

    /// <summary>
    /// Min corner in absolute coordinates, as filled by AskBoundingBoxExact.
    /// </summary>
    public double[] MinCorner { get; set; }

    /// <summary>
    /// Row j holds the components of box axis j, as read by the max-corner sum in InitData.
    /// </summary>
    public double[,] Directions { get; set; }

    /// <summary>
    /// Extent along each box axis; InitData copies these into WcsLength, WcsWidth and WcsHeight.
    /// </summary>
    public double[] Distances { get; set; }

    /// <summary>
    /// Min corner mapped into WCS coordinates; WcsPoint2 holds the mapped max corner.
    /// </summary>
    public double[] WcsPoint1 { get; set; }

    public double[] WcsPoint2 { get; set; }

    /// <summary>
    /// 使用者自定义数据
    /// </summary>
    public object UserData { get; set; }

    public NXOpen.Tag Csys { get; set; }

    public NXOpen.Tag Tag { get; set; }

    public double WcsMinX { get; set; }

    public double WcsMaxX { get; set; }

    public double WcsMinY { get; set; }

    public double WcsMaxY { get; set; }

    public double WcsMinZ { get; set; }

    public double WcsMaxZ { get; set; }

    /// <summary>
    /// X方向长度
    /// </summary>
    public double WcsLength { get; set; }

    /// <summary>
    /// Y方向长度
    /// </summary>
    public double WcsWidth { get; set; }


    /// <summary>
    /// Rounded to 3 decimals: 12.34567 becomes 12.346. The rounding happens on each read, and the
    /// stored WcsMinX is unchanged.
    /// </summary>
    public double MinX
    {
        get { return Math.Round(WcsMinX, 3); }
    }

    public double MaxX
    {
        get { return Math.Round(WcsMaxX, 3); }
    }

    /// <summary>
    /// Z方向长度
    /// </summary>
    public double WcsHeight { get; set; }

    public double MinY
    {
        get { return Math.Round(WcsMinY, 3); }
    }

    public double MaxY
    {
        get { return Math.Round(WcsMaxY, 3); }
    }

    public double MinZ
    {
        get { return Math.Round(WcsMinZ, 3); }
    }

    public double MaxZ
    {
        get { return Math.Round(WcsMaxZ, 3); }
    }

    public void InitData()
    {
        // Any exception ends InitData silently; arrays allocated before the failure stay at zero.
        try
        {
            MinCorner = new double[3];
            Directions = new double[3, 3];
            Distances = new double[3];

            WcsPoint1 = new double[3];
            WcsPoint2 = new double[3];
            var ufs = NXOpen.UF.UFSession.GetUFSession();

            // MinCorner, Directions and Distances are filled in place, so they must be allocated
            // first, as the lines above do.
            ufs.Modl.AskBoundingBoxExact(Tag, Csys, MinCorner, Directions, Distances);

            var temp = new double[3];

            // Maps from absolute coordinates into the work WCS.
            ufs.Csys.MapPoint(NXOpen.UF.UFConstants.UF_CSYS_ROOT_COORDS, MinCorner, NXOpen.UF.UFConstants.UF_CSYS_ROOT_WCS_COORDS, temp);

            WcsPoint1 = temp;

            // The max corner is the min corner plus the distances along the csys axes, mapped
            // into the WCS the same way as the min corner.
            var maxCorner = new double[3];
            for (var i = 0; i < 3; i++)
            {
                // With identity directions, min corner (1,2,3) and distances (10,5,2), the max
                // corner is (11,7,5).
                maxCorner[i] = MinCorner[i] + Directions[0, i] * Distances[0] + Directions[1, i] * Distances[1] + Directions[2, i] * Distances[2];
            }

            var temp2 = new double[3];
            ufs.Csys.MapPoint(NXOpen.UF.UFConstants.UF_CSYS_ROOT_COORDS, maxCorner, NXOpen.UF.UFConstants.UF_CSYS_ROOT_WCS_COORDS, temp2);
            WcsPoint2 = temp2;

            // These are the mapped corners taken component by component, so WcsMinX <= WcsMaxX
            // holds only when the box axes point the same way as the WCS axes.
            WcsMinX = WcsPoint1[0];
            WcsMinY = WcsPoint1[1];
            WcsMinZ = WcsPoint1[2];

            WcsMaxX = WcsPoint2[0];
            WcsMaxY = WcsPoint2[1];
            WcsMaxZ = WcsPoint2[2];

            // The extents are measured along the box's coordinate-system axes and equal the WCS
            // extents only when the two systems align.
            WcsLength = Distances[0];
            WcsWidth = Distances[1];
            WcsHeight = Distances[2];
        }
        catch (Exception)
        {
        }
    }
}
