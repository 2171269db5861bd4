/*
 * Orders DetailedBox instances by one bounding-box measure chosen through ComparerTypeEnum, and
 * reverses the order when the sort type is DESC. A null box sorts before every box in ascending
 * order and after every box in descending order. The ALL* modes compare the 3-decimal rounded
 * Min/Max properties and break ties on the opposite extent of the same axis. The Wcs* modes
 * compare raw unrounded values and have no tie-break.
 */
using MtEntity;
using MtNxHelper.Utils.Data;
using System.Collections.Generic;

namespace MtNxHelper.Utils.Compare;

public class DetailedBoxComparer : IComparer<DetailedBox>
{
    MtEntity.ComparerTypeEnum _ComparerType;

    MtEntity.SortTypeEnum _SortType;

    /// <summary>
    /// Both settings are fixed here; Compare reads them on every call and nothing changes them
    /// afterwards.
    /// </summary>
    public DetailedBoxComparer(MtEntity.ComparerTypeEnum comparerType, MtEntity.SortTypeEnum sortType)
    {
        _ComparerType = comparerType;
        _SortType = sortType;
    }

    public int Compare(DetailedBox? x, DetailedBox? y)
    {
        int result = 0;
        // DetailedBox defines no equality operator, so this is a reference check; two nulls also
        // return 0 here.
        if (x == y)
        {
            return 0;
        }

        // The DESC flip applies to nulls too, so in descending order a null ends up after every
        // box.
        if (x == null)
        {
            result = -1;
            if (_SortType == MtEntity.SortTypeEnum.DESC)
            {
                result = -result;
            }

            return result;
        }

        if (y == null)
        {
            result = 1;
            if (_SortType == MtEntity.SortTypeEnum.DESC)
            {
                result = -result;
            }

            return result;
        }

        // A comparer type that matches none of these cases leaves result at 0, so every pair
        // compares equal.
        switch (_ComparerType)
        {
            case MtEntity.ComparerTypeEnum.ALLMaxX:
                // MaxX is WcsMaxX rounded to 3 decimals, so 10.0004 and 10.0001 both become 10.000
                // and MinX decides the order.
                result = x.MaxX.CompareTo(y.MaxX);
                if (result == 0)
                {
                    result = x.MinX.CompareTo(y.MinX);
                }

                break;
            case MtEntity.ComparerTypeEnum.ALLMaxY:
                result = x.MaxY.CompareTo(y.MaxY);
                if (result == 0)
                {
                    result = x.MinY.CompareTo(y.MinY);
                }

                break;
            case MtEntity.ComparerTypeEnum.ALLMaxZ:
                result = x.MaxZ.CompareTo(y.MaxZ);
                if (result == 0)
                {
                    result = x.MinZ.CompareTo(y.MinZ);
                }

                break;
            case MtEntity.ComparerTypeEnum.ALLMinX:
                result = x.MinX.CompareTo(y.MinX);
                if (result == 0)
                {
                    result = x.MaxX.CompareTo(y.MaxX);
                }

                break;
            case MtEntity.ComparerTypeEnum.ALLMinY:
                result = x.MinY.CompareTo(y.MinY);
                if (result == 0)
                {
                    result = x.MaxY.CompareTo(y.MaxY);
                }

                break;
            case MtEntity.ComparerTypeEnum.ALLMinZ:
                result = x.MinZ.CompareTo(y.MinZ);
                if (result == 0)
                {
                    // The arguments are swapped, so equal MinZ puts the longer box first: x length
                    // 50 and y length 30 give 30.CompareTo(50) = -1, and x sorts first.
                    result = y.WcsLength.CompareTo(x.WcsLength);
                }

                break;
            case MtEntity.ComparerTypeEnum.WcsLength:
                // The Wcs* cases compare exact doubles with no second key, so boxes equal on this
                // one value compare as 0.
                result = x.WcsLength.CompareTo(y.WcsLength);
                break;
            case MtEntity.ComparerTypeEnum.WcsWidth:
                result = x.WcsWidth.CompareTo(y.WcsWidth);
                break;
            case MtEntity.ComparerTypeEnum.WcsHeight:
                result = x.WcsHeight.CompareTo(y.WcsHeight);
                break;
            case MtEntity.ComparerTypeEnum.WcsMinX:
                result = x.WcsMinX.CompareTo(y.WcsMinX);
                break;
            case MtEntity.ComparerTypeEnum.WcsMaxX:
                result = x.WcsMaxX.CompareTo(y.WcsMaxX);
                break;
            case MtEntity.ComparerTypeEnum.WcsMinY:
                result = x.WcsMinY.CompareTo(y.WcsMinY);
                break;
            case MtEntity.ComparerTypeEnum.WcsMaxY:
                result = x.WcsMaxY.CompareTo(y.WcsMaxY);
                break;
            case MtEntity.ComparerTypeEnum.WcsMinZ:
                result = x.WcsMinZ.CompareTo(y.WcsMinZ);
                break;
            case MtEntity.ComparerTypeEnum.WcsMaxZ:
                result = x.WcsMaxZ.CompareTo(y.WcsMaxZ);
                break;
        }

        // The negation covers the tie-break as well, so ALLMinZ in DESC puts the shorter box first
        // among equal MinZ.
        if (_SortType == MtEntity.SortTypeEnum.DESC)
        {
            result = -result;
        }

        return result;
    }
}
