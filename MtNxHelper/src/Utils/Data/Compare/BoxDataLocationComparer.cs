/*
 * Orders DetailedBox instances by their position in the WCS for one corner or side chosen through
 * LocationTypeEnum. Each case compares one rounded coordinate and then a second one as a
 * tie-break. Every coordinate is rounded to two decimals, so differences below about 0.005 count
 * as equal. Negating a CompareTo result reverses that key, so the Right, Top and up variants put
 * larger coordinates first. There is no sort-type setting, so nulls always sort first. A location
 * type outside the handled cases makes every pair compare equal.
 */
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using System.Collections.Generic;

namespace MtNxHelper.Utils.Data.Compare;

public class BoxDataLocationComparer : IComparer<DetailedBox>
{
    /// <summary>
    /// Set once by the constructor and read on every Compare call.
    /// </summary>
    LocationTypeEnum _LocationType;

    public BoxDataLocationComparer(LocationTypeEnum LocationType)
    {
        _LocationType = LocationType;
    }

    public int Compare(DetailedBox? x, DetailedBox? y)
    {
        // This is a reference check. Unlike the other box comparers, nulls are never flipped and
        // always come before boxes.
        if (x == y)
        {
            return 0;
        }

        if (x == null)
        {
            return -1;
        }

        if (y == null)
        {
            return 1;
        }

        int result = 0;
        switch (_LocationType)
        {
            // Smallest MinX comes first, then smallest MinY: boxes at (0,5), (0,2) and (3,0) sort
            // as (0,2), (0,5), (3,0).
            case LocationTypeEnum.LeftBottom:
                result = System.Math.Round(x.WcsMinX, 2).CompareTo(System.Math.Round(y.WcsMinX, 2));
                if (result == 0)
                    result = System.Math.Round(x.WcsMinY, 2).CompareTo(System.Math.Round(y.WcsMinY, 2));
                break;

            case LocationTypeEnum.LeftTop:
                // X is ascending as in LeftBottom, but the Y key is negated, so among equal MinX
                // the box with the higher MinY comes first.
                result = System.Math.Round(x.WcsMinX, 2).CompareTo(System.Math.Round(y.WcsMinX, 2));
                if (result == 0)
                    result = -System.Math.Round(x.WcsMinY, 2).CompareTo(System.Math.Round(y.WcsMinY, 2));
                break;

            case LocationTypeEnum.RightBottom:
                // The right-hand cases still key on WcsMinX, negated so the box whose left edge
                // lies furthest right comes first.
                result = -System.Math.Round(x.WcsMinX, 2).CompareTo(System.Math.Round(y.WcsMinX, 2));
                if (result == 0)
                    result = System.Math.Round(x.WcsMinY, 2).CompareTo(System.Math.Round(y.WcsMinY, 2));
                break;

            case LocationTypeEnum.RightTop:
                result = -System.Math.Round(x.WcsMinX, 2).CompareTo(System.Math.Round(y.WcsMinX, 2));
                if (result == 0)
                    result = -System.Math.Round(x.WcsMinY, 2).CompareTo(System.Math.Round(y.WcsMinY, 2));
                break;

            case LocationTypeEnum.Top:
                // Highest MinY first; when MinY ties, the higher MaxY comes first.
                result = -System.Math.Round(x.WcsMinY, 2).CompareTo(System.Math.Round(y.WcsMinY, 2));
                if (result == 0)
                    result = -System.Math.Round(x.WcsMaxY, 2).CompareTo(System.Math.Round(y.WcsMaxY, 2));
                break;

            case LocationTypeEnum.Bottom:
                result = System.Math.Round(x.WcsMinY, 2).CompareTo(System.Math.Round(y.WcsMinY, 2));
                if (result == 0)
                    result = System.Math.Round(x.WcsMaxY, 2).CompareTo(System.Math.Round(y.WcsMaxY, 2));
                break;

            // Left and Right both order on MinX and break ties with MaxX, ascending for Left and
            // descending for Right.
            case LocationTypeEnum.Left:
                result = System.Math.Round(x.WcsMinX, 2).CompareTo(System.Math.Round(y.WcsMinX, 2));
                if (result == 0)
                    result = System.Math.Round(x.WcsMaxX, 2).CompareTo(System.Math.Round(y.WcsMaxX, 2));
                break;

            case LocationTypeEnum.Right:
                result = -System.Math.Round(x.WcsMinX, 2).CompareTo(System.Math.Round(y.WcsMinX, 2));
                if (result == 0)
                    result = -System.Math.Round(x.WcsMaxX, 2).CompareTo(System.Math.Round(y.WcsMaxX, 2));
                break;

            case LocationTypeEnum.up:
                // The up and down cases apply the same pattern along Z: up puts the highest MinZ
                // and then MaxZ first, down the lowest.
                result = -System.Math.Round(x.WcsMinZ, 2).CompareTo(System.Math.Round(y.WcsMinZ, 2));
                if (result == 0)
                    result = -System.Math.Round(x.WcsMaxZ, 2).CompareTo(System.Math.Round(y.WcsMaxZ, 2));
                break;

            case LocationTypeEnum.down:
                result = System.Math.Round(x.WcsMinZ, 2).CompareTo(System.Math.Round(y.WcsMinZ, 2));
                if (result == 0)
                    result = System.Math.Round(x.WcsMaxZ, 2).CompareTo(System.Math.Round(y.WcsMaxZ, 2));
                break;
        }

        return result;
    }
}
